/*
 * A WPF user control that displays one group of bytes (one, two, four or eight) as a single cell,
 * in binary, hex, octal, decimal, ASCII or Unicode form. A caller sets GroupSize, which sizes the
 * byte buffers and the hex format, loads bytes with a SetValue overload, and calls Refresh to
 * render them through FormatValue into the hexChars text block. Multi-byte groups are read
 * little-endian with BitConverter. The big-endian path first copies the bytes reversed into a
 * second buffer. The mouse handlers show a hex/decimal tooltip and toggle an orange border, and
 * EditMode swaps the text block for a text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common_WPF_GUI_Controls
{
  /// <summary>
  /// Interaction logic for BytesGroupDisplayBox.xaml
  /// </summary>
  public partial class BytesGroupDisplayBox : UserControl
  {
    DisplayStyle m_DisplayStyle = DisplayStyle.Hexadecimal;
    private Endianess m_Endianess;
    /// <summary>
    /// The numeric value of this enum is used directly as the group's byte count, for array sizes
    /// and hex digit counts.
    /// </summary>
    private CharacterGroupSize m_GroupSize = CharacterGroupSize.TwoBytes;
    private bool m_IsUpperCased = true;
    private UIElement m_PreviousControl;
    private string m_StringFormat = "{0:X2}";
    /// <summary>
    /// Both buffers must stay exactly GroupSize long, because the formatters and the byte-reversing
    /// loop index up to that length.
    /// </summary>
    private byte[] m_Value = new byte[2];
    private byte[] m_BEValue = new byte[2];

    public BytesGroupDisplayBox()
    {
      InitializeComponent();
    }

    public DisplayStyle DisplayStyle { get; set; }

    /// <summary>
    /// Turning edit mode on twice does nothing, because the child is already a text box. Turning it
    /// off restores the saved text block; typed text is not copied into it.
    /// </summary>
    public bool EditMode
    {
      set
      {
        if (value == true && border.Child is TextBlock)
        {
          m_PreviousControl = border.Child;
          TextBox editBox = new TextBox();
          TextBlock tb = (TextBlock)m_PreviousControl;
          editBox.Text = tb.Text;
          editBox.HorizontalAlignment = HorizontalAlignment.Center;
          editBox.VerticalAlignment = VerticalAlignment.Center;
          // The box is 4 pixels larger than the rendered text, and negative padding keeps the same
          // characters fitting inside it.
          editBox.Height = tb.ActualHeight + 4;
          editBox.Width = tb.ActualWidth + 4;
          editBox.Padding = new Thickness(-2, 0, -2, 0);
          editBox.SelectionStart = 0;
          editBox.SelectionLength = 0;
          border.Child = editBox;
          editBox.Focus();
        }
        else if (value == false && border.Child is TextBox)
        {
          border.Child = m_PreviousControl;
        }
      }
    }

    public CharacterGroupSize GroupSize
    {
      get { return m_GroupSize; }
      // Reallocating zeroes the buffers, so any bytes already loaded are lost. Set the size before
      // calling SetValue.
      set
      {
        m_GroupSize = value;
        m_StringFormat = MakeStringFormat();
        m_Value = new byte[(int)value];
        m_BEValue = new byte[(int)value];
      }
    }

    public int Index { get; set; }

    public bool IsUpperCased
    {
      get
      {
        return m_IsUpperCased;
      }
      set
      {
        m_IsUpperCased = value;
        m_StringFormat = MakeStringFormat();
        if (DisplayStyle == DisplayStyle.Hexadecimal)
          Refresh();
      }
    }

    /// <summary>
    /// Measures against a 1000×1000 limit and adds a quarter of the font size. For example,
    /// FontSize 12 adds 3 pixels. In Unicode style the displayed text is first replaced by "I" to
    /// get a fixed measuring width.
    /// </summary>
    public Size PaddedSize
    {
      get
      {
        if (this.DisplayStyle == DisplayStyle.Unicode)
          hexChars.Text = "I";
        this.Measure(new Size(1000, 1000));
        return new Size(FontSize / 4 + DesiredSize.Width, DesiredSize.Height);
      }
    }

    public string Text { get { return hexChars.Text; } }

    public byte[] Value { get { return m_Value; } }

    /// <summary>
    /// The border brush equals the background, so the outline stays invisible until hover changes
    /// it.
    /// </summary>
    public void DrawBackGround(Brush backgroundBrush, Brush foregroundBrush, BorderRoundingStyle roundingStyle)
    {
      switch (roundingStyle)
      {
        case BorderRoundingStyle.All:
          border.CornerRadius = new CornerRadius(4);
          break;
        case BorderRoundingStyle.LeftTop:
          border.CornerRadius = new CornerRadius(4, 0, 0, 0);
          break;
        case BorderRoundingStyle.LefTopAndBottom:
          border.CornerRadius = new CornerRadius(4, 0, 0, 4);
          break;
        case BorderRoundingStyle.None:
          border.CornerRadius = new CornerRadius(0);
          break;
        case BorderRoundingStyle.RightBottom:
          border.CornerRadius = new CornerRadius(0, 0, 4, 0);
          break;
        case BorderRoundingStyle.RightTopAndBottom:
          border.CornerRadius = new CornerRadius(0, 4, 4, 0);
          break;
      }
      border.Background = backgroundBrush;
      border.BorderBrush = backgroundBrush;
    }

    public void Refresh()
    {
      if (m_Endianess == Endianess.BigEndian)
      {
        // Reverses the bytes. For example, a two-byte group {0x34, 0x12} becomes {0x12, 0x34}, so
        // BitConverter reads the opposite byte order.
        for (int d = (int)m_GroupSize - 1, i = 0; i <= d; i++)
        {
          m_BEValue[i] = Value[d - i];
        }
        hexChars.Text = FormatValue(m_BEValue);
      }
      else
      {
        hexChars.Text = FormatValue(m_Value);
      }
    }

    public void UpdateBorderBrush(Brush borderBrush)
    {
      // Transparent is treated as "blend into the background", by comparing against the shared
      // Brushes.Transparent instance.
      if (borderBrush == System.Windows.Media.Brushes.Transparent)
        border.BorderBrush = border.Background;
      else
        border.BorderBrush = borderBrush;
    }

    private void border_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // The tooltip reads the stored bytes without the big-endian reversal, uses lowercase hex,
      // and groups decimal digits according to the current culture.
      string tip = "";
      switch (GroupSize)
      {
        case CharacterGroupSize.OneByte:
          tip = string.Format("Hex={0:x2}\nDec={0:###,##0}", Value[0]);
          break;

        case CharacterGroupSize.TwoBytes:
          tip = string.Format("Hex={0:x4}\nDec={0:###,##0}", BitConverter.ToUInt16(Value, 0));
          break;

        case CharacterGroupSize.FourBytes:
          tip = string.Format("Hex={0:x8}\nDec={0:###,##0}", BitConverter.ToUInt32(Value, 0));
          break;

        case CharacterGroupSize.EightBytes:
          tip = string.Format("Hex={0:x16}\nDec={0:###,##0}", BitConverter.ToUInt64(Value, 0));
          break;
      }
      border.ToolTip = tip;
      UpdateBorderBrush(System.Windows.Media.Brushes.Orange);
    }

    private string FormatValue(byte[] val)
    {
      switch (DisplayStyle)
      {
        case DisplayStyle.Binary:
          switch (GroupSize)
          {
            case CharacterGroupSize.OneByte:
              return Convert.ToString(val[0], 2).PadLeft(8, '0');

            case CharacterGroupSize.TwoBytes:
              return Convert.ToString(BitConverter.ToUInt16(val, 0), 2).PadLeft(16, '0');

            case CharacterGroupSize.FourBytes:
              return Convert.ToString(BitConverter.ToUInt32(val, 0), 2).PadLeft(32, '0');

            case CharacterGroupSize.EightBytes:
              // Convert.ToString has no unsigned 64-bit overload with a radix. The cast keeps the
              // bit pattern, so all 64 binary digits still appear.
              return Convert.ToString((Int64)BitConverter.ToUInt64(val, 0), 2).PadLeft(64, '0');
          }
          break;

        case DisplayStyle.Hexadecimal:
          switch (GroupSize)
          {
            case CharacterGroupSize.OneByte:
              return string.Format(m_StringFormat, val[0]);

            case CharacterGroupSize.TwoBytes:
              return string.Format(m_StringFormat, BitConverter.ToUInt16(val, 0));

            case CharacterGroupSize.FourBytes:
              return string.Format(m_StringFormat, BitConverter.ToUInt32(val, 0));

            case CharacterGroupSize.EightBytes:
              return string.Format(m_StringFormat, BitConverter.ToUInt64(val, 0));
          }
          break;

        case DisplayStyle.Unicode:
          // Decodes the first two bytes as one UTF-16 little-endian character, whatever the group
          // size. Control characters are shown as a dot.
          string txt = System.Text.Encoding.Unicode.GetString(val, 0, 2);
          if (!char.IsControl(txt[0]) && !char.IsControl(txt[0]))
            return txt;
          return "●";

        case DisplayStyle.Ascii:
          if (!char.IsControl((char)val[0]))
            return System.Text.Encoding.ASCII.GetString(val, 0, 1);
          return "●";

        case DisplayStyle.Octal:
          switch (GroupSize)
          {
            case CharacterGroupSize.OneByte:
              // A single byte is space-padded to 3 octal digits. The wider groups are zero-padded
              // to their maximum octal width: 6, 11 or 22 digits.
              return Convert.ToString(val[0], 8).PadLeft(3, (char)0x20);

            case CharacterGroupSize.TwoBytes:
              return Convert.ToString(BitConverter.ToUInt16(val, 0), 8).PadLeft(6, '0');

            case CharacterGroupSize.FourBytes:
              return Convert.ToString(BitConverter.ToUInt32(val, 0), 8).PadLeft(11, '0');

            case CharacterGroupSize.EightBytes:
              return Convert.ToString((Int64)BitConverter.ToUInt64(val, 0), 8).PadLeft(22, '0');
          }
          break;

        case DisplayStyle.Integer:
          switch (GroupSize)
          {
            case CharacterGroupSize.OneByte:
              // Pads with spaces to the longest decimal value of each width: 3, 5, 10 or 20
              // digits.
              return val[0].ToString().PadLeft(3);

            case CharacterGroupSize.TwoBytes:
              return BitConverter.ToUInt16(val, 0).ToString().PadLeft(5);

            case CharacterGroupSize.FourBytes:
              return BitConverter.ToUInt32(val, 0).ToString().PadLeft(10);

            case CharacterGroupSize.EightBytes:
              return BitConverter.ToUInt64(val, 0).ToString().PadLeft(20);
          }
          break;
      }
      // An unrecognized style or group size yields an empty string.
      return "";
    }

    private string MakeStringFormat()
    {
      // Builds a hex format sized two digits per byte. For example, TwoBytes gives "{0:x4}", or
      // "{0:X4}" once uppercased.
      string format = string.Format("{{0:x{0}}}", 2 * (int)GroupSize);
      return IsUpperCased ? format.ToUpper() : format;
    }

    /// <summary>
    /// Writes only the first byte and redraws immediately. The index argument is not used.
    /// </summary>
    public void SetValue(byte value, int index)
    {
      m_Value[0] = value;
      Refresh();
    }

    public void SetValue(ushort val)
    {
      // Stores low byte first, matching the BitConverter-based readers, and does not refresh the
      // display.
      Value[0] = (byte)(val % 256);
      Value[1] = (byte)(val / 256);
    }

    public void SetValue(byte[] source, int offset)
    {
      for (int index = 0; index < (int)GroupSize; index++)
      {
        // Copies GroupSize bytes from the offset and zero-fills past the end of the source. For
        // example, a 5-byte source at offset 4 with TwoBytes gives {source[4], 0}. It does not
        // redraw, so call Refresh afterwards.
        Value[index] = source.Length > offset + index ? source[offset + index] : (byte)0;
      }
    }

    private void border_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Passing Transparent makes the border match the background again, hiding the hover outline.
      UpdateBorderBrush(System.Windows.Media.Brushes.Transparent);
    }
  }
}
