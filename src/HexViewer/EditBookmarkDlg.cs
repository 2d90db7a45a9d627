/*
 * Lets the user edit one bookmark's name, comment, background colour and alpha, while its start
 * address, length and stream name are shown read-only. The constructor fills the controls from the
 * item and takes a snapshot of the existing bookmark names. The OK handler then checks the new
 * name against that snapshot before changing the item. Colour and alpha edits are written to the
 * item as soon as they are made, and the preview panel is repainted from the item. The item's name
 * and comment change only when OK passes validation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace HexViewer
{
    public partial class EditBookmarkDlg : Form
    {

        // The names of the bookmarks
        List<string> m_BookmarkNames;

        // The edited bookmark item
        SyveNor.BookmarkItem m_EditedItem;
        SyveNor.Bookmarks    m_Bookmarks;

        /// <summary>
        /// Lets the duplicate check accept the item's own name, which is always present in
        /// m_BookmarkNames.
        /// </summary>
        string m_originalName;

        /// <summary>
        /// These are fields rather than constants because ApplyLanguage replaces them with
        /// translated text before OK can be clicked.
        /// </summary>
        string Verify1 = "Bookmark name cannot be empty. Please correct in order to save.";
        string Verify2 = "Bookmark name already exists. Please correct in order to save.";
        string VeriyCaption = "Cannot commit changes";

        public EditBookmarkDlg(SyveNor.BookmarkItem BI, SyveNor.Bookmarks Bookmarks)
        {
            InitializeComponent();

            // Assign initial values
            this.textBoxBookmarkName.Text = BI.Name;
            this.textBoxBookmarkComment.Text = BI.Comment;
            // For start 4660 this gives "4,660 (Dec) /1234 (Hex)". The group separator follows the
            // current culture, and X2 pads small values such as 10 to "0A".
            this.labelStartAddress.Text = BI.StartAddress.ToString("###,##0 (Dec) /") + BI.StartAddress.ToString("X2") + " (Hex)";
            // Length counts both ends, so start 16 and end 31 show as 16 bytes.
            this.labelLength.Text = (BI.EndAddress - BI.StartAddress + 1).ToString("###,##0 (Dec) /") + (BI.EndAddress - BI.StartAddress + 1).ToString("X2") +" (Hex)";
            this.labelStreamName.Text = BI.StreamName;
            this.m_originalName = BI.Name;
            m_EditedItem = BI;
            m_Bookmarks = Bookmarks;

            // The track bar runs from 0 to 255. Setting Value here raises ValueChanged, which
            // writes the same alpha back and repaints.
            trackBar1.Value = m_EditedItem.BackgroundAlpha;


            // Collect the different names
            m_BookmarkNames = new List<string>();
            // Names are stored upper-cased so that the check in the OK handler ignores case:
            // "header" clashes with an existing "Header".
            foreach (string si in Bookmarks.BookmarksByName.Keys)
            {
                m_BookmarkNames.Add(si.ToUpper());
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult to None cancels the OK result set in the designer, so the
            // dialog stays open for correction.
            if (this.textBoxBookmarkName.Text.Trim() == "")
            {
                MessageBox.Show(Verify1 , VeriyCaption, MessageBoxButtons.OK , MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.None;
                return;
            }
            // The new name is rejected only if it matches another bookmark. Renaming "Header" to
            // "HEADER" passes, because it equals the original name when upper-cased.
            if ((m_BookmarkNames.Contains(this.textBoxBookmarkName.Text.Trim().ToUpper())) && (m_originalName.ToUpper() != this.textBoxBookmarkName.Text.Trim().ToUpper()))
            {
                MessageBox.Show(Verify2 , VeriyCaption, MessageBoxButtons.OK , MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.None;
                return;
            }
            m_EditedItem.NeedsCacheRefresh = true;
            // The name comparison here is case-sensitive, so a change of case alone still re-keys
            // the entry. Re-keying happens only when the dictionary is not empty and the entry at
            // BookmarksByStartAddress[0] has the same stream as the edited item.
            if ((m_EditedItem.Name != this.textBoxBookmarkName.Text.Trim()) &&
                (m_Bookmarks.BookmarksByName.Count > 0) &&
                (m_Bookmarks.BookmarksByStartAddress[0].StreamName == m_EditedItem.StreamName))
            {
                // Remove from dictionary first
                lock (((System.Collections.ICollection)m_Bookmarks.BookmarksByName).SyncRoot)
                {
                    // Remove and Add run under one lock on the dictionary's SyncRoot. Other code
                    // that takes the same lock therefore never sees the item missing from the
                    // dictionary.
                    m_Bookmarks.BookmarksByName.Remove(m_EditedItem.Name);
                    m_Bookmarks.BookmarksByName.Add(this.textBoxBookmarkName.Text.Trim(), m_EditedItem);
                }

            }
            // This assignment must come after the re-key, because Remove above looks the item up
            // by its old Name.
            m_EditedItem.Name = this.textBoxBookmarkName.Text.Trim();
            m_EditedItem.Comment = this.textBoxBookmarkComment.Text.Trim();

        }

        /// <summary>
        /// Also runs on a double-click of the colour panel. The chosen colour becomes both the
        /// background and the border colour, while the alpha stays as it was.
        /// </summary>
        private void buttonSelectColor_Click(object sender, EventArgs e)
        {
            colorDialog1.FullOpen = true;
            colorDialog1.Color = m_EditedItem.BackgroundColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK) 
            {
                m_EditedItem.BackgroundColor = colorDialog1.Color;
                m_EditedItem.BorderColor = colorDialog1.Color;
                panelBackgroundColor.Invalidate();
            }

        }

        /// <summary>
        /// Fills the panel with field color
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            // Insets the drawing 2 px on each side. The 62x20 panel gives a 58x16 rectangle at
            // (2,2).
            Rectangle rect = new Rectangle(panelBackgroundColor.ClientRectangle.X+2,
                                           panelBackgroundColor.ClientRectangle.Y+2,
                                           panelBackgroundColor.ClientRectangle.Width-4,
                                           panelBackgroundColor.ClientRectangle.Height-4);
            System.Drawing.SolidBrush brsh = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(m_EditedItem.BackgroundAlpha, m_EditedItem.BackgroundColor));
            System.Drawing.Pen p = new System.Drawing.Pen(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(m_EditedItem.BorderAlpha, m_EditedItem.BackgroundColor)), 2);
            System.Drawing.Graphics g = e.Graphics;
            string str = System.Drawing.ColorTranslator.ToHtml(m_EditedItem.BackgroundColor);
            // The hex colour text is drawn first and the fill goes over it, so the text shows only
            // as far as the background alpha is below 255.
            g.DrawString(str, this.Font, System.Drawing.Brushes.Black, rect.Location);
            g.FillRectangle(brsh, rect);
            g.DrawRectangle(p, rect);
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Writes straight to the item, so even a cancelled dialog keeps the new alpha.
            m_EditedItem.BackgroundAlpha = (byte)trackBar1.Value;
            panelBackgroundColor.Invalidate();
        }

        private void EditBookmarkDlg_Load(object sender, EventArgs e)
        {
            // Translation runs in Load, after the constructor, and it also sets the validation
            // texts used by the OK handler.
            ApplyLanguage();
            this.textBoxBookmarkName.Focus();
        }

        private void ApplyLanguage()
        {
            this.Text                       = Common_Globalization.CommonGlobalization.Instance.Translate("Edit Bookmark");
            this.buttonOK.Text              = Common_Globalization.CommonGlobalization.Instance.Translate("&OK");
            this.buttonCancel.Text          = Common_Globalization.CommonGlobalization.Instance.Translate("&Cancel");
            this.labelStreamOrFileName.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Stream/File Name:");
            this.labelLengthDesc.Text       = Common_Globalization.CommonGlobalization.Instance.Translate("Length:");
            this.labelStartAddressDesc.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Start Address:");
            this.labelComment.Text          = Common_Globalization.CommonGlobalization.Instance.Translate("Comment:");
            this.labelBookmarkName.Text     = Common_Globalization.CommonGlobalization.Instance.Translate("Bookmark Name:");
            labelBackgroundColor.Text       = Common_Globalization.CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Background Color:");
            toolTip1.SetToolTip(buttonSelectColor, Common_Globalization.CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Select Background Color"));
            labelAlpha       .Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Alpha:");

            Verify1     = Common_Globalization.CommonGlobalization.Instance.Translate("Bookmark name cannot be empty. Please correct in order to save.");
            Verify2     = Common_Globalization.CommonGlobalization.Instance.Translate("Bookmark name already exists. Please correct in order to save.");
            VeriyCaption= Common_Globalization.CommonGlobalization.Instance.Translate("Cannot commit changes");

        }

    }

}
