/*
 * Lets the user choose to save the visible part, the entire image or a row range, and reports the
 * choice through SaveDialogResult with StartRow and EndRow. Callers set Rows and Columns before
 * showing the dialog. Setting Rows resets the two row spinners to span 0 to Rows, and both
 * properties recompute the size warning. The radio buttons decide which panel is shown, and OK
 * turns the checked button into a result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using static SyveNor.Utils;

namespace SyveNor.WinForms
{
    public partial class SaveImageDlg : Form
    {
        public SaveImageDlg()
        {
            InitializeComponent();
            // Both panels stay hidden until Section or Entire image is checked, since Visible is
            // checked by default.
            panelSelectRange.Visible = false;
            panelWarning.Visible = false;
            // Starting at Cancel means that closing the window any other way still reports no
            // save.
            SaveDialogResult = SaveImageDialogResult.Cancel;
        }

        public decimal StartRow
        {
            get
            {
                return numericUpDownStartValue.Value;
            }
            set { numericUpDownStartValue.Value = value; }
        }
        public decimal EndRow
        {
            get { return numericUpDownEndValue.Value; }
            set { numericUpDownEndValue.Value = value; }

        }

        public SaveImageDialogResult SaveDialogResult { get; protected set; }

        long m_Rows = 0;
        public long Rows
        {
            get { return m_Rows; }
            set
            {
                // Skipping unchanged values avoids resetting a range the user has already entered.
                if (this.Rows != value)
                {
                    m_Rows = value;
                    AdjustWarningText();
                    // Maximum must be raised before Value is set, because NumericUpDown rejects a
                    // value above its current Maximum.
                    numericUpDownStartValue.Maximum = value;
                    // Start is set before End so that the ValueChanged handlers, which keep Start
                    // at or below End, see a consistent pair.
                    numericUpDownStartValue.Value = 0;
                    numericUpDownEndValue.Maximum = value;
                    numericUpDownEndValue.Value = value;
                    labelMaximumRow.Text = string.Format("  Maximum row number is {0:###,##0}", value);

                }
            }
        }
        long m_Columns = 0;
        public long Columns
        {
            get { return m_Columns; }
            set
            {
                if (this.Columns != value)
                {
                    m_Columns = value;
                    AdjustWarningText();
                }
            }
        }

        void AdjustWarningText()
        {
            // The limit is 1024 << 14 = 16,777,216 pixels; for example 5,000 rows × 4,000 columns
            // = 20,000,000 shows the warning.
            if (Rows * Columns > (1024L << 14))
            {
                labelWarning1.Text =
                string.Format("Image is extremely large. Its size in pixels is {0:###,##0} x {1:###,##0}. It might take very long time to generate the image file and then image might be too large for most imaging applications to open properly.",
                Rows, Columns);
                // This only toggles the group box; the surrounding panelWarning is shown only
                // while Entire image is checked.
                groupBoxWarning.Visible = true;
            }
            else
            {
                groupBoxWarning.Visible = false;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            SaveDialogResult = SaveImageDialogResult.Cancel;
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (radioButtonSaveEntireImage.Checked)
            {
                SaveDialogResult = SaveImageDialogResult.SaveEntireImage;
            }
            else if (radioButtonSaveSection.Checked)
            {
                // For example, a start of 0 and an end of 3,000,000,000 gives a difference of at
                // least int.MaxValue, so the user is told to pick fewer rows.
                if ((EndRow - StartRow) >= int.MaxValue)
                {
                    System.Windows.Forms.MessageBox.Show(
                        string.Format("Number of rows you selected is too big. Please select smaller number of rows (less than {0:###,##0})", int.MaxValue),
                        "Image will be truncated", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // buttonOK carries DialogResult.OK, so resetting it to None keeps the modal
                    // dialog open for correction.
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }

                SaveDialogResult = SaveImageDialogResult.SaveSection;
            }
            else if (radioButtonSaveVisible.Checked)
            {
                SaveDialogResult = SaveImageDialogResult.SaveVisiblePart;
            }
            Close();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="It is not complex.")]
        private void radioButtonSave_CheckedChanged(object sender, EventArgs e)
        {
            // Visible is the fallback when no button reports Checked, for example while a change
            // is in progress.
            RadioButton rb = radioButtonSaveVisible;
            if (radioButtonSaveVisible.Checked)
                rb = radioButtonSaveVisible;
            if (radioButtonSaveSection.Checked)
                rb = radioButtonSaveSection;
            if (radioButtonSaveEntireImage.Checked)
                rb = radioButtonSaveEntireImage;

            this.SuspendLayout();
            panelSelectRange.Visible = (rb == radioButtonSaveSection);
            panelWarning.Visible = (rb == radioButtonSaveEntireImage);
            this.ResumeLayout();
        }

        private void numericUpDownEndValue_ValueChanged(object sender, EventArgs e)
        {
            // Lowering End pulls Start down with it, so start 50 and end 100 with end set to 30
            // gives start 30.
            numericUpDownStartValue.Value = Math.Min(numericUpDownStartValue.Value, numericUpDownEndValue.Value);
        }

        private void numericUpDownStartValue_ValueChanged(object sender, EventArgs e)
        {
            // Raising Start pushes End up, so Start never exceeds End.
            numericUpDownEndValue.Value = Math.Max(numericUpDownStartValue.Value, numericUpDownEndValue.Value);
        }

    }
}
