/*
 * A modal dialog for creating or editing a saved bookmark set: its name, an optional description,
 * and an optional auto-load association with a file name or an extension. A constructor taking an
 * existing set puts the dialog in edit mode, and the parameterless one puts it in create mode. On
 * Load, ApplyLanguage first fills the translated texts and the three combo items, and then a combo
 * index is picked, which raises SelectedIndexChanged to prefill the associated-object box and the
 * note. OK normalizes and validates the inputs, asks before overwriting any set with the same
 * association, and in edit mode writes the values back into the set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace HexViewer
{
    public partial class EditBookmarkSetDlg : Form
    {
        /// <summary>
        /// The set being edited, or null when the dialog creates a new set. Its null test decides
        /// the title, the defaults and the saving behaviour throughout.
        /// </summary>
        private PersistedBookmarksSet m_PersistedBookmarkSet;
        /// <summary>
        /// Snapshot taken at construction, so that switching the combo back to the original
        /// association type restores the value the user started with.
        /// </summary>
        private string m_OriginalAssociatedObject;
        private BookmarkSetAssociationType m_OriginalAssociationType = BookmarkSetAssociationType.None;

        /// <summary>
        /// Translated message texts. ApplyLanguage fills them from Load, so they stay null until
        /// the form has loaded.
        /// </summary>
        private string CantBeEmptyMsg;
        private string NotUniqueMsg;
        private string PleaseCorrectMsg;
        private string NoteCurrentDocument;
        private string NoteExtension;
        private string NoteExtensionNoNamePrivided;
        private string NoteNoAssociation;

        /// <summary>
        /// Prompt texts shown in the associated-object box when it is cleared for a type different
        /// from the original.
        /// </summary>
        private string promptEnterFileName;
        private string promptEnterExtension;

        /// <summary>
        /// The second invalid-characters message carries a {0} placeholder, which buttonOK_Click
        /// fills with the list of invalid characters.
        /// </summary>
        private string msgInvalidChars1;
        private string msgInvalidChars2;
        private string msgEnterFileName;
        private string msgEnterExtension;


        /// <summary>
        /// Edit mode. It keeps a reference to the set (not a copy), so a successful OK changes that
        /// same object.
        /// </summary>
        public EditBookmarkSetDlg(PersistedBookmarksSet pb)
        {
            InitializeComponent();
            m_PersistedBookmarkSet = pb;
            m_OriginalAssociatedObject = pb.AssociatedObject;
            m_OriginalAssociationType = pb.AssociationType;
            // In edit mode the user may type any file name or extension.
            textBoxAssociatedObject.ReadOnly = false;
        }
        /// <summary>
        /// Create mode. The associated-object box is read-only, so its value can only come from the
        /// current document when SelectedIndexChanged prefills it.
        /// </summary>
        public EditBookmarkSetDlg()
        {
            InitializeComponent();
            m_PersistedBookmarkSet = null;
            textBoxAssociatedObject.ReadOnly = true;
            textBoxName.Focus();
        }

        public string SetName
        {
            // Trimmed, so that leading or trailing blanks are not saved as part of the name.
            get { return textBoxName.Text.Trim(); }
            set { textBoxName.Text = value; }
        }
        public string Description
        {
            get { return textBoxDescription.Text.Trim(); }
            set { textBoxDescription.Text = value; }
        }

        /// <summary>
        /// Mirrors the item order set in ApplyLanguage: index 0 is by file name and 1 is by
        /// extension. Index 2 and the unselected index -1 both give None.
        /// </summary>
        public BookmarkSetAssociationType AssociationType
        {
            get
            {
                switch (comboBoxAssociationType.SelectedIndex)
                {
                    case 0:
                        return BookmarkSetAssociationType.ByFileName;
                    case 1:
                        return BookmarkSetAssociationType.ByExtension;
                    default:
                        return BookmarkSetAssociationType.None;
                }
            }
        }

        /// <summary>
        /// Rebuilds every visible string through the translation service, and also resolves the
        /// messages used later by validation.
        /// </summary>
        private void ApplyLanguage()
        {
            this.buttonOK.Text = Common_Globalization.CommonGlobalization.Instance.Translate("&OK");
            this.buttonCancel.Text = Common_Globalization.CommonGlobalization.Instance.Translate("&Cancel");
            this.labelNote.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--EditBookmarkSet-->Note:");
            this.labelName.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Name:");
            this.labelDescription.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Description:");
            this.labelAssociation.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Association:");
            this.labelAssocatedObject.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Associated File/Extension:");

            // The title depends on the mode: "Edit Bookmark Set" when a set was passed in,
            // otherwise the save-for-future-use title.
            if (m_PersistedBookmarkSet != null)
                this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Edit Bookmark Set");
            else
                this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--SaveBookmarksDlg-->Save Bookmarks for Future Use");

            // Clearing first keeps repeated calls from duplicating items. The Add order fixes the
            // index mapping used by AssociationType, Load, buttonOK_Click and
            // SelectedIndexChanged.
            comboBoxAssociationType.Items.Clear();
            comboBoxAssociationType.Items.Add(Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->By File Name"));
            comboBoxAssociationType.Items.Add(Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->By File Extension"));
            comboBoxAssociationType.Items.Add(Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->No Association"));

            CantBeEmptyMsg = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Bookmarkset Name Cannot be Empty");
            PleaseCorrectMsg = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Please correct");
            NotUniqueMsg = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Bookmarkset Name:'{0}' already exists. Please correct before saving.");
            // Notes that name the current document are formatted now, using the main file's name
            // or extension; a document opened later would not change them.
            NoteCurrentDocument = string.Format(Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Saved Bookmark Set will be loaded automatically every time you re-open current document '{0}'"), Path.GetFileName(Settings.Instance.MainFileName));
            NoteExtension = string.Format(Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Saved Bookmark Set will be loaded automatically every time you open document with extension '{0}'"), Path.GetExtension(Settings.Instance.MainFileName));
            NoteExtensionNoNamePrivided = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Saved Bookmark Set will be loaded automatically every time you open document with given extension");
            NoteNoAssociation = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->No auto-load. Saved Bookmark Set can be loaded manually for any open document");

            promptEnterFileName = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet--><Enter File Name>");
            promptEnterExtension = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet--> <Enter Extension>");

            msgInvalidChars1 = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->File Name/Extension contains invalid characters.");
            msgInvalidChars2 = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->The following characters are invalid: {0}");
            msgEnterFileName = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Please enter file name you want to associate with this Bookmark Set.");
            msgEnterExtension = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet-->Please enter file extension you want to associate with this Bookmark Set.");

            textBoxName.PromptText = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet--><Enter Bookmark Set Name>");
            textBoxDescription.PromptText = Common_Globalization.CommonGlobalization.Instance.Translate("<!-EditBookmarkSet--><Enter Description (optional)>");
        }

        /// <summary>
        /// ApplyLanguage must run first. Setting SelectedIndex on a combo with no items throws, and
        /// the change handler needs the note and prompt strings it fills.
        /// </summary>
        private void EditBookmarkSetDlg_Load(object sender, EventArgs e)
        {
            ApplyLanguage();
            // Edit mode copies the stored values into the controls, then maps the association type
            // to its combo index. That assignment raises SelectedIndexChanged, which sets the note
            // and restores the original associated object.
            if (m_PersistedBookmarkSet != null)
            {
                textBoxName.Text = m_PersistedBookmarkSet.SetName;
                textBoxDescription.Text = m_PersistedBookmarkSet.SetDescription;
                textBoxAssociatedObject.Text = m_PersistedBookmarkSet.AssociatedObject;
                switch (m_PersistedBookmarkSet.AssociationType)
                {
                    case BookmarkSetAssociationType.ByFileName:
                        comboBoxAssociationType.SelectedIndex = 0;
                        break;
                    case BookmarkSetAssociationType.ByExtension:
                        comboBoxAssociationType.SelectedIndex = 1;
                        break;
                    default:
                        comboBoxAssociationType.SelectedIndex = 2;
                        break;
                }
            }
            else
                comboBoxAssociationType.SelectedIndex = 1;
        }

        /// <summary>
        /// Trims the text and removes '*' and '?' wildcards. In extension mode it adds a leading
        /// dot when one is missing, for example " *.txt " becomes ".txt" and "txt" becomes ".txt".
        /// An empty input in extension mode becomes ".", which the OK handler then rejects.
        /// </summary>
        private string NormalizeFileName(string Extension)
        {
            string s = Extension.Trim();
            s = s.Replace("*", "").Replace("?", "");
            if ((comboBoxAssociationType.SelectedIndex == 1) && (!s.StartsWith(".")))
                s = "." + s;
            return s;
        }
        /// <summary>
        /// The OK button's DialogResult is OK, so every rejecting path sets DialogResult to None to
        /// keep the dialog open. Nothing is changed or removed until every check has passed.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The normalized text is written back into the box, so all later checks and the saved
            // value see the cleaned form.
            textBoxAssociatedObject.Text = NormalizeFileName(textBoxAssociatedObject.Text);
            PersistedBookmarksSet existing = null;
            // If any character of the text is not allowed in a file name, the user sees the full
            // list of invalid characters, and the check stops at the first offending one.
            foreach (char a in Path.GetInvalidFileNameChars())
            {
                if (textBoxAssociatedObject.Text.Contains(a))
                {
                    System.Text.StringBuilder invalidChars = new System.Text.StringBuilder();
                    foreach (char b in Path.GetInvalidFileNameChars())
                        invalidChars.Append(b);
                    MessageBox.Show(string.Format(msgInvalidChars1 + "\n\n" + msgInvalidChars2, invalidChars), PleaseCorrectMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    textBoxAssociatedObject.Focus();
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            // validate
            if (textBoxName.Text.Trim() == "")
            {
                MessageBox.Show(CantBeEmptyMsg, PleaseCorrectMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                textBoxName.Focus();
                DialogResult = DialogResult.None;
                return;
            }
            // Only the file-name and extension associations need a value and a duplicate check;
            // "No Association" skips straight to the name checks.
            switch (comboBoxAssociationType.SelectedIndex)
            {
                case 0:
                    if (textBoxAssociatedObject.Text.Trim() == "")
                    {
                        MessageBox.Show(msgEnterFileName, PleaseCorrectMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        textBoxAssociatedObject.Focus();
                        DialogResult = DialogResult.None;
                        return;
                    }
                    else
                    {
                        // Finds another set (not the one being edited) with the same association
                        // type and an exactly equal, case-sensitive object. The first match asks
                        // to overwrite: No keeps the dialog open, and Yes remembers it for removal
                        // after saving.
                        foreach (PersistedBookmarksSet p in PersistedBookmarks.Instance.PersistedBookmarksSets)
                        {
                            if ((p.AssociationType == BookmarkSetAssociationType.ByFileName) && (p.AssociatedObject == textBoxAssociatedObject.Text.Trim()) && (p != m_PersistedBookmarkSet))
                            {
                                if (MessageBox.Show(string.Format("There is already saved Bookmark Set associated with file name '{0}'. \n\nDo you want to overwrite it?", p.AssociatedObject), "Please Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                                {
                                    textBoxAssociatedObject.Focus();
                                    DialogResult = DialogResult.None;
                                    return;
                                }
                                else
                                {
                                    existing = p;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    // "." is what NormalizeFileName makes of an empty entry in extension mode, so
                    // it counts as empty.
                    if ((textBoxAssociatedObject.Text.Trim() == "") || (textBoxAssociatedObject.Text.Trim() == "."))
                    {
                        MessageBox.Show(msgEnterExtension, PleaseCorrectMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        textBoxAssociatedObject.Focus();
                        DialogResult = DialogResult.None;
                        return;
                    }
                    else
                    {
                        foreach (PersistedBookmarksSet p in PersistedBookmarks.Instance.PersistedBookmarksSets)
                        {
                            if ((p.AssociationType == BookmarkSetAssociationType.ByExtension) && (p.AssociatedObject == textBoxAssociatedObject.Text.Trim()) && (p != m_PersistedBookmarkSet))
                            {
                                if (MessageBox.Show(string.Format("There is already saved Bookmark Set associated with Extension '{0}'.", textBoxAssociatedObject.Text.Trim()) + "\n\nDo you want to overwrite it?", "Please Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                                {
                                    textBoxAssociatedObject.Focus();
                                    DialogResult = DialogResult.None;
                                    return;
                                }
                                else
                                {
                                    existing = p;
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }
            // Name uniqueness is checked after the association checks. If the user agreed to
            // overwrite but the name then clashes, nothing is removed, and the overwrite question
            // comes back on the next OK.
            string s = textBoxName.Text.Trim();
            if (m_PersistedBookmarkSet == null)
            {
                // new bookmark
                if (!PersistedBookmarks.Instance.IsNameUnique(s))
                {
                    MessageBox.Show(string.Format(NotUniqueMsg, s), PleaseCorrectMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DialogResult = DialogResult.None;
                    textBoxName.Focus();
                    return;
                }
            }
            else
            {
                // existing bookmark
                foreach (PersistedBookmarksSet p in PersistedBookmarks.Instance.PersistedBookmarksSets)
                {
                    // dont check against itself
                    if (m_PersistedBookmarkSet == p)
                        continue;
                    // Exact, case-sensitive comparison against every other set's name. A name
                    // differing only in case passes this loop.
                    if (p.SetName == s)
                    {
                        MessageBox.Show(string.Format(NotUniqueMsg, s), PleaseCorrectMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        textBoxName.Focus();
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
            }
            // The same index-to-type mapping as the AssociationType property.
            BookmarkSetAssociationType newType;
            switch (comboBoxAssociationType.SelectedIndex)
            {
                case 0:
                    newType = BookmarkSetAssociationType.ByFileName;
                    break;
                case 1:
                    newType = BookmarkSetAssociationType.ByExtension;
                    break;
                default:
                    newType = BookmarkSetAssociationType.None;
                    break;
            }
            // save values
            if (m_PersistedBookmarkSet != null)
            {
                m_PersistedBookmarkSet.SetName = s;
                m_PersistedBookmarkSet.SetDescription = textBoxDescription.Text.Trim();
                m_PersistedBookmarkSet.AssociatedObject = textBoxAssociatedObject.Text.Trim();
                m_PersistedBookmarkSet.AssociationType = newType;
            }
            // The overwritten set is removed by name last, after all checks have passed. Any set
            // that collided on the association is a different object from the edited one, and the
            // name checks ensure no other set already carries the new name, so removing by the
            // overwritten set's name leaves the edited set in place.
            if (existing != null)
                PersistedBookmarks.Instance.RemovePersistedBookmarks(existing.SetName);
        }

        /// <summary>
        /// Raised both by the user and by Load's index assignment. It sets the note, chooses the
        /// associated object and enables or disables its box.
        /// </summary>
        private void comboBoxAssociationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxAssociationType.SelectedIndex)
            {
                case 0:
                    textBoxExpalanation.Text = NoteExtensionNoNamePrivided;
                    // A new set takes the current document's file name. An edited set gets its
                    // original value back only if it was originally by file name; otherwise the
                    // box is cleared and the file-name prompt is shown.
                    if (m_PersistedBookmarkSet == null)
                        textBoxAssociatedObject.Text = Path.GetFileName(Settings.Instance.MainFileName);
                    else if (m_OriginalAssociationType == BookmarkSetAssociationType.ByFileName)
                        textBoxAssociatedObject.Text = m_OriginalAssociatedObject;
                    else
                    {
                        textBoxAssociatedObject.Text = "";
                        textBoxAssociatedObject.PromptText = promptEnterFileName;
                    }
                    textBoxAssociatedObject.Enabled = true;
                    break;
                case 1:
                    textBoxExpalanation.Text = NoteExtensionNoNamePrivided;
                    // For a new set the extension comes from the current document, for example
                    // ".bin", and the note is replaced by one naming that extension.
                    if (m_PersistedBookmarkSet == null)
                    {
                        textBoxAssociatedObject.Text = Path.GetExtension(Settings.Instance.MainFileName);
                        textBoxExpalanation.Text = NoteExtension;
                    }
                    else if (m_OriginalAssociationType == BookmarkSetAssociationType.ByExtension)
                        textBoxAssociatedObject.Text = m_OriginalAssociatedObject;
                    else
                    {
                        textBoxAssociatedObject.Text = "";
                        textBoxAssociatedObject.PromptText = promptEnterExtension;
                    }
                    textBoxAssociatedObject.Enabled = true;
                    break;
                default:
                    // With no association the box is emptied and disabled, so the saved associated
                    // object is an empty string.
                    textBoxExpalanation.Text = NoteNoAssociation;
                    textBoxAssociatedObject.PromptText = "";
                    textBoxAssociatedObject.Text = "";
                    textBoxAssociatedObject.Enabled = false;
                    break;
            }
        }
    }
}
