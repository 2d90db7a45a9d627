/*
 * Modal dialog that lists the bytes of one history action, either inserted or removed, in a hex
 * list with limited editing and menus. The constructor chosen decides where the bytes come from: a
 * file, or the ActionItem's stored values. On Load the list is filled, then ApplyLanguage writes
 * the title and a description of the action's length and start address. Those numbers are shown in
 * hex or decimal depending on NumbersAsHex.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Common_Globalization;
using SyveNor;

namespace HexViewer
{
    public class HistoryDetailsViewDlg : Form
    {
        /// <summary>
        /// Supplies the values, RepeatCount, Length and StartAddress shown by the dialog.
        /// </summary>
        private ActionItem m_ActionItem = null;
        /// <summary>
        /// Non-null makes Load read from this file instead of from the ActionItem.
        /// </summary>
        private string m_FileName = null;
        private bool m_NumbersAsHex = false;
        /// <summary>
        /// True selects NewValues and the "inserted" wording; false selects OldValues and the
        /// "removed" wording.
        /// </summary>
        private bool m_NewValueColumn = false;
        private System.ComponentModel.IContainer components = null;
        private VerySimpleListView verySimpleListView1;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelDescription;

        //  Constructor for File-Backed Viewer
        public HistoryDetailsViewDlg( ActionItem ai, string FileName, bool NumbersAsHex, bool newValueColumn)
        {
            InitializeComponent();
            m_FileName = FileName;
            m_ActionItem = ai;
            m_NumbersAsHex = NumbersAsHex;
            m_NewValueColumn = newValueColumn;
        }
        //  Constructor for purely in-Memory Viewer...
        public HistoryDetailsViewDlg( ActionItem ai, bool NumbersAsHex, bool newValueColumn)
        {
            InitializeComponent();
            m_FileName = null;
            m_ActionItem = ai;
            m_NumbersAsHex = NumbersAsHex;
            m_NewValueColumn = newValueColumn;
        }

        /// <summary>
        /// Keeps the OK button centred. For example, a width of 465 and a button of 75 give Left =
        /// 195, which matches the designer position.
        /// </summary>
        private void panelButtons_Resize( object sender, EventArgs e )
        {
            buttonOK.Left = ( panelButtons.Width - buttonOK.Width ) / 2;
        }
        private void HistoryDetailsViewDlg_Load( object sender, EventArgs e )
        {
            if ( m_FileName != null )
            {
                // File-backed entries are read from offset 0; otherwise the new or old values are
                // shown, repeated RepeatCount times.
                verySimpleListView1.LoadFromFile( m_FileName, 0 );
            }
            else
            {
                verySimpleListView1.LoadFromMemory( m_NewValueColumn ? m_ActionItem.NewValues : m_ActionItem.OldValues, m_ActionItem.RepeatCount, ByteType.Unchanged );
            }
            // The list is loaded before these restrictions are set; ApplyLanguage then replaces
            // the designer placeholder texts.
            verySimpleListView1.LimitedMenuOptions = true;
            verySimpleListView1.LimitedEditing = true;
            ApplyLanguage();
        }
        /// <summary>
        /// Swaps the exact "{0}" and "{1}" placeholders in the translated text for format
        /// specifiers before formatting. With Length 1234 and StartAddress 4096, hex gives
        /// "000004D2" and "00001000", while decimal gives "1,234" and "4,096" using the culture's
        /// group separator. A translation whose placeholders already carry a format is left as it
        /// is.
        /// </summary>
        private void ApplyLanguage()
        {
            string FormattedText;
            if (m_NewValueColumn)
            {
                this.Text = CommonGlobalization.Instance.Translate("<!--History-->Inserted Bytes");
                FormattedText = CommonGlobalization.Instance.Translate("<!--History-->The following {0} bytes were inserted at address {1}");
            }
            else
            {
                this.Text = CommonGlobalization.Instance.Translate("<!--History-->Removed Bytes");
                FormattedText = CommonGlobalization.Instance.Translate("<!--History-->The following {0} bytes were removed starting from address {1}");
            }
            if (m_NumbersAsHex)
            {
                FormattedText = FormattedText.Replace("{0}", "{0:X8}");
                FormattedText = FormattedText.Replace("{1}", "{1:X8}");
            }
            else
            {
                FormattedText = FormattedText.Replace("{0}", "{0:###,##0}");
                FormattedText = FormattedText.Replace("{1}", "{1:###,##0}");
            }

            // The ampersand makes O the button's keyboard mnemonic.
            buttonOK.Text = CommonGlobalization.Instance.Translate("<!--History-->&OK");
            // Argument 0 is the byte count and argument 1 is the start address, matching the
            // translated texts.
            labelDescription.Text = string.Format(FormattedText, m_ActionItem.Length, m_ActionItem.StartAddress);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list is added first, so it is docked last and fills the space between the top
        /// description panel and the bottom button panel. OK is the accept button and closes the
        /// dialog with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryDetailsViewDlg));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelDescription = new System.Windows.Forms.Label();
            this.verySimpleListView1 = new VerySimpleListView();
            this.panelButtons.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 170);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(465, 34);
            this.panelButtons.TabIndex = 1;
            this.panelButtons.Resize += new System.EventHandler(this.panelButtons_Resize);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(195, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelDescription);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(8);
            this.panelTop.Size = new System.Drawing.Size(465, 45);
            this.panelTop.TabIndex = 2;
            // 
            // labelDescription
            // 
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDescription.Location = new System.Drawing.Point(8, 8);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(449, 29);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "label1";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // verySimpleListView1
            // 
            this.verySimpleListView1.ActiveSelectionBgColor = System.Drawing.Color.SteelBlue;
            this.verySimpleListView1.AddressViewMode = AddressViewMode.Decimal;
            this.verySimpleListView1.AllowColumnReorder = false;
            this.verySimpleListView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.verySimpleListView1.BytesPerLine = ((ushort)(8));
            this.verySimpleListView1.CaseSensitiveSearch = true;
            this.verySimpleListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verySimpleListView1.EmptyGridFont = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
            this.verySimpleListView1.EmptyGridMessage = null;
            this.verySimpleListView1.EmptyGridTextColor = System.Drawing.Color.CornflowerBlue;
            this.verySimpleListView1.Encoding = TextEncoding.ASCII;
            this.verySimpleListView1.FileSpec = null;
            this.verySimpleListView1.Font = new System.Drawing.Font("Courier New", 9F);
            this.verySimpleListView1.GridLines = false;
            this.verySimpleListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.verySimpleListView1.HotTracking = false;
            this.verySimpleListView1.HoverSelection = false;
            this.verySimpleListView1.IgnoreEvents = false;
            this.verySimpleListView1.InactiveSelectionBgColor = System.Drawing.Color.LightSteelBlue;
            this.verySimpleListView1.IsCloned = false;
            this.verySimpleListView1.LimitedEditing = false;
            this.verySimpleListView1.LimitedMenuOptions = false;
            this.verySimpleListView1.Location = new System.Drawing.Point(0, 45);
            this.verySimpleListView1.Name = "verySimpleListView1";
            this.verySimpleListView1.OwnerDraw = false;
            this.verySimpleListView1.SelectedActiveCellsBgColor = System.Drawing.Color.SteelBlue;
            this.verySimpleListView1.SelectedInctiveCellsBgColor = System.Drawing.Color.LightSteelBlue;
            this.verySimpleListView1.Size = new System.Drawing.Size(465, 125);
            this.verySimpleListView1.TabIndex = 0;
            this.verySimpleListView1.TopLineIndex = 0L;
            this.verySimpleListView1.UseUpperCaseForHex = EditControlTextCasing.ToUpper;
            this.verySimpleListView1.View = System.Windows.Forms.View.Details;
            this.verySimpleListView1.VirtualMode = false;
            // 
            // HistoryDetailsViewDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 204);
            this.Controls.Add(this.verySimpleListView1);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelButtons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistoryDetailsViewDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HistoryDetailsViewDlg";
            this.Load += new System.EventHandler(this.HistoryDetailsViewDlg_Load);
            this.panelButtons.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
