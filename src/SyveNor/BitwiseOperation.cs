/*
 * Applies one of eight bitwise operations to a value and shows the result before it is committed.
 * The current-value box and the operation combo feed Recalculate, which combines the current bytes
 * with either a byte mask (OR, AND, XOR) or a bit count (shifts and rotations) and writes the
 * result into the preview box. Edits to the current value, the mask, the bit count or the chosen
 * operation all rerun Recalculate through handlers wired in InitializeComponent. Bytes, Length,
 * Endian and EditStyle push settings to the edit boxes; EditStyle, Length and Bytes also relayout
 * the columns with ResizeComponents. Accept and Close report back through the ExitControl event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using static SyveNor.WindowsNativeAPI;
namespace SyveNor
{
    /// <summary>
    /// This control lets the user apply a bitwise operation to a value and preview the result.
    /// It isn't meant to be called directly.
    /// </summary>
    public partial class BitwiseOperation : UserControl
    {
        /// <summary>
        /// Pixel gap placed between layout columns, taken from the width of one "W" in the
        /// control's font when the control is constructed.
        /// </summary>
        int SeparatorWidth;
        public delegate void ExitEventHandler(byte[] bytes, bool CancelButtonPressed);
        /// <summary>
        /// Backing delegate for ExitControl; the add and remove accessors only change it through
        /// the compare-exchange loops below.
        /// </summary>
        ExitEventHandler ExitEvent;
        public event ExitEventHandler ExitControl
        {
            // Lock-free subscribe: builds the combined delegate from the value read, and retries
            // if another thread replaced ExitEvent before the swap, so no concurrent subscription
            // is lost.
            add
            {
                ExitEventHandler handler = ExitEvent;
                ExitEventHandler assumed;
                do
                {
                    assumed = handler;
                    ExitEventHandler wanted = (ExitEventHandler)Delegate.Combine(assumed, value);
                    handler = Interlocked.CompareExchange(ref ExitEvent, wanted, assumed);
                }
                while (handler != assumed);
            }
            // Mirror of add, using Delegate.Remove inside the same retry loop.
            remove
            {
                ExitEventHandler handler = ExitEvent;
                ExitEventHandler assumed;
                do
                {
                    assumed = handler;
                    ExitEventHandler wanted = (ExitEventHandler)Delegate.Remove(assumed, value);
                    handler = Interlocked.CompareExchange(ref ExitEvent, wanted, assumed);
                }
                while (handler != assumed);
            }
        }
        public BitwiseOperation() {
            
            InitializeComponent();
            // The gap is measured after InitializeComponent so that the designer font is the one
            // measured.
            const string testString = "W";
            Graphics g = this.CreateGraphics();
            SizeF sz = g.MeasureString(testString, Font);
            SeparatorWidth = (int)sz.Width;
            g.Dispose();
            // Selecting the first operation (OR) fires comboBoxOperation_SelectedIndexChanged,
            // which shows the mask box and computes the first preview; the handler is only
            // attached once InitializeComponent has run.
            this.comboBoxOperation.SelectedIndex = 0;
        }
        
       
        private void BitwiseOperation_Load(object sender, EventArgs e)
        {
           
        }

        public HexViewerDataDispalyMode EditStyle
        {
            get { return numericEditBoxCurrentValue.EditStyle; }
            set
            {
                // Setting the combo text can raise comboBoxDisplayStyle_SelectedIndexChanged,
                // which calls back into this setter; that handler only does so when the mode
                // differs.
                comboBoxDisplayStyle.Text = value.ToString();
                numericEditBoxCurrentValue.EditStyle = value;
                numericEditBoxPreview.EditStyle = value;
                numericEditBoxParameter.EditStyle = value;
                ResizeComponents();
            }
        }
        public Endianness Endian
        {
            set
            {
                numericEditBoxCurrentValue.Endian = value;
                numericEditBoxPreview.Endian = value;
                numericEditBoxParameter.Endian = value;
                Invalidate();
            }
        }
        public LengthInBytes Length
        {
            set
            {
                numericEditBoxCurrentValue.Length = value;
                numericEditBoxParameter.Length = value;
                numericEditBoxPreview.Length = value;
                // Caps the bit-count spinner at eight times getNumericLength of the preview box,
                // replacing the designer maximum of 8.
                this.numericUpDownParameter.Maximum = 8 * numericEditBoxPreview.getNumericLength();
                ResizeComponents();
            }
        }
        /// <summary>
        /// Lays the columns out left to right: each column starts SeparatorWidth past the right
        /// edge of the widest element of the column before it. With the designer sizes, the
        /// current-value column ends at max(6+71, 9+42) = 77, so the operation column starts at 77
        /// + SeparatorWidth.
        /// </summary>
        void ResizeComponents()
        {
            SuspendLayout();
            try
            {
                int currentWidth = SeparatorWidth + Math.Max(this.labelCurrentValue.Left + this.labelCurrentValue.Width, numericEditBoxCurrentValue.Left + numericEditBoxCurrentValue.Width);
                labelOperation.Left = currentWidth;
                comboBoxOperation.Left = currentWidth;
                int operationWidth = SeparatorWidth + Math.Max(labelOperation.Left + labelOperation.Width, comboBoxOperation.Left + comboBoxOperation.Width);
                labelParameter.Left = operationWidth;
                numericEditBoxParameter.Left = operationWidth;
                numericUpDownParameter.Left = operationWidth;
                // The parameter column is as wide as the wider of the mask box and the spinner,
                // because the two share one spot and only one is visible.
                int parameterWidth = SeparatorWidth + Math.Max(labelParameter.Left + labelParameter.Width, numericEditBoxParameter.Left + Math.Max(this.numericUpDownParameter.Width, numericEditBoxParameter.Width));
                labelEqualSign.Left = parameterWidth;
                int equalSignWidth = SeparatorWidth + labelEqualSign.Left + labelEqualSign.Width;
                labelPreview.Left = equalSignWidth;
                numericEditBoxPreview.Left = equalSignWidth;

                // Keeps the buttons' original spacing: with the designer positions, Accept sits 71
                // pixels left of Close. Close is then right-aligned to the preview box.
                int widthOffset = buttonAccept.Left - buttonClose.Left;
                buttonClose.Left = numericEditBoxPreview.Right - buttonClose.Width;
                buttonAccept.Left = buttonClose.Left + widthOffset;
                // Adds the left margin of the first label on the right side too.
                Width = buttonClose.Right + labelCurrentValue.Left;
                
            }
            catch (Exception)
            {

            }
            finally { ResumeLayout(); }
        }
      
    

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Reports a cancel with no bytes, then closes the host; the cast means the control is
            // expected to sit directly in a ContextMenuStrip.
            this.OnExitControl(null, true);
            ((ContextMenuStrip)this.Parent).Close();

        }
        public byte[] Bytes
        {

            // The getter returns the computed result from the preview box, while the setter loads
            // the value to operate on into the current-value box.
            get { return numericEditBoxPreview.Bytes; }
            set
            {
                
                numericEditBoxCurrentValue.Bytes = value;
                ResizeComponents();
            }
        }
        private void numericEditBox1_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {

        }

        /// <summary>
        /// Also handles TextChanged of the current-value and mask boxes, so it runs on every edit
        /// of either. Indexes follow the designer item order: 0 to 2 take a byte mask, 3 to 7 take
        /// a bit count.
        /// </summary>
        private void comboBoxOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxOperation.SelectedIndex)
            {
                //Logical, show mask
                case 0:
                case 1:
                case 2:
                     numericEditBoxParameter.Visible = true;
                    numericUpDownParameter.Visible = false;
                    labelParameter.Text = "Mask";
                    labelParameter.Visible = true;
                    break;
                //FIELDS BITS SHIFTED
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    numericEditBoxParameter.Visible = false;
                    numericUpDownParameter.Visible = true;
                    // The spinner is moved onto the mask box's spot so both kinds of parameter
                    // appear in the same column.
                    numericUpDownParameter.Location = numericEditBoxParameter.Location;
                    labelParameter.Text = "Bits";
                    labelParameter.Visible = true;
                    break;
                  
            }
          
            Recalculate();
            
        }
        /// <summary>
        /// ShiftRight in terms of Bytes
        /// </summary>
        /// <param name="ToMove"></param>
        /// <param name="BytesCount"></param>
        public void ShiftBytesRight(byte[] ToMove, int BytesCount)
        {
            // Converts a byte count to a bit count and delegates to ByteMath.
            ByteMath.ShiftBitsRight(ToMove, BytesCount * 8);
        }
        /// <summary>
        /// ShiftBytesLeft moves all of the bits to the left. 
        /// </summary>
        /// <param name="ToMove">This is the bit array in which to move the bits.</param>
        /// <param name="BytesCount">This is how many bytes to move the bits.</param>
        public void ShiftBytesLeft(byte[] ToMove, int BytesCount)
        {
            ByteMath.ShiftBitsLeft(ToMove, BytesCount * 8);
        }
        /// <summary>
        /// This method arithmetically shifts the bits of a an array of bytes by a number of bits to the right.
        /// It preserves the MSB while shifting, implying loss of information in the bits being shifted out to the right.
        /// </summary>
        /// <param name="ToMove">This is the array that reprents the data upon which the arithmetic shift is performed</param>
        /// <param name="BytesCount">This is the number of bits to shift the data by.</param>
        public void ArithmeticShiftBitsRight(byte[] ToMove, int BytesCount)
        {
            // The parameter is a bit count despite its name. Shifts over 8 bits run as repeated
            // 8-bit passes, so each pass moves bits across at most one byte boundary.
            while (BytesCount > 8) { ArithmeticShiftBitsRight(ToMove, 8); BytesCount -= 8; }
           
           
            byte overflow = 0;
            byte overheadMask = 0;
            // Element 0 is treated as most significant. Each byte keeps its low bits as carry for
            // the next byte, which receives them at its top. Example with [0x90, 0x01] and 2: the
            // sign bit of 0x90 is set, so the fill mask is 0xC0 and element 0 becomes 0x24|0xC0 =
            // 0xE4; element 1 becomes 0x00, giving 0xE400.
            for (int i = 0; i < ToMove.Length; ++i)
            {
                overheadMask = 0;
                if ((i == 0) && ((ToMove[i] & 0x80) == 0x80))
                {
                    
                    // Builds a mask of as many top bits as the shift count, e.g. 3 gives
                    // 0x80+0x40+0x20 = 0xE0, to copy the sign bit into the vacated positions.
                    byte currentOverheadMask = 0x80;
                    for (int j = 0; j < BytesCount; ++j)
                    {
                        overheadMask += currentOverheadMask;
                        currentOverheadMask >>= 1;
                    }

                }
                // With a count of 0, the shift by 8 leaves nothing once cast to byte, so no carry
                // is produced.
                byte nextOverFlow = (byte)(ToMove[i] << (8 - BytesCount));
                ToMove[i] = (byte)((ToMove[i] >> BytesCount) | overflow);
                if (i == 0)
                    ToMove[i] = (byte)(ToMove[i] | overheadMask);
                overflow = nextOverFlow;


            }
        }

        /// <summary>
        /// This method rotates the bits to the right. Those bits that 
        /// reach the end of the byte array are rotated to the beginning.
        /// </summary>
        /// <param name="ToMove">This is the array whose bits are rotated.</param>
        /// <param name="BytesCount">This is the number of bits to rotate the data by.</param>
        
        public void RotateBitsRight(byte[] ToMove, int BytesCount)
        {
            // Same carry scheme as the arithmetic shift without sign fill. After the loop, the
            // carry holds the bits that fell off the least significant byte, and they wrap into
            // element 0. Example with [0x01, 0x02] and 4: the loop yields [0x00, 0x10] with carry
            // 0x20, so the result is [0x20, 0x10], that is 0x2010.
            while (BytesCount > 8) { RotateBitsRight(ToMove, 8); BytesCount -= 8; }
            byte overflow = 0;

            for (int i = 0; i < ToMove.Length; ++i)
            {
                byte nextOverFlow = (byte)(ToMove[i] << (8 - BytesCount));
                ToMove[i] = (byte)((ToMove[i] >> BytesCount) | overflow);
                
                overflow = nextOverFlow;
               
                   
                
            }
            
            ToMove[0] = (byte)(ToMove[0] | overflow);
            
        }
        /// <summary>
        /// This method rotates the bits to the left. Those bits that 
        /// reach the end of the byte array are rotated to the beginning.
        /// </summary>
        /// <param name="ToMove"></param>
        /// <param name="BytesCount"></param>
      
        public void RotateBitsLeft(byte[] ToMove, int BytesCount)
        {
            // Walks from the last, least significant, byte toward element 0, moving each byte's
            // top bits into the low end of the byte before it. The top bits of element 0 wrap into
            // the last byte. Example with [0x12, 0x34] and 4: the loop gives [0x23, 0x40] with
            // carry 0x01, so the result is [0x23, 0x41].
            while (BytesCount > 8) { RotateBitsLeft(ToMove, 8); BytesCount -= 8; }
            byte overflow = 0;
            
            for (int i = ToMove.Length - 1; i >= 0; --i)
            {
                byte nextOverFlow = (byte)(ToMove[i] >> (8 - BytesCount));
                ToMove[i] = (byte)((ToMove[i] << BytesCount) | overflow);
                
                overflow = nextOverFlow;
            }
            ToMove[ToMove.Length - 1] = (byte)(ToMove[ToMove.Length - 1] | overflow);

 
        }

      
      
        /// <summary>
        /// Produces the preview from the current value and whichever parameter the selected
        /// operation uses.
        /// </summary>
        private void Recalculate()
        {
          
            byte[] current = numericEditBoxCurrentValue.Bytes;
            byte[] parameter = numericEditBoxParameter.Bytes;
            // The result always has the current value's length. The logical cases pair bytes by
            // index only up to the shorter array, so any current bytes beyond the mask's length
            // come out as zero.
            byte[] preview = new byte[current.Length];
            int minLength = Math.Min(current.Length, parameter.Length);
            switch (comboBoxOperation.SelectedIndex)
            {
                
                //LOGICAL BITS
                case 0: //OR
                    for (int i = 0; i < minLength; ++i)
                    {
                        preview[i] = (byte)((current[i]) | (parameter[i]));
                    }
                    numericEditBoxPreview.Bytes = preview;
                    break;
                case 1:
                    for (int i = 0; i < minLength; ++i)
                    {
                        preview[i] = (byte)((current[i]) & (parameter[i]));
                    }
                    numericEditBoxPreview.Bytes = preview;
                    break;
                case 2:
                    for (int i = 0; i < minLength; ++i)
                    {
                        preview[i] = (byte)((current[i]) ^ (parameter[i]));
                    }
                    numericEditBoxPreview.Bytes = preview;
                    break;
                //FIELDS BITS SHIFTED
                case 3:
                    {
                        // The shift and rotate cases modify the array read from the current-value
                        // box in place, then hand that array to the preview box; the spinner keeps
                        // the count between 0 and its Maximum.
                        ByteMath.ShiftBitsRight(current, (int)numericUpDownParameter.Value);
                        numericEditBoxPreview.Bytes = current;
                        break;
                    }
                case 4:
                    {
                        ArithmeticShiftBitsRight(current, (int)numericUpDownParameter.Value);
                        numericEditBoxPreview.Bytes = current;
                        break;
                    }
                case 5:
                    {
                        ByteMath.ShiftBitsLeft(current, (int)numericUpDownParameter.Value);
                        numericEditBoxPreview.Bytes = current;
                        break;
                    }
                case 6:
                    {
                        RotateBitsRight(current, (int)numericUpDownParameter.Value);
                        numericEditBoxPreview.Bytes = current;
                        break;
                    }
                case 7:
                    {
                        RotateBitsLeft(current, (int)numericUpDownParameter.Value);
                        numericEditBoxPreview.Bytes = current;
                        break;
                    }
           
            }
        }

        private void buttonAccept_Click(object sender, EventArgs e)
        {
            // Unlike Close, this reports the preview bytes with the cancel flag false and leaves
            // closing to the subscriber.
            this.OnExitControl(this.numericEditBoxPreview.Bytes, false);
        }

        private void labelFormat_Click(object sender, EventArgs e)
        {
            this.EditStyle = HexViewerDataDispalyMode.HEX;
        }

        private void comboBoxDisplayStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indexes follow the designer item order Hex, Decimal, Octal, Binary. Each check stops
            // the EditStyle setter from being re-entered when the mode is already in place, since
            // that setter writes back to this combo.
            switch (comboBoxDisplayStyle.SelectedIndex)
            {
                case 0:
                    if (EditStyle != HexViewerDataDispalyMode.HEX)
                        EditStyle = HexViewerDataDispalyMode.HEX;
                    break;
                case 1:
                    if (EditStyle != HexViewerDataDispalyMode.DECIMAL)
                        EditStyle = HexViewerDataDispalyMode.DECIMAL;
                    break;
                case 2:
                    if (EditStyle != HexViewerDataDispalyMode.OCTAL)
                        EditStyle = HexViewerDataDispalyMode.OCTAL;
                    break;
                case 3:
                    if (EditStyle != HexViewerDataDispalyMode.BINARY)
                        EditStyle = HexViewerDataDispalyMode.BINARY;
                    break;
            }
        }

        private void toolStripContainer1_TopToolStripPanel_Click(object sender, EventArgs e)
        {

        }

        private void BitwiseOperation_MouseLeave(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Raises the ExitControl event when the Accept or the Close button is pressed.
        /// </summary>
        /// <param name="bytes">These are the bytes being assigned to the control as a new value</param>
        /// <param name="CancelButtonPressed">This flag indicates if the user has opted to dismiss the control. True if the 
        /// Close button was pressed, False when the values are accepted.</param>

        protected virtual bool OnExitControl(byte[] bytes, bool CancelButtonPressed)
        
        {
            // Close passes null bytes, so subscribers must check the flag before using the array.
            // The method returns true whether or not anyone is subscribed.
            if (ExitEvent != null)
                ExitEvent(bytes, CancelButtonPressed);
            return true;
        }

        private void numericUpDownParameter_ValueChanged(object sender, EventArgs e)
        {
            // A new bit count reruns the selected shift or rotation.
            Recalculate();
        }
    }
}
