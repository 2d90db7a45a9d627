using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Common_Globalization;

namespace SyveNor
{
    /// <summary>
    /// UserControl for the Charts.
    /// It contains two tab pages with the Chart control (Histogram) and the data grid (Data) 
    /// </summary>
    public partial class ChartsExt : UserControl
    {
        /// <summary>
        /// These are the wBar and enable codes of the native scroll bar calls. Only SB_HORZ is
        /// passed here.
        /// </summary>
        private const int SB_HORZ = 0;
        private const int SB_VERT = 1;
        private const int ESB_DISABLE_BOTH = 3;
        private const int ESB_ENABLE_BOTH = 0;

        /// <summary>
        /// Backing field of the Data (public) property
        /// </summary>
        private Stats m_Data;

        /// <summary>
        /// Rows (data items) in the table/grid, for all tab pages: Chart, Value/Frequency and Data.
        /// M_AllDataItems must contain all valid rows (items)
        /// </summary>
        private List<LineItem> m_AllDataItems;

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartsExt()
        {
            // This must come first, because every control used below is created here.
            this.InitializeComponent();

            // The CheckBoxes value is not stored in the Chart
            this.checkBoxCumulative.Checked = this.chart1.Cumulative;

            // The CheckBoxes value is not stored in the Chart
            this.checkBoxUseLogarithmicScale.Checked = this.chart1.UseLogarithmicScale;

            // Initialize the Logarithmic Scalie Factor
            this.trackBar1.Value = this.chart1.LogFactor;

            // The Track Bar eneable/disable state cannot be changed from the Designer
            this.trackBar1.Enabled = false;
            // The track bar starts hidden and disabled. Only the log-scale checkbox handler turns
            // it on.
            this.trackBar1.Visible = false;

            // All tables/grids should be either top, or bottom aliged
            // hiding the horizontal scrollbar is equivalent to aligining the text to the top.
            this.HideHorizontalScrollBar(this.objectListViewDataLine);
            this.HideHorizontalScrollBar(this.objectListViewStatistics);

            // The designer fills the chart with sample values. Clearing them means nothing is
            // drawn until Data is set.
            this.chart1.Data = null;
        }

        /// <summary>
        /// Applies the text translations
        /// </summary>
        public void ApplyLanguage()
        {
            // The message is translated once and shared by all three grids.
            string emptyList = CommonGlobalization.Instance.Translate("No file is open");
            this.objectListViewAllData.EmptyListMsg = emptyList;
            this.objectListViewDataLine.EmptyListMsg = emptyList;
            this.objectListViewStatistics.EmptyListMsg = emptyList;

            this.Invalidate();
        }

        /// <summary>
        /// Updates the objectListViewAllData.EmptyListMsg based on the progress
        /// </summary>
        /// <param name="progress">percent completed</param>
        public void ShowProgress(double progress)
        {
            // The percentage is formatted as {0:00.00}, so 5.5 shows as 05.50.
            string progressText = CommonGlobalization.Instance.Translate(
                string.Format("Collecting Histogram Data, Please wait....(progress: {0:00.00}%)", progress));
            this.objectListViewAllData.EmptyListMsg = progressText;
            this.objectListViewDataLine.EmptyListMsg = progressText;
            this.objectListViewStatistics.EmptyListMsg = progressText;

            this.Invalidate();
        }

        /// <summary>
        /// Hides the horizontal scroll bar of the ObjectListView
        /// </summary>
        /// <param name="lv">ObjectListiView</param>
        private void HideHorizontalScrollBar(BrightIdeasSoftware.ObjectListView lv)
        {
            // Reading Handle creates the native window if it does not exist yet. A bShow of 0
            // hides the bar.
            // The user32 call is missing outside Windows; the bar then simply stays.
            try
            {
                ChartsExt.ShowScrollBar(lv.Handle, ChartsExt.SB_HORZ, 0);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
            }
        }

        /// <summary>
        /// Hide horizontal scrollbar
        /// </summary>
        /// <param name="hWnd">ObjectListView control handle</param>
        /// <param name="wBar">The scroll bar to be shown or hidden. This parameter can be one of the following values.
        /// 0 SB_HORZ
        /// 1 SB_VERT
        /// 2 SB_CTL
        /// 3 SB_BOTH </param>
        /// <param name="bShow">Specifies whether a scroll bar is to be shown or hidden. This parameter can be one of the following values.
        /// 0 Hide the scroll bar.
        /// nonzero Show the scroll bar.</param>
        /// <returns>true if the call is successful; false otherwise</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowScrollBar")]
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, int bShow);

        /// <summary>
        /// Hide horizontal scroll bars for all ObjectListView controls  that are used in the control
        /// </summary>
        public void HideHorizontalScrollbars()
        {
            try
            {
                ChartsExt.ShowScrollBar(this.objectListViewDataLine.Handle, ChartsExt.SB_HORZ, 0);
                ChartsExt.ShowScrollBar(this.objectListViewStatistics.Handle, ChartsExt.SB_HORZ, 0);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
            }
        }

        /// <summary>
        /// Updates the DataLine_ObjectListView with the data collected by the chart when the Mouse moves over the  chart (section)
        /// </summary>
        /// <param name="sender"> Event sender</param>
        /// <param name="e">ChartMouseMovedEventArgs: value, probability, frequencies and cumulative_frequencies are collected when the mouse moves over a histogram bar</param>
        private void chart1_ChartMouseMove(object sender, ChartMouseMoveEventArgs e)
        {
            LineItem item = new LineItem();
            // Only the decimal value is taken from the event. The hex and ASCII columns keep
            // whatever LineItem yields by default.
            item.ValueDec = e.Value;
            item.Probability = e.Probability;
            item.Frequencies = e.Frequencies;
            item.CumulativeFrequencies = e.CumulativeFrequencies;

            List<LineItem> items = new List<LineItem>();
            items.Add(item);

            this.objectListViewDataLine.Objects = items;

            // The scroll bar is hidden again after the rows are replaced.
            this.HideHorizontalScrollBar(this.objectListViewDataLine);
            this.HideHorizontalScrollBar(this.objectListViewStatistics);
        }

        /// <summary>
        /// Gets or sets the statistics shown by the control.
        /// A non-null value updates the chart, the data grid (all rows), the statistics and the data line.
        /// A null value clears the chart and all grids and shows the "No file is open" message.
        /// </summary>
        public Stats Data
        {
            get
            {
                return this.m_Data;
            }

            set
            {
                this.m_Data = value;
                // A non-null value replaces the chart, all rows, the statistics and the data line.
                // Null clears them all.
                if (value != null)
                {
                    // Updates the chart
                    this.chart1.Data = value.Frequencies;

                    // Populates the data griud (All Data). It knows how to handle an empty table
                    this.m_AllDataItems = new List<LineItem>();
                    long cumulativeFrequencies = 0;
                    for (int ix = 0; ix < value.Frequencies.Length; ix++)
                    {
                        LineItem li = new LineItem();
                        // The row index is the value itself, so row ix describes how often value
                        // ix occurs.
                        li.ValueDec = ix;
                        // This is a running sum in index order. For frequencies {2, 5, 3} the
                        // cumulative column reads 2, 7, 10.
                        cumulativeFrequencies = cumulativeFrequencies + value.Frequencies[ix];
                        li.CumulativeFrequencies = cumulativeFrequencies;
                        li.Frequencies = value.Frequencies[ix];
                        this.m_AllDataItems.Add(li);
                    }

                    for (int ix = 0; ix < this.m_AllDataItems.Count; ix++)
                    {
                        // This runs after the first loop because the total count is only known
                        // then: the last running sum equals the sample size. For frequencies {1,
                        // 3} the total is 4, so the probabilities are 0.25 and 0.75. With a total
                        // of 0 every entry is 0/0 in float arithmetic, which gives NaN.
                        this.m_AllDataItems[ix].Probability = ((float)this.m_AllDataItems[ix].Frequencies) / ((float)cumulativeFrequencies);
                    }

                    this.objectListViewAllData.Objects = this.m_AllDataItems;

                    // Update Histogram tab page - statistics
                    this.objectListViewStatistics.Objects = new List<object>() { value };

                    // Updates the data line = for the First item only
                    this.objectListViewDataLine.Objects = new List<LineItem>() { this.m_AllDataItems[0] };
                }
                else
                {
                    this.chart1.Data = null;
                    this.objectListViewAllData.Objects = null;

                    this.objectListViewStatistics.Objects = null;
                    this.objectListViewStatistics.EmptyListMsg = "No file is open";

                    this.objectListViewDataLine.Objects = null;
                    this.objectListViewDataLine.EmptyListMsg = "No file is open";
                }

                // Set ust in case
                this.HideHorizontalScrollBar(this.objectListViewStatistics);
                this.HideHorizontalScrollBar(this.objectListViewDataLine);
            }
        }

        /// <summary>
        /// Shows or hides the wait indicators: the "Analyzing..." message on all grids and the chart's wait indicator.
        /// When hidden, the grids show the translated "No file is open" message.
        /// </summary>
        public bool WaitIndicators
        {
            set
            {
                if (value)
                {
                    this.objectListViewAllData.EmptyListMsg = "Analyzing...";
                    this.objectListViewDataLine.EmptyListMsg = "Analyzing...";
                    this.objectListViewStatistics.EmptyListMsg = "Analyzing...";
                }
                else
                {
                    this.objectListViewAllData.EmptyListMsg = CommonGlobalization.Instance.Translate("No file is open");
                    this.objectListViewDataLine.EmptyListMsg = CommonGlobalization.Instance.Translate("No file is open");
                    this.objectListViewStatistics.EmptyListMsg = CommonGlobalization.Instance.Translate("No file is open");
                }

                // The chart's wait indicator follows the same flag as the grid messages.
                this.chart1.WaitIndicator = value;
            }
        }


        private void ChartsExt_Load(object sender, EventArgs e)
        {
            // All tables/grids should be either top, or bottom aliged
            // hiding the horizontal scrollbar is equivalent to aligining the text to the top.
            this.HideHorizontalScrollBar(this.objectListViewDataLine);
            this.HideHorizontalScrollBar(this.objectListViewStatistics);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // This is set again on every resize so the single-row grids keep no scroll bars.
            this.objectListViewDataLine.Scrollable = false;
            this.objectListViewStatistics.Scrollable = false;
        }

        private void checkBoxCumulative_CheckedChanged(object sender, EventArgs e)
        {
            this.chart1.Cumulative = this.checkBoxCumulative.Checked;
        }

        private void copySelectionToClipbordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // True restricts the copy to the selected rows of the Data tab.
                Clipboard.SetText(this.GetDataAsCSVString(true), TextDataFormat.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot copy to clipboard: " + ex.Message, "Cannot copy to clipboard.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void copyAllDataToClipboardCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText(this.GetDataAsCSVString(false), TextDataFormat.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot copy to clipboard: " + ex.Message, "Cannot copy to clipboard.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void saveAllDataAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // saveFileDialog1 is shared with the image export, so every property is set again
                // here before showing it.
                this.saveFileDialog1.AddExtension = true;
                this.saveFileDialog1.CheckPathExists = true;
                this.saveFileDialog1.DefaultExt = ".csv";
                // The text written is the same CSV whatever filter is chosen.
                this.saveFileDialog1.Filter = "Text file (*.txt)|*.txt|CSV file (*.csv)|*.csv|Any file (*.*)|*.*";
                this.saveFileDialog1.Title = "Select name and format of the file to save";

                if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string fileName = this.saveFileDialog1.FileName;
                    // File.CreateText creates the file or overwrites an existing one and writes
                    // UTF-8.
                    using (StreamWriter sw = File.CreateText(fileName))
                    {
                        sw.Write(this.GetDataAsCSVString(false));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot save data: " + ex.Message, "Cannot save the file.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private string GetDataAsCSVString(bool selectedOnly)
        {
            StringBuilder sb = new StringBuilder();
            // The header is always written, so an empty grid still produces one line.
            sb.AppendLine("Value, Frequencies, Cumulative, Probability");

            // What is exported depends on the visible tab. On the Data tab it is every row, or
            // only the selected ones. On any other tab it is the single data line, and
            // selectedOnly has no effect there.
            if (this.tabControl1.SelectedTab == this.tabPageData)
            {
                for (int ix = 0; ix < this.objectListViewAllData.Items.Count; ix++)
                {
                    if (!selectedOnly || this.objectListViewAllData.GetItem(ix).Selected)
                    {
                        // The index is the list's display index, so exported rows follow the
                        // grid's current order.
                        LineItem lineItem = (LineItem)this.objectListViewAllData.GetModelObject(ix);
                        sb.AppendLine(lineItem.ToString());
                    }
                }
            }
            else
            {
                if (this.objectListViewDataLine.Items.Count > 0)
                {
                    LineItem lineItem = (LineItem)this.objectListViewDataLine.GetModelObject(0);
                    sb.AppendLine(lineItem.ToString());
                }
            }

            return sb.ToString();
        }

        private void copyImageToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetImage(this.chart1.Image);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot copy to clipboard: " + ex.Message, "Cannot copy to clipboard.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.saveFileDialog1.AddExtension = true;
                this.saveFileDialog1.CheckPathExists = true;
                this.saveFileDialog1.DefaultExt = ".png";
                this.saveFileDialog1.Filter = "Bitmap (*.bmp)|*.bmp|GIF file (*.gif)|*.gif|JPEG file (*.jpg)|*.jpg|PNG file (*.png)|*.png";
                this.saveFileDialog1.Title = "Select name and format of the file to save";

                if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string fileName = this.saveFileDialog1.FileName;
                    ImageFormat imageFormat = ImageFormat.Bmp;
                    // FilterIndex is 1-based and follows the order of the Filter string, so "PNG
                    // file" gives 4. The encoder is chosen from the filter, not from the typed
                    // extension. Any other index keeps Bmp.
                    switch (this.saveFileDialog1.FilterIndex)
                    {
                        case 1:
                            imageFormat = ImageFormat.Bmp;
                            break;
                        case 2:
                            imageFormat = ImageFormat.Gif;
                            break;
                        case 3:
                            imageFormat = ImageFormat.Jpeg;
                            break;
                        case 4:
                            imageFormat = ImageFormat.Png;
                            break;
                        default:
                            break;
                    }

                    // The saved image is the chart's Image as it is, whatever size the control
                    // has.
                    this.chart1.Image.Save(fileName, imageFormat);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot save image: " + ex.Message, "Cannot save the file.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switching to the Data tab first makes a following copy read the selected rows of
            // that grid and not the single data line.
            this.tabControl1.SelectedTab = this.tabPageData;
            this.objectListViewAllData.SelectAll();
        }


        private void checkBoxUseLogarithmicScale_CheckedChanged(object sender, EventArgs e)
        {
            this.chart1.UseLogarithmicScale = this.checkBoxUseLogarithmicScale.Checked;

            // The track bar only has an effect with the logarithmic scale, so it follows that
            // checkbox.
            this.trackBar1.Enabled = this.checkBoxUseLogarithmicScale.Checked;
            this.trackBar1.Visible = this.checkBoxUseLogarithmicScale.Checked;
        }

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            // The value stays within the designer range of 1 to 64.
            this.chart1.LogFactor = this.trackBar1.Value;
        }
    }
}
