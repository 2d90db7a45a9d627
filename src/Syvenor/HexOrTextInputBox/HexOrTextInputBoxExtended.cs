/*
 * Provides a WinForms search-input control where the user enters a search value in one of three
 * tabs: plain text in a chosen encoding, a hexadecimal byte sequence, or a bit pattern with
 * wildcards. Switching tabs carries the value across by encoding the text into the hex box, or
 * decoding the hex bytes back into the text box. Changing the encoding re-decodes the text box
 * contents. Changes from the child controls are forwarded as this control's own events, such as
 * SearchedValueChanged, SearchedTextValueChanged and SearchedBinaryPatternChanged. The shared
 * noEvents flag keeps forwarding from re-entering itself and silences forwarding while EmptyBox
 * clears the hex box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SyveNor;

namespace Syvenor.HexOrTextInputBox {
    public class HexOrTextInputBoxExtended : UserControl {
        public HexOrTextInputBoxExtended() {

            // When the runtime cannot resolve an assembly, look for an embedded manifest resource
            // whose name ends with the requested simple name plus ".dll". For example, a request
            // for "Foo, Version=..." becomes "Foo.dll". The matching resource is read into memory
            // and loaded. Returning null lets resolution fail as it normally would. The handler is
            // attached to the whole AppDomain, not to this control instance.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args1) => {
                string[] resources = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                string requestedAssembly = new AssemblyName(args1.Name).Name + ".dll";

                foreach (string resource in resources) {
                    if (resource.EndsWith(requestedAssembly, StringComparison.OrdinalIgnoreCase)) {
                        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource)) {
                            Byte[] assemblyData = new Byte[stream.Length];
                            stream.Read(assemblyData, 0, assemblyData.Length);
                            return Assembly.Load(assemblyData);
                        }
                    }
                }
                return null;
            };

            InitializeComponent();

            // Replaces the designer's two items with the enum names of the four encodings. These
            // strings must match the case labels "ASCII", "Unicode", "BigEndianUnicode" and "UTF8"
            // used in every switch in this class.
            comboBoxEncoding.Items.Clear();
            comboBoxEncoding.Items.Add(TextEncoding.ASCII.ToString());
            comboBoxEncoding.Items.Add(TextEncoding.Unicode.ToString());
            comboBoxEncoding.Items.Add(TextEncoding.BigEndianUnicode.ToString());
            comboBoxEncoding.Items.Add(TextEncoding.UTF8.ToString());

            hexOrTextInputBox1.StringViewVisible = true;
        }

        /// <summary>
        /// Name of the encoding the text box contents were last written in.
        /// comboBoxEncoding_SelectedIndexChanged uses it to turn the current text back into its
        /// original bytes before decoding them with the new selection.
        /// </summary>
        string PrevEncoding = TextEncoding.Unicode.ToString();


        #region Events

        // EncodingChanged
        public delegate void EncodingChangedRequestHandler(EncodingChangedEventArgs e);

        [Category("Action")]
        [Description("Fires when encoding changes.")]
        public event EncodingChangedRequestHandler EncodingChanged;
        /// <summary>
        /// The On... raisers all follow one pattern: wrap the value in its event-args type and
        /// invoke the event only when at least one handler is attached.
        /// </summary>
        protected virtual void OnEncodingChanged(TextEncoding Encoding) {
            if (EncodingChanged != null) {
                EncodingChangedEventArgs newEvent = new EncodingChangedEventArgs(Encoding);
                EncodingChanged(newEvent);
            }
        }


        // ViewModeChanged
        public delegate void ViewModeChangedRequestHandler(ViewModeChangedEventArgs e);

        [Category("Action")]
        [Description("Fires when view mode (text or hex)changes.")]
        public event ViewModeChangedRequestHandler ViewModeChanged;
        protected virtual void OnViewModeChanged(HexOrTextViewMode ViewMode) {
            if (ViewModeChanged != null) {
                ViewModeChangedEventArgs newEvent = new ViewModeChangedEventArgs(ViewMode);
                ViewModeChanged(newEvent);
            }
        }


        // SearchedValueChanged
        public delegate void SearchedValueChangedRequestHandler(SearchedValueChangedEventArgs e);

        [Category("Action")]
        [Description("Fires when searched value (text or hex)changes.")]
        public event SearchedValueChangedRequestHandler SearchedValueChanged;
        protected virtual void OnSearchedValueChanged(byte[] SearchedValue) {
            if (SearchedValueChanged != null) {
                SearchedValueChangedEventArgs newEvent = new SearchedValueChangedEventArgs(SearchedValue);
                SearchedValueChanged(newEvent);
            }
        }

        // SearchedBinaryPatternChanged
        public delegate void SearchedBinaryPatternChangedRequestHandler(BinaryPatternValueChangedEvenArgs e);

        [Category("Action")]
        [Description("Fires when searched binary pattern changes.")]
        public event SearchedBinaryPatternChangedRequestHandler SearchedBinaryPatternChanged;
        protected virtual void OnSearchedBinaryPaternChanged(byte[] Pattern, byte[] Mask) {
            if (SearchedBinaryPatternChanged != null) {
                BinaryPatternValueChangedEvenArgs newEvent = new BinaryPatternValueChangedEvenArgs(Pattern, Mask);
                SearchedBinaryPatternChanged(newEvent);
            }
        }


        // SearchedTextValueChanged
        public delegate void SearchedTextValueChangedRequestHandler(SearchedTextValueChangedEventArgs e);

        [Category("Action")]
        [Description("Fires when searched text value (text or hex)changes.")]
        public event SearchedTextValueChangedRequestHandler SearchedTextValueChanged;
        protected virtual void OnSearchedTextValueChanged(string SearchedTextValue) {
            if (SearchedTextValueChanged != null) {
                SearchedTextValueChangedEventArgs newEvent = new SearchedTextValueChangedEventArgs(SearchedTextValue);
                SearchedTextValueChanged(newEvent);
            }
        }


        // CaseSensitiveChanged
        public delegate void CaseSensitiveChangedRequestHandler(CaseSensitiveChangedEventArgs e);

        [Category("Action")]
        [Description("Fires when CaseSensistive value (text or hex)changes.")]
        public event CaseSensitiveChangedRequestHandler CaseSensitiveChanged;
        protected virtual void OnCaseSensitiveChanged(bool CaseSensitive) {
            if (CaseSensitiveChanged != null) {
                CaseSensitiveChangedEventArgs newEvent = new CaseSensitiveChangedEventArgs(CaseSensitive);
                CaseSensitiveChanged(newEvent);
            }
        }

        #endregion Events



        /// <summary>
        /// Replaces the visible captions with translated strings. It is called from the Load
        /// handler, but only outside design mode.
        /// </summary>
        public void ApplyLanguage() {
            checkBoxCaseSensitive.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Case Sensitive");
            tabPageText.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Text");
            labelEncoding.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Encoding:");
            tabPageBinarySequence.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Hexadecimal Sequence");
            tabPageBinaryPattern.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Binary Pattern");

            labelInstructions.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Enter binary pattern to search for. Use 0 and 1 to set bit value for given position. Use asterix (*) to indicate any bit value.");
        }


        // ---------- properties 
        private HexOrTextViewMode m_ViewMode;
        /// <summary>
        /// Encoding used by the one-argument TextToBytes, and so by SequenceToSearchFor in text
        /// mode. It is set by the Encoding property and by the combo box handler.
        /// </summary>
        private TextEncoding m_Encoding;

        public int BytesPerLine {
            get { return hexOrTextInputBox1.BytesPerLine; }
            set { hexOrTextInputBox1.BytesPerLine = value; }
        }

        /// <summary>
        /// The setter stores the mode, then selects the matching tab. If the selected tab actually
        /// changes, tabControlContainigText_SelectedIndexChanged runs. That handler sets m_ViewMode
        /// again and converts the value between the text and hex boxes. An unknown mode is stored
        /// without changing the tab.
        /// </summary>
        public HexOrTextViewMode ViewMode {
            get { return m_ViewMode; }
            set {
                m_ViewMode = value;
                switch (value) {
                    case HexOrTextViewMode.Text:
                        tabControlContainigText.SelectedTab = tabPageText;
                        break;
                    case HexOrTextViewMode.BinarySequence:
                        tabControlContainigText.SelectedTab = tabPageBinarySequence;
                        break;
                    case HexOrTextViewMode.BinaryPattern:
                        tabControlContainigText.SelectedTab = tabPageBinaryPattern;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the pattern bytes and mask bytes from the bit mask editor. This is how callers
        /// read the search value in BinaryPattern mode, because SequenceToSearchFor returns null
        /// there.
        /// </summary>
        public void BytePatternToSearch(out byte[] Pattern, out byte[] Mask) {
            bitMaskEditCtl1.GetBitmapMask(out Pattern, out Mask);
        }

        public bool ShowCaseSensitive {
            get { return checkBoxCaseSensitive.Visible; }
            set { checkBoxCaseSensitive.Visible = value; }
        }

        /// <summary>
        /// Checking Contains makes repeated sets harmless. The text tab is always restored at the
        /// front, index 0.
        /// </summary>
        public bool ShowTextTab {
            set {
                if (value == false) {
                    if (tabControlContainigText.TabPages.Contains(tabPageText)) {
                        tabControlContainigText.TabPages.Remove(tabPageText);
                    }
                } else {
                    if (!tabControlContainigText.TabPages.Contains(tabPageText)) {
                        tabControlContainigText.TabPages.Insert(0, tabPageText);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the text tab, the pattern tab is restored at the end of the tab list.
        /// </summary>
        public bool ShowBinaryPatternTab {
            set {
                if (value == false) {
                    if (tabControlContainigText.TabPages.Contains(tabPageBinaryPattern)) {
                        tabControlContainigText.TabPages.Remove(tabPageBinaryPattern);
                    }
                } else {
                    if (!tabControlContainigText.TabPages.Contains(tabPageBinaryPattern)) {
                        tabControlContainigText.TabPages.Insert(tabControlContainigText.TabCount, tabPageBinaryPattern);
                    }
                }
            }
        }

        /// <summary>
        /// Values at or past the tab count are clamped to the last tab. For example, 5 with three
        /// tabs selects index 2. Values below the count are passed straight to SelectedIndex.
        /// </summary>
        public int ActiveTabIndex {
            get { return tabControlContainigText.SelectedIndex; }
            set {
                if (value < tabControlContainigText.TabCount) {
                    tabControlContainigText.SelectedIndex = value;
                } else {
                    tabControlContainigText.SelectedIndex = tabControlContainigText.TabCount - 1;
                }
            }
        }


        /// <summary>
        /// Copy of the text box contents, updated after each text change. The getter of
        /// SequenceToSearchFor encodes this copy.
        /// </summary>
        string m_TextToSearchFor = "";

        /// <summary>
        /// The getter depends on the current mode. Text mode encodes the cached text with
        /// m_Encoding. BinarySequence returns the hex box's bytes. BinaryPattern, or any other
        /// mode, yields null.
        /// </summary>
        public Byte[] SequenceToSearchFor {
            get {
                if (ViewMode == HexOrTextViewMode.Text) {
                    return TextToBytes(m_TextToSearchFor);
                } else if (ViewMode == HexOrTextViewMode.BinarySequence) {
                    return hexOrTextInputBox1.Value;
                } else if (ViewMode == HexOrTextViewMode.BinaryPattern) {
                    return null;
                }
                return null;
            }
            // Writes one byte array to all three views: the decoded text, the hex bytes, and the
            // hex box's own text. For example, with "Unicode" selected, bytes 41 00 42 00 appear
            // as "AB". Null or empty input gives an empty string in both text views.
            set {
                textBoxTextToSearchFor.Text = BytesToText(comboBoxEncoding.Text, value);
                hexOrTextInputBox1.Value = value;
                hexOrTextInputBox1.TextValue = BytesToText(comboBoxEncoding.Text, value);
            }
        }

        public bool CaseSensitiveSearch {
            get { return checkBoxCaseSensitive.Checked; }
            set { checkBoxCaseSensitive.Checked = value; }
        }

        public TextEncoding Encoding {
            get { return m_Encoding; }
            // Setting Text on a drop-down-list combo box selects the item with that name. When the
            // selection changes, this raises comboBoxEncoding_SelectedIndexChanged, which
            // re-decodes the text box.
            set { m_Encoding = value; comboBoxEncoding.Text = value.ToString(); }
        }

        // ---------- public functions 

        public void FocusActiveBox() {
            // Any mode other than Text, including BinaryPattern, focuses the hex box.
            if (ViewMode == HexOrTextViewMode.Text) {
                textBoxTextToSearchFor.Focus();
            } else {
                hexOrTextInputBox1.Focus();
            }
        }

        /// <summary>
        /// Re-entrancy flag shared by EmptyBox and the forwarding handlers. While it is set,
        /// value-change events from the hex box and the bit mask editor are not forwarded.
        /// </summary>
        bool noEvents = false;

        /// <summary>
        /// Clears every byte through the hex box's byte provider. noEvents is set for the duration,
        /// so change events raised during the delete and apply are dropped rather than forwarded.
        /// </summary>
        public void EmptyBox() {
            noEvents = true;
            hexOrTextInputBox1.ByteProvider.DeleteBytes(0, hexOrTextInputBox1.ByteProvider.Length);
            hexOrTextInputBox1.ByteProvider.ApplyChanges();
            noEvents = false;
        }

        // ---------- event handlers 
        private void comboBoxEncoding_SelectedIndexChanged(object sender, EventArgs e) {

            // Recovers the bytes the text represented under the previous encoding, then shows
            // those same bytes decoded with the new one. For example, "AB" under Unicode is 41 00
            // 42 00; switching to ASCII shows the four characters A, NUL, B, NUL. The bytes are
            // null only when the previous name is not one of the four known names. Assigning Text
            // raises the TextChanged forwarding.
            byte[] Bytes = TextToBytes(PrevEncoding, textBoxTextToSearchFor.Text);
            if (Bytes != null) {
                textBoxTextToSearchFor.Text = BytesToText(comboBoxEncoding.Text, Bytes);
            }
            PrevEncoding = comboBoxEncoding.Text;

            // A name outside the four cases leaves m_Encoding unchanged, but EncodingChanged is
            // still raised.
            switch (comboBoxEncoding.Text) {
                case "ASCII":
                    m_Encoding = TextEncoding.ASCII;
                    break;
                case "Unicode":
                    m_Encoding = TextEncoding.Unicode;
                    break;
                case "BigEndianUnicode":
                    m_Encoding = TextEncoding.BigEndianUnicode;
                    break;
                case "UTF8":
                    m_Encoding = TextEncoding.UTF8;
                    break;
            }
            OnEncodingChanged(m_Encoding);
        }




        /// <summary>
        /// Encodes with the stored enum value rather than the combo box text. Any other enum value
        /// gives null.
        /// </summary>
        private byte[] TextToBytes(string Text) {
            switch (m_Encoding) {
                case TextEncoding.ASCII:
                    return System.Text.Encoding.ASCII.GetBytes(Text);
                case TextEncoding.Unicode:
                    return System.Text.Encoding.Unicode.GetBytes(Text);
                case TextEncoding.UTF8:
                    return System.Text.Encoding.UTF8.GetBytes(Text);
                case TextEncoding.BigEndianUnicode:
                    return System.Text.Encoding.BigEndianUnicode.GetBytes(Text);
            }
            return null;
        }

        /// <summary>
        /// Encodes by encoding name, as shown in the combo box. Unknown names, including an empty
        /// selection, give null.
        /// </summary>
        private static byte[] TextToBytes(string Encoding, string Text) {
            switch (Encoding) {
                case "ASCII":
                    return System.Text.Encoding.ASCII.GetBytes(Text);
                case "Unicode":
                    return System.Text.Encoding.Unicode.GetBytes(Text);
                case "UTF8":
                    return System.Text.Encoding.UTF8.GetBytes(Text);
                case "BigEndianUnicode":
                    return System.Text.Encoding.BigEndianUnicode.GetBytes(Text);
            }
            return null;
        }

        /// <summary>
        /// Null, empty or unknown-encoding input all give an empty string rather than null.
        /// </summary>
        private static string BytesToText(string encoding, byte[] bytes) {
            if (bytes == null || bytes.Length == 0)
                return "";
            switch (encoding) {
                case "Unicode":
                    return System.Text.Encoding.Unicode.GetString(bytes);
                case "ASCII":
                    return System.Text.Encoding.ASCII.GetString(bytes);
                case "UTF8":
                    return System.Text.Encoding.UTF8.GetString(bytes);
                case "BigEndianUnicode":
                    return System.Text.Encoding.BigEndianUnicode.GetString(bytes);
            }
            return "";
        }





        /// <summary>
        /// First records the new mode and shows the case-sensitive checkbox only for the text tab.
        /// It then carries the value into the tab being shown.
        /// </summary>
        private void tabControlContainigText_SelectedIndexChanged(object sender, EventArgs e) {

            if (tabControlContainigText.SelectedTab == tabPageText) {
                m_ViewMode = HexOrTextViewMode.Text;
                checkBoxCaseSensitive.Visible = true;
            } else if (tabControlContainigText.SelectedTab == tabPageBinaryPattern) {
                m_ViewMode = HexOrTextViewMode.BinaryPattern;
                checkBoxCaseSensitive.Visible = false;
            } else {
                m_ViewMode = HexOrTextViewMode.BinarySequence;
                checkBoxCaseSensitive.Visible = false;
            }

            if (tabControlContainigText.SelectedTab == tabPageText) {

                // The hex bytes are decoded with the selected encoding. If the combo box text
                // matches none of the four names, the text box is left as it was.
                byte[] Bytes = hexOrTextInputBox1.Value;

                switch (comboBoxEncoding.Text) {
                    case "ASCII":
                        textBoxTextToSearchFor.Text = System.Text.Encoding.ASCII.GetString(Bytes);
                        break;
                    case "Unicode":
                        textBoxTextToSearchFor.Text = System.Text.Encoding.Unicode.GetString(Bytes);
                        break;
                    case "BigEndianUnicode":
                        textBoxTextToSearchFor.Text = System.Text.Encoding.BigEndianUnicode.GetString(Bytes);
                        break;
                    case "UTF8":
                        textBoxTextToSearchFor.Text = System.Text.Encoding.UTF8.GetString(Bytes);
                        break;
                }
                OnViewModeChanged(HexOrTextViewMode.Text);
                textBoxTextToSearchFor.Focus();

            } else if (tabControlContainigText.SelectedTab == tabPageBinarySequence) {
                // The text is encoded into the hex box, and ReSetRowLinePosition is called on it.
                // If the encoding name is unknown, the hex box receives null.
                hexOrTextInputBox1.Value = TextToBytes(comboBoxEncoding.Text, textBoxTextToSearchFor.Text);
                hexOrTextInputBox1.ReSetRowLinePosition();

                OnViewModeChanged(HexOrTextViewMode.BinarySequence);
            } else if (tabControlContainigText.SelectedTab == tabPageBinaryPattern) {
                // The pattern tab converts nothing and raises no ViewModeChanged; it only focuses
                // the editor.
                bitMaskEditCtl1.Focus();
            }
        }

        /// <summary>
        /// Raises the text event, then the byte event using the combo box encoding, and only after
        /// that refreshes the cached text. Handlers therefore still see the old m_TextToSearchFor
        /// during both events.
        /// </summary>
        private void textBoxTextToSearchFor_TextChanged(object sender, EventArgs e) {
            OnSearchedTextValueChanged(textBoxTextToSearchFor.Text);
            OnSearchedValueChanged(TextToBytes(comboBoxEncoding.Text, textBoxTextToSearchFor.Text));
            m_TextToSearchFor = textBoxTextToSearchFor.Text;
        }

        private void hexOrTextInputBox1_TextValueChangedEvent(TextValueChangedEventArgs e) {
            // Returns if forwarding is already under way or EmptyBox is clearing. Otherwise it
            // sets the flag, so any change triggered inside the raised event is not forwarded a
            // second time.
            if (noEvents) return; noEvents = true;
            // The hex box reports text, so it is encoded here with the combo box encoding before
            // being forwarded as bytes.
            OnSearchedValueChanged(TextToBytes(comboBoxEncoding.Text, e.Value));
            noEvents = false;
        }

        private void hexOrTextInputBox1_BinaryValueChangedEvent(BinaryValueChangedEvenArgs e) {
            if (noEvents) return; noEvents = true;
            // Forwards the hex box's bytes unchanged, under the same noEvents guard.
            OnSearchedValueChanged(e.Value);
            noEvents = false;
        }

        /// <summary>
        /// Forwards every checkbox change, including changes made through CaseSensitiveSearch.
        /// </summary>
        private void checkBoxCaseSensitive_CheckedChanged(object sender, EventArgs e) {
            OnCaseSensitiveChanged(checkBoxCaseSensitive.Checked);
        }

        /// <summary>
        /// Forwards the pattern and mask from the bit mask editor under the same noEvents guard.
        /// </summary>
        private void bitMaskEditCtl1_BinaryPatternValueChangedEvent(BinaryPatternValueChangedEvenArgs e) {
            if (noEvents) return; noEvents = true;
            OnSearchedBinaryPaternChanged(e.Pattern, e.Mask);
            noEvents = false;
        }

        /// <summary>
        /// Translation is skipped in the designer, so design-time captions stay as the literals set
        /// in InitializeComponent.
        /// </summary>
        private void HexOrTextInputBoxExtended_Load(object sender, EventArgs e) {
            if(!DesignMode)  
                ApplyLanguage();
        }

        #region Component Designer generated code

        /// <summary>
        /// Container for designer-created components. Dispose releases it when it is set.
        /// </summary>
        private IContainer components = null;

        private TabControl tabControlContainigText;
        private TabPage tabPageText;
        private TextBox textBoxTextToSearchFor;
        private CheckBox checkBoxCaseSensitive;
        private Label labelEncoding;
        private ComboBox comboBoxEncoding;
        private TabPage tabPageBinarySequence;
        private HexOrTextInputBox hexOrTextInputBox1;
        private Panel panel1;
        private TabPage tabPageBinaryPattern;
        private BitMaskEditCtl bitMaskEditCtl1;
        private Label labelInstructions;

        /// <summary>
        /// Disposes designer components only on explicit disposal, then lets the base class dispose
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a filled tab control with text, hex and pattern pages. The constructor
        /// later replaces the combo box's two items and turns StringViewVisible on for the hex box.
        /// </summary>
        private void InitializeComponent() {
            this.tabControlContainigText = new TabControl();
            this.tabPageText = new TabPage();
            this.textBoxTextToSearchFor = new TextBox();
            this.panel1 = new Panel();
            this.checkBoxCaseSensitive = new CheckBox();
            this.labelEncoding = new Label();
            this.comboBoxEncoding = new ComboBox();
            this.tabPageBinarySequence = new TabPage();
            this.hexOrTextInputBox1 = new HexOrTextInputBox();
            this.tabPageBinaryPattern = new TabPage();
            this.labelInstructions = new Label();
            this.bitMaskEditCtl1 = new BitMaskEditCtl();
            this.tabControlContainigText.SuspendLayout();
            this.tabPageText.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPageBinarySequence.SuspendLayout();
            this.tabPageBinaryPattern.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlContainigText
            // 
            this.tabControlContainigText.Controls.Add(this.tabPageText);
            this.tabControlContainigText.Controls.Add(this.tabPageBinarySequence);
            this.tabControlContainigText.Controls.Add(this.tabPageBinaryPattern);
            this.tabControlContainigText.Dock = DockStyle.Fill;
            this.tabControlContainigText.Location = new Point(0, 0);
            this.tabControlContainigText.Name = "tabControlContainigText";
            this.tabControlContainigText.SelectedIndex = 0;
            this.tabControlContainigText.Size = new Size(434, 183);
            this.tabControlContainigText.TabIndex = 11;
            this.tabControlContainigText.SelectedIndexChanged += new EventHandler(this.tabControlContainigText_SelectedIndexChanged);
            // 
            // tabPageText
            // 
            this.tabPageText.Controls.Add(this.textBoxTextToSearchFor);
            this.tabPageText.Controls.Add(this.panel1);
            this.tabPageText.Location = new Point(4, 22);
            this.tabPageText.Name = "tabPageText";
            this.tabPageText.Padding = new Padding(3);
            this.tabPageText.Size = new Size(426, 157);
            this.tabPageText.TabIndex = 0;
            this.tabPageText.Text = "Text";
            this.tabPageText.UseVisualStyleBackColor = true;
            // 
            // textBoxTextToSearchFor
            // 
            this.textBoxTextToSearchFor.Dock = DockStyle.Fill;
            this.textBoxTextToSearchFor.Location = new Point(3, 36);
            this.textBoxTextToSearchFor.Multiline = true;
            this.textBoxTextToSearchFor.Name = "textBoxTextToSearchFor";
            this.textBoxTextToSearchFor.Size = new Size(420, 118);
            this.textBoxTextToSearchFor.TabIndex = 5;
            this.textBoxTextToSearchFor.TextChanged += new EventHandler(this.textBoxTextToSearchFor_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxCaseSensitive);
            this.panel1.Controls.Add(this.labelEncoding);
            this.panel1.Controls.Add(this.comboBoxEncoding);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(4);
            this.panel1.Size = new Size(420, 33);
            this.panel1.TabIndex = 6;
            // 
            // checkBoxCaseSensitive
            // 
            this.checkBoxCaseSensitive.AutoSize = true;
            this.checkBoxCaseSensitive.Dock = DockStyle.Left;
            this.checkBoxCaseSensitive.Location = new Point(4, 4);
            this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
            this.checkBoxCaseSensitive.Size = new Size(96, 25);
            this.checkBoxCaseSensitive.TabIndex = 4;
            this.checkBoxCaseSensitive.Text = "Case Sensitive";
            this.checkBoxCaseSensitive.UseVisualStyleBackColor = true;
            this.checkBoxCaseSensitive.CheckedChanged += new EventHandler(this.checkBoxCaseSensitive_CheckedChanged);
            // 
            // labelEncoding
            // 
            this.labelEncoding.AutoSize = true;
            this.labelEncoding.Dock = DockStyle.Right;
            this.labelEncoding.Location = new Point(246, 4);
            this.labelEncoding.Name = "labelEncoding";
            this.labelEncoding.Padding = new Padding(0, 4, 0, 0);
            this.labelEncoding.Size = new Size(55, 17);
            this.labelEncoding.TabIndex = 1;
            this.labelEncoding.Text = "Encoding:";
            // 
            // comboBoxEncoding
            // 
            this.comboBoxEncoding.Dock = DockStyle.Right;
            this.comboBoxEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxEncoding.FormattingEnabled = true;
            this.comboBoxEncoding.Items.AddRange(new object[] {
            "ASCII",
            "Unicode"});
            this.comboBoxEncoding.Location = new Point(301, 4);
            this.comboBoxEncoding.Name = "comboBoxEncoding";
            this.comboBoxEncoding.Size = new Size(115, 21);
            this.comboBoxEncoding.TabIndex = 0;
            this.comboBoxEncoding.TabStop = false;
            this.comboBoxEncoding.SelectedIndexChanged += new EventHandler(this.comboBoxEncoding_SelectedIndexChanged);
            // 
            // tabPageBinarySequence
            // 
            this.tabPageBinarySequence.Controls.Add(this.hexOrTextInputBox1);
            this.tabPageBinarySequence.Location = new Point(4, 22);
            this.tabPageBinarySequence.Name = "tabPageBinarySequence";
            this.tabPageBinarySequence.Padding = new Padding(3);
            this.tabPageBinarySequence.Size = new Size(426, 157);
            this.tabPageBinarySequence.TabIndex = 1;
            this.tabPageBinarySequence.Text = "Hexadecimal Sequence";
            this.tabPageBinarySequence.UseVisualStyleBackColor = true;
            // 
            // hexOrTextInputBox1
            // 
            this.hexOrTextInputBox1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.hexOrTextInputBox1.BytesPerLine = 8;
            this.hexOrTextInputBox1.Dock = DockStyle.Fill;
            this.hexOrTextInputBox1.Encoding = TextEncoding.Unicode;
            this.hexOrTextInputBox1.Location = new Point(3, 3);
            this.hexOrTextInputBox1.Name = "hexOrTextInputBox1";
            this.hexOrTextInputBox1.Size = new Size(420, 151);
            this.hexOrTextInputBox1.StringViewVisible = false;
            this.hexOrTextInputBox1.TabIndex = 2;
            this.hexOrTextInputBox1.TextOnly = false;
            this.hexOrTextInputBox1.TextValue = "";
            this.hexOrTextInputBox1.Value = new byte[0];
            this.hexOrTextInputBox1.TextValueChangedEvent += new HexOrTextInputBox.TextValueChangedHandler(this.hexOrTextInputBox1_TextValueChangedEvent);
            this.hexOrTextInputBox1.BinaryValueChangedEvent += new HexOrTextInputBox.BinaryValueChangedHandler(this.hexOrTextInputBox1_BinaryValueChangedEvent);
            // 
            // tabPageBinaryPattern
            // 
            this.tabPageBinaryPattern.Controls.Add(this.labelInstructions);
            this.tabPageBinaryPattern.Controls.Add(this.bitMaskEditCtl1);
            this.tabPageBinaryPattern.Location = new Point(4, 22);
            this.tabPageBinaryPattern.Name = "tabPageBinaryPattern";
            this.tabPageBinaryPattern.Padding = new Padding(3);
            this.tabPageBinaryPattern.Size = new Size(426, 157);
            this.tabPageBinaryPattern.TabIndex = 2;
            this.tabPageBinaryPattern.Text = "Binary Pattern";
            this.tabPageBinaryPattern.UseVisualStyleBackColor = true;
            // 
            // labelInstructions
            // 
            this.labelInstructions.Dock = DockStyle.Bottom;
            this.labelInstructions.Location = new Point(3, 125);
            this.labelInstructions.Margin = new Padding(6, 0, 6, 0);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new Size(420, 29);
            this.labelInstructions.TabIndex = 1;
            this.labelInstructions.Text = "Enter binary pattern to search for. Use 0 and 1 to set bit value for given position.\r\nUse asterix (*) to indicate any bit value.";
            this.labelInstructions.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // bitMaskEditCtl1
            // 
            this.bitMaskEditCtl1.BitMaskSizeInBytes = 6;
            this.bitMaskEditCtl1.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bitMaskEditCtl1.Location = new Point(6, 6);
            this.bitMaskEditCtl1.Name = "bitMaskEditCtl1";
            this.bitMaskEditCtl1.Padding = new Padding(4);
            this.bitMaskEditCtl1.Size = new Size(414, 104);
            this.bitMaskEditCtl1.TabIndex = 0;
            this.bitMaskEditCtl1.BinaryPatternValueChangedEvent += new BitMaskEditCtl.BinaryValueChangedHandler(this.bitMaskEditCtl1_BinaryPatternValueChangedEvent);
            // 
            // HexOrTextInputBoxExtended
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControlContainigText);
            this.Name = "HexOrTextInputBoxExtended";
            this.Size = new Size(434, 183);
            this.Load += new EventHandler(this.HexOrTextInputBoxExtended_Load);
            this.tabControlContainigText.ResumeLayout(false);
            this.tabPageText.ResumeLayout(false);
            this.tabPageText.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabPageBinarySequence.ResumeLayout(false);
            this.tabPageBinaryPattern.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }


}
