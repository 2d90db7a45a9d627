/*
 * Lets the user edit a bit-level match pattern as one 8-character group per byte, each character
 * being '1', '0' or the prompt '*' for a don't-care bit, under a read-only header of bit indexes.
 * ApplySize rebuilds the mask, the header and the panel sizes whenever the byte count or the
 * layout changes. GetBitmapMask turns the current text into parallel Pattern and Mask arrays, and
 * every text change sends them to BinaryPatternValueChangedEvent subscribers.
 */
namespace Syvenor.HexOrTextInputBox
{
    using Common_Globalization;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class BitMaskEditCtl : UserControl
    {
        /// <summary>
        /// Null while nobody subscribes, which OnBinaryPatternValueChanged checks before computing
        /// anything.
        /// </summary>
        private BinaryValueChangedHandler BinaryPatternValueChanged;

        private IContainer components;
        private TextBox textBoxHeader;
        private NumericUpDown numericUpDownBitMapSize;
        private Panel panelTopContainer;
        private Panel panelContainer;
        private Panel panelTopTop;
        private Label labelMaskSize;
        private RadioButton radioButtonOverwrite;
        private RadioButton radioButtonInsert;
        private MaskedTextBox maskedTextBox1;
        private Panel panel1;
        private Panel panel2;

        public delegate void BinaryValueChangedHandler(BinaryPatternValueChangedEvenArgs e);

        /// <summary>
        /// Updates the delegate without a lock: each pass combines or removes against a snapshot,
        /// CompareExchange stores the result only if the field still holds that snapshot, and
        /// otherwise the loop retries with the newer value.
        /// </summary>
        public event BinaryValueChangedHandler BinaryPatternValueChangedEvent
        {
            add
            {
                BinaryValueChangedHandler handler2;
                BinaryValueChangedHandler handler = this.BinaryPatternValueChanged;
                do
                {
                    handler2 = handler;
                    BinaryValueChangedHandler value2 = (BinaryValueChangedHandler)Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<BinaryValueChangedHandler>(ref this.BinaryPatternValueChanged, value2, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                BinaryValueChangedHandler handler2;
                BinaryValueChangedHandler handler = this.BinaryPatternValueChanged;
                do
                {
                    handler2 = handler;
                    BinaryValueChangedHandler value2 = (BinaryValueChangedHandler)Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<BinaryValueChangedHandler>(ref this.BinaryPatternValueChanged, value2, handler2);
                }
                while (handler != handler2);
            }
        }
        /// <summary>
        /// The masked box is moved to one pixel under the header after the size is set, so
        /// ApplySize runs again because panelContainer's height is taken from the masked box's Top.
        /// </summary>
        public BitMaskEditCtl()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;
            this.BitMaskSizeInBytes = 4;
            this.maskedTextBox1.Left = this.textBoxHeader.Left;
            this.maskedTextBox1.Top = this.textBoxHeader.Top + this.textBoxHeader.Height + 1;
            this.ApplySize(this.BitMaskSizeInBytes);
            this.maskedTextBox1.Select(0, this.textBoxHeader.Text.Length);
            this.maskedTextBox1.Focus();
        }

        /// <summary>
        /// The spinner's Minimum of 1 keeps ApplySize from getting zero groups, which would make
        /// its Substring length negative; a changed value also runs ApplySize through ValueChanged
        /// before the setter calls it again.
        /// </summary>
        [Category("Additional"), DefaultValue(4), Description("Size of bitmap in bytes.")]
        public int BitMaskSizeInBytes
        {
            get
            {
                return (int)this.numericUpDownBitMapSize.Value;
            }
            set
            {
                this.numericUpDownBitMapSize.Value = (decimal)value;
                this.ApplySize(value);
            }
        }
        /// <summary>
        /// Focuses the inner masked box if it isn't already focused, then calls the inherited
        /// Focus; it hides the base method and returns nothing.
        /// </summary>
        public void Focus()
        {
            if (!this.maskedTextBox1.Focused)
            {
                this.maskedTextBox1.Focus();
            }
            base.Focus();
        }

        /// <summary>
        /// Each byte adds a nine-character block and the trailing space is cut, so Size 2 gives
        /// header "01234567 01234567" and mask "00000000 00000000", where each '0' is a digit
        /// position and the space is a literal. The measured header text then sets the widths of
        /// both boxes and their panel.
        /// </summary>
        private void ApplySize(int Size)
        {
            StringBuilder header = new StringBuilder();
            StringBuilder mask = new StringBuilder();
            for (int i = 0; i < Size; i++)
            {
                header.Append("01234567 ");
                mask.Append("00000000 ");
            }
            this.maskedTextBox1.Mask = mask.ToString().Substring(0, mask.Length - 1);
            this.textBoxHeader.Text = header.ToString().Substring(0, header.Length - 1);
            this.panelContainer.Width = TextRenderer.MeasureText(this.textBoxHeader.Text, this.textBoxHeader.Font).Width + 1;
            this.panelContainer.Height = this.maskedTextBox1.Top + this.maskedTextBox1.Height;
            this.textBoxHeader.Width = this.panelContainer.Width - 1;
            this.maskedTextBox1.Width = this.textBoxHeader.Width;
            // When the boxes are wider than the visible area, the scrolling panel shows a
            // horizontal scroll bar, so its height is added to keep the masked box from being
            // covered.
            if (this.textBoxHeader.Width > (this.panelTopTop.ClientSize.Width + 1))
            {
                this.panelTopTop.Height = SystemInformation.HorizontalScrollBarHeight + this.panelContainer.Height + 3;
            }
            else
            {
                this.panelTopTop.Height = this.panelContainer.Height + 3;
            }
            base.Height = this.panel2.Top + this.panel2.Height;
        }

        private void numericUpDownBitMapSize_ValueChanged(object sender, EventArgs e)
        {
            this.ApplySize(this.BitMaskSizeInBytes);
        }
        /// <summary>
        /// Re-runs the layout on resize, so the scroll-bar check uses the current panel width.
        /// </summary>
        private void panel2_Resize(object sender, EventArgs e)
        {
            this.ApplySize(this.BitMaskSizeInBytes);
        }

        /// <summary>
        /// TextMaskFormat IncludePromptAndLiterals makes every space-separated group 8 characters
        /// of '0', '1' or '*'. Whole-wildcard groups at both ends are trimmed, while inner ones
        /// stay as zero-mask bytes. The first character is the most significant bit: "1*0*****"
        /// gives Mask 0xA0 and Pattern 0x80, and "******** 1010**** ********" keeps only the middle
        /// group, giving Mask 0xF0 and Pattern 0xA0.
        /// </summary>
        public void GetBitmapMask(out byte[] Pattern, out byte[] Mask)
        {
            string[] groups = this.maskedTextBox1.Text.Split(new char[] { ' ' });
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            int idx = 0;
            for (int i = 0; i < groups.Length; i++)
            {
                if (groups[i] != "********")
                {
                    break;
                }
                idx++;
            }
            int last = idx;
            // Scans back no further than idx; if every remaining group is a wildcard, last keeps
            // the value of idx.
            for (int i = groups.Length - 1; i >= idx; i--)
            {
                if (groups[i] != "********")
                {
                    last = i;
                    break;
                }
            }
            // All groups were wildcards: pushing idx past last skips the copy loop and yields
            // empty arrays.
            if (last == groups.Length)
            {
                idx = last + 1;
            }
            for (int j = idx; j <= last; j++)
            {
                if (groups[j].Length == 8)
                {
                    list.Add(groups[j]);
                }
            }
            Pattern = new byte[list.Count];
            Mask = new byte[list.Count];
            for (int k = 0; k < list.Count; k++)
            {
                string group = list[k];
                for (int bit = 0; bit < 8; bit++)
                {
                    if (group[bit] != '*')
                    {
                        Mask[k] = (byte)(Mask[k] | (1 << (7 - bit)));
                    }
                    if (group[bit] == '1')
                    {
                        Pattern[k] = (byte)(Pattern[k] | (1 << (7 - bit)));
                    }
                }
            }
        }

        /// <summary>
        /// Digits 2–9 and all other keys are replaced with the prompt character, which marks that
        /// position as an unset, don't-care bit.
        /// </summary>
        private void maskedTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar != '1') && (e.KeyChar != '0'))
            {
                e.KeyChar = '*';
            }
        }

        /// <summary>
        /// Only Overwrite has a handler; checking Insert unchecks Overwrite in the same panel,
        /// which raises this event.
        /// </summary>
        private void radioButtonOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonOverwrite.Checked)
            {
                this.maskedTextBox1.InsertKeyMode = InsertKeyMode.Overwrite;
            }
            else
            {
                this.maskedTextBox1.InsertKeyMode = InsertKeyMode.Insert;
            }
        }

        private void maskedTextBox1_TextChanged(object sender, EventArgs e)
        {
            this.OnBinaryPatternValueChanged();
        }

        /// <summary>
        /// The arrays are rebuilt and wrapped in a new args object on every text change, but only
        /// when a handler is attached.
        /// </summary>
        protected virtual void OnBinaryPatternValueChanged()
        {
            if (this.BinaryPatternValueChanged != null)
            {
                byte[] buffer;
                byte[] buffer2;
                this.GetBitmapMask(out buffer, out buffer2);
                BinaryPatternValueChangedEvenArgs e = new BinaryPatternValueChangedEvenArgs(buffer, buffer2);
                this.BinaryPatternValueChanged(e);
            }
        }

        /// <summary>
        /// Captions are translated only at run time; the designer keeps the literal texts set in
        /// InitializeComponent.
        /// </summary>
        private void BitMaskEditCtl_Load(object sender, EventArgs e)
        {
            if (!base.DesignMode)
            {
                this.radioButtonInsert.Text = CommonGlobalization.Instance.Translate("Insert");
                this.radioButtonOverwrite.Text = CommonGlobalization.Instance.Translate("Overwrite");
                this.labelMaskSize.Text = CommonGlobalization.Instance.Translate("Mask Size:");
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
        /// panel1 holds the size spinner and the mode buttons, and panelTopTop frames the
        /// AutoScroll panelTopContainer, which scrolls panelContainer holding the header and the
        /// masked box. GetBitmapMask relies on the masked box's '*' prompt and its
        /// IncludePromptAndLiterals text format.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxHeader = new TextBox();
            this.numericUpDownBitMapSize = new NumericUpDown();
            this.panelTopContainer = new Panel();
            this.panelContainer = new Panel();
            this.maskedTextBox1 = new MaskedTextBox();
            this.panelTopTop = new Panel();
            this.labelMaskSize = new Label();
            this.radioButtonOverwrite = new RadioButton();
            this.radioButtonInsert = new RadioButton();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.numericUpDownBitMapSize.BeginInit();
            this.panelTopContainer.SuspendLayout();
            this.panelContainer.SuspendLayout();
            this.panelTopTop.SuspendLayout();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.textBoxHeader.BorderStyle = BorderStyle.None;
            this.textBoxHeader.Font = new Font("Courier New", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBoxHeader.Location = new Point(0, 0);
            this.textBoxHeader.Name = "textBoxHeader";
            this.textBoxHeader.ReadOnly = true;
            this.textBoxHeader.ScrollBars = ScrollBars.Horizontal;
            this.textBoxHeader.Size = new Size(301, 14);
            this.textBoxHeader.TabIndex = 4;
            this.textBoxHeader.Text = "01234567 01234567 01234567 01234567";
            this.textBoxHeader.TextAlign = HorizontalAlignment.Right;
            this.numericUpDownBitMapSize.Dock = DockStyle.Left;
            this.numericUpDownBitMapSize.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.numericUpDownBitMapSize.Location = new Point(0x5d, 2);
            int[] bits = new int[4];
            bits[0] = 1;
            this.numericUpDownBitMapSize.Minimum = new decimal(bits);
            this.numericUpDownBitMapSize.Name = "numericUpDownBitMapSize";
            this.numericUpDownBitMapSize.Size = new Size(0x38, 20);
            this.numericUpDownBitMapSize.TabIndex = 15;
            this.numericUpDownBitMapSize.TextAlign = HorizontalAlignment.Right;
            int[] numArray2 = new int[4];
            numArray2[0] = 1;
            this.numericUpDownBitMapSize.Value = new decimal(numArray2);
            this.numericUpDownBitMapSize.ValueChanged += new EventHandler(this.numericUpDownBitMapSize_ValueChanged);
            this.panelTopContainer.AutoScroll = true;
            this.panelTopContainer.BackColor = SystemColors.Control;
            this.panelTopContainer.Controls.Add(this.panelContainer);
            this.panelTopContainer.Dock = DockStyle.Fill;
            this.panelTopContainer.Location = new Point(1, 1);
            this.panelTopContainer.Name = "panelTopContainer";
            this.panelTopContainer.Size = new Size(0x15a, 0x55);
            this.panelTopContainer.TabIndex = 8;
            this.panelContainer.AutoScroll = true;
            this.panelContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelContainer.BackColor = SystemColors.ControlDark;
            this.panelContainer.Controls.Add(this.maskedTextBox1);
            this.panelContainer.Controls.Add(this.textBoxHeader);
            this.panelContainer.Location = new Point(0, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new Size(0x12e, 0x40);
            this.panelContainer.TabIndex = 7;
            this.maskedTextBox1.AsciiOnly = true;
            this.maskedTextBox1.BorderStyle = BorderStyle.None;
            this.maskedTextBox1.CutCopyMaskFormat = MaskFormat.IncludePromptAndLiterals;
            this.maskedTextBox1.InsertKeyMode = InsertKeyMode.Overwrite;
            this.maskedTextBox1.Location = new Point(3, 0x29);
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.PromptChar = '*';
            this.maskedTextBox1.Size = new Size(0x74, 13);
            this.maskedTextBox1.TabIndex = 5;
            this.maskedTextBox1.TextAlign = HorizontalAlignment.Right;
            this.maskedTextBox1.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
            this.maskedTextBox1.TextChanged += new EventHandler(this.maskedTextBox1_TextChanged);
            this.maskedTextBox1.KeyPress += new KeyPressEventHandler(this.maskedTextBox1_KeyPress);
            this.panelTopTop.BackColor = SystemColors.ControlDark;
            this.panelTopTop.Controls.Add(this.panelTopContainer);
            this.panelTopTop.Dock = DockStyle.Top;
            this.panelTopTop.Location = new Point(4, 0x1f);
            this.panelTopTop.Name = "panelTopTop";
            this.panelTopTop.Padding = new System.Windows.Forms.Padding(1);
            this.panelTopTop.Size = new Size(0x15c, 0x57);
            this.panelTopTop.TabIndex = 14;
            this.labelMaskSize.Dock = DockStyle.Left;
            this.labelMaskSize.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelMaskSize.Location = new Point(4, 2);
            this.labelMaskSize.Name = "labelMaskSize";
            this.labelMaskSize.Size = new Size(0x59, 0x17);
            this.labelMaskSize.TabIndex = 0x10;
            this.labelMaskSize.Text = "Mask Size:";
            this.labelMaskSize.TextAlign = ContentAlignment.MiddleLeft;
            this.radioButtonOverwrite.AutoSize = true;
            this.radioButtonOverwrite.Checked = true;
            this.radioButtonOverwrite.Dock = DockStyle.Right;
            this.radioButtonOverwrite.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radioButtonOverwrite.Location = new Point(270, 2);
            this.radioButtonOverwrite.Name = "radioButtonOverwrite";
            this.radioButtonOverwrite.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.radioButtonOverwrite.Size = new Size(0x4a, 0x17);
            this.radioButtonOverwrite.TabIndex = 13;
            this.radioButtonOverwrite.TabStop = true;
            this.radioButtonOverwrite.Text = "Overwrite";
            this.radioButtonOverwrite.UseVisualStyleBackColor = true;
            this.radioButtonOverwrite.CheckedChanged += new EventHandler(this.radioButtonOverwrite_CheckedChanged);

            this.radioButtonInsert.AutoSize = true;
            this.radioButtonInsert.Dock = DockStyle.Right;
            this.radioButtonInsert.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radioButtonInsert.Location = new Point(0xdb, 2);
            this.radioButtonInsert.Name = "radioButtonInsert";
            this.radioButtonInsert.Size = new Size(0x33, 0x17);
            this.radioButtonInsert.TabIndex = 12;
            this.radioButtonInsert.Text = "Insert";
            this.radioButtonInsert.UseVisualStyleBackColor = true;

            this.panel1.Controls.Add(this.radioButtonInsert);
            this.panel1.Controls.Add(this.numericUpDownBitMapSize);
            this.panel1.Controls.Add(this.radioButtonOverwrite);
            this.panel1.Controls.Add(this.labelMaskSize);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.panel1.Size = new Size(0x15c, 0x1b);
            this.panel1.TabIndex = 0x11;

            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(4, 0x76);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.panel2.Size = new Size(0x15c, 0x19);
            this.panel2.TabIndex = 0x12;
            this.panel2.Resize += new EventHandler(this.panel2_Resize);

            base.AutoScaleDimensions = new SizeF(7f, 14f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panelTopTop);
            base.Controls.Add(this.panel1);
            base.Font = new Font("Courier New", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Name = "BitMaskEditCtl";
            base.Padding = new System.Windows.Forms.Padding(4);
            base.Size = new Size(0x164, 0xd7);
            base.Load += new EventHandler(this.BitMaskEditCtl_Load);
            this.numericUpDownBitMapSize.EndInit();
            this.panelTopContainer.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            this.panelTopTop.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
