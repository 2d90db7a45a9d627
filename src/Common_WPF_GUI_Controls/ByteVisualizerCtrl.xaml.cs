/*
 * A WPF user control that edits one byte through several synchronized views: eight toggle buttons,
 * one per bit and ordered from bit 7 down to bit 0, plus decimal, hexadecimal and ASCII text
 * boxes. The bit buttons' "0"/"1" contents are the single stored copy of the byte, and the Value
 * property reads and writes them. Every edit path ends in the Value setter or in
 * UpdateAssociatedValues, which rewrites whichever text boxes differ and raises ValueChanged.
 * Equality checks before each write, and a flag around the ASCII write, stop the text-changed
 * handlers from re-entering endlessly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Common_WPF_GUI_Controls
{
  /// <summary>
  /// Interaction logic for ByteVisualizerCtrl.xaml
  /// </summary>
  public partial class ByteVisualizerCtrl : UserControl
  {
    public ByteVisualizerCtrl()
    {
      InitializeComponent();
      // The array order must match the bit order, most significant first, because the Value getter
      // and setter walk it by position.
      m_Buttons = new Button[] { bit7, bit6, bit5, bit4, bit3, bit2, bit1, bit0 };
      foreach (Button btn in m_Buttons)
      { btn.Background = hexValue.Background; }
      // Runs the setter once so every button shows "0" and the text boxes are filled before first
      // display.
      Value = 0;
    }

    /// <summary>
    /// Reading takes the first button's width as representative, and setting gives all eight
    /// buttons the same width.
    /// </summary>
    public double BitCellWidth
    {
      get { return m_Buttons[0].Width; }
      set
      {
        for (int i = 0; i < m_Buttons.Length; i++)
          m_Buttons[i].Width = value;
      }
    }

    /// <summary>
    /// Enables or disables the bit buttons and all three text boxes together.
    /// </summary>
    public bool IsEditable
    {
      get { return m_IsEditable; }
      set
      {
        for (int i = 0; i < m_Buttons.Length; i++)
          m_Buttons[i].IsEnabled = value;
        decValue.IsEnabled = value;
        hexValue.IsEnabled = value;
        ascValue.IsEnabled = value;
        m_IsEditable = value;
      }
    }

    private Button[] m_Buttons;
    private bool m_IsEditable = true;
    /// <summary>
    /// Set only while UpdateAssociatedValues writes the ASCII box, so ascValue_TextChanged ignores
    /// that programmatic change.
    /// </summary>
    private bool m_UpdatingAscText = false;

    /// <summary>
    /// Starts with an empty delegate, so it can be raised without a null check even when nobody
    /// subscribed.
    /// </summary>
    public event EventHandler<EventArgs> ValueChanged = new EventHandler<EventArgs>(delegate { });

    /// <summary>
    /// Writing a text box fires its TextChanged handler, which may set Value again. That nested
    /// call finds every text already equal and stops, so the equality checks must stay.
    /// </summary>
    private void UpdateAssociatedValues(byte value)
    {
      if (Value != value)
        Value = value;

      string txt = string.Format("{0:X2}", value);
      if (txt != hexValue.Text)
        hexValue.Text = txt;

      txt = string.Format("{0}", value);
      if (txt != decValue.Text)
        decValue.Text = txt;

      // Only codes 32 to 127 are shown as themselves. Any other value is shown as character 0xFF
      // on a greyed background.
      if (value < (byte)32 || value > (byte)127)
      {
        value = (byte)0xff;
        ascValue.Background = SystemColors.ControlBrush;
      }
      else
      {
        ascValue.Background = hexValue.Background;
      }

      // Uses the local copy, which may have been replaced by 0xFF above, so Value itself is
      // unchanged.
      txt = (Convert.ToChar(value)).ToString();
      if (txt != ascValue.Text)
      {
        m_UpdatingAscText = true;
        try
        {
          ascValue.Text = txt;
        }
        finally
        {
          m_UpdatingAscText = false;
        }
      }
    }

    //------------------------------------------------------
    //
    //  Public Properties
    //
    //------------------------------------------------------

    #region Public Properties

    /// <summary>
    /// Value is the byte displayed by this control.
    /// </summary>
    public byte Value
    {
      // Shifts left once per button and ORs in a 1 for each "1". For example, buttons reading
      // 0,0,0,0,0,1,0,1 give 5.
      get
      {
        int result = 0;
        // Returns 0 while m_Buttons is unassigned, as happens before the constructor fills the
        // array.
        if (m_Buttons == null)
          return (byte)result;
        for (int i = 0; i < m_Buttons.Length; i++)
        {
          result <<= 1;
          if ((string)m_Buttons[i].Content == "1")
            result |= 1;
        }
        return (byte)result;
      }
      // Walks the array from its end, so bit 0 goes to the last button. Each pass takes the low
      // bit and shifts right. For example, 0xA5 sets bit0=1, bit1=0, bit2=1, and so on.
      set
      {
        if (m_Buttons == null)
          return;
        for (int i = 0; i < m_Buttons.Length; i++)
        {
          m_Buttons[m_Buttons.Length - 1 - i].Content = ((value & 1) == 1) ? "1" : "0";
          value >>= 1;
        }
        // Re-reads Value from the buttons rather than using the shifted parameter, which is 0
        // after the loop.
        UpdateAssociatedValues(Value);
        ValueChanged(this, EventArgs.Empty);
      }
    }

    #endregion Public Properties

    /// <summary>
    /// Event handler for all the bit buttons in the grid.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void button_Click(object sender, RoutedEventArgs e)
    {
      Button btn = (Button)sender;
      // Toggles only the clicked bit, and the rebuilt byte then drives the text boxes.
      btn.Content = (string)btn.Content == "1" ? "0" : "1";
      UpdateAssociatedValues(Value);
      ValueChanged(this, EventArgs.Empty);
    }

    private void ascValue_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Blocks Back and Delete so the ASCII box never becomes empty, and typing always replaces
      // its single selected character.
      if ((e.Key == System.Windows.Input.Key.Back) || (e.Key == System.Windows.Input.Key.Delete))
        e.Handled = true;
    }

    private void ascValue_GotFocus(object sender, RoutedEventArgs e)
    {
      ascValue.SelectAll();
    }

    private void ascValue_SelectionChanged(object sender, RoutedEventArgs e)
    {
      // Keeps the whole one-character text selected from position 0, so the next keystroke
      // overwrites it.
      if (ascValue.SelectionStart != 0)
      {
        ascValue.SelectionStart = 0;
        ascValue.SelectAll();
      }
    }

    private void ascValue_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      ascValue.SelectAll();
    }

    /// <summary>
    /// ASCII value TextBox event handler. Updates the other values when Ascii value is changed
    /// from UI.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ascValue_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Empty text is ignored. The hexValue null check covers TextChanged firing during
      // InitializeComponent, before the named parts exist.
      if (hexValue == null || ascValue.Text.Length == 0 || m_UpdatingAscText)
        return;
      // Only the first character counts, and the cast keeps its low byte. For example, 'A' gives
      // 65.
      byte newVal = (byte)ascValue.Text[0];
      if (Value != newVal)
        Value = newVal;
      ValueChanged(this, EventArgs.Empty);
      // Non-printable input is redrawn as character 0xFF. That rewrite re-enters this handler, but
      // the byte already matches.
      if (ascValue.Text[0] < (char)32 || ascValue.Text[0] >= (char)127)
        ascValue.Text = Convert.ToChar(255).ToString();
      ascValue.SelectionStart = 0;
      ascValue.SelectAll();
    }

    private void ascValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
      e.Handled = false;
    }

    private void decValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
    }

    private void decValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
      // Rejects any input that is not a decimal digit, so a minus sign or a letter never reaches
      // decValue_TextChanged.
      if ("0123456789".IndexOf(e.Text.ToUpper()) == -1)
        e.Handled = true;
    }

    private void decValue_TextChanged(object sender, TextChangedEventArgs e)
    {
      System.Windows.Controls.TextBox source = (System.Windows.Controls.TextBox)e.Source;

      string text = source.Text;
      int selStart = source.SelectionStart;

      // Caret position normalized to logical chars

      int oldNormCaret = CharCounterBefore(text, ',', selStart);

      // Counts the separators before the caret first, so the caret can be shifted by the change in
      // separator count after reformatting.
      text = StripCommas(text);

      // An emptied box is treated as 0.
      if (text.Length == 0) text = "0";

      long val = Int64.MaxValue;
      try
      {
        // Unparsable text becomes 0 and too-large text becomes 255. Any other exception leaves
        // Int64.MaxValue, which the clamp below also turns into 255.
        val = Int64.Parse(text);
      }
      catch (FormatException)
      {
        val = 0;
      }
      catch (OverflowException)
      {
        val = 0xff;
      }
      catch (Exception)
      {
      }
      // Clamps to the byte range. For example, typing "300" leaves "255".
      if (val > 0xff)
        val = 0xff;

      // Reformats with group separators in the invariant culture. Values up to 255 never gain a
      // comma, but the caret logic handles one anyway.
      text = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:###,##0}", val);

      // Caret position normalized to logical chars
      int newNormCaret = CharCounterBefore(text, ',', selStart);

      source.Text = text;

      source.SelectionStart = selStart + newNormCaret - oldNormCaret;
      // Selects a lone "0" so the next digit replaces it instead of producing "05".
      if (source.Text == "0")
        source.SelectionLength = 1;

      // The cast is safe after the clamp, and setting Value updates the bits and the other boxes.
      Value = (byte)val;
    }

    /// <summary>
    /// Counts the characters matching the given char before the specified index.
    /// </summary>
    private int CharCounterBefore(string text, char countedChar, int idx)
    {
      int counter = 0;
      // Jumps from one occurrence to the next with IndexOf and stops at the first one at or after
      // idx.
      for (int i = text.IndexOf(countedChar); i != -1 && i < idx; i = text.IndexOf(countedChar, i + 1))
        counter++;
      return counter;
    }

    /// <summary>
    /// Returns text without any commas.
    /// </summary>
    private string StripCommas(string text)
    {
      // Searches again from the same index after each removal, because the following character has
      // moved into that slot.
      for (int i = text.IndexOf(','); i != -1; i = text.IndexOf(',', i))
        text = text.Remove(i, 1);
      return text;
    }

    /// <summary>
    /// PreviewKeyDown event handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void decValue_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      TextBox tbox = (TextBox)sender;
      // Deleting the last remaining digit (or the whole selection) sets "0" instead, so the box is
      // never empty.
      if (tbox.Text.Length - tbox.SelectionLength <= 1)
        if (e.Key == System.Windows.Input.Key.Delete || e.Key == System.Windows.Input.Key.Back)
        {
          tbox.Text = "0";
          e.Handled = true;
        }

      int v;
      int.TryParse(tbox.Text, out v);
      // Once three or more unselected digits would exceed 255, only editing and arrow keys are let
      // through.
      if (tbox.Text.Length - tbox.SelectionLength >= 3 && v > 255)
        if (e.Key != System.Windows.Input.Key.Delete && e.Key != System.Windows.Input.Key.Back
          && e.Key != System.Windows.Input.Key.Left && e.Key != System.Windows.Input.Key.Right)
          e.Handled = true;
    }

    /// <summary>
    /// LostKeyboardFocus event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void decValue_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      TextBox source = (TextBox)sender;
      string str = source.Text;
      // Removes every comma, parses in base 10, clamps to 255 and reformats, so the box holds a
      // valid byte when focus leaves.
      int idx = str.IndexOf(',');
      while (idx != -1)
      {
        str = str.Remove(idx, 1);
        idx = str.IndexOf(',');
      }
      int v = System.Convert.ToInt32(str, 10);
      if (v > 255)
        v = 255;
      source.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:###,##0}", v);
    }

    private void hexValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
      // Lets through only hex digits, in either case. The TextChanged handler uppercases them.
      if ("0123456789ABCDEF".IndexOf(e.Text.ToUpper()) == -1)
        e.Handled = true;
    }

    private void hexValue_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      TextBox source = (TextBox)sender;
      // For ordinary keys, selects one character, moving a caret at the end back to position 1.
      // Typing then overwrites a digit, keeping the text two characters long.
      if (e.Key != System.Windows.Input.Key.Delete && e.Key != System.Windows.Input.Key.Back
              && e.Key != System.Windows.Input.Key.Left && e.Key != System.Windows.Input.Key.Right)
      {
        if (source.SelectionStart == 2)
          source.SelectionStart = 1;
        source.SelectionLength = 1;
        return;
      }

      // Back and Delete only move the caret left and are consumed, so no digit is ever removed.
      if (e.Key == System.Windows.Input.Key.Delete || e.Key == System.Windows.Input.Key.Back)
      {
        source.SelectionStart = Math.Max(0, source.SelectionStart - 1);
        e.Handled = true;
      }
    }

    private void hexValue_TextChanged(object sender, TextChangedEventArgs e)
    {
      TextBox tb = (TextBox)sender;

      // Setting Text resets the caret, so its position is saved and restored around the uppercase
      // rewrite.
      int idx = tb.SelectionStart;
      tb.Text = tb.Text.ToUpper();
      tb.SelectionStart = idx;

      byte b;
      // Text that does not parse as a hex byte is ignored until it does.
      if (!byte.TryParse(tb.Text, System.Globalization.NumberStyles.HexNumber, null, out b))
        return;
      Value = b;
    }

    private void ascValue_ToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
    {
      // Uses the same 32 to 127 range as UpdateAssociatedValues, so the tip matches the greyed
      // background.
      if (Value < 32 || Value > 127)
        ascValue.ToolTip = "Current value does not have printable representation.";
      else
        ascValue.ToolTip = "ASCII representation of the current value";
    }
  }
}
