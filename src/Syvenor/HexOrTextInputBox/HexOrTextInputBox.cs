/*
 * Shows either a multiline TextBox or a HexBox over a DynamicFileByteProvider, one at a time,
 * according to TextOnly. Switching to text decodes the provider's bytes with Encoding. Switching
 * back re-encodes the text into the provider only if it changed in the meantime, which
 * m_TextChanged tracks. Value reads or writes whichever view is active with its own
 * byte-to-character rules, apart from Encoding. Text edits raise TextValueChangedEvent directly,
 * and provider changes are copied out and raised as BinaryValueChangedEvent.
 */
namespace Syvenor.HexOrTextInputBox
{
    using SyveNor;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class HexOrTextInputBox : UserControl
    {
        /// <summary>
        /// Exposed through AllCharactersPrintable; the TextOnly setter sets it to true on entering
        /// the text view.
        /// </summary>
        private bool m_AllCharactersPrintable;
        /// <summary>
        /// Set by every TextBox change and cleared after the TextOnly setter fills the box, so it
        /// tells whether the text changed through typing, TextValue or Value since the last switch
        /// to the text view.
        /// </summary>
        private bool m_TextChanged;
        /// <summary>
        /// Starts true to match the designer, where hexBox1 is hidden and textBox1 is shown.
        /// </summary>
        private bool m_TextOnly = true;
        private TextValueChangedHandler TextValueChanged;
        private BinaryValueChangedHandler BinaryValueChanged;

        private IContainer components;
        private SyveNor.HexBox hexBox1;
        private TextBox textBox1;

        public delegate void BinaryValueChangedHandler(BinaryValueChangedEvenArgs e);
        public delegate void TextValueChangedHandler(TextValueChangedEventArgs e);

        public HexOrTextInputBox()
        {
            // Each instance adds a resolver to the AppDomain-wide AssemblyResolve event that looks
            // for an embedded resource named after the requested simple name; a request for "Foo,
            // Version=..." reads "HexOtTextInputControl.Foo.dll". A missing resource returns null
            // and leaves the request unresolved. The handler is attached before
            // InitializeComponent creates the HexBox.
            AppDomain.CurrentDomain.AssemblyResolve += (System.Object sender, ResolveEventArgs args) =>
             {
                 string ResDllFullName = "HexOtTextInputControl." + new AssemblyName(args.Name).Name + ".dll";
                 using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResDllFullName))
                 {
                     if (stream == null)
                     {
                         return null;
                     }
                     byte[] assemblyData = new byte[stream.Length];
                     stream.Read(assemblyData, 0, assemblyData.Length);
                     return Assembly.Load(assemblyData);
                 }
             };
            this.InitializeComponent();
            this.InitializeHexView();
        }
        /// <summary>
        /// Needs hexBox1 from InitializeComponent. It starts with an empty provider, pushes the
        /// stored line width to the HexBox and subscribes to provider changes that feed
        /// BinaryValueChangedEvent.
        /// </summary>
        private void InitializeHexView()
        {
            var byteProvider = new DynamicFileByteProvider();
            hexBox1.ByteProvider = byteProvider;
            this.BytesPerLine = m_bytesPerLine;
            hexBox1.ByteProvider.Changed += ByteProvider_Changed;
        }

        public void FocusInputBox()
        {
            this.textBox1.Focus();
        }
        public void FocusHexBox()
        {
            this.hexBox1.Focus();
        }
        /// <summary>
        /// Returns the HexBox's own provider object, so edits made through it change the hex
        /// content directly.
        /// </summary>
        public IByteProvider ByteProvider
        {
            get
            {
                return this.hexBox1.ByteProvider;
            }
        }

        /// <summary>
        /// Kept alongside the HexBox value so that InitializeHexView can reapply it; 8 matches the
        /// designer setting.
        /// </summary>
        private int m_bytesPerLine = 8;
        public int BytesPerLine
        {
            get
            {
                return this.m_bytesPerLine;
            }
            set
            {
                this.m_bytesPerLine = value;
                hexBox1.BytesPerLine = value;
            }
        }

        public bool StringViewVisible
        {
            get
            {
                return this.hexBox1.StringViewVisible;
            }
            set
            {
                this.hexBox1.StringViewVisible = value;
            }
        }
        public bool AllCharactersPrintable
        {
            get
            {
                return this.m_AllCharactersPrintable;
            }
        }

        /// <summary>
        /// Only the TextOnly setter's conversions use it; Value and TextValue ignore it.
        /// </summary>
        private TextEncoding m_TextEncoding = TextEncoding.Unicode;

        public TextEncoding Encoding
        {
            get
            {
                return this.m_TextEncoding;
            }
            set
            {
                this.m_TextEncoding = value;
            }
        }

        /// <summary>
        /// Moves the HexBox caret to the first line and position, focuses it and repaints it.
        /// </summary>
        public void ReSetRowLinePosition()
        {
            this.hexBox1.CurrentLine = 1;
            this.hexBox1.CurrentPositionInLine = 0;
            this.hexBox1.setRowLinePosition(0, 0);
            this.hexBox1.Focus();
            this.hexBox1.Invalidate();
        }

        /// <summary>
        /// The visibility swap comes first, then the content is converted in the direction of the
        /// new view.
        /// </summary>
        public bool TextOnly
        {
            set
            {
                this.m_TextOnly = value;
                this.hexBox1.Visible = !value;
                this.textBox1.Visible = value;

                if (value)
                {
                    m_AllCharactersPrintable = true;
                    string s = "";
                    // Copies the provider byte by byte and decodes the result: bytes 41 00 42 00
                    // give "AB" under Unicode (UTF-16 little-endian), but "A\0B\0" under Ascii or
                    // UTF8.
                    var ByteArray = new byte[this.hexBox1.ByteProvider.Length];
                    for (long i = 0; i < this.hexBox1.ByteProvider.Length; i++) { ByteArray[i] = this.hexBox1.ByteProvider.ReadByte(i); }

                    switch (m_TextEncoding)
                    {
                        case SyveNor.TextEncoding.Unicode: s = System.Text.Encoding.Unicode.GetString(ByteArray); break;
                        case SyveNor.TextEncoding.Ascii: s = System.Text.Encoding.ASCII.GetString(ByteArray); break;
                        case SyveNor.TextEncoding.BigEndianUnicode: s = System.Text.Encoding.BigEndianUnicode.GetString(ByteArray); break;
                        case SyveNor.TextEncoding.UTF8: s = System.Text.Encoding.UTF8.GetString(ByteArray); break;
                    }
                    // Assigning Text raises textBox1_TextChanged, which sets m_TextChanged and
                    // raises TextValueChangedEvent; the flag is cleared afterwards so that an
                    // unedited round trip leaves the bytes untouched.
                    this.textBox1.Text = s;
                    this.textBox1.SelectionStart = 0;
                    this.textBox1.SelectionLength = 0;
                    m_TextChanged = false;
                }
                else
                {
                    // Without edits the provider keeps its original bytes, including any that did
                    // not decode cleanly.
                    if (m_TextChanged)
                    {
                        // Replaces the whole content with the encoded text: "AB" becomes 41 42
                        // under Ascii or UTF8, 41 00 42 00 under Unicode and 00 41 00 42 under
                        // BigEndianUnicode, with no byte-order mark; ApplyChanges then commits it.
                        this.hexBox1.ByteProvider.DeleteBytes(0, this.hexBox1.ByteProvider.Length);
                        string s = this.textBox1.Text;
                        byte[] ByteArray = null;
                        switch (m_TextEncoding)
                        {
                            case SyveNor.TextEncoding.Unicode: ByteArray = System.Text.Encoding.Unicode.GetBytes(s); break;
                            case SyveNor.TextEncoding.Ascii: ByteArray = System.Text.Encoding.ASCII.GetBytes(s); break;
                            case SyveNor.TextEncoding.BigEndianUnicode: ByteArray = System.Text.Encoding.BigEndianUnicode.GetBytes(s); break;
                            case SyveNor.TextEncoding.UTF8: ByteArray = System.Text.Encoding.UTF8.GetBytes(s); break;
                        }
                        hexBox1.ByteProvider.InsertBytes(0, ByteArray);
                        this.hexBox1.CurrentLine = 0;
                        this.hexBox1.CurrentPositionInLine = 0;
                        this.hexBox1.setRowLinePosition(0, 0);
                        this.hexBox1.ByteProvider.ApplyChanges();
                        this.hexBox1.Invalidate();
                    }
                }
            }
            get
            {
                return this.m_TextOnly;
            }
        }
        public string TextValue
        {
            get
            {
                return this.textBox1.Text;
            }
            set
            {
                this.textBox1.Text = value;
            }
        }

        public byte[] Value
        {
            get
            {
                byte[] buffer = null;
                // The text view narrows each UTF-16 char to its low byte and ignores Encoding: "é"
                // (U+00E9) gives 0xE9, and "€" (U+20AC) gives 0xAC.
                if (TextOnly)
                {
                    buffer = new byte[this.textBox1.Text.Length];
                    for (int i = 0; i < this.textBox1.Text.Length; i++)
                    {
                        //hack: may be different on different system
                        buffer[i] = (byte)this.textBox1.Text[i];
                    }
                }
                else
                {
                    // The hex view copies the provider content one byte at a time into an array of
                    // its length.
                    buffer = new byte[this.hexBox1.ByteProvider.Length];
                    for (long i = 0; i < this.hexBox1.ByteProvider.Length; i++)
                    {
                        buffer[i] = this.hexBox1.ByteProvider.ReadByte(i);
                    }
                }
                return buffer;
            }
            set
            {
                // A null value is treated as an empty array.
                if (value == null) value = new Byte[] { };
                if (value != null)
                {
                    if (TextOnly)
                    {
                        // Bytes 32–126, 160–255, CR and LF become the character with the same
                        // code, and every other byte becomes '.', so 41 07 0D 0A gives "A.\r\n", a
                        // mapping that cannot be reversed. Setting the text marks m_TextChanged,
                        // so a later switch to hex re-encodes this text with Encoding instead of
                        // restoring these bytes.
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < value.Length; i++)
                        {
                            byte b = value[i];
                            if ((b > 31 && b <= 126 || b >= 160) || (b == 13 || b == 10))
                            {
                                sb.Append((char)b);
                            }
                            else
                            {
                                sb.Append(".");
                            }
                        }
                        this.textBox1.Text = sb.ToString();
                    }
                    else
                    {
                        // Clears and commits the old content, inserts the new bytes at offset 0
                        // and repaints.
                        this.hexBox1.ByteProvider.DeleteBytes(0, this.hexBox1.ByteProvider.Length);
                        this.hexBox1.ByteProvider.ApplyChanges();
                        this.hexBox1.ByteProvider.InsertBytes(0, value);
                        this.hexBox1.Invalidate();
                    }
                }
                else
                {
                    if (TextOnly)
                    {
                        this.textBox1.Text = "";
                    }
                    else
                    {
                        this.hexBox1.ByteProvider.DeleteBytes(0, this.hexBox1.ByteProvider.Length);
                        this.hexBox1.ByteProvider.ApplyChanges();
                        this.hexBox1.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Flags the edit for the TextOnly setter and passes the current text to subscribers.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            this.m_TextChanged = true;
            this.OnTextValueChanged(this.textBox1.Text);
        }

        /// <summary>
        /// Uses the same lock-free CompareExchange retry as BinaryValueChangedEvent: each pass
        /// works on a snapshot and stores only if the field did not change in the meantime.
        /// </summary>
        public event TextValueChangedHandler TextValueChangedEvent
        {
            add
            {
                TextValueChangedHandler handler2;
                TextValueChangedHandler textValueChanged = this.TextValueChanged;
                do
                {
                    handler2 = textValueChanged;
                    TextValueChangedHandler handler3 = (TextValueChangedHandler)Delegate.Combine(handler2, value);
                    textValueChanged = Interlocked.CompareExchange<TextValueChangedHandler>(ref this.TextValueChanged, handler3, handler2);
                }
                while (textValueChanged != handler2);
            }
            remove
            {
                TextValueChangedHandler handler2;
                TextValueChangedHandler textValueChanged = this.TextValueChanged;
                do
                {
                    handler2 = textValueChanged;
                    TextValueChangedHandler handler3 = (TextValueChangedHandler)Delegate.Remove(handler2, value);
                    textValueChanged = Interlocked.CompareExchange<TextValueChangedHandler>(ref this.TextValueChanged, handler3, handler2);
                }
                while (textValueChanged != handler2);
            }
        }

        /// <summary>
        /// Raises TextValueChangedEvent with a new args object wrapping the text, or does nothing
        /// when there are no subscribers.
        /// </summary>
        protected virtual void OnTextValueChanged(string value)
        {
            if (this.TextValueChanged != null)
            {
                TextValueChangedEventArgs e = new TextValueChangedEventArgs(value);
                this.TextValueChanged(e);
            }
        }

        public event BinaryValueChangedHandler BinaryValueChangedEvent
        {
            add
            {
                BinaryValueChangedHandler handler2;
                BinaryValueChangedHandler BinaryValueChanged = this.BinaryValueChanged;
                do
                {
                    handler2 = BinaryValueChanged;
                    BinaryValueChangedHandler handler3 = (BinaryValueChangedHandler)Delegate.Combine(handler2, value);
                    BinaryValueChanged = Interlocked.CompareExchange<BinaryValueChangedHandler>(ref this.BinaryValueChanged, handler3, handler2);
                }
                while (BinaryValueChanged != handler2);
            }
            remove
            {
                BinaryValueChangedHandler handler2;
                BinaryValueChangedHandler BinaryValueChanged = this.BinaryValueChanged;
                do
                {
                    handler2 = BinaryValueChanged;
                    BinaryValueChangedHandler handler3 = (BinaryValueChangedHandler)Delegate.Remove(handler2, value);
                    BinaryValueChanged = Interlocked.CompareExchange<BinaryValueChangedHandler>(ref this.BinaryValueChanged, handler3, handler2);
                }
                while (BinaryValueChanged != handler2);
            }
        }

        /// <summary>
        /// Wraps the given array without copying it and raises BinaryValueChangedEvent when there
        /// are subscribers.
        /// </summary>
        protected virtual void OnBinaryValueChanged(byte[] value)
        {
            if (this.BinaryValueChanged != null)
            {
                BinaryValueChangedEvenArgs e = new BinaryValueChangedEvenArgs(value);
                this.BinaryValueChanged(e);
            }
        }

        /// <summary>
        /// Skips the copy when nobody listens; otherwise each Changed notification copies the whole
        /// provider into a new array, so the cost grows with the content length.
        /// </summary>
        private void ByteProvider_Changed(object sender, EventArgs e)
        {
            if (BinaryValueChanged != null)
            {
                byte[] buffer = new byte[this.hexBox1.ByteProvider.Length];
                for (long i = 0; i < this.hexBox1.ByteProvider.Length; i++)
                {
                    buffer[i] = this.hexBox1.ByteProvider.ReadByte(i);
                }
                OnBinaryValueChanged(buffer);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both views fill the control, and hexBox1 starts hidden so that the text view is active,
        /// matching m_TextOnly's initial true; the HexBox's fixed 8 bytes per line are reapplied by
        /// InitializeHexView.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.hexBox1 = new SyveNor.HexBox();
            base.SuspendLayout();
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Location = new Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size(0x13f, 150);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);

            this.hexBox1.BytesPerLine = 8;
            this.hexBox1.Dock = DockStyle.Fill;
            this.hexBox1.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.hexBox1.LineInfoForeColor = Color.Empty;
            this.hexBox1.LineInfoVisible = true;
            this.hexBox1.Location = new Point(0, 0);
            this.hexBox1.Name = "hexBox1";
            this.hexBox1.ShadowSelectionColor = Color.FromArgb(100, 60, 0xbc, 0xff);
            this.hexBox1.Size = new Size(0x13f, 150);
            this.hexBox1.TabIndex = 0;
            this.hexBox1.UseFixedBytesPerLine = true;
            this.hexBox1.Visible = false;
            this.hexBox1.VScrollBarVisible = true;
            base.AutoScaleDimensions = new SizeF(6, 13);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.hexBox1);
            base.Controls.Add(this.textBox1);
            base.Name = "HexOrTextInputBox";
            base.Size = new Size(0x13f, 150);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
