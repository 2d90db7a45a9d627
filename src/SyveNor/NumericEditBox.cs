/*
 * Edits one unsigned value of 1, 2, 4 or 8 bytes in a masked text box, shown as hex, binary,
 * decimal, octal, ASCII or UTF-16 text. The text is the only store of the current value: the
 * private Value property parses it and writes it, and Bytes maps Value to and from a byte array in
 * the chosen byte order. Loading through Bytes records an original value, and each text change
 * compares against it to set DirtyFlag. DirtyFlag picks the border colour that WndProc paints.
 * Keys at the edges, Tab, Enter and Escape raise ExitAttempt, and two context menus offer bitwise
 * edits and undo.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SyveNor
{
	public partial class NumericEditBox : MaskedTextBox
	{
		/// <summary>
		/// Win32 message ids for client paint, background erase and non-client paint, plus GetDCEx
		/// flags; WndProc repaints the border after each of these messages.
		/// </summary>
		const int WM_PAINT = 0x000F;
		const int WM_ERASEBKGND = 0x0014;
		const int WM_NCPAINT = 0x0085;
		const uint DCX_WINDOW = 0x00000001;
		const uint DCX_PARENTCLIP = 0x00000020;

		/// <summary>
		/// Factory that configures a box and attaches it to ParentControl. Position.Size is applied
		/// after Font, so it overrides the width that the EditStyle, Length and font changes
		/// computed through AutosizeIt.
		/// </summary>
		public static NumericEditBox Instantiate(HexViewerDataDispalyMode style, 
			LengthInBytes length, 
			Color BorderColorClean,
			Color BorderColorDirty, 
			int BorderWidth,
			Endianness Endian,
			EditControlTextCasing Casing,
			Font Font,
			Control ParentControl,
			Rectangle Position)
		{
			NumericEditBox neb = new NumericEditBox();

			neb.EditStyle = style;
			neb.Length = length;
			neb.BorderStyle = BorderStyle.FixedSingle;
			neb.BorderColorClean = BorderColorClean;
			neb.BorderColorDirty = BorderColorDirty;
			neb.BorderWidth = BorderWidth;
			neb.Font = Font;
			neb.Endian = Endian;
			neb.Casing = Casing;
			neb.Location = Position.Location;
			neb.Size = Position.Size;

			// The embedded bitwise editor item starts as one byte in binary;
			// contextMenuStrip1_Opening reloads it with this box's settings each time the menu
			// opens.
			CustomToostripItem cti = new CustomToostripItem();
			cti.Length = LengthInBytes.One;
			cti.EditStyle = HexViewerDataDispalyMode.Bin;
			cti.BackColor = neb.contextMenuStripForNumerics.BackColor;
			cti.BackColor = SystemColors.Window;
			cti.ExitControl += new CustomToostripItem.ExitEventHandler(neb.cti_ExitControl);
			
			// Index 0 matters: contextMenuStrip1_Opening looks for the editor only at Items[0].
			neb.contextMenuStripForNumerics.Items.Insert(0, cti );
			neb.Name = "NumericEditBox";
			neb.TabIndex = 1;
			neb.Value = 0;
			neb.Parent = ParentControl;
			return neb;
		}

		/// <summary>
		/// Applies the editor's bytes unless it was cancelled. Going through Bytes makes the result
		/// the new original value, so the border returns to the clean colour.
		/// </summary>
		void cti_ExitControl(byte[] bytes, bool CancelButtonPressed)
		{
			if (!CancelButtonPressed)
			{
				this.Bytes = bytes;
			}
		}

		/// <summary>
		/// Thickness in pixels of each side of the flat border drawn by DrawFlatBorder.
		/// </summary>
		int m_BorderWidth = 1;

		public ContextMenuStrip MenuStrip
		{
			get
			{
				return this.ContextMenuStrip;
			}
			set
			{
				this.ContextMenuStrip = value;
			}
		}

		Color m_BorderColorClean = SystemColors.ControlDark;
		Color m_BorderColorDirty = SystemColors.ControlDark;

		/// <summary>
		/// Lets the base control paint first and then draws the border on top, but only for
		/// FixedSingle borders. The window DC covers the non-client frame, and the CreateGraphics
		/// fallback draws into the client area only.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			if (this.BorderStyle == BorderStyle.FixedSingle)
			{
				if (m.Msg == WM_NCPAINT || m.Msg == WM_ERASEBKGND || m.Msg == WM_PAINT)
				{
					IntPtr hdc = IntPtr.Zero;
					try { hdc = WindowsNativeAPI.GetDCEx(m.HWnd, (IntPtr)1, DCX_WINDOW | DCX_PARENTCLIP); }
					catch (Exception) { } // no user32 (Mono): the fallback below draws
					if (hdc != IntPtr.Zero)
					{
						using (Graphics g = Graphics.FromHdc(hdc))
							DrawFlatBorder(g);
						// The DC is released only after the Graphics built from it has been
						// disposed by the using block.
						m.Result = (IntPtr)1;
						WindowsNativeAPI.ReleaseDC(m.HWnd, hdc);
						return;
					}

					using (Graphics g = this.CreateGraphics())
					{
						DrawFlatBorder(g);
						m.Result = (IntPtr)1;
					}
				}
			}
		}

		/// <summary>
		/// Draws a one-pixel outline and then a BorderWidth-thick border on all four sides of the
		/// whole control rectangle, in the dirty colour while DirtyFlag is set.
		/// </summary>
		private void DrawFlatBorder(Graphics g)
		{
			Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
			Color color = DirtyFlag ? m_BorderColorDirty : m_BorderColorClean;

			ControlPaint.DrawBorder(g, rect, color, ButtonBorderStyle.Solid);
			ControlPaint.DrawBorder(g, rect,
				color, m_BorderWidth, ButtonBorderStyle.Solid,
				color, m_BorderWidth, ButtonBorderStyle.Solid,
				color, m_BorderWidth, ButtonBorderStyle.Solid,
				color, m_BorderWidth, ButtonBorderStyle.Solid);
		}

		[DescriptionAttribute("Border Color for FlatStyle Border.")]
		[CategoryAttribute("Extended")]
		public Color BorderColorClean
		{
			get
			{
				return m_BorderColorClean;
			}
			set
			{
				m_BorderColorClean = value;
			}
		}



		[DescriptionAttribute("Border Color for FlatStyle Border.")]
		[CategoryAttribute("Extended")]
		public Color BorderColorDirty
		{
			get
			{
				return m_BorderColorDirty;
			}
			set
			{
				m_BorderColorDirty = value;
			}
		}

		bool m_DirtyFlag = false;
		/// <summary>
		/// Invalidates only on a real change, so the border is repainted once each time the value
		/// moves between matching and not matching the original.
		/// </summary>
		public bool DirtyFlag
		{
			get
			{
				return m_DirtyFlag;
			}
			set
			{
				if (m_DirtyFlag != value)
				{
					m_DirtyFlag = value;
					Invalidate();
				}

			}
		}

		/// <summary>
		/// Baseline for DirtyFlag and for undo. Only the Bytes setter assigns it.
		/// </summary>
		UInt64 m_OriginalValue = 0;

		Endianness m_Endianess = Endianness.Little;

		HexViewerDataDispalyMode m_EditStyle = HexViewerDataDispalyMode.Hex;

		[DescriptionAttribute("Defines formatting Hex/Octal/Dec/Binary.")]
		[CategoryAttribute("Extended")]
		public HexViewerDataDispalyMode EditStyle
		{
			get
			{
				return m_EditStyle;
			}
			// Reads the bytes under the old style and writes them back under the new one, so the
			// same number appears in the new base. Because this goes through Bytes, any pending
			// edit becomes the new original and the dirty state is cleared.
			set
			{
				byte[] bytes = this.Bytes;

				m_EditStyle = value;
				// Text is emptied before the mask is rebuilt, so no characters from the old base
				// remain in the new mask.
				this.Text = "";
				LengthStyleChaged(this.Length, value);
				AutosizeIt();
				this.Bytes = bytes;

				if (this.EditStyle == HexViewerDataDispalyMode.Ascii  || this.EditStyle == HexViewerDataDispalyMode.Unicode)
				{
					this.ContextMenuStrip = this.contextMenuStripForText;
				}
				else
				{
					this.ContextMenuStrip = this.contextMenuStripForNumerics;
				}
			}
		}

		/// <summary>
		/// Restores the value last loaded through Bytes. The same steps run when either "Reverse
		/// Changes" menu item is clicked.
		/// </summary>
		public void UndoChanges()
		{
			DirtyFlag = false;
			this.Value = m_OriginalValue;
			Invalidate();
		}

		/// <summary>
		/// Sets the width to the measured width of the mask string itself in the current font. For
		/// example, a two-byte hex box measures "AAAA".
		/// </summary>
		public void AutosizeIt()
		{
			Graphics g = this.CreateGraphics();
			float stringSize = g.MeasureString(this.Mask, Font).Width;
			g.Dispose();
			this.Width = (int)Math.Ceiling(stringSize);
		}

		/// <summary>
		/// size is the byte count (1, 2, 4 or 8); sizeInChars is the mask width; maxValueAllowed is
		/// the largest value for size. All three and formatString are set only by
		/// LengthStyleChaged.
		/// </summary>
		int size;
		int sizeInChars;
		UInt64 maxValueAllowed;
		UInt64 m_Value;
		string formatString;

		[DescriptionAttribute("Length of edit box in bytes.")]
		[CategoryAttribute("Extended")]
		[DefaultValueAttribute(2)]
		public LengthInBytes Length
		{
			// Only the sizes that LengthStyleChaged assigns are accepted; any other size throws.
			get
			{
				switch (size)
				{
					case 1:
						return LengthInBytes.One;
					case 2:
						return LengthInBytes.Two;
					case 4:
						return LengthInBytes.Four;
					case 8:
						return LengthInBytes.Eight;
					default:
						throw new Exception("Invalid Size in bytes for HexEditBox");
				}
			}
			// As with EditStyle, the bytes are read under the old length and written back, so the
			// value is not shifted by the new mask and the new original fits the new length.
			set
			{
				byte[] bytes = this.Bytes;
				LengthStyleChaged(value, this.m_EditStyle);
				AutosizeIt();
				this.Bytes = bytes;
			}
		}

        public int getNumericLength()
        {
            return size;
        }

		[DescriptionAttribute("Border width for FlatStyle Border.")]
		[CategoryAttribute("Extended")]
		[DefaultValueAttribute(1)]
		public int BorderWidth
		{
			get
			{
				return m_BorderWidth;
			}
			set
			{
				m_BorderWidth = value;
			}
		}

		EditControlTextCasing m_Casing = EditControlTextCasing.ToLower;
		[DescriptionAttribute("Character casing for Hex numbers.")]
		[CategoryAttribute("Extended")]
		[DefaultValueAttribute(EditControlTextCasing.ToUpper)]
		public EditControlTextCasing Casing
		{
			get
			{
				return m_Casing;
			}
			// Has no effect in Ascii or Unicode style. Value goes through the private property
			// rather than Bytes, so the original value is kept and OnTextChanged recomputes
			// DirtyFlag.
			set
			{
				if (this.EditStyle != HexViewerDataDispalyMode.Ascii && this.EditStyle != HexViewerDataDispalyMode.Unicode)
				{
					UInt64 shown = this.Value;//typed edits included
					// m_Casing must be assigned before LengthStyleChaged, which reads Casing to
					// choose "X" or "x" for the hex format.
					m_Casing = value;
					LengthStyleChaged(this.Length, this.EditStyle);//FormatString changes here
					this.Value = shown;//Therefore set it AFTER calling LengthStyleChaged
				}
			}
		}

		/// <summary>
		/// With overwrite mode, a caret past the last character has nothing to replace. It is moved
		/// back one place, for example from 4 to 3 in a two-byte hex box.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (sizeInChars > 0 && this.SelectionStart == sizeInChars)
			{
				this.SelectionStart--;
			}

			base.OnMouseClick(e);
		}

		public NumericEditBox()
		{
			InitializeComponent();
			CustomInitialize();
		}

		/// <summary>
		/// Registers the box with the container before building its child components.
		/// </summary>
		public NumericEditBox(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			CustomInitialize();
		}
		/// <summary>
		/// size and m_EditStyle are set directly, so the Length setter, which first reads Bytes
		/// under the current length, starts from a two-byte hex state. The EditStyle setter is not
		/// used here.
		/// </summary>
		private void CustomInitialize()
		{
			size = 2;
			m_EditStyle = HexViewerDataDispalyMode.Hex;
			Length = LengthInBytes.Two;
			LengthStyleChaged(this.Length, this.EditStyle);

			this.toolStripMenuItemReverseChages.Click += new EventHandler(toolStripMenuItemReverseChages_Click);
			this.toolStripMenuItemReverseChanges.Click += new EventHandler(toolStripMenuItemReverseChages_Click);
			this.toolStripMenuItemReverseBits.Click += new EventHandler(toolStripMenuItemReverseBits_Click);
			this.toolStripMenuItemReverseBytes.Click += new EventHandler(toolStripMenuItemReverseBytes_Click);
			this.toolStripMenuItemNegate.Click += new EventHandler(toolStripMenuItemNegate_Click);

			// Copied text keeps its full width, including unfilled prompt positions.
			this.CutCopyMaskFormat = MaskFormat.IncludePromptAndLiterals;
			// Overwrite mode keeps the text at the mask width. The range check in OnKeyPress
			// assumes this and replaces the character at the caret.
			this.InsertKeyMode = InsertKeyMode.Overwrite;

			if (this.EditStyle == HexViewerDataDispalyMode.Ascii || this.EditStyle == HexViewerDataDispalyMode.Unicode)
			{
				this.ContextMenuStrip = this.contextMenuStripForText;
			}
			else
			{
				this.ContextMenuStrip = this.contextMenuStripForNumerics;
			}
		}

		/// <summary>
		/// Complements every bit in each byte, for example 0x12 becomes 0xED. Writing through Bytes
		/// makes the result the new original, so "Reverse Changes" does not undo it.
		/// </summary>
		void toolStripMenuItemNegate_Click(object sender, EventArgs e)
		{
			byte[] bytes = this.Bytes;
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = (byte)(~bytes[i]);
			}
			this.Bytes = bytes;
		}

		/// <summary>
		/// Reverses the byte array and loads it back through Bytes, which also resets the original
		/// value.
		/// </summary>
		void toolStripMenuItemReverseBytes_Click(object sender, EventArgs e)
		{
			byte[] bytes = this.Bytes;

			ByteMath.ReverseByteOrder(bytes);

			this.Bytes = bytes;
		}

		void toolStripMenuItemReverseBits_Click(object sender, EventArgs e)
		{
			byte[] bytes = this.Bytes;

			bytes = ByteMath.ReverseBitOrder(bytes);

			this.Bytes = bytes;
		}

		/// <summary>
		/// Setting Value already makes OnTextChanged clear DirtyFlag; the explicit reset and
		/// Invalidate repeat that step.
		/// </summary>
		void toolStripMenuItemReverseChages_Click(object sender, EventArgs e)
		{
			Value = m_OriginalValue;
			DirtyFlag = false;
			Invalidate();
		}

		public Endianness Endian
		{
			get
			{
				return m_Endianess;
			}
			// Only stores the order. The displayed text is not reformatted, so the same shown
			// number yields different Bytes after a change.
			set
			{
				if (value != m_Endianess)
				{
					m_Endianess = value;
				}
			}
		}

		/// <summary>
		/// Derives size, maxValueAllowed, sizeInChars, formatString, the mask and the prompt from a
		/// length and style. An unknown length falls back to two bytes.
		/// </summary>
		private void LengthStyleChaged(LengthInBytes length, HexViewerDataDispalyMode style)
		{
			switch (length)
			{
				case LengthInBytes.One:
					size = 1;
					maxValueAllowed = 0xff;
					break;
				case LengthInBytes.Two:
					size = 2;
					maxValueAllowed = 0xffff;
					break;
				case LengthInBytes.Four:
					size = 4;
					maxValueAllowed = 0xffffffff;
					break;
				case LengthInBytes.Eight:
					size = 8;
					maxValueAllowed = UInt64.MaxValue;
					break;
				default:
					size = 2;
					maxValueAllowed = 0xffff;
					break;
			}

			switch (style)
			{
				case HexViewerDataDispalyMode.Hex:
					this.AsciiOnly = true;
					// Two hex digits per byte: four bytes give "{0:X8}", or "{0:x8}" for lower
					// case, and a mask of eight 'A's.
					sizeInChars = 2 * size;
					if (this.Casing == EditControlTextCasing.ToUpper)
					{
						formatString = "{0:X" + sizeInChars.ToString() + "}";
					}
					else
					{
						formatString = "{0:x" + sizeInChars.ToString() + "}";
					}
					this.Mask = new string('A', sizeInChars);
					this.PromptChar = '0';
					break;
				case HexViewerDataDispalyMode.Bin:
                    this.AsciiOnly = true;
					// Eight digits per byte; the '0' mask accepts only digits, for example 16
					// positions for two bytes.
					sizeInChars = 8 * size;
					formatString = "{0:" + new string('#', sizeInChars) + "}";
					this.Mask = new string('0', sizeInChars);
					this.PromptChar = '0';
					break;
				case HexViewerDataDispalyMode.Dec:
					this.AsciiOnly = true;
					// Widths are the digit counts of the largest value: 3 for one byte (255), 5
					// for two, 10 for four, and 20 for eight. Eight bytes use UInt64.MaxValue
					// directly because Math.Pow(2, 64) - 1 in double equals 2^64, which does not
					// fit a UInt64.
					if (length == LengthInBytes.Eight)
					{
                        sizeInChars = UInt64.MaxValue.ToString().Length;
					}
					else
					{
                        sizeInChars = ((UInt64)(Math.Pow(2, 8 * size) - 1)).ToString().Length;
					}
					formatString = "{0:" + new string('#', sizeInChars) + "}";
					this.Mask = new string('A', sizeInChars);
					this.PromptChar = '0';
					break;
				case HexViewerDataDispalyMode.Oct:
					this.AsciiOnly = true;
					// Three bits per octal digit, rounded up: 1 byte gives 3 digits, 2 give 6, 4
					// give 11 and 8 give 22.
					sizeInChars = (Convert.ToInt16(System.Math.Ceiling(((double)size * 8) / 3)));
					formatString = "{0:" + new string('#', sizeInChars) + "}";
					this.Mask = new string('A', sizeInChars);
					this.PromptChar = '0';
					break;
				case HexViewerDataDispalyMode.Ascii:
					this.AsciiOnly = true;
					// One character per byte, with a space prompt, because a space is a real
					// character of the value here.
					sizeInChars = size;
					formatString = null;
					this.Mask = new string('a', sizeInChars);
					this.PromptChar = ' ';
					break;
				case HexViewerDataDispalyMode.Unicode:
					this.AsciiOnly = false;
					// One UTF-16 code unit per two bytes, so a one-byte length gives an empty
					// mask.
					sizeInChars = size / 2;
					formatString = null;
					this.Mask = new string('a', sizeInChars);
					this.PromptChar = ' ';
					break;
			}
		}

		/// <summary>
		/// The public way to load and read the value. The getter splits Value by Endian, and the
		/// setter parses the array, shows it and makes it the clean original.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				return ValueToBytes(Value);
			}
			set
			{
				Value = BytesToValue(value);
				m_OriginalValue = Value;
				DirtyFlag = false;
			}
		}

		/// <summary>
		/// Initialised to AttemptExit, which makes ProcessCmdKey turn Tab into an exit attempt.
		/// </summary>
		EditControlTabHandling m_TabHandling = EditControlTabHandling.AttemptExit;

		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
		}

		/// <summary>
		/// Runs on every text change, including those made by the Value setter. The Bytes setter
		/// then clears DirtyFlag after assigning the new original.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			DirtyFlag = (m_OriginalValue != Value);
			base.OnTextChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			AutosizeIt();
			//Set Width according to font etc
			base.OnFontChanged(e);
		}

		/// <summary>
		/// Filters keys in three stages: first the character class for the style, with backspace
		/// (8) allowed in the first stage only; then the digit range of the base; then, for decimal
		/// and octal, the value after the key.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (this.EditStyle == HexViewerDataDispalyMode.Hex)
			{
				//accepting only allowed characters
				if (!Char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != 8)
				{
					e.KeyChar = (char)0;
					e.Handled = true;
					return;
				}
			}
			else if (this.EditStyle == HexViewerDataDispalyMode.Bin
				|| this.EditStyle == HexViewerDataDispalyMode.Dec
				|| this.EditStyle == HexViewerDataDispalyMode.Oct)
			{
				if (!Char.IsDigit(e.KeyChar) && e.KeyChar != 8)
				{
					e.KeyChar = (char)0;
					e.Handled = true;
					return;
				}
			}

			// Upper-casing lets one 'A' to 'F' test cover both cases of hex letters.
			char ch = char.ToUpper(e.KeyChar);
			switch (this.EditStyle)
			{
				case HexViewerDataDispalyMode.Hex:
					if (Char.IsLetter(ch))
					{
						if (ch < 'A' || ch > 'F')
						{
							e.KeyChar = (char)0;
							e.Handled = true;
							return;
						}
					}
					break;
				case HexViewerDataDispalyMode.Dec:
					if(!Char.IsDigit(ch))
					{
						e.KeyChar = (char)0;
						e.Handled = true;
						return;
					}
					break;
				case HexViewerDataDispalyMode.Bin:
					if (ch != '0' && ch != '1')
					{
						e.KeyChar = (char)0;
						e.Handled = true;
						return;
					}
					break;
				case HexViewerDataDispalyMode.Oct:
					if (ch < '0' || ch > '7')
					{
						e.KeyChar = (char)0;
						e.Handled = true;
						return;
					}
					break;
				default:
					break;
			}

			//Checking if current number isn't exceededing,
			UInt64 keypressAndroundValue = 0;
			// Hex and binary cannot overflow, because their widths cover exactly size bytes.
			// Decimal and octal can, for example "999" in a one-byte decimal box.
			if (this.EditStyle == HexViewerDataDispalyMode.Oct || this.EditStyle == HexViewerDataDispalyMode.Dec)
			{
				//insert character at selected position
				string lineToValidate = NormalizeMaskedText(this.Text);
				// Models the overwrite: the typed character replaces the one at the caret. In a
				// one-byte decimal box showing "255" with the caret at 0, typing '3' gives "355",
				// which exceeds 255 and is rejected.
				lineToValidate = lineToValidate.Substring(0, SelectionStart) + ch + lineToValidate.Substring(System.Math.Min(SelectionStart + 1, sizeInChars));
				if (lineToValidate.Length <= sizeInChars)
				{
					keypressAndroundValue = ValueFromString(lineToValidate.Substring(0, sizeInChars));
				}
				else
				{
					// With the caret past the end the line is one character longer than the mask.
					// The key is checked as the leading digit of a fresh value, for example '3'
					// gives 300 in a one-byte decimal box and is rejected.
					keypressAndroundValue = ValueFromString(ch + new string('0', sizeInChars - 1));
				}

				if (keypressAndroundValue > this.maxValueAllowed)
				{
					e.KeyChar = (char)0;
					e.Handled = true;
					return;
				}
			}

			if (this.EditStyle == HexViewerDataDispalyMode.Hex)
			{
				if (this.m_Casing == EditControlTextCasing.ToLower)
				{
					e.KeyChar = char.ToLower(e.KeyChar);
				}
				else if (this.m_Casing == EditControlTextCasing.ToUpper)
				{
					e.KeyChar = char.ToUpper(e.KeyChar);
				}
			}

			base.OnKeyPress(e);

			// Filling the last position raises an exit attempt to the right. It carries the
			// checked value for decimal and octal, and 0 otherwise.
			if (this.SelectionStart == sizeInChars)
			{
				this.OnExitAttempt(Keys.Right, (char)0, keypressAndroundValue, this.maxValueAllowed);
			}
		}

		/// <summary>
		/// Turns blank prompt positions into '0' and pads short text to the mask width, for example
		/// " 5" with width 3 becomes "050".
		/// </summary>
		private string NormalizeMaskedText(string text)
		{
			text = text.Replace(' ', '0');
			text = text.PadRight(this.sizeInChars, '0');

			return text;
		}

		/// <summary>
		/// Escape, arrows that would leave the text, Ctrl+Tab, Up, Down and Enter each raise
		/// ExitAttempt. The result of OnExitAttempt is not checked, and base.OnKeyDown still runs
		/// for every key except Escape.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				OnExitAttempt(Keys.Escape, (char)0, 0, this.maxValueAllowed);
				e.Handled = true;
				return;
			}

			if (e.KeyCode == Keys.Right)
			{
				// Right on the last character or past the end leaves to the right; Left at
				// position 0 leaves to the left.
				if (this.SelectionStart == sizeInChars - 1)
				{
					OnExitAttempt(Keys.Right, (char)0, 0, this.maxValueAllowed);
					e.Handled = true;
				}
			}

			if (e.KeyCode == Keys.Left)
			{
				if (this.SelectionStart == 0)
				{
					e.Handled = true;
					OnExitAttempt(Keys.Left, (char)0, 0, this.maxValueAllowed);
				}
			}

			if (e.KeyCode == Keys.Right)
			{
				if (this.SelectionStart == sizeInChars)
				{
					e.Handled = true;
					OnExitAttempt(Keys.Right, (char)0, 0, this.maxValueAllowed);
				}
			}

			// Ctrl+Tab is reported as Left, a step backwards.
			if (e.KeyCode == Keys.Tab && e.Modifiers == Keys.Control)
			{
				e.Handled = true;
				OnExitAttempt(Keys.Left, (char)0, 0, this.maxValueAllowed);
			}

			if (e.KeyCode == Keys.Up ||
				e.KeyCode == Keys.Enter ||
				e.KeyCode == Keys.Down)
			{
				e.Handled = true;
				OnExitAttempt(e.KeyCode, (char)0, 0, this.maxValueAllowed);
			}


			base.OnKeyDown(e);
		}

		/// <summary>
		/// Swallows a plain Tab so focus does not move, and reports it as a step to the right.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			if (keyData == Keys.Tab)
			{
				if (this.m_TabHandling == EditControlTabHandling.AttemptExit)
				{
					OnExitAttempt(Keys.Right, (char)0, 0, this.maxValueAllowed);
					return true;
				}
			}

			return base.ProcessCmdKey(ref m, keyData);
		}

		public event ExitAttemptEvemtHandler ExitAttempt;
		public delegate void ExitAttemptEvemtHandler(Control c, ExitAttemptEventArgs e);

		/// <summary>
		/// Raises ExitAttempt and returns false only if a handler set CancelFlag; it returns true
		/// when no handler is attached.
		/// </summary>
		[CLSCompliant(false)]
		protected virtual bool OnExitAttempt(Keys keyPressed,
											  char character,
											  ulong InitialValue,
											  ulong MaxAllwedValue)
		{
			if (ExitAttempt != null)
			{
				ExitAttemptEventArgs eae = new ExitAttemptEventArgs(keyPressed, character, InitialValue, MaxAllwedValue, false);
				ExitAttempt(this, eae);
				if (eae.CancelFlag)
				{
					return false;
				}
			}

			return true;
		}

		private void contextMenuStrip1_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// Loads the bitwise editor with this box's style, length and byte order, and then its
			// bytes, before the menu is shown.
			CustomToostripItem cti = contextMenuStripForNumerics.Items[0] as CustomToostripItem;
			if (cti == null)
			{
				return;
			}

			BitwiseOperation bitwise = (BitwiseOperation)cti.Control;
			bitwise.EditStyle = this.EditStyle;
			bitwise.Length = this.Length;
			bitwise.Endian = this.Endian;
			bitwise.Bytes = this.Bytes;
		}

		private void contextMenuStrip1_MouseEnter(object sender, EventArgs e)
		{
			this.Focus();
		}

		/// <summary>
		/// Takes the low size bytes of Val, eight bits at a time from the least significant. For
		/// size 2 and 0x1234, Little gives {0x34, 0x12} and Big gives {0x12, 0x34}.
		/// </summary>
		private byte[] ValueToBytes(UInt64 Val)
		{
			UInt64 sectorVal = 0xff;
			int shiftBits = 0;
			byte[] bytes = new byte[this.size];
			if (Endian == Endianness.Big)
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					bytes[bytes.Length - 1 - i] = (byte)((Val & sectorVal) >> shiftBits);
					shiftBits += 8;
					sectorVal <<= 8;
				}
			}
			else
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					bytes[i] = (byte)((Val & sectorVal) >> shiftBits);
					shiftBits += 8;
					sectorVal <<= 8;
				}
			}

			return bytes;
		}

		/// <summary>
		/// Builds a most-significant-first buffer of size bytes and then sums it. Input beyond size
		/// is ignored. Short Big input fills the high bytes, so {0x12} with size 2 gives 0x1200;
		/// short Little input fills the low bytes, so {0x34} gives 0x34.
		/// </summary>
		private UInt64 BytesToValue(byte[] bytesIn)
		{
			byte[] bytes = new byte[this.size];
			int bytesCount = Math.Min(this.size, bytesIn.Length);
			int i;
			int j;
			if (Endian == Endianness.Big)
			{
				for (i = 0; i < bytesCount; i++)
				{
					bytes[i] = bytesIn[i];
				}
			}
			else
			{
				for (j = 0; j < bytesCount; j++)
				{
					bytes[bytes.Length - j - 1] = bytesIn[j];
				}
			}

			UInt64 value = 0;
			UInt64 factor = 1;
			// The last buffer byte is the least significant: {0x12, 0x34} gives 0x34 + 0x12 * 256
			// = 0x1234.
			for (i = bytes.Length - 1; i >= 0; i--)
			{
				value += (UInt64)(bytes[i] * factor);
				factor = factor * 256;
			}
			return value;
		}

		private UInt64 Value
		{
			get
			{
				// Unfilled positions come back as spaces or are dropped at the end. In the numeric
				// styles they are put back as '0' so the string has the full mask width; in Ascii and
				// Unicode a space is a character of the value and stays one.
				string val = this.Text;
				char fill = (this.EditStyle == HexViewerDataDispalyMode.Ascii || this.EditStyle == HexViewerDataDispalyMode.Unicode) ? ' ' : '0';

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < val.Length; i++)
				{
					if (val[i] == ' ')
					{
						sb.Append(fill);
					}
					else
					{
						sb.Append(val[i]);
					}
				}

				int j;
                // Pads to the mask width, so two-byte hex text "12" is read as "1200", which is
                // 0x1200.
                if (sb.Length < this.Mask.Length)
                {
                    int shortInBy = sb.Length;
                    for (j = 0; j< this.Mask.Length - shortInBy; j++)
                    {
                        sb.Append(fill);
                    }
                }

				UInt64 ret = ValueFromString(sb.ToString());
				return ret;
			}
			// Rejects values above maxValueAllowed, renders the value in the current style and
			// resets the caret to the start. It does not change the original value; only the Bytes
			// setter does.
			set
			{
				if (value > maxValueAllowed)
				{
					throw new Exception("Value out of range");
				}

				m_Value = value;
				string val = "";

				byte[] bytes;
				switch (this.EditStyle)
				{
					case HexViewerDataDispalyMode.Hex:
					case HexViewerDataDispalyMode.Dec:
						val = String.Format(formatString, m_Value);
						break;
					case HexViewerDataDispalyMode.Bin:
						// The Int64 cast keeps the bit pattern, and base-2 and base-8 output of a
						// negative Int64 uses two's complement, so values above Int64.MaxValue
						// still show their unsigned digits.
						val = Convert.ToString((Int64)m_Value, 2);
						break;
					case HexViewerDataDispalyMode.Oct:
						val = Convert.ToString((Int64)m_Value, 8);
						break;
					case HexViewerDataDispalyMode.Ascii:
						// Text styles show the value's bytes in Endian order. Bytes above 0x7F
						// have no ASCII character.
						bytes = ValueToBytes(m_Value);
						val = System.Text.Encoding.ASCII.GetString(bytes);
						break;
					case HexViewerDataDispalyMode.Unicode:
						bytes = ValueToBytes(m_Value);
						if (this.Endian == Endianness.Little)
						{
							val = System.Text.Encoding.Unicode.GetString(bytes);
						}
						else
						{
							val = System.Text.Encoding.BigEndianUnicode.GetString(bytes);
						}
						break;
				}

				if (this.EditStyle != HexViewerDataDispalyMode.Ascii &&
				    this.EditStyle != HexViewerDataDispalyMode.Unicode)
				{

					this.Text = val.PadLeft(sizeInChars, '0');
					
					if (Lines.Length > 0) this.Text = Lines[0]; // Lines is empty under Mono while every position holds the prompt character
				}
				else
				{
					this.Text = val;
				}

				this.SelectionStart = 0;
				this.SelectionLength = 0;
			}
		}

		/// <summary>
		/// Parses text in the current style. Hex and decimal use TryParse and give 0 if parsing
		/// fails; binary and octal use Convert, which throws on invalid digits.
		/// </summary>
		private UInt64 ValueFromString(string strVal)
		{
			UInt64 value = 0;
			switch (this.EditStyle)
			{
				case HexViewerDataDispalyMode.Hex:
					#region Hex to unit64
					UInt64.TryParse(strVal, System.Globalization.NumberStyles.HexNumber, null, out value);
					break;
					#endregion
				case HexViewerDataDispalyMode.Dec:
					#region Dec to unit64
					UInt64.TryParse(strVal, out value);
					break;
					#endregion
				case HexViewerDataDispalyMode.Bin:
					#region Bin to unit64
					value = Convert.ToUInt64(strVal, 2);
					break;
					#endregion
				case HexViewerDataDispalyMode.Oct:
					#region Oct to unit64
					NormalizeMaskedText(strVal);
					value = Convert.ToUInt64(strVal, 8);
					break;
					#endregion
				case HexViewerDataDispalyMode.Ascii:
					#region ascii to unit64
					// Round trip for two bytes in Little order: "AB" encodes to {0x41, 0x42},
					// which gives 0x4241, and ValueToBytes returns {0x41, 0x42} again.
					byte[] asciiBytes = System.Text.Encoding.ASCII.GetBytes(strVal);
					value = this.BytesToValue(asciiBytes);
					break;
					#endregion
				case HexViewerDataDispalyMode.Unicode:
					#region unicocde to unit64
					// Encodes the UTF-16 code units in the Endian order, as the Value setter decodes
					// them, and BytesToValue then applies Endian.
					byte[] unicodes = this.Endian == Endianness.Little ? System.Text.Encoding.Unicode.GetBytes(strVal) : System.Text.Encoding.BigEndianUnicode.GetBytes(strVal);
					value = this.BytesToValue(unicodes);
					break;
					#endregion
			}

			return value;
		}
		
		#region Font exposing

		/// <summary>
		/// Replaces the font with a copy in the given style, which goes through OnFontChanged and
		/// resizes the box.
		/// </summary>
		public FontStyle FontStyle
		{
			set
			{
				this.Font = new Font(this.Font, value);
			}
		}

		public override Color ForeColor
		{
			set
			{
				base.ForeColor = value;
			}
		}

		#endregion
	}
}
