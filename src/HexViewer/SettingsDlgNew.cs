/*
 * Runs a modal settings dialog for the hex viewer. The constructor copies values from
 * Settings.Instance into the controls, and many controls then hold those values themselves: panels
 * keep selection colors as BackColor, labels keep edit colors and styles as ForeColor and Font.
 * Apply always raises ColorMapChanged. Only when a RedrawRequested handler is attached does it
 * write the general options to Settings, update the shell registry entry and pass the display
 * values on in a RedrawEventArgs. The color-map tab edits Settings.Instance.VisualizerColorMaps
 * directly. The upper list picks a map, the lower list shows 256 per-byte rows, and
 * PersistColorSelection copies edited rows back into the selected map.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LogServices;


using Common_Globalization;

using Microsoft.Win32;

using BrightIdeasSoftware;
using SyveNor.WinForms;

namespace HexViewer
{
    /// <summary>
    /// Callers read the results either through the public properties, which read the controls live,
    /// or through the RedrawRequested and ColorMapChanged events.
    /// </summary>
    public class SettingsDlgNew : Form
    {

        internal enum TrueFalseValue
        {
            True,
            False
        }

        internal class BusinessCardOverlay : AbstractOverlay
        {
            public BusinessCardOverlay()
            {
                // The overlay is set fully opaque.
                Transparency = 255;
            }
            public override void Draw(ObjectListView olv, Graphics g, Rectangle r)
            {
                // A negative HotRowIndex means no row is under the mouse, so there is nothing to
                // draw for.
                if (olv.HotRowIndex < 0)
                    return;

                if (olv.View == View.Tile)
                {
                    return;
                }
                else
                {
                    OLVListItem item = olv.GetItem(olv.HotRowIndex);
                }
            }
        }

        /// <summary>
        /// The order of steps matters. InitializeComponent creates every control, and ApplyLanguage
        /// then replaces the design-time captions. The text-decoration combo boxes are filled and
        /// matched with the same translated strings that changeLabelFontStyle compares against
        /// later.
        /// </summary>
        public SettingsDlgNew()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Double buffering cuts flicker while the alpha preview boxes repaint during trackbar
            // drags.
            this.DoubleBuffered = true;
            ApplyLanguage();

            // FullOpen shows the custom-color section at once, so any RGB value can be picked, not
            // only the basic palette.
            colorDialog1.AnyColor = true;
            colorDialog1.FullOpen = true;
            colorDialog1.SolidColorOnly = false;

            // These panel colors are the only storage for the two selection colors.
            // ActiveSelectionColor and InactiveSelectionColor read them back.
            panelActiveSelectionColor.BackColor = Settings.Instance.ActiveSelectionColor;
            panelInactiveSelectionColor.BackColor = Settings.Instance.InActiveSelectionColor;

            radioButtonHexInUpperCase.Checked = Settings.Instance.ShowHexInUpperCase;
            // The designer checks the upper-case button. Setting the lower-case one to the inverse
            // keeps the pair consistent whatever the stored value is.
            radioButtonHexInLowerCase.Checked = !radioButtonHexInUpperCase.Checked;

            checkBoxVerboseLogging.Checked = Settings.Instance.VerboseLogging;

            textBoxNonPrintableCharacterReplacement.Text = Settings.Instance.NonAsciCharacterReplacement;

            checkBoxShowHotAddress.Checked = Settings.Instance.ShowHotAddress;

            // Any stored value of 1 or less selects one column, and anything larger selects two.
            // Apply writes back only 1 or 2, so a stored 0 or 3 becomes 1 or 2 on the next Apply.
            if (Settings.Instance.DataColumns <= 1)
            {
                radioButtonOneColumnDisplay.Checked = true;
            }
            else radioButtonTwoColumnsDisplay.Checked = true;

            // The bookmark and mapped-structure colors and alphas live in fields. The preview
            // paint handlers and Apply read them from there, not from any control.
            BookMarkColor = Settings.Instance.DefaultBookmarkColor;
            m_BookmarkAlpha = Settings.Instance.DefalutBookmarkAlpha;

            m_MappedAreColor = Settings.Instance.DefaultMappedStructureColor;
            m_MappedAreaAlpha = Settings.Instance.DefalutMappedStructureAlpha ;

            // Both trackbars have Maximum 255 in the designer, so every byte alpha fits. Setting
            // Value from code does not raise Scroll, so the fields are not rewritten here.
            trackBarAlpha.Value = m_BookmarkAlpha;
            trackBarMappedStructureAlpha.Value = m_MappedAreaAlpha;

            // Each decoration combo gets the same three translated entries. Selection is matched
            // by text, not by index.
            comboBoxTextDecorationInserts.Items.Clear();
            comboBoxTextDecorationInserts.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular"));
            comboBoxTextDecorationInserts.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline"));
            comboBoxTextDecorationInserts.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout"));

            comboBoxTextDecorationOverwrites.Items.Clear();
            comboBoxTextDecorationOverwrites.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular"));
            comboBoxTextDecorationOverwrites.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline"));
            comboBoxTextDecorationOverwrites.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout"));

            comboBoxTextDecorationUnchanged.Items.Clear();
            comboBoxTextDecorationUnchanged.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular"));
            comboBoxTextDecorationUnchanged.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline"));
            comboBoxTextDecorationUnchanged.Items.Add(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout"));

            labelInsertsTextColor.ForeColor = Settings.Instance.InsertedBrushColor;
            // The label is rebuilt with the stored style so it previews the decoration.
            // InsertsFontStyle later reads the style back from this Font.
            labelInsertsTextColor.Font = new Font(labelInsertsTextColor.Font, Settings.Instance.InsertedFontStyle);
            // The combo is DropDownList, so setting Text selects the matching entry. That raises
            // SelectedIndexChanged, which reapplies the same style to the label. A stored style
            // outside these three cases, such as Bold, leaves the combo empty while the label
            // still shows that style.
            switch (Settings.Instance.InsertedFontStyle)
            {
                case FontStyle.Regular:
                    comboBoxTextDecorationInserts.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular");
                    break;
                case FontStyle.Underline:
                    comboBoxTextDecorationInserts.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline");
                    break;
                case FontStyle.Strikeout:
                    comboBoxTextDecorationInserts.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout");
                    break;
            }

            labelOverwritesTextColor.ForeColor = Settings.Instance.OverwrittenBrushColor;
            // The inserts label font is used as the base. All three labels share the same designer
            // font, so only the style differs.
            labelOverwritesTextColor.Font = new Font(labelInsertsTextColor.Font, Settings.Instance.OverWrittenFontStyle);
            switch (Settings.Instance.OverWrittenFontStyle )
            {
                case FontStyle.Regular:
                    comboBoxTextDecorationOverwrites.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular");
                    break;
                case FontStyle.Underline:
                    comboBoxTextDecorationOverwrites.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline");
                    break;
                case FontStyle.Strikeout:
                    comboBoxTextDecorationOverwrites.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout");
                    break;
            }

            labelUnchangedTextColor.ForeColor = Settings.Instance.UnchangedBrushColor;
            labelUnchangedTextColor.Font = new Font(labelInsertsTextColor.Font, Settings.Instance.UnchangedFontStyle);
            switch (Settings.Instance.UnchangedFontStyle)
            {
                case FontStyle.Regular:
                    comboBoxTextDecorationUnchanged.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular");
                    break;
                case FontStyle.Underline:
                    comboBoxTextDecorationUnchanged.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline");
                    break;
                case FontStyle.Strikeout:
                    comboBoxTextDecorationUnchanged.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout");
                    break;
            }

            // The dialog opens on the Colors tab, whatever tab the designer had selected.
            tabControl1.SelectedTab = tabPageColors;


            // The checkbox shows whether HKEY_CLASSES_ROOT\*\shell\Binary Viewer\command exists.
            // Any exception hides the checkbox and is logged at info level, so the dialog still
            // opens.
            try
            {
                bool IsOpenWithInContextMenu = false;

                checkBoxOpenWithCtxMemu.Checked = false;

                checkBoxOpenWithCtxMemu.Visible = true;

                // The key is opened writable although it is only read here. Without write rights
                // OpenSubKey throws a SecurityException, and the option is hidden rather than
                // shown and then failing on Apply.
                RegistryKey shell = Registry.ClassesRoot.OpenSubKey(@"*\shell", true);
                if (shell != null)
                {
                    RegistryKey calcKey = shell.OpenSubKey("Binary Viewer");
                    if (calcKey != null)
                    {
                        RegistryKey calcKey1 = calcKey.OpenSubKey("command");
                        if (calcKey1 != null)
                        {
                            IsOpenWithInContextMenu = true;
                        }
                    }
                    if (calcKey != null)
                    {
                        calcKey.Close();
                    }
                }
                if (IsOpenWithInContextMenu)
                {
                    checkBoxOpenWithCtxMemu.Checked = true;
                }
            }
            catch (Exception ex)
            {
                checkBoxOpenWithCtxMemu.Visible = false;
                Log.LogThis("Settings Dlg: cannot set 'openWithContectMenu flag exception =" + ex.Message, eloglevel.info);
            }

            try
            {
                objectListViewColorMap.HotItemStyle = objectListViewColorMap.HotItemStyle;

                // The list is bound to the live Settings collection. Renames, default flags, new
                // maps and deletions change Settings at once, not on Apply. Selecting index 0
                // raises SelectedIndexChanged, which fills the lower list.
                objectListViewColorMapList.SetObjects(Settings.Instance.VisualizerColorMaps);
                if (objectListViewColorMapList.Items.Count > 0)
                {
                    objectListViewColorMapList.SelectedIndex = 0;
                }

                // A rename is rejected when another map already has the same name, using
                // case-sensitive string equality. Example: with maps "Gray" and "Heat", renaming
                // Heat to "Gray" shows the message and keeps "Heat". Renaming Heat to "Heat"
                // passes, because the loop skips the map being edited.
                olvColumnColorMapName.AspectPutter = delegate(object Row, object NewValue)
                {
                    VisualizerColorMap map = (VisualizerColorMap)Row;
                    foreach (VisualizerColorMap m in Settings.Instance.VisualizerColorMaps)
                    {
                        if ((m != map) && ((string)NewValue) == m.Name)
                        {
                            MessageBox.Show("Selected name already exists. Please select unique name.", "Cannot change Color Map Name", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    map.Name = (string)NewValue;
                };

                try
                {
                    // The lower list's CellEditStarting is wired first. If the cast or editor
                    // access below throws, the empty catch still leaves this subscription in
                    // place.
                    objectListViewColorMap.CellEditStarting += new CellEditEventHandler(this.objectListViewColorMap_CellEditStarting);
                    ComboBox cb = (ComboBox)objectListViewColorMapList.CellEditor;
                    cb.SelectedIndexChanged += new System.EventHandler(this.SettingsDlgNew_SelectedIndexChanged);
                    objectListViewColorMapList.CellEditor.TextChanged += new System.EventHandler(this.CellEditor_TextChanged);
                }
                catch
                {
                }
            }
            catch (Exception)
            {
                checkBoxOpenWithCtxMemu.Visible = false;
            }

        }

        private void SettingsDlgNew_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void CellEditor_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// On the Color column the in-place editor is cancelled and the color dialog opens instead.
        /// The dialog starts from the clicked row's color, and an OK applies the chosen color to
        /// every selected row, not only the clicked one. Description edits pass through to
        /// CellEditFinishing, and both Value columns are not editable.
        /// </summary>
        private void objectListViewColorMap_CellEditStarting(object sender, CellEditEventArgs e)
        {
            if (e.Column == olvColumnColor)
            {

                ColorMapItem item = (ColorMapItem)e.RowObject;

                e.Cancel = true;
                colorDialog1.Color = item.Color;
                // The selection is read before the modal dialog opens and is then passed to
                // PersistColorSelection.
                ArrayList SelectedObjects = (ArrayList)objectListViewColorMap.SelectedObjects;

                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {
                    PersistColorSelection(SelectedObjects,true);
                }
            }
        }

        /// <summary>
        /// Copies rows back into the map selected in the upper list. Each row's Value, 0 to 255,
        /// indexes the map's Colors and ColorDescriptions. With UseColorDlgColor true, the last
        /// color accepted in colorDialog1 is stamped on each row first. With false, the rows' own
        /// colors are copied. Example: rows 0x10 and 0x11 selected and red chosen sets Colors[16]
        /// and Colors[17] to red and recopies both descriptions. A null list means the current
        /// selection.
        /// </summary>
        private void PersistColorSelection(ArrayList selObjects, bool UseColorDlgColor)
        {
            VisualizerColorMap map = (VisualizerColorMap)objectListViewColorMapList.SelectedObject;
            if (map != null)
            {
                ArrayList objects = selObjects;
                if (objects == null)
                {
                    objects = (ArrayList)objectListViewColorMap.SelectedObjects;
                }
                foreach (ColorMapItem item in objects)
                {
                    if (UseColorDlgColor)
                    {
                        item.Color = colorDialog1.Color;
                    }
                    map.Colors[item.Value] = item.Color;
                    map.ColorDescriptions[item.Value] = item.Description;
                }
                objectListViewColorMap.RefreshSelectedObjects();
            }
            // The flag is set even when no map is selected and nothing was copied.
            IsColorMapModified = true;
        }

        /// <summary>
        /// The property is write-only. The Contains checks make repeated calls harmless. A re-added
        /// Editing tab is appended after the existing tabs, not put back at its designer position.
        /// </summary>
        public bool EditingVisible
        {
            set
            {
                if (value)
                {
                    if (!tabControl1.TabPages.Contains(tabPageEditing))
                    {
                        tabControl1.TabPages.Add(tabPageEditing);
                    }
                }
                else
                {
                    if (tabControl1.TabPages.Contains(tabPageEditing))
                    {
                        tabControl1.TabPages.Remove(tabPageEditing);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the "Select..." button of the active-column color.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SelectPanelBackColor( panelActiveSelectionColor);
            
        }

        /// <summary>
        /// The panel's BackColor is both the preview and the stored value. Cancelling the dialog
        /// leaves it unchanged.
        /// </summary>
        private void SelectPanelBackColor(Panel panel)
        {
            colorDialog1.Color = panel.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                panel.BackColor = colorDialog1.Color;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            SelectPanelBackColor(panelInactiveSelectionColor);
        }

        /// <summary>
        /// These getters read controls live, so they return edited values even when the dialog was
        /// cancelled. Callers should read them only after OK or Apply.
        /// </summary>
        public Color ActiveSelectionColor
        {
            get
            {
                return panelActiveSelectionColor.BackColor;
            }
        }
        public Color InactiveSelectionColor
        {
            get
            {
                return panelInactiveSelectionColor.BackColor;
            }
        }
        public String NonPrintableCharacterReplacement
        {
            get
            {
                return textBoxNonPrintableCharacterReplacement.Text;
            }
        }

        public Color OverwritesTextColor
        {
            get
            {
                return labelOverwritesTextColor.ForeColor;
            }
        }
        /// <summary>
        /// Returns whatever style changeLabelFontStyle last gave the label, or the style loaded in
        /// the constructor.
        /// </summary>
        public FontStyle OverwritesFontStyle
        {
            get
            {
                return labelOverwritesTextColor.Font.Style;
            }
        }
        public Color InsertsTextColor
        {
            get
            {
                return labelInsertsTextColor.ForeColor;
            }
        }
        public FontStyle InsertsFontStyle
        {
            get
            {
                return labelInsertsTextColor.Font.Style;
            }
        }
        public Color UnchangedTextColor
        {
            get
            {
                return labelUnchangedTextColor.ForeColor;
            }
        }
        public FontStyle UnchangedFontStyle
        {
            get
            {
                return labelUnchangedTextColor.Font.Style;
            }
        }
        /// <summary>
        /// The getter relies on the two radio buttons sharing a group box, so lower case means this
        /// button is unchecked.
        /// </summary>
        public bool ShowHexInUpperCase
        {
            get
            {
                return radioButtonHexInUpperCase.Checked;
            }
            set
            {
                radioButtonHexInUpperCase.Checked = value;
            }
        }

        private void panelActiveSelection_DoubleClick(object sender, EventArgs e)
        {
            SelectPanelBackColor(panelActiveSelectionColor);
        }

        private void panelInactiveSelectionColor_DoubleClick(object sender, EventArgs e)
        {
            SelectPanelBackColor(panelInactiveSelectionColor);
        }

        /// <summary>
        /// ColorMapChanged is raised on every Apply, before anything else. The rest of the save
        /// runs only when a RedrawRequested handler is attached. Without one, only the
        /// verbose-logging flag is stored.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            IsColorMapModified = false;
            OnColorMapChanged();

            if (this.RedrawRequested != null)
            {

                // Empty or whitespace-only text is replaced by a fixed single character before
                // saving, so Settings never stores an empty replacement.
                if (textBoxNonPrintableCharacterReplacement.Text.Trim().Length != 1)
                {
                    textBoxNonPrintableCharacterReplacement.Text = "◦";
                }

                Settings.Instance.ShowHotAddress = checkBoxShowHotAddress.Checked;

                if (radioButtonOneColumnDisplay.Checked)
                {
                    Settings.Instance.DataColumns = 1;
                }
                else
                {
                    Settings.Instance.DataColumns = 2;
                }

                Settings.Instance.NonAsciCharacterReplacement = textBoxNonPrintableCharacterReplacement.Text;

                Settings.Instance.DefalutBookmarkAlpha = m_BookmarkAlpha;
                Settings.Instance.DefaultBookmarkColor = this.BookMarkColor;

                Settings.Instance.DefalutMappedStructureAlpha = m_MappedAreaAlpha;
                Settings.Instance.DefaultMappedStructureColor = m_MappedAreColor;

                // When checked, the "Binary Viewer" key is created under *\shell with the menu
                // caption as its default value. Its "command" subkey gets "Binary Viewer.exe" in
                // the application's directory, quoted, followed by "%1", which the shell replaces
                // with the clicked file's path. When unchecked, the whole key tree is deleted.
                // Registry failures are logged at error level, and the redraw below still runs.
                try
                {
                    RegistryKey shell = Registry.ClassesRoot.OpenSubKey(@"*\shell", true);
                    if (checkBoxOpenWithCtxMemu.Checked)
                    {
                        if (shell != null)
                        {
                            RegistryKey calcKey = shell.CreateSubKey("Binary Viewer");
                            if (calcKey != null)
                            {
                                calcKey.SetValue("", "Open with 'Binary Viewer'", RegistryValueKind.String);
                                calcKey = calcKey.CreateSubKey("command", RegistryKeyPermissionCheck.ReadWriteSubTree);
                                if (calcKey != null)
                                {
                                    calcKey.SetValue("", "\"" + Path.GetDirectoryName(Application.ExecutablePath) + "\\Binary Viewer.exe\" " + "\"%1\"", RegistryValueKind.String);
                                    calcKey.Close();
                                }
                            }
                        }
                    }
                    else
                    {
                        shell.DeleteSubKeyTree("Binary Viewer");
                        shell.Close();
                    }


                }
                catch (Exception ex)
                {
                    Log.LogThis("Applying Shell Registry settings: " + ex.Message, eloglevel.error);
                }
                // The selection colors, hex case and the three edit color/style pairs are not
                // written to Settings here. They reach the rest of the program only through these
                // event arguments.
                RedrawEventArgs e1 = new RedrawEventArgs(this.ActiveSelectionColor, this.InactiveSelectionColor, this.radioButtonHexInUpperCase.Checked, InsertsTextColor, this.InsertsFontStyle,
                    this.OverwritesTextColor, this.OverwritesFontStyle, this.UnchangedTextColor, this.UnchangedFontStyle);
                this.RedrawRequested(e1);
            }
            // This line sits outside the subscriber check, so verbose logging is saved even when
            // nobody listens for redraws.
            Settings.Instance.VerboseLogging = checkBoxVerboseLogging.Checked;
        }

        /// <summary>
        /// OK runs the full Apply. The button's DialogResult of OK then closes the modal form after
        /// this handler returns.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            buttonApply_Click(sender, e);
        }



        /// <summary>
        /// Every caption is passed through CommonGlobalization. Captions that several controls
        /// share, such as "Select..." and "Text Color", are looked up once per control. The "
        /// (Hex)", " (Dec)" and "..." suffixes are appended untranslated.
        /// </summary>
        private void ApplyLanguage()
        {
            buttonOK.Text = CommonGlobalization.Instance.Translate("&OK");
            buttonCancel.Text = CommonGlobalization.Instance.Translate("&Cancel");
            this.Text = CommonGlobalization.Instance.Translate("Settings");

            checkBoxVerboseLogging.Text = CommonGlobalization.Instance.Translate("Verbose Logging");
            groupBoxHexDisplayFormat.Text = CommonGlobalization.Instance.Translate("Hexadecimal Numbers Display Format");
            radioButtonHexInUpperCase.Text = CommonGlobalization.Instance.Translate("Upper case (00-FF)");
            radioButtonHexInLowerCase.Text = CommonGlobalization.Instance.Translate("Lower case (00-ff)");
            buttonApply.Text = CommonGlobalization.Instance.Translate("&Apply");

            groupBoxTextColoring.Text = CommonGlobalization.Instance.Translate("Selected Text Coloring");
            labelInactiveColumn.Text = CommonGlobalization.Instance.Translate("Inactive Column");
            buttonSelectActive.Text = CommonGlobalization.Instance.Translate("Select...");
            buttonSelectInactive.Text = CommonGlobalization.Instance.Translate("Select...");
            labelActiveColumn.Text = CommonGlobalization.Instance.Translate("Active Column");

            buttonInsertsTextColor.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Select Text Color...");
            buttonOverwritesTextColor.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Select Text Color...");
            buttonUnchangedTextColor.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Select Text Color...");
            labelTextColorInserts.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Text Color");
            labelTextColorOverwrites.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Text Color");
            labelTextColorUnchanged.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Text Color");
            labelTextDecorationInserts.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Text Decoration");
            labelTextDecorationOverwites.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Text Decoration");
            labelTextDecorationUnchanged.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Text Decoration");
            groupBoxInserts.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Inserts");
            groupBoxOverwrites.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Overwrites");
            groupBoxUnchanged.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Unchanged");
            tabPageCommon.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Common");
            tabPageEditing.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Editing");
            tabPageColors.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Colors");
            buttonSelectFromCharacterMap.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Select from Character Map...");
            groupBoxNonAsciiReplacement.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Replacement for non-printable characters in ASCII display mode");
            groupBoxDeaultBookmarkSettings.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Default Bookmark Settings");
            label3.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Alpha:");
            label2.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Background Color:");
            buttonSelectBackgroundColor.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Select...");
            groupBoxMappedStructreDefColor.Text = CommonGlobalization.Instance.Translate("<!--SettingsDlg-->Mapped Structure Default Color");
            label4.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Alpha:");
            label5.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Background Color:");
            buttonSelectMappedStructureColor.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Select...");
            checkBoxShowHotAddress.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Show Hot Adress Indicator");
            groupBoxDataView.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Data View");
            radioButtonTwoColumnsDisplay.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Two Columns Display");
            radioButtonOneColumnDisplay.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->One Column Display");
            checkBoxOpenWithCtxMemu.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Show \"Open with 'Binary Viewer'\" in shell context menu");
            tabPageMiscelaneous.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Visualizer Color Maps");
            olvColumnValue.Text = CommonGlobalization.Instance.Translate("<!--Visualizer-->Value") + " (Hex)";
            olvColumnValueDec.Text = CommonGlobalization.Instance.Translate("<!--Visualizer-->Value") + " (Dec)";
            olvColumnColor.Text = CommonGlobalization.Instance.Translate("<!--Visualizer-->Color");
            olvColumnDescription.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Description");
            colorToolStripMenuItem.Text = CommonGlobalization.Instance.Translate("<!--Visualizer-->Color") + "...";
            descriptionToolStripMenuItem.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Description") + "...";

            olvColumnColorMapName.Text = CommonGlobalization.Instance.Translate("<!--Visualizer-->Color Map");
            olvColumnMapDescription.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Description");
            defineNewColorMapToolStripMenuItem.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Define New Color Map");
            delecteSelectedMapToolStripMenuItem.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Delete Selected Map");
            buttonDelete.Text = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Delete");
            buttonNew.Text = CommonGlobalization.Instance.Translate("<!--Visualizer-->New");
        }

        private void buttonInsertsTextColor_Click(object sender, EventArgs e)
        {
            ChangeLabelBoxForeColor(labelInsertsTextColor);
        }

        /// <summary>
        /// The label's ForeColor is the stored value for that edit state, and the matching
        /// TextColor property reads it. Cancelling the dialog keeps the old color.
        /// </summary>
        private void ChangeLabelBoxForeColor(Label lbl)
        {
            colorDialog1.Color = lbl.ForeColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                lbl.ForeColor = colorDialog1.Color;
            }

        }

        private void comboBoxTextDecorationInserts_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeLabelFontStyle(comboBoxTextDecorationInserts.Text, labelInsertsTextColor);
        }

        /// <summary>
        /// The combo text is compared with freshly translated strings, so the match works in any
        /// language as long as translation returns the same text each time. The chosen style
        /// replaces the old one, so Underline after Strikeout gives Underline alone. Text matching
        /// none of the three leaves the font as it was.
        /// </summary>
        private void changeLabelFontStyle(string ComboText, Label lbl)
        {
            if (ComboText == CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Underline"))
            {
                lbl.Font = new Font(lbl.Font, FontStyle.Underline);
            }
            else if (ComboText == CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Strikeout"))
            {
                lbl.Font = new Font(lbl.Font, FontStyle.Strikeout);
            }
            else if (ComboText == CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Regular"))
            {
                lbl.Font = new Font(lbl.Font, FontStyle.Regular);
            }
        }

        private void buttonOverwritesTextColor_Click(object sender, EventArgs e)
        {
            ChangeLabelBoxForeColor(labelOverwritesTextColor);
        }

        private void buttonUnchangedTextColor_Click(object sender, EventArgs e)
        {
            ChangeLabelBoxForeColor(labelUnchangedTextColor);
        }

        private void comboBoxTextDecorationOverwrites_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeLabelFontStyle(comboBoxTextDecorationOverwrites.Text, labelOverwritesTextColor);

        }

        private void comboBoxTextDecorationUnchanged_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeLabelFontStyle(comboBoxTextDecorationUnchanged.Text, labelUnchangedTextColor);

        }

        /// <summary>
        /// Only one character is allowed. Longer trimmed text is cut to its first character, and a
        /// message is shown. Example: pasting "ab" leaves "a". Assigning Text raises TextChanged
        /// again, but the new length is 1, so the handler does not loop.
        /// </summary>
        private void textBoxNonPrintableCharacterReplacement_TextChanged(object sender, EventArgs e)
        {
            if (textBoxNonPrintableCharacterReplacement.Text.Trim().Length > 1)
            {
                textBoxNonPrintableCharacterReplacement.Text = textBoxNonPrintableCharacterReplacement.Text.Trim().Substring(0, 1);
                MessageBox.Show(CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Only single character is allowed here"),
                    CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Cannot add character"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }


        private void textBoxNonPrintableCharacterReplacement_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Character Map is started as a separate process so the user can copy a character into the
        /// box. If the launch throws, only a message is shown.
        /// </summary>
        private void buttonSelectFromCharacterMap_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("charmap.exe");
            }
            catch (Exception)
            {
                MessageBox.Show(
                    CommonGlobalization.Instance.Translate("<!--FrmMain-->Cannot Start Character Map Application"),
                    CommonGlobalization.Instance.Translate("<!--FrmMain-->Cannot Start"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// The color is kept in BookMarkColor and the preview box is repainted.
        /// </summary>
        private void buttonSelectBackgroundColor_Click(object sender, EventArgs e)
        {
            colorDialog1.AllowFullOpen = true;
            colorDialog1.Color = BookMarkColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                BookMarkColor = colorDialog1.Color;
                panelBookmarkBackroundColor.Invalidate();
            }
        }

        /// <summary>
        /// The cast to byte cannot overflow, because the trackbar range is 0 to 255. Both the panel
        /// and the picture box inside it are invalidated so the preview repaints.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            m_BookmarkAlpha = (byte)trackBarAlpha.Value;
            panelBookmarkBackroundColor.Invalidate();
            pictureBoxBackgroundColor.Invalidate();
        }

        /// <summary>
        /// Works like the bookmark color picker but stores into m_MappedAreColor. Double-clicking
        /// the preview panel also routes here.
        /// </summary>
        private void buttonSelectMappedStructureColor_Click(object sender, EventArgs e)
        {
            colorDialog1.AllowFullOpen = true;
            colorDialog1.Color = m_MappedAreColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                m_MappedAreColor = colorDialog1.Color;
                panelMappedStructureBacgroundColor.Invalidate();
            }
        }

        /// <summary>
        /// Refresh repaints at once during the drag, unlike the deferred Invalidate used for
        /// bookmarks.
        /// </summary>
        private void trackBarMappedStructureAlpha_Scroll(object sender, EventArgs e)
        {
            m_MappedAreaAlpha = (byte)trackBarMappedStructureAlpha.Value;
            panelMappedStructureBacgroundColor.Refresh();
        }




        /// <summary>
        /// Paints the bookmark preview. It insets 2 px, writes the color's HTML form in black, then
        /// fills over that text with the translucent color, so the text fades as alpha rises. The
        /// border uses 1.5 times the fill alpha, capped at 255: alpha 100 gives a 150 border, and
        /// alpha 200 gives 255. At alpha 0 both the fill and the border are invisible.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {

            Rectangle rectfill = new Rectangle(panelBookmarkBackroundColor.ClientRectangle.X + 2,
                panelBookmarkBackroundColor.ClientRectangle.Y + 2,
                panelBookmarkBackroundColor.ClientRectangle.Width - 4,
                panelBookmarkBackroundColor.ClientRectangle.Height - 4);

            SolidBrush fillBrush = new SolidBrush(Color.FromArgb(m_BookmarkAlpha, BookMarkColor));
            SolidBrush rectBrush = new SolidBrush(Color.FromArgb((byte)Math.Min(1.5 * m_BookmarkAlpha, 255), BookMarkColor));
            Pen rectPen = new Pen(rectBrush, 2f);

            Graphics g = e.Graphics;

            g.DrawString(System.Drawing.ColorTranslator.ToHtml(BookMarkColor), this.Font, Brushes.Black, rectfill.Location);

            g.FillRectangle(fillBrush, rectfill);
            g.DrawRectangle(rectPen, rectfill);
            // GDI+ brushes and pens are disposed on every paint, because a new set is created for
            // each call.
            rectBrush.Dispose();
            rectPen.Dispose();
            fillBrush.Dispose();

        }

        /// <summary>
        /// Same drawing as the bookmark preview, but for the mapped-structure color and alpha
        /// fields.
        /// </summary>
        private void pictureBox1_Paint_1(object sender, PaintEventArgs e)
        {

            Rectangle rectfill = new Rectangle(panelMappedStructureBacgroundColor.ClientRectangle.X + 2,
                panelMappedStructureBacgroundColor.ClientRectangle.Y + 2,
                panelMappedStructureBacgroundColor.ClientRectangle.Width - 4,
                panelMappedStructureBacgroundColor.ClientRectangle.Height - 4);

            SolidBrush fillBrush = new SolidBrush(Color.FromArgb(m_MappedAreaAlpha, m_MappedAreColor));
            SolidBrush rectBrush = new SolidBrush(Color.FromArgb((byte)Math.Min(1.5 * m_MappedAreaAlpha, 255), m_MappedAreColor));
            Pen rectPen = new Pen(rectBrush, 2f);

            Graphics g = e.Graphics;

            g.DrawString(System.Drawing.ColorTranslator.ToHtml(m_MappedAreColor), this.Font, Brushes.Black, rectfill.Location);

            g.FillRectangle(fillBrush, rectfill);
            g.DrawRectangle(rectPen, rectfill);
            rectBrush.Dispose();
            rectPen.Dispose();
            fillBrush.Dispose();

        }

        #region visualizer list event handlers

        /// <summary>
        /// Delete is enabled only while more than one map exists. With no selection the lower list
        /// keeps its old rows.
        /// </summary>
        private void objectListViewColorMapList_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonDelete.Enabled = objectListViewColorMapList.Items.Count > 1;
            if (objectListViewColorMapList.SelectedIndex < 0 )
            {
                return;
            }
            VisualizerColorMap map = (VisualizerColorMap)objectListViewColorMapList.SelectedObject;
            // Always builds 256 rows, one per byte value. Array entries beyond a map's length show
            // as White with an empty description. Example: a map with 16 colors shows rows 0x10 to
            // 0xFF as white. The rows are new objects, so edits reach the map only through
            // PersistColorSelection.
            List<ColorMapItem> mapItems = new List<ColorMapItem>();
            for (int i = 0; i < 256; i++)
            {
                ColorMapItem item = new ColorMapItem();
                item.Value = (byte)i;
                if (i < map.Colors.Length)
                {
                    item.Color = map.Colors[i];
                }
                else
                {
                    item.Color = Color.White;
                }
                if (i < map.ColorDescriptions.Length)
                {
                    item.Description = map.ColorDescriptions[i];
                }
                else
                {
                    item.Description = "";
                }

                mapItems.Add(item);
            }
            objectListViewColorMap.SetObjects(mapItems);
        }

        /// <summary>
        /// The Color column has an empty AspectName and shows no text. Its cell background is
        /// painted with the row's color, which works only because UseCellFormatEvents is enabled in
        /// the designer.
        /// </summary>
        private void objectListViewColorMap_FormatCell(object sender, FormatCellEventArgs e)
        {
            if (e.Column == olvColumnColor)
            {
                ColorMapItem item = (ColorMapItem)e.Model;

                e.SubItem.BackColor = item.Color;
            }
        }

        /// <summary>
        /// The new map gets 256 color and description slots, copied from the template map chosen in
        /// NewColorMapDlg, and is never marked as default. It joins Settings immediately. The list
        /// then reselects the first map, not the new one, and ColorMapChanged is raised without
        /// waiting for Apply.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            NewColorMapDlg dlg = new NewColorMapDlg();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                VisualizerColorMap map = new VisualizerColorMap();

                map.Name = dlg.MapName;
                map.MapDescription = dlg.MapDescription;
                map.Colors = new Color[256];
                map.ColorDescriptions = new string[256];
                dlg.MapInitializeColorsWith.ColorDescriptions.CopyTo(map.ColorDescriptions, 0);
                dlg.MapInitializeColorsWith.Colors.CopyTo(map.Colors, 0);
                map.IsDefault = false;

                Settings.Instance.VisualizerColorMaps.Add(map);

                objectListViewColorMapList.SetObjects(Settings.Instance.VisualizerColorMaps);
                if (objectListViewColorMapList.Items.Count > 0)
                {
                    objectListViewColorMapList.SelectedIndex = 0;
                }

                OnColorMapChanged();

            }

        }

        private void contextMenuStripColorMapList_Opening(
            object sender, 
            System.ComponentModel.CancelEventArgs e)
        {
            // Delete is offered in the context menu only while a map is selected.
            delecteSelectedMapToolStripMenuItem.Enabled = (objectListViewColorMapList.SelectedItem != null);
             
        }

        /// <summary>
        /// The last remaining map cannot be deleted. Otherwise the selected map is removed from
        /// Settings at once.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (objectListViewColorMapList.Items.Count == 1 )
            {
                // can't delet the last color map
                string s =  CommonGlobalization.Instance.Translate("<!-SettingsDlg-->At least one Color Map has to be presentAt least one Color Map has to be present");
                string m = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Cannot delete last Color Map");
                MessageBox.Show(s, m, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            VisualizerColorMap map = (VisualizerColorMap)objectListViewColorMapList.SelectedObject;
            bool isDefault = false;
            foreach (VisualizerColorMap m in Settings.Instance.VisualizerColorMaps)
            {
                if (m == map)
                {
                    if (m.IsDefault)
                    {
                        isDefault = true;
                    }
                    // The break right after Remove stops the foreach before its enumerator sees
                    // the modified list, which would throw.
                    Settings.Instance.VisualizerColorMaps.Remove(m);
                    break;
                }
            }
            // If the removed map was the default, the first remaining map becomes the active one.
            if (isDefault && (Settings.Instance.VisualizerColorMaps.Count > 0 ))
            {
                Settings.Instance.VisualizerSetActiveMap(Settings.Instance.VisualizerColorMaps[0]);
            }

            objectListViewColorMapList.SetObjects(Settings.Instance.VisualizerColorMaps);
            if (objectListViewColorMapList.Items.Count > 0)
            {
                objectListViewColorMapList.SelectedIndex = 0;
            }

            OnColorMapChanged();

        }

        // raises ColorMapChanged event
        private void OnColorMapChanged()
        {
            if (ColorMapChanged != null)
            {
                ColorMapChanged(this, new EventArgs());
            }
        }

        #endregion

        #region individual color editing

        /// <summary>
        /// Only Description can reach this point, because the Value columns are not editable and
        /// Color edits are cancelled. The new text is stored on the row, and then the whole current
        /// selection is persisted with the rows' own colors.
        /// </summary>
        private void objectListViewColorMap_CellEditFinishing(object sender, CellEditEventArgs e)
        {
            ((ColorMapItem)e.RowObject).Description = e.NewValue.ToString();
            PersistColorSelection(null,false);
        }


        /// <summary>
        /// The dialog starts from the first selected row's color. An OK applies the chosen color to
        /// every selected row and its map slot.
        /// </summary>
        private void colorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // select the color
            // select the color item
            if ((objectListViewColorMap.SelectedObjects != null) && (objectListViewColorMap.SelectedObjects.Count > 0 ))
            {
                ColorMapItem item = (ColorMapItem)objectListViewColorMap.SelectedObjects[0];
                colorDialog1.Color = item.Color;
                ArrayList SelectedObjects = (ArrayList)objectListViewColorMap.SelectedObjects;
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {
                    PersistColorSelection(SelectedObjects,true);

                }
            }
        }


        #endregion

        /// <summary>
        /// In the map list, sub-item 0 is the hidden dummy column, 1 the name, 2 the description
        /// and 3 the IsDefault flag. Only the flag is handled here.
        /// </summary>
        private void objectListViewColorMapList_CellEditFinishing(object sender, CellEditEventArgs e)
        {
            if (e.SubItemIndex != 2)
            {
                if (e.SubItemIndex == 3)
                {
                    bool v = (bool)e.Value;
                    bool n = (bool)e.NewValue;

                    // Unticking passes the default to the first map in Settings. Ticking clears
                    // every other map first, so exactly one stays default. Example: with A
                    // default, ticking C gives C alone. Unticking C makes A default again.
                    // Unticking A, the first map, sets it false and then true again.
                    if (( v == true) && ( n== false))
                    {
                        ((VisualizerColorMap)e.RowObject).IsDefault = false;
                        Settings.Instance.VisualizerColorMaps[0].IsDefault = true;
                    }
                    else if ((v == false) && n == true)
                    {
                        foreach (VisualizerColorMap m in Settings.Instance.VisualizerColorMaps)
                        {
                            m.IsDefault = false;
                        }
                        ((VisualizerColorMap)e.RowObject).IsDefault = true;
                    }
                    // Rebinding redraws the checkboxes of every map, not only the edited row.
                    objectListViewColorMapList.SetObjects(Settings.Instance.VisualizerColorMaps);
                }
            }
        }

        /// <summary>
        /// One description from the dialog is given to every selected row. The rows are then
        /// persisted with their own colors.
        /// </summary>
        private void descriptionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GroupDescriptionDlg dlg = new GroupDescriptionDlg();
            ArrayList SelectedObjects = (ArrayList)objectListViewColorMap.SelectedObjects;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                foreach (ColorMapItem item in objectListViewColorMap.SelectedObjects)
                {
                    item.Description = dlg.Description;
                }
                PersistColorSelection(SelectedObjects, false);
            }
        }

        private void objectListViewColorMapList_CellEditValidating(object sender, CellEditEventArgs e)
        {
        }

        /// <summary>
        /// When the map-list editor is a ComboBox, its DropDownClosed is hooked so that closing the
        /// drop-down hands focus back to the list.
        /// </summary>
        private void objectListViewColorMapList_CellEditStarting(object sender, CellEditEventArgs e)
        {
            if (e.Control is ComboBox)
            {
                ComboBox cbx = (ComboBox)e.Control;
                cbx.SelectedIndexChanged += new EventHandler(cbx_SelectedIndexChanged);
                cbx.DropDownClosed += new EventHandler(cbx_DropDownClosed);
            }
        }


        /// <summary>
        /// The editor's Parent is the list view hosting it. A null Parent means the editor is no
        /// longer attached, so focus is left alone.
        /// </summary>
        void cbx_DropDownClosed(object sender, EventArgs e)
        {
            Control listView = ((ComboBox)sender).Parent;
            if (listView != null)
            {
                listView.Focus();
            }
        }

        void cbx_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The range runs from the Value of the first entry in SelectedObjects to the Value of the
        /// last. The dialog's StartValue and EndValue after closing set the loop bounds.
        /// GradientMap is indexed from the start, so for 0x20 to 0x2F, map[0] through map[15] go to
        /// rows 32 to 47. List index i is taken as the row for byte value i, the order the rows
        /// were built in.
        /// </summary>
        private void editColorRangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            SyveNor.WinForms.ColorGradientDialogBox colGradDlg = new SyveNor.WinForms.ColorGradientDialogBox();
            colGradDlg.StartValue = 1;
            if ((objectListViewColorMap.SelectedObjects != null) && (objectListViewColorMap.SelectedObjects.Count > 0))
            {
                ColorMapItem colItem1 = (ColorMapItem)objectListViewColorMap.SelectedObjects[0];
                ColorMapItem colItem2 = (ColorMapItem)objectListViewColorMap.SelectedObjects[objectListViewColorMap.SelectedObjects.Count -1];
                colGradDlg.StartValue = (int)colItem1.Value;
                colGradDlg.StartValueColor = colItem1.Color ;
                colGradDlg.EndValue  = (int)colItem2.Value;
                colGradDlg.EndValueColor = colItem2.Color;

                if (colGradDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Color[] map =  colGradDlg.GradientMap;
                    objectListViewColorMap.DeselectAll();
                    for (int i = colGradDlg.StartValue; i<= colGradDlg.EndValue;i++)
                    {
                        ColorMapItem item = (ColorMapItem)objectListViewColorMap.GetModelObject(i);
                        item.Color = map[i - colGradDlg.StartValue];
                        objectListViewColorMap.RefreshObject(item);
                        objectListViewColorMap.GetItem(i).Selected = true;

                    }
                    // All 256 rows are selected before persisting with the rows' own colors. This
                    // copies the new gradient and every other row back into the map.
                    objectListViewColorMap.SelectAll();
                    objectListViewColorMap.RefreshSelectedObjects();
                    objectListViewColorMap.Invalidate();
                    PersistColorSelection(null, false);
                }
            }
        }

        private void objectListViewColorMap_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void colorGradientDialogBox1_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Disposing the components container also releases the two context menus created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        

        /// <summary>
        /// The container owns components that are not child controls, such as the context menus, so
        /// Dispose can release them.
        /// </summary>
        private IContainer components;

        //NOTE: The following procedure is required by the Microsoft Windows Form Designer.
        //It can be modified using the Microsoft Windows Form Designer.  
        //Do not modify it using the code editor.

        #region === CODE GENERATED BY WinDform DESIGNER ========

        private void InitializeComponent()
        {

            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsDlgNew));
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.colorDialog1 = new ColorDialog();
            this.panel1 = new Panel();
            this.buttonApply = new Button();
            this.tabControl1 = new TabControl();
            this.tabPageCommon = new TabPage();
            this.checkBoxOpenWithCtxMemu = new CheckBox();
            this.checkBoxShowHotAddress = new CheckBox();
            this.groupBoxDataView = new GroupBox();
            this.radioButtonTwoColumnsDisplay = new RadioButton();
            this.radioButtonOneColumnDisplay = new RadioButton();
            this.panel4 = new Panel();
            this.groupBoxNonAsciiReplacement = new GroupBox();
            this.buttonSelectFromCharacterMap = new Button();
            this.textBoxNonPrintableCharacterReplacement = new TextBox();
            this.panel3 = new Panel();
            this.checkBoxVerboseLogging = new CheckBox();
            this.groupBoxHexDisplayFormat = new GroupBox();
            this.radioButtonHexInUpperCase = new RadioButton();
            this.radioButtonHexInLowerCase = new RadioButton();
            this.tabPageColors = new TabPage();
            this.groupBoxMappedStructreDefColor = new GroupBox();
            this.trackBarMappedStructureAlpha = new TrackBar();
            this.label4 = new Label();
            this.label5 = new Label();
            this.buttonSelectMappedStructureColor = new Button();
            this.panelMappedStructureBacgroundColor = new Panel();
            this.pictureBoxMappedStructrureBackColor = new PictureBox();
            this.label6 = new Label();
            this.groupBoxDeaultBookmarkSettings = new GroupBox();
            this.trackBarAlpha = new TrackBar();
            this.label3 = new Label();
            this.label2 = new Label();
            this.buttonSelectBackgroundColor = new Button();
            this.panelBookmarkBackroundColor = new Panel();
            this.pictureBoxBackgroundColor = new PictureBox();
            this.label1 = new Label();
            this.groupBoxTextColoring = new GroupBox();
            this.panelActiveSelectionColor = new Panel();
            this.labelInactiveColumn = new Label();
            this.buttonSelectActive = new Button();
            this.buttonSelectInactive = new Button();
            this.labelActiveColumn = new Label();
            this.panelInactiveSelectionColor = new Panel();
            this.tabPageEditing = new TabPage();
            this.groupBoxOverwrites = new GroupBox();
            this.labelOverwritesTextColor = new Label();
            this.labelTextDecorationOverwites = new Label();
            this.comboBoxTextDecorationOverwrites = new ComboBox();
            this.labelTextColorOverwrites = new Label();
            this.buttonOverwritesTextColor = new Button();
            this.panelSplit1 = new Panel();
            this.groupBoxInserts = new GroupBox();
            this.labelInsertsTextColor = new Label();
            this.labelTextDecorationInserts = new Label();
            this.comboBoxTextDecorationInserts = new ComboBox();
            this.labelTextColorInserts = new Label();
            this.buttonInsertsTextColor = new Button();
            this.panel2 = new Panel();
            this.groupBoxUnchanged = new GroupBox();
            this.labelUnchangedTextColor = new Label();
            this.labelTextDecorationUnchanged = new Label();
            this.comboBoxTextDecorationUnchanged = new ComboBox();
            this.labelTextColorUnchanged = new Label();
            this.buttonUnchangedTextColor = new Button();
            this.tabPageMiscelaneous = new TabPage();
            this.objectListViewColorMap = new ObjectListView();
            this.olvColumnColorMapDummy = new OLVColumn();
            this.olvColumnValue = new OLVColumn();
            this.olvColumnValueDec = new OLVColumn();
            this.olvColumnColor = new OLVColumn();
            this.olvColumnDescription = new OLVColumn();
            this.contextMenuStripColorMap = new ContextMenuStrip(this.components);
            this.colorToolStripMenuItem = new ToolStripMenuItem();
            this.editColorRangeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.descriptionToolStripMenuItem = new ToolStripMenuItem();
            this.splitter1 = new Splitter();
            this.panelTop = new Panel();
            this.objectListViewColorMapList = new ObjectListView();
            this.olvColumnMalpListDummy = new OLVColumn();
            this.olvColumnColorMapName = new OLVColumn();
            this.olvColumnMapDescription = new OLVColumn();
            this.olvColumnIsDefault = new OLVColumn();
            this.contextMenuStripColorMapList = new ContextMenuStrip(this.components);
            this.defineNewColorMapToolStripMenuItem = new ToolStripMenuItem();
            this.delecteSelectedMapToolStripMenuItem = new ToolStripMenuItem();
            this.panelButtons = new Panel();
            this.buttonDelete = new Button();
            this.buttonNew = new Button();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageCommon.SuspendLayout();
            this.groupBoxDataView.SuspendLayout();
            this.groupBoxNonAsciiReplacement.SuspendLayout();
            this.groupBoxHexDisplayFormat.SuspendLayout();
            this.tabPageColors.SuspendLayout();
            this.groupBoxMappedStructreDefColor.SuspendLayout();
            ((ISupportInitialize)(this.trackBarMappedStructureAlpha)).BeginInit();
            this.panelMappedStructureBacgroundColor.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxMappedStructrureBackColor)).BeginInit();
            this.groupBoxDeaultBookmarkSettings.SuspendLayout();
            ((ISupportInitialize)(this.trackBarAlpha)).BeginInit();
            this.panelBookmarkBackroundColor.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxBackgroundColor)).BeginInit();
            this.groupBoxTextColoring.SuspendLayout();
            this.tabPageEditing.SuspendLayout();
            this.groupBoxOverwrites.SuspendLayout();
            this.groupBoxInserts.SuspendLayout();
            this.groupBoxUnchanged.SuspendLayout();
            this.tabPageMiscelaneous.SuspendLayout();
            ((ISupportInitialize)(this.objectListViewColorMap)).BeginInit();
            this.contextMenuStripColorMap.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((ISupportInitialize)(this.objectListViewColorMapList)).BeginInit();
            this.contextMenuStripColorMapList.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(90, 12);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(289, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonApply);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(10, 376);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(405, 38);
            this.panel1.TabIndex = 9;
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new Point(194, 12);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new Size(75, 23);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "&Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageCommon);
            this.tabControl1.Controls.Add(this.tabPageColors);
            this.tabControl1.Controls.Add(this.tabPageEditing);
            this.tabControl1.Controls.Add(this.tabPageMiscelaneous);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(10, 10);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(405, 366);
            this.tabControl1.TabIndex = 12;
            // 
            // tabPageCommon
            // 
            this.tabPageCommon.Controls.Add(this.checkBoxOpenWithCtxMemu);
            this.tabPageCommon.Controls.Add(this.checkBoxShowHotAddress);
            this.tabPageCommon.Controls.Add(this.groupBoxDataView);
            this.tabPageCommon.Controls.Add(this.panel4);
            this.tabPageCommon.Controls.Add(this.groupBoxNonAsciiReplacement);
            this.tabPageCommon.Controls.Add(this.panel3);
            this.tabPageCommon.Controls.Add(this.checkBoxVerboseLogging);
            this.tabPageCommon.Controls.Add(this.groupBoxHexDisplayFormat);
            this.tabPageCommon.Location = new Point(4, 22);
            this.tabPageCommon.Name = "tabPageCommon";
            this.tabPageCommon.Padding = new Padding(6, 12, 6, 6);
            this.tabPageCommon.Size = new Size(397, 340);
            this.tabPageCommon.TabIndex = 0;
            this.tabPageCommon.Text = "Common";
            this.tabPageCommon.UseVisualStyleBackColor = true;
            // 
            // checkBoxOpenWithCtxMemu
            // 
            this.checkBoxOpenWithCtxMemu.AutoSize = true;
            this.checkBoxOpenWithCtxMemu.Location = new Point(23, 248);
            this.checkBoxOpenWithCtxMemu.Name = "checkBoxOpenWithCtxMemu";
            this.checkBoxOpenWithCtxMemu.Size = new Size(287, 17);
            this.checkBoxOpenWithCtxMemu.TabIndex = 20;
            this.checkBoxOpenWithCtxMemu.Text = "Show \"Open with \'Binary Viewer\'\" in shell context menu";
            this.checkBoxOpenWithCtxMemu.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowHotAddress
            // 
            this.checkBoxShowHotAddress.AutoSize = true;
            this.checkBoxShowHotAddress.Location = new Point(25, 314);
            this.checkBoxShowHotAddress.Name = "checkBoxShowHotAddress";
            this.checkBoxShowHotAddress.Size = new Size(165, 17);
            this.checkBoxShowHotAddress.TabIndex = 19;
            this.checkBoxShowHotAddress.Text = "Display Hot Address Indicator";
            this.checkBoxShowHotAddress.UseVisualStyleBackColor = true;
            // 
            // groupBoxDataView
            // 
            this.groupBoxDataView.Controls.Add(this.radioButtonTwoColumnsDisplay);
            this.groupBoxDataView.Controls.Add(this.radioButtonOneColumnDisplay);
            this.groupBoxDataView.Dock = DockStyle.Top;
            this.groupBoxDataView.Location = new Point(6, 168);
            this.groupBoxDataView.Name = "groupBoxDataView";
            this.groupBoxDataView.Size = new Size(385, 60);
            this.groupBoxDataView.TabIndex = 18;
            this.groupBoxDataView.TabStop = false;
            this.groupBoxDataView.Text = "Data Display";
            // 
            // radioButtonTwoColumnsDisplay
            // 
            this.radioButtonTwoColumnsDisplay.AutoSize = true;
            this.radioButtonTwoColumnsDisplay.Checked = true;
            this.radioButtonTwoColumnsDisplay.Location = new Point(210, 26);
            this.radioButtonTwoColumnsDisplay.Name = "radioButtonTwoColumnsDisplay";
            this.radioButtonTwoColumnsDisplay.Size = new Size(126, 17);
            this.radioButtonTwoColumnsDisplay.TabIndex = 3;
            this.radioButtonTwoColumnsDisplay.TabStop = true;
            this.radioButtonTwoColumnsDisplay.Text = "Two Columns Display";
            this.radioButtonTwoColumnsDisplay.UseVisualStyleBackColor = true;
            // 
            // radioButtonOneColumnDisplay
            // 
            this.radioButtonOneColumnDisplay.AutoSize = true;
            this.radioButtonOneColumnDisplay.Location = new Point(19, 26);
            this.radioButtonOneColumnDisplay.Name = "radioButtonOneColumnDisplay";
            this.radioButtonOneColumnDisplay.Size = new Size(120, 17);
            this.radioButtonOneColumnDisplay.TabIndex = 2;
            this.radioButtonOneColumnDisplay.Text = "One Column Display";
            this.radioButtonOneColumnDisplay.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Dock = DockStyle.Top;
            this.panel4.Location = new Point(6, 150);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(385, 18);
            this.panel4.TabIndex = 17;
            // 
            // groupBoxNonAsciiReplacement
            // 
            this.groupBoxNonAsciiReplacement.Controls.Add(this.buttonSelectFromCharacterMap);
            this.groupBoxNonAsciiReplacement.Controls.Add(this.textBoxNonPrintableCharacterReplacement);
            this.groupBoxNonAsciiReplacement.Dock = DockStyle.Top;
            this.groupBoxNonAsciiReplacement.Location = new Point(6, 90);
            this.groupBoxNonAsciiReplacement.Name = "groupBoxNonAsciiReplacement";
            this.groupBoxNonAsciiReplacement.Size = new Size(385, 60);
            this.groupBoxNonAsciiReplacement.TabIndex = 15;
            this.groupBoxNonAsciiReplacement.TabStop = false;
            this.groupBoxNonAsciiReplacement.Text = "Replacement for non-printable characters in ASCII display mode";
            // 
            // buttonSelectFromCharacterMap
            // 
            this.buttonSelectFromCharacterMap.Location = new Point(179, 25);
            this.buttonSelectFromCharacterMap.Name = "buttonSelectFromCharacterMap";
            this.buttonSelectFromCharacterMap.Size = new Size(175, 23);
            this.buttonSelectFromCharacterMap.TabIndex = 1;
            this.buttonSelectFromCharacterMap.Text = "Select from Character Map...";
            this.buttonSelectFromCharacterMap.UseVisualStyleBackColor = true;
            this.buttonSelectFromCharacterMap.Click += new EventHandler(this.buttonSelectFromCharacterMap_Click);
            // 
            // textBoxNonPrintableCharacterReplacement
            // 
            this.textBoxNonPrintableCharacterReplacement.Location = new Point(19, 27);
            this.textBoxNonPrintableCharacterReplacement.Name = "textBoxNonPrintableCharacterReplacement";
            this.textBoxNonPrintableCharacterReplacement.Size = new Size(30, 20);
            this.textBoxNonPrintableCharacterReplacement.TabIndex = 0;
            this.textBoxNonPrintableCharacterReplacement.Text = ".";
            this.textBoxNonPrintableCharacterReplacement.TextAlign = HorizontalAlignment.Center;
            this.textBoxNonPrintableCharacterReplacement.TextChanged += new EventHandler(this.textBoxNonPrintableCharacterReplacement_TextChanged);
            this.textBoxNonPrintableCharacterReplacement.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxNonPrintableCharacterReplacement_KeyDown);
            // 
            // panel3
            // 
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Location = new Point(6, 72);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(385, 18);
            this.panel3.TabIndex = 16;
            // 
            // checkBoxVerboseLogging
            // 
            this.checkBoxVerboseLogging.AutoSize = true;
            this.checkBoxVerboseLogging.Location = new Point(216, 314);
            this.checkBoxVerboseLogging.Name = "checkBoxVerboseLogging";
            this.checkBoxVerboseLogging.Size = new Size(106, 17);
            this.checkBoxVerboseLogging.TabIndex = 14;
            this.checkBoxVerboseLogging.Text = "Verbose Logging";
            this.checkBoxVerboseLogging.UseVisualStyleBackColor = true;
            // 
            // groupBoxHexDisplayFormat
            // 
            this.groupBoxHexDisplayFormat.Controls.Add(this.radioButtonHexInUpperCase);
            this.groupBoxHexDisplayFormat.Controls.Add(this.radioButtonHexInLowerCase);
            this.groupBoxHexDisplayFormat.Dock = DockStyle.Top;
            this.groupBoxHexDisplayFormat.Location = new Point(6, 12);
            this.groupBoxHexDisplayFormat.Name = "groupBoxHexDisplayFormat";
            this.groupBoxHexDisplayFormat.Size = new Size(385, 60);
            this.groupBoxHexDisplayFormat.TabIndex = 13;
            this.groupBoxHexDisplayFormat.TabStop = false;
            this.groupBoxHexDisplayFormat.Text = "Hexadecimal Numbers Display Format";
            // 
            // radioButtonHexInUpperCase
            // 
            this.radioButtonHexInUpperCase.AutoSize = true;
            this.radioButtonHexInUpperCase.Checked = true;
            this.radioButtonHexInUpperCase.Location = new Point(210, 26);
            this.radioButtonHexInUpperCase.Name = "radioButtonHexInUpperCase";
            this.radioButtonHexInUpperCase.Size = new Size(116, 17);
            this.radioButtonHexInUpperCase.TabIndex = 1;
            this.radioButtonHexInUpperCase.TabStop = true;
            this.radioButtonHexInUpperCase.Text = "Upper case (00-FF)";
            this.radioButtonHexInUpperCase.UseVisualStyleBackColor = true;
            // 
            // radioButtonHexInLowerCase
            // 
            this.radioButtonHexInLowerCase.AutoSize = true;
            this.radioButtonHexInLowerCase.Location = new Point(19, 26);
            this.radioButtonHexInLowerCase.Name = "radioButtonHexInLowerCase";
            this.radioButtonHexInLowerCase.Size = new Size(110, 17);
            this.radioButtonHexInLowerCase.TabIndex = 0;
            this.radioButtonHexInLowerCase.Text = "Lower case (00-ff)";
            this.radioButtonHexInLowerCase.UseVisualStyleBackColor = true;
            // 
            // tabPageColors
            // 
            this.tabPageColors.Controls.Add(this.groupBoxMappedStructreDefColor);
            this.tabPageColors.Controls.Add(this.groupBoxDeaultBookmarkSettings);
            this.tabPageColors.Controls.Add(this.groupBoxTextColoring);
            this.tabPageColors.Location = new Point(4, 22);
            this.tabPageColors.Name = "tabPageColors";
            this.tabPageColors.Padding = new Padding(6, 12, 6, 6);
            this.tabPageColors.Size = new Size(397, 340);
            this.tabPageColors.TabIndex = 2;
            this.tabPageColors.Text = "Colors";
            this.tabPageColors.UseVisualStyleBackColor = true;
            // 
            // groupBoxMappedStructreDefColor
            // 
            this.groupBoxMappedStructreDefColor.Controls.Add(this.trackBarMappedStructureAlpha);
            this.groupBoxMappedStructreDefColor.Controls.Add(this.label4);
            this.groupBoxMappedStructreDefColor.Controls.Add(this.label5);
            this.groupBoxMappedStructreDefColor.Controls.Add(this.buttonSelectMappedStructureColor);
            this.groupBoxMappedStructreDefColor.Controls.Add(this.panelMappedStructureBacgroundColor);
            this.groupBoxMappedStructreDefColor.Controls.Add(this.label6);
            this.groupBoxMappedStructreDefColor.Dock = DockStyle.Top;
            this.groupBoxMappedStructreDefColor.Location = new Point(6, 224);
            this.groupBoxMappedStructreDefColor.Name = "groupBoxMappedStructreDefColor";
            this.groupBoxMappedStructreDefColor.Size = new Size(385, 106);
            this.groupBoxMappedStructreDefColor.TabIndex = 20;
            this.groupBoxMappedStructreDefColor.TabStop = false;
            this.groupBoxMappedStructreDefColor.Text = "Mapped Structure Default Color";
            // 
            // trackBarMappedStructureAlpha
            // 
            this.trackBarMappedStructureAlpha.Location = new Point(155, 55);
            this.trackBarMappedStructureAlpha.Maximum = 255;
            this.trackBarMappedStructureAlpha.Name = "trackBarMappedStructureAlpha";
            this.trackBarMappedStructureAlpha.Size = new Size(104, 45);
            this.trackBarMappedStructureAlpha.SmallChange = 8;
            this.trackBarMappedStructureAlpha.TabIndex = 10;
            this.trackBarMappedStructureAlpha.TickFrequency = 32;
            this.trackBarMappedStructureAlpha.TickStyle = TickStyle.Both;
            this.trackBarMappedStructureAlpha.Scroll += new EventHandler(this.trackBarMappedStructureAlpha_Scroll);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(22, 63);
            this.label4.Name = "label4";
            this.label4.Size = new Size(37, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Alpha:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(22, 25);
            this.label5.Name = "label5";
            this.label5.Size = new Size(92, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Background Color";
            // 
            // buttonSelectMappedStructureColor
            // 
            this.buttonSelectMappedStructureColor.Location = new Point(280, 22);
            this.buttonSelectMappedStructureColor.Name = "buttonSelectMappedStructureColor";
            this.buttonSelectMappedStructureColor.Size = new Size(74, 25);
            this.buttonSelectMappedStructureColor.TabIndex = 7;
            this.buttonSelectMappedStructureColor.Text = "Select...";
            this.buttonSelectMappedStructureColor.UseVisualStyleBackColor = true;
            this.buttonSelectMappedStructureColor.Click += new EventHandler(this.buttonSelectMappedStructureColor_Click);
            // 
            // panelMappedStructureBacgroundColor
            // 
            this.panelMappedStructureBacgroundColor.BorderStyle = BorderStyle.Fixed3D;
            this.panelMappedStructureBacgroundColor.Controls.Add(this.pictureBoxMappedStructrureBackColor);
            this.panelMappedStructureBacgroundColor.Location = new Point(155, 20);
            this.panelMappedStructureBacgroundColor.Name = "panelMappedStructureBacgroundColor";
            this.panelMappedStructureBacgroundColor.Size = new Size(104, 27);
            this.panelMappedStructureBacgroundColor.TabIndex = 6;
            this.panelMappedStructureBacgroundColor.DoubleClick += new EventHandler(this.buttonSelectMappedStructureColor_Click);
            // 
            // pictureBoxMappedStructrureBackColor
            // 
            this.pictureBoxMappedStructrureBackColor.Dock = DockStyle.Fill;
            this.pictureBoxMappedStructrureBackColor.Location = new Point(0, 0);
            this.pictureBoxMappedStructrureBackColor.Name = "pictureBoxMappedStructrureBackColor";
            this.pictureBoxMappedStructrureBackColor.Size = new Size(100, 23);
            this.pictureBoxMappedStructrureBackColor.TabIndex = 11;
            this.pictureBoxMappedStructrureBackColor.TabStop = false;
            this.pictureBoxMappedStructrureBackColor.Paint += new PaintEventHandler(this.pictureBox1_Paint_1);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(22, 27);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0, 13);
            this.label6.TabIndex = 0;
            // 
            // groupBoxDeaultBookmarkSettings
            // 
            this.groupBoxDeaultBookmarkSettings.Controls.Add(this.trackBarAlpha);
            this.groupBoxDeaultBookmarkSettings.Controls.Add(this.label3);
            this.groupBoxDeaultBookmarkSettings.Controls.Add(this.label2);
            this.groupBoxDeaultBookmarkSettings.Controls.Add(this.buttonSelectBackgroundColor);
            this.groupBoxDeaultBookmarkSettings.Controls.Add(this.panelBookmarkBackroundColor);
            this.groupBoxDeaultBookmarkSettings.Controls.Add(this.label1);
            this.groupBoxDeaultBookmarkSettings.Dock = DockStyle.Top;
            this.groupBoxDeaultBookmarkSettings.Location = new Point(6, 118);
            this.groupBoxDeaultBookmarkSettings.Name = "groupBoxDeaultBookmarkSettings";
            this.groupBoxDeaultBookmarkSettings.Size = new Size(385, 106);
            this.groupBoxDeaultBookmarkSettings.TabIndex = 19;
            this.groupBoxDeaultBookmarkSettings.TabStop = false;
            this.groupBoxDeaultBookmarkSettings.Text = "Default Bookmark Settings";
            // 
            // trackBarAlpha
            // 
            this.trackBarAlpha.Location = new Point(155, 55);
            this.trackBarAlpha.Maximum = 255;
            this.trackBarAlpha.Name = "trackBarAlpha";
            this.trackBarAlpha.Size = new Size(104, 45);
            this.trackBarAlpha.SmallChange = 8;
            this.trackBarAlpha.TabIndex = 10;
            this.trackBarAlpha.TickFrequency = 32;
            this.trackBarAlpha.TickStyle = TickStyle.Both;
            this.trackBarAlpha.Scroll += new EventHandler(this.trackBar1_Scroll);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(22, 63);
            this.label3.Name = "label3";
            this.label3.Size = new Size(37, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Alpha:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(22, 25);
            this.label2.Name = "label2";
            this.label2.Size = new Size(92, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Background Color";
            // 
            // buttonSelectBackgroundColor
            // 
            this.buttonSelectBackgroundColor.Location = new Point(291, 22);
            this.buttonSelectBackgroundColor.Name = "buttonSelectBackgroundColor";
            this.buttonSelectBackgroundColor.Size = new Size(74, 25);
            this.buttonSelectBackgroundColor.TabIndex = 7;
            this.buttonSelectBackgroundColor.Text = "Select...";
            this.buttonSelectBackgroundColor.UseVisualStyleBackColor = true;
            this.buttonSelectBackgroundColor.Click += new EventHandler(this.buttonSelectBackgroundColor_Click);
            // 
            // panelBookmarkBackroundColor
            // 
            this.panelBookmarkBackroundColor.BorderStyle = BorderStyle.Fixed3D;
            this.panelBookmarkBackroundColor.Controls.Add(this.pictureBoxBackgroundColor);
            this.panelBookmarkBackroundColor.Location = new Point(155, 20);
            this.panelBookmarkBackroundColor.Name = "panelBookmarkBackroundColor";
            this.panelBookmarkBackroundColor.Size = new Size(104, 27);
            this.panelBookmarkBackroundColor.TabIndex = 6;
            this.panelBookmarkBackroundColor.DoubleClick += new EventHandler(this.buttonSelectBackgroundColor_Click);
            // 
            // pictureBoxBackgroundColor
            // 
            this.pictureBoxBackgroundColor.Dock = DockStyle.Fill;
            this.pictureBoxBackgroundColor.Location = new Point(0, 0);
            this.pictureBoxBackgroundColor.Name = "pictureBoxBackgroundColor";
            this.pictureBoxBackgroundColor.Size = new Size(100, 23);
            this.pictureBoxBackgroundColor.TabIndex = 11;
            this.pictureBoxBackgroundColor.TabStop = false;
            this.pictureBoxBackgroundColor.Paint += new PaintEventHandler(this.pictureBox1_Paint);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(22, 27);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0, 13);
            this.label1.TabIndex = 0;
            // 
            // groupBoxTextColoring
            // 
            this.groupBoxTextColoring.Controls.Add(this.panelActiveSelectionColor);
            this.groupBoxTextColoring.Controls.Add(this.labelInactiveColumn);
            this.groupBoxTextColoring.Controls.Add(this.buttonSelectActive);
            this.groupBoxTextColoring.Controls.Add(this.buttonSelectInactive);
            this.groupBoxTextColoring.Controls.Add(this.labelActiveColumn);
            this.groupBoxTextColoring.Controls.Add(this.panelInactiveSelectionColor);
            this.groupBoxTextColoring.Dock = DockStyle.Top;
            this.groupBoxTextColoring.Location = new Point(6, 12);
            this.groupBoxTextColoring.Name = "groupBoxTextColoring";
            this.groupBoxTextColoring.Size = new Size(385, 106);
            this.groupBoxTextColoring.TabIndex = 13;
            this.groupBoxTextColoring.TabStop = false;
            this.groupBoxTextColoring.Text = "Selected Text Coloring";
            // 
            // panelActiveSelectionColor
            // 
            this.panelActiveSelectionColor.BorderStyle = BorderStyle.Fixed3D;
            this.panelActiveSelectionColor.Location = new Point(155, 19);
            this.panelActiveSelectionColor.Name = "panelActiveSelectionColor";
            this.panelActiveSelectionColor.Size = new Size(104, 27);
            this.panelActiveSelectionColor.TabIndex = 2;
            this.panelActiveSelectionColor.DoubleClick += new EventHandler(this.panelActiveSelection_DoubleClick);
            // 
            // labelInactiveColumn
            // 
            this.labelInactiveColumn.AutoSize = true;
            this.labelInactiveColumn.Location = new Point(16, 67);
            this.labelInactiveColumn.Name = "labelInactiveColumn";
            this.labelInactiveColumn.Size = new Size(83, 13);
            this.labelInactiveColumn.TabIndex = 7;
            this.labelInactiveColumn.Text = "Inactive Column";
            // 
            // buttonSelectActive
            // 
            this.buttonSelectActive.Location = new Point(291, 17);
            this.buttonSelectActive.Name = "buttonSelectActive";
            this.buttonSelectActive.Size = new Size(74, 25);
            this.buttonSelectActive.TabIndex = 3;
            this.buttonSelectActive.Text = "Select...";
            this.buttonSelectActive.UseVisualStyleBackColor = true;
            this.buttonSelectActive.Click += new EventHandler(this.button1_Click);
            // 
            // buttonSelectInactive
            // 
            this.buttonSelectInactive.Location = new Point(291, 61);
            this.buttonSelectInactive.Name = "buttonSelectInactive";
            this.buttonSelectInactive.Size = new Size(74, 25);
            this.buttonSelectInactive.TabIndex = 6;
            this.buttonSelectInactive.Text = "Select...";
            this.buttonSelectInactive.UseVisualStyleBackColor = true;
            this.buttonSelectInactive.Click += new EventHandler(this.button2_Click);
            // 
            // labelActiveColumn
            // 
            this.labelActiveColumn.AutoSize = true;
            this.labelActiveColumn.Location = new Point(22, 23);
            this.labelActiveColumn.Name = "labelActiveColumn";
            this.labelActiveColumn.Size = new Size(75, 13);
            this.labelActiveColumn.TabIndex = 4;
            this.labelActiveColumn.Text = "Active Column";
            // 
            // panelInactiveSelectionColor
            // 
            this.panelInactiveSelectionColor.BorderStyle = BorderStyle.Fixed3D;
            this.panelInactiveSelectionColor.Location = new Point(155, 59);
            this.panelInactiveSelectionColor.Name = "panelInactiveSelectionColor";
            this.panelInactiveSelectionColor.Size = new Size(104, 27);
            this.panelInactiveSelectionColor.TabIndex = 5;
            this.panelInactiveSelectionColor.DoubleClick += new EventHandler(this.panelInactiveSelectionColor_DoubleClick);
            // 
            // tabPageEditing
            // 
            this.tabPageEditing.Controls.Add(this.groupBoxOverwrites);
            this.tabPageEditing.Controls.Add(this.panelSplit1);
            this.tabPageEditing.Controls.Add(this.groupBoxInserts);
            this.tabPageEditing.Controls.Add(this.panel2);
            this.tabPageEditing.Controls.Add(this.groupBoxUnchanged);
            this.tabPageEditing.Location = new Point(4, 22);
            this.tabPageEditing.Name = "tabPageEditing";
            this.tabPageEditing.Padding = new Padding(6);
            this.tabPageEditing.Size = new Size(397, 340);
            this.tabPageEditing.TabIndex = 1;
            this.tabPageEditing.Text = "Editing";
            this.tabPageEditing.UseVisualStyleBackColor = true;
            // 
            // groupBoxOverwrites
            // 
            this.groupBoxOverwrites.Controls.Add(this.labelOverwritesTextColor);
            this.groupBoxOverwrites.Controls.Add(this.labelTextDecorationOverwites);
            this.groupBoxOverwrites.Controls.Add(this.comboBoxTextDecorationOverwrites);
            this.groupBoxOverwrites.Controls.Add(this.labelTextColorOverwrites);
            this.groupBoxOverwrites.Controls.Add(this.buttonOverwritesTextColor);
            this.groupBoxOverwrites.Dock = DockStyle.Top;
            this.groupBoxOverwrites.Location = new Point(6, 222);
            this.groupBoxOverwrites.Name = "groupBoxOverwrites";
            this.groupBoxOverwrites.Size = new Size(385, 82);
            this.groupBoxOverwrites.TabIndex = 1;
            this.groupBoxOverwrites.TabStop = false;
            this.groupBoxOverwrites.Text = "Overwrites";
            // 
            // labelOverwritesTextColor
            // 
            this.labelOverwritesTextColor.BorderStyle = BorderStyle.FixedSingle;
            this.labelOverwritesTextColor.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelOverwritesTextColor.Location = new Point(6, 38);
            this.labelOverwritesTextColor.Name = "labelOverwritesTextColor";
            this.labelOverwritesTextColor.Size = new Size(77, 23);
            this.labelOverwritesTextColor.TabIndex = 0;
            this.labelOverwritesTextColor.Text = "AB 01";
            this.labelOverwritesTextColor.TextAlign = ContentAlignment.MiddleCenter;
            this.labelOverwritesTextColor.DoubleClick += new EventHandler(this.buttonOverwritesTextColor_Click);
            // 
            // labelTextDecorationOverwites
            // 
            this.labelTextDecorationOverwites.AutoSize = true;
            this.labelTextDecorationOverwites.Location = new Point(230, 23);
            this.labelTextDecorationOverwites.Name = "labelTextDecorationOverwites";
            this.labelTextDecorationOverwites.Size = new Size(81, 13);
            this.labelTextDecorationOverwites.TabIndex = 8;
            this.labelTextDecorationOverwites.Text = "Text Decoraton";
            // 
            // comboBoxTextDecorationOverwrites
            // 
            this.comboBoxTextDecorationOverwrites.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTextDecorationOverwrites.FormattingEnabled = true;
            this.comboBoxTextDecorationOverwrites.Location = new Point(233, 39);
            this.comboBoxTextDecorationOverwrites.Name = "comboBoxTextDecorationOverwrites";
            this.comboBoxTextDecorationOverwrites.Size = new Size(121, 21);
            this.comboBoxTextDecorationOverwrites.TabIndex = 7;
            this.comboBoxTextDecorationOverwrites.SelectedIndexChanged += new EventHandler(this.comboBoxTextDecorationOverwrites_SelectedIndexChanged);
            // 
            // labelTextColorOverwrites
            // 
            this.labelTextColorOverwrites.AutoSize = true;
            this.labelTextColorOverwrites.Location = new Point(6, 24);
            this.labelTextColorOverwrites.Name = "labelTextColorOverwrites";
            this.labelTextColorOverwrites.Size = new Size(55, 13);
            this.labelTextColorOverwrites.TabIndex = 6;
            this.labelTextColorOverwrites.Text = "Text Color";
            // 
            // buttonOverwritesTextColor
            // 
            this.buttonOverwritesTextColor.Location = new Point(91, 38);
            this.buttonOverwritesTextColor.Name = "buttonOverwritesTextColor";
            this.buttonOverwritesTextColor.Size = new Size(133, 23);
            this.buttonOverwritesTextColor.TabIndex = 5;
            this.buttonOverwritesTextColor.Text = "Select Text Color...";
            this.buttonOverwritesTextColor.UseVisualStyleBackColor = true;
            this.buttonOverwritesTextColor.Click += new EventHandler(this.buttonOverwritesTextColor_Click);
            // 
            // panelSplit1
            // 
            this.panelSplit1.Dock = DockStyle.Top;
            this.panelSplit1.Location = new Point(6, 196);
            this.panelSplit1.Name = "panelSplit1";
            this.panelSplit1.Size = new Size(385, 26);
            this.panelSplit1.TabIndex = 3;
            // 
            // groupBoxInserts
            // 
            this.groupBoxInserts.Controls.Add(this.labelInsertsTextColor);
            this.groupBoxInserts.Controls.Add(this.labelTextDecorationInserts);
            this.groupBoxInserts.Controls.Add(this.comboBoxTextDecorationInserts);
            this.groupBoxInserts.Controls.Add(this.labelTextColorInserts);
            this.groupBoxInserts.Controls.Add(this.buttonInsertsTextColor);
            this.groupBoxInserts.Dock = DockStyle.Top;
            this.groupBoxInserts.Location = new Point(6, 114);
            this.groupBoxInserts.Name = "groupBoxInserts";
            this.groupBoxInserts.Size = new Size(385, 82);
            this.groupBoxInserts.TabIndex = 0;
            this.groupBoxInserts.TabStop = false;
            this.groupBoxInserts.Text = "Inserts";
            // 
            // labelInsertsTextColor
            // 
            this.labelInsertsTextColor.BorderStyle = BorderStyle.FixedSingle;
            this.labelInsertsTextColor.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelInsertsTextColor.Location = new Point(6, 38);
            this.labelInsertsTextColor.Name = "labelInsertsTextColor";
            this.labelInsertsTextColor.Size = new Size(77, 23);
            this.labelInsertsTextColor.TabIndex = 0;
            this.labelInsertsTextColor.Text = "AB 01";
            this.labelInsertsTextColor.TextAlign = ContentAlignment.MiddleCenter;
            this.labelInsertsTextColor.DoubleClick += new EventHandler(this.buttonInsertsTextColor_Click);
            // 
            // labelTextDecorationInserts
            // 
            this.labelTextDecorationInserts.AutoSize = true;
            this.labelTextDecorationInserts.Location = new Point(230, 24);
            this.labelTextDecorationInserts.Name = "labelTextDecorationInserts";
            this.labelTextDecorationInserts.Size = new Size(81, 13);
            this.labelTextDecorationInserts.TabIndex = 8;
            this.labelTextDecorationInserts.Text = "Text Decoraton";
            // 
            // comboBoxTextDecorationInserts
            // 
            this.comboBoxTextDecorationInserts.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTextDecorationInserts.FormattingEnabled = true;
            this.comboBoxTextDecorationInserts.Location = new Point(233, 40);
            this.comboBoxTextDecorationInserts.Name = "comboBoxTextDecorationInserts";
            this.comboBoxTextDecorationInserts.Size = new Size(121, 21);
            this.comboBoxTextDecorationInserts.TabIndex = 7;
            this.comboBoxTextDecorationInserts.SelectedIndexChanged += new EventHandler(this.comboBoxTextDecorationInserts_SelectedIndexChanged);
            // 
            // labelTextColorInserts
            // 
            this.labelTextColorInserts.AutoSize = true;
            this.labelTextColorInserts.Location = new Point(6, 24);
            this.labelTextColorInserts.Name = "labelTextColorInserts";
            this.labelTextColorInserts.Size = new Size(55, 13);
            this.labelTextColorInserts.TabIndex = 6;
            this.labelTextColorInserts.Text = "Text Color";
            // 
            // buttonInsertsTextColor
            // 
            this.buttonInsertsTextColor.Location = new Point(91, 38);
            this.buttonInsertsTextColor.Name = "buttonInsertsTextColor";
            this.buttonInsertsTextColor.Size = new Size(133, 23);
            this.buttonInsertsTextColor.TabIndex = 5;
            this.buttonInsertsTextColor.Text = "Select Text Color...";
            this.buttonInsertsTextColor.UseVisualStyleBackColor = true;
            this.buttonInsertsTextColor.Click += new EventHandler(this.buttonInsertsTextColor_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(6, 88);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(385, 26);
            this.panel2.TabIndex = 4;
            // 
            // groupBoxUnchanged
            // 
            this.groupBoxUnchanged.Controls.Add(this.labelUnchangedTextColor);
            this.groupBoxUnchanged.Controls.Add(this.labelTextDecorationUnchanged);
            this.groupBoxUnchanged.Controls.Add(this.comboBoxTextDecorationUnchanged);
            this.groupBoxUnchanged.Controls.Add(this.labelTextColorUnchanged);
            this.groupBoxUnchanged.Controls.Add(this.buttonUnchangedTextColor);
            this.groupBoxUnchanged.Dock = DockStyle.Top;
            this.groupBoxUnchanged.Location = new Point(6, 6);
            this.groupBoxUnchanged.Name = "groupBoxUnchanged";
            this.groupBoxUnchanged.Size = new Size(385, 82);
            this.groupBoxUnchanged.TabIndex = 2;
            this.groupBoxUnchanged.TabStop = false;
            this.groupBoxUnchanged.Text = "Unchanged";
            // 
            // labelUnchangedTextColor
            // 
            this.labelUnchangedTextColor.BorderStyle = BorderStyle.FixedSingle;
            this.labelUnchangedTextColor.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelUnchangedTextColor.Location = new Point(6, 38);
            this.labelUnchangedTextColor.Name = "labelUnchangedTextColor";
            this.labelUnchangedTextColor.Size = new Size(77, 23);
            this.labelUnchangedTextColor.TabIndex = 0;
            this.labelUnchangedTextColor.Text = "AB 01";
            this.labelUnchangedTextColor.TextAlign = ContentAlignment.MiddleCenter;
            this.labelUnchangedTextColor.DoubleClick += new EventHandler(this.buttonUnchangedTextColor_Click);
            // 
            // labelTextDecorationUnchanged
            // 
            this.labelTextDecorationUnchanged.AutoSize = true;
            this.labelTextDecorationUnchanged.Location = new Point(230, 24);
            this.labelTextDecorationUnchanged.Name = "labelTextDecorationUnchanged";
            this.labelTextDecorationUnchanged.Size = new Size(81, 13);
            this.labelTextDecorationUnchanged.TabIndex = 8;
            this.labelTextDecorationUnchanged.Text = "Text Decoraton";
            // 
            // comboBoxTextDecorationUnchanged
            // 
            this.comboBoxTextDecorationUnchanged.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTextDecorationUnchanged.FormattingEnabled = true;
            this.comboBoxTextDecorationUnchanged.Location = new Point(233, 40);
            this.comboBoxTextDecorationUnchanged.Name = "comboBoxTextDecorationUnchanged";
            this.comboBoxTextDecorationUnchanged.Size = new Size(121, 21);
            this.comboBoxTextDecorationUnchanged.TabIndex = 7;
            this.comboBoxTextDecorationUnchanged.SelectedIndexChanged += new EventHandler(this.comboBoxTextDecorationUnchanged_SelectedIndexChanged);
            // 
            // labelTextColorUnchanged
            // 
            this.labelTextColorUnchanged.AutoSize = true;
            this.labelTextColorUnchanged.Location = new Point(6, 24);
            this.labelTextColorUnchanged.Name = "labelTextColorUnchanged";
            this.labelTextColorUnchanged.Size = new Size(55, 13);
            this.labelTextColorUnchanged.TabIndex = 6;
            this.labelTextColorUnchanged.Text = "Text Color";
            // 
            // buttonUnchangedTextColor
            // 
            this.buttonUnchangedTextColor.Location = new Point(91, 39);
            this.buttonUnchangedTextColor.Name = "buttonUnchangedTextColor";
            this.buttonUnchangedTextColor.Size = new Size(133, 23);
            this.buttonUnchangedTextColor.TabIndex = 5;
            this.buttonUnchangedTextColor.Text = "Select Text Color...";
            this.buttonUnchangedTextColor.UseVisualStyleBackColor = true;
            this.buttonUnchangedTextColor.Click += new EventHandler(this.buttonUnchangedTextColor_Click);
            // 
            // tabPageMiscelaneous
            // 
            this.tabPageMiscelaneous.Controls.Add(this.objectListViewColorMap);
            this.tabPageMiscelaneous.Controls.Add(this.splitter1);
            this.tabPageMiscelaneous.Controls.Add(this.panelTop);
            this.tabPageMiscelaneous.Location = new Point(4, 22);
            this.tabPageMiscelaneous.Name = "tabPageMiscelaneous";
            this.tabPageMiscelaneous.Padding = new Padding(3, 8, 3, 3);
            this.tabPageMiscelaneous.Size = new Size(366, 340);
            this.tabPageMiscelaneous.TabIndex = 3;
            this.tabPageMiscelaneous.Text = "Visualizer Color Maps";
            this.tabPageMiscelaneous.UseVisualStyleBackColor = true;
            // 
            // objectListViewColorMap
            // 
            this.objectListViewColorMap.AllColumns.Add(this.olvColumnColorMapDummy);
            this.objectListViewColorMap.AllColumns.Add(this.olvColumnValue);
            this.objectListViewColorMap.AllColumns.Add(this.olvColumnValueDec);
            this.objectListViewColorMap.AllColumns.Add(this.olvColumnColor);
            this.objectListViewColorMap.AllColumns.Add(this.olvColumnDescription);
            this.objectListViewColorMap.CellEditActivation = ObjectListView.CellEditActivateMode.DoubleClick;
            this.objectListViewColorMap.Columns.Add(this.olvColumnColorMapDummy);
            this.objectListViewColorMap.Columns.Add(this.olvColumnValue);
            this.objectListViewColorMap.Columns.Add(this.olvColumnValueDec);
            this.objectListViewColorMap.Columns.Add(this.olvColumnColor);
            this.objectListViewColorMap.Columns.Add(this.olvColumnDescription);
            this.objectListViewColorMap.ContextMenuStrip = this.contextMenuStripColorMap;
            this.objectListViewColorMap.Cursor = Cursors.Default;
            this.objectListViewColorMap.Dock = DockStyle.Fill;
            this.objectListViewColorMap.FullRowSelect = true;
            this.objectListViewColorMap.GridLines = true;
            this.objectListViewColorMap.Location = new Point(3, 124);
            this.objectListViewColorMap.Name = "objectListViewColorMap";
            this.objectListViewColorMap.OwnerDraw = true;
            this.objectListViewColorMap.ShowGroups = false;
            this.objectListViewColorMap.Size = new Size(360, 213);
            this.objectListViewColorMap.TabIndex = 7;
            this.objectListViewColorMap.UseCellFormatEvents = true;
            this.objectListViewColorMap.UseCompatibleStateImageBehavior = false;
            this.objectListViewColorMap.UseHotItem = true;
            this.objectListViewColorMap.UseTranslucentSelection = true;
            this.objectListViewColorMap.View = View.Details;
            this.objectListViewColorMap.CellEditFinishing += new CellEditEventHandler(this.objectListViewColorMap_CellEditFinishing);
            this.objectListViewColorMap.FormatCell += new EventHandler<FormatCellEventArgs>(this.objectListViewColorMap_FormatCell);
            this.objectListViewColorMap.SelectedIndexChanged += new EventHandler(this.objectListViewColorMap_SelectedIndexChanged);
            // 
            // olvColumnColorMapDummy
            // 
            this.olvColumnColorMapDummy.IsVisible = false;
            this.olvColumnColorMapDummy.MaximumWidth = 0;
            this.olvColumnColorMapDummy.MinimumWidth = 0;
            this.olvColumnColorMapDummy.Width = 0;
            // 
            // olvColumnValue
            // 
            this.olvColumnValue.AspectName = "Value";
            this.olvColumnValue.AspectToStringFormat = "{0:X2}";
            this.olvColumnValue.HeaderTextAlign = HorizontalAlignment.Right;
            this.olvColumnValue.IsEditable = false;
            this.olvColumnValue.Text = "Value (Hex)";
            this.olvColumnValue.TextAlign = HorizontalAlignment.Right;
            this.olvColumnValue.Width = 77;
            // 
            // olvColumnValueDec
            // 
            this.olvColumnValueDec.AspectName = "Value";
            this.olvColumnValueDec.HeaderTextAlign = HorizontalAlignment.Right;
            this.olvColumnValueDec.IsEditable = false;
            this.olvColumnValueDec.Text = "Value (Dec)";
            this.olvColumnValueDec.TextAlign = HorizontalAlignment.Right;
            this.olvColumnValueDec.Width = 76;
            // 
            // olvColumnColor
            // 
            this.olvColumnColor.AspectName = "";
            this.olvColumnColor.Text = "Color";
            // 
            // olvColumnDescription
            // 
            this.olvColumnDescription.AspectName = "Description";
            this.olvColumnDescription.FillsFreeSpace = true;
            this.olvColumnDescription.Text = "Description";
            this.olvColumnDescription.Width = 126;
            // 
            // contextMenuStripColorMap
            // 
            this.contextMenuStripColorMap.Items.AddRange(new ToolStripItem[] {
            this.colorToolStripMenuItem,
            this.editColorRangeToolStripMenuItem,
            this.toolStripMenuItem1,
            this.descriptionToolStripMenuItem});
            this.contextMenuStripColorMap.Name = "contextMenuStripColorMap";
            this.contextMenuStripColorMap.Size = new Size(172, 76);
            // 
            // colorToolStripMenuItem
            // 
            this.colorToolStripMenuItem.Name = "colorToolStripMenuItem";
            this.colorToolStripMenuItem.Size = new Size(171, 22);
            this.colorToolStripMenuItem.Text = "Edit Color...";
            this.colorToolStripMenuItem.Click += new EventHandler(this.colorToolStripMenuItem_Click);
            // 
            // editColorRangeToolStripMenuItem
            // 
            this.editColorRangeToolStripMenuItem.Name = "editColorRangeToolStripMenuItem";
            this.editColorRangeToolStripMenuItem.Size = new Size(171, 22);
            this.editColorRangeToolStripMenuItem.Text = "Edit Color Range...";
            this.editColorRangeToolStripMenuItem.Click += new EventHandler(this.editColorRangeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(168, 6);
            // 
            // descriptionToolStripMenuItem
            // 
            this.descriptionToolStripMenuItem.Name = "descriptionToolStripMenuItem";
            this.descriptionToolStripMenuItem.Size = new Size(171, 22);
            this.descriptionToolStripMenuItem.Text = "Edit Description...";
            this.descriptionToolStripMenuItem.Click += new EventHandler(this.descriptionToolStripMenuItem_Click);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = SystemColors.ControlDark;
            this.splitter1.BorderStyle = BorderStyle.FixedSingle;
            this.splitter1.Dock = DockStyle.Top;
            this.splitter1.Location = new Point(3, 120);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(360, 4);
            this.splitter1.TabIndex = 9;
            this.splitter1.TabStop = false;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.objectListViewColorMapList);
            this.panelTop.Controls.Add(this.panelButtons);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(3, 8);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(360, 112);
            this.panelTop.TabIndex = 8;
            // 
            // objectListViewColorMapList
            // 
            this.objectListViewColorMapList.AllColumns.Add(this.olvColumnMalpListDummy);
            this.objectListViewColorMapList.AllColumns.Add(this.olvColumnColorMapName);
            this.objectListViewColorMapList.AllColumns.Add(this.olvColumnMapDescription);
            this.objectListViewColorMapList.AllColumns.Add(this.olvColumnIsDefault);
            this.objectListViewColorMapList.CellEditActivation = ObjectListView.CellEditActivateMode.DoubleClick;
            this.objectListViewColorMapList.Columns.Add(this.olvColumnMalpListDummy);
            this.objectListViewColorMapList.Columns.Add(this.olvColumnColorMapName);
            this.objectListViewColorMapList.Columns.Add(this.olvColumnMapDescription);
            this.objectListViewColorMapList.Columns.Add(this.olvColumnIsDefault);
            this.objectListViewColorMapList.ContextMenuStrip = this.contextMenuStripColorMapList;
            this.objectListViewColorMapList.Cursor = Cursors.Default;
            this.objectListViewColorMapList.Dock = DockStyle.Fill;
            this.objectListViewColorMapList.FullRowSelect = true;
            this.objectListViewColorMapList.GridLines = true;
            this.objectListViewColorMapList.Location = new Point(0, 0);
            this.objectListViewColorMapList.MultiSelect = false;
            this.objectListViewColorMapList.Name = "objectListViewColorMapList";
            this.objectListViewColorMapList.OwnerDraw = true;
            this.objectListViewColorMapList.SelectAllOnControlA = false;
            this.objectListViewColorMapList.SelectColumnsOnRightClick = false;
            this.objectListViewColorMapList.SelectColumnsOnRightClickBehaviour = ObjectListView.ColumnSelectBehaviour.None;
            this.objectListViewColorMapList.ShowGroups = false;
            this.objectListViewColorMapList.Size = new Size(360, 77);
            this.objectListViewColorMapList.TabIndex = 1;
            this.objectListViewColorMapList.UseCompatibleStateImageBehavior = false;
            this.objectListViewColorMapList.UseTranslucentSelection = true;
            this.objectListViewColorMapList.View = View.Details;
            this.objectListViewColorMapList.CellEditFinishing += new CellEditEventHandler(this.objectListViewColorMapList_CellEditFinishing);
            this.objectListViewColorMapList.CellEditStarting += new CellEditEventHandler(this.objectListViewColorMapList_CellEditStarting);
            this.objectListViewColorMapList.CellEditValidating += new CellEditEventHandler(this.objectListViewColorMapList_CellEditValidating);
            this.objectListViewColorMapList.SelectedIndexChanged += new EventHandler(this.objectListViewColorMapList_SelectedIndexChanged);
            // 
            // olvColumnMalpListDummy
            // 
            this.olvColumnMalpListDummy.IsEditable = false;
            this.olvColumnMalpListDummy.IsVisible = false;
            this.olvColumnMalpListDummy.MaximumWidth = 0;
            this.olvColumnMalpListDummy.MinimumWidth = 0;
            this.olvColumnMalpListDummy.Text = "";
            this.olvColumnMalpListDummy.Width = 0;
            // 
            // olvColumnColorMapName
            // 
            this.olvColumnColorMapName.AspectName = "Name";
            this.olvColumnColorMapName.Text = "Color Map";
            this.olvColumnColorMapName.Width = 98;
            // 
            // olvColumnMapDescription
            // 
            this.olvColumnMapDescription.AspectName = "MapDescription";
            this.olvColumnMapDescription.FillsFreeSpace = true;
            this.olvColumnMapDescription.Text = "Description";
            this.olvColumnMapDescription.Width = 103;
            // 
            // olvColumnIsDefault: the fourth column (sub-item 3) that
            // objectListViewColorMapList_CellEditFinishing reads as the default flag
            // 
            this.olvColumnIsDefault.AspectName = "IsDefault";
            this.olvColumnIsDefault.Text = "Default";
            this.olvColumnIsDefault.Width = 50;
            // 
            // contextMenuStripColorMapList
            // 
            this.contextMenuStripColorMapList.Items.AddRange(new ToolStripItem[] {
            this.defineNewColorMapToolStripMenuItem,
            this.delecteSelectedMapToolStripMenuItem});
            this.contextMenuStripColorMapList.Name = "contextMenuStripColorMapList";
            this.contextMenuStripColorMapList.Size = new Size(195, 48);
            this.contextMenuStripColorMapList.Opening += new CancelEventHandler(this.contextMenuStripColorMapList_Opening);
            // 
            // defineNewColorMapToolStripMenuItem
            // 
            this.defineNewColorMapToolStripMenuItem.Name = "defineNewColorMapToolStripMenuItem";
            this.defineNewColorMapToolStripMenuItem.Size = new Size(194, 22);
            this.defineNewColorMapToolStripMenuItem.Text = "Define New Color Map";
            this.defineNewColorMapToolStripMenuItem.Click += new EventHandler(this.buttonNew_Click);
            // 
            // delecteSelectedMapToolStripMenuItem
            // 
            this.delecteSelectedMapToolStripMenuItem.Name = "delecteSelectedMapToolStripMenuItem";
            this.delecteSelectedMapToolStripMenuItem.Size = new Size(194, 22);
            this.delecteSelectedMapToolStripMenuItem.Text = "Delete Selected Map";
            this.delecteSelectedMapToolStripMenuItem.Click += new EventHandler(this.buttonDelete_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonDelete);
            this.panelButtons.Controls.Add(this.buttonNew);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Location = new Point(0, 77);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(360, 35);
            this.panelButtons.TabIndex = 0;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new Point(290, 6);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new Size(67, 20);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new Point(207, 6);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new Size(67, 20);
            this.buttonNew.TabIndex = 3;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
            // 
            // SettingsDlgNew
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(425, 424);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)(resources.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDlgNew";
            this.Padding = new Padding(10);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageCommon.ResumeLayout(false);
            this.tabPageCommon.PerformLayout();
            this.groupBoxDataView.ResumeLayout(false);
            this.groupBoxDataView.PerformLayout();
            this.groupBoxNonAsciiReplacement.ResumeLayout(false);
            this.groupBoxNonAsciiReplacement.PerformLayout();
            this.groupBoxHexDisplayFormat.ResumeLayout(false);
            this.groupBoxHexDisplayFormat.PerformLayout();
            this.tabPageColors.ResumeLayout(false);
            this.groupBoxMappedStructreDefColor.ResumeLayout(false);
            this.groupBoxMappedStructreDefColor.PerformLayout();
            ((ISupportInitialize)(this.trackBarMappedStructureAlpha)).EndInit();
            this.panelMappedStructureBacgroundColor.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBoxMappedStructrureBackColor)).EndInit();
            this.groupBoxDeaultBookmarkSettings.ResumeLayout(false);
            this.groupBoxDeaultBookmarkSettings.PerformLayout();
            ((ISupportInitialize)(this.trackBarAlpha)).EndInit();
            this.panelBookmarkBackroundColor.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBoxBackgroundColor)).EndInit();
            this.groupBoxTextColoring.ResumeLayout(false);
            this.groupBoxTextColoring.PerformLayout();
            this.tabPageEditing.ResumeLayout(false);
            this.groupBoxOverwrites.ResumeLayout(false);
            this.groupBoxOverwrites.PerformLayout();
            this.groupBoxInserts.ResumeLayout(false);
            this.groupBoxInserts.PerformLayout();
            this.groupBoxUnchanged.ResumeLayout(false);
            this.groupBoxUnchanged.PerformLayout();
            this.tabPageMiscelaneous.ResumeLayout(false);
            ((ISupportInitialize)(this.objectListViewColorMap)).EndInit();
            this.contextMenuStripColorMap.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            ((ISupportInitialize)(this.objectListViewColorMapList)).EndInit();
            this.contextMenuStripColorMapList.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion === CODE GENERATED BY WinDform DESIGNER ========


        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// One color dialog is shared by every picker. PersistColorSelection reads its Color when
        /// told to, so the last color accepted in it is the one applied.
        /// </summary>
        private ColorDialog colorDialog1;
        private Panel panel1;
        private Button buttonApply;
        private TabControl tabControl1;
        private TabPage tabPageCommon;
        private GroupBox groupBoxHexDisplayFormat;
        private RadioButton radioButtonHexInUpperCase;
        private RadioButton radioButtonHexInLowerCase;
        private CheckBox checkBoxVerboseLogging;
        private TabPage tabPageEditing;
        private GroupBox groupBoxInserts;
        private Label labelTextDecorationInserts;
        private ComboBox comboBoxTextDecorationInserts;
        private Label labelTextColorInserts;
        private Button buttonInsertsTextColor;
        /// <summary>
        /// This label's ForeColor and Font.Style are the stored inserts color and style. The
        /// overwrites and unchanged labels below work the same way.
        /// </summary>
        private Label labelInsertsTextColor;
        private GroupBox groupBoxUnchanged;
        private Label labelUnchangedTextColor;
        private Label labelTextDecorationUnchanged;
        private ComboBox comboBoxTextDecorationUnchanged;
        private Label labelTextColorUnchanged;
        private Button buttonUnchangedTextColor;
        private GroupBox groupBoxOverwrites;
        private Label labelOverwritesTextColor;
        private Label labelTextDecorationOverwites;
        private ComboBox comboBoxTextDecorationOverwrites;
        private Label labelTextColorOverwrites;
        private Button buttonOverwritesTextColor;
        private GroupBox groupBoxNonAsciiReplacement;
        /// <summary>
        /// The text holds the non-printable replacement. TextChanged keeps it to one character, and
        /// Apply swaps in a fallback when it is blank.
        /// </summary>
        private TextBox textBoxNonPrintableCharacterReplacement;
        private Button buttonSelectFromCharacterMap;
        private Panel panelSplit1;
        private Panel panel2;
        private Panel panel3;
        private TabPage tabPageColors;
        private GroupBox groupBoxMappedStructreDefColor;
        private TrackBar trackBarMappedStructureAlpha;
        private Label label4;
        private Label label5;
        private Button buttonSelectMappedStructureColor;
        private Panel panelMappedStructureBacgroundColor;
        private Label label6;
        private GroupBox groupBoxDeaultBookmarkSettings;
        private TrackBar trackBarAlpha;
        private Label label3;
        private Label label2;
        private Button buttonSelectBackgroundColor;
        private Panel panelBookmarkBackroundColor;
        private Label label1;
        private GroupBox groupBoxTextColoring;
        /// <summary>
        /// BackColor of this panel and of panelInactiveSelectionColor is the stored selection
        /// color.
        /// </summary>
        private Panel panelActiveSelectionColor;
        private Label labelInactiveColumn;
        private Button buttonSelectActive;
        private Button buttonSelectInactive;
        private Label labelActiveColumn;
        private Panel panelInactiveSelectionColor;
        private GroupBox groupBoxDataView;
        private RadioButton radioButtonTwoColumnsDisplay;
        private RadioButton radioButtonOneColumnDisplay;
        private Panel panel4;
        private PictureBox pictureBoxBackgroundColor;
        private PictureBox pictureBoxMappedStructrureBackColor;
        private CheckBox checkBoxShowHotAddress;
        private CheckBox checkBoxOpenWithCtxMemu;
        private TabPage tabPageMiscelaneous;
        private Button buttonNew;
        private Button buttonDelete;
        /// <summary>
        /// Shows 256 ColorMapItem rows for the selected map. The rows are copies, written back
        /// through PersistColorSelection.
        /// </summary>
        private ObjectListView objectListViewColorMap;
        private OLVColumn olvColumnValue;
        private OLVColumn olvColumnColor;
        private OLVColumn olvColumnDescription;
        private OLVColumn olvColumnValueDec;
        private Panel panelTop;
        private Splitter splitter1;
        /// <summary>
        /// Bound directly to Settings.Instance.VisualizerColorMaps, with single selection, so the
        /// lower list always belongs to one map.
        /// </summary>
        private ObjectListView objectListViewColorMapList;
        private OLVColumn olvColumnColorMapName;
        private OLVColumn olvColumnMapDescription;
        private Panel panelButtons;
        private ContextMenuStrip contextMenuStripColorMapList;
        private ToolStripMenuItem defineNewColorMapToolStripMenuItem;
        private ToolStripMenuItem delecteSelectedMapToolStripMenuItem;
        /// <summary>
        /// A zero-width hidden first column. It shifts the map list's visible columns to sub-items
        /// 1 to 3, which the CellEditFinishing index checks depend on.
        /// </summary>
        private OLVColumn olvColumnColorMapDummy;
        private OLVColumn olvColumnMalpListDummy;
        private OLVColumn olvColumnIsDefault;
        private ContextMenuStrip contextMenuStripColorMap;
        private ToolStripMenuItem colorToolStripMenuItem;
        private ToolStripMenuItem descriptionToolStripMenuItem;
        private ToolStripMenuItem editColorRangeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;

        #region Updated Events 
        /// <summary>
        /// Receives the display values gathered by buttonApply_Click.
        /// </summary>
        public delegate void RedrawRequestdHandler(RedrawEventArgs e);

        /// <summary>
        /// Raised only from Apply. With no subscriber, Apply skips saving the general options and
        /// the registry entry.
        /// </summary>
        public event RedrawRequestdHandler RedrawRequested;
        #endregion

        #region Update OnColorMapChanged
        /// <summary>
        /// Raised on every Apply, and also straight after a map is added or deleted.
        /// </summary>
        public event EventHandler ColorMapChanged;

        #endregion

        #region Update Properties

        /// <summary>
        /// Bookmark alpha, 0 to 255. It is loaded from Settings, changed by the trackbar, and read
        /// by the preview painter and by Apply.
        /// </summary>
        byte m_BookmarkAlpha = 0;

        /// <summary>
        /// An auto-property that doubles as the internal store for the bookmark color. Setting it
        /// does not repaint the preview.
        /// </summary>
        public Color BookMarkColor
        {
            get;
            set;
        }

        /// <summary>
        /// Setting this moves neither the trackbar nor the preview. It changes only the value Apply
        /// will save.
        /// </summary>
        public byte BookmarkAlpha
        {
            get
            {
                return m_BookmarkAlpha;
            }
            set
            {
                m_BookmarkAlpha = value;
            }
        }

        /// <summary>
        /// The mapped-structure color, set by its color dialog and saved to Settings on Apply.
        /// </summary>
        Color m_MappedAreColor;

        public Color MappedAreColor
        {
            get
            {
                return m_MappedAreColor;
            }
            set
            {
                m_MappedAreColor = value;
            }
        }

        byte m_MappedAreaAlpha = 0;

        /// <summary>
        /// As with BookmarkAlpha, setting this does not update trackBarMappedStructureAlpha.
        /// </summary>
        public byte MappedAreaAlpha
        {
            get
            {
                return m_MappedAreaAlpha;
            }
            set
            {
                m_MappedAreaAlpha = value;
            }
        }

        #endregion

        #region Colormap stuff
        /// <summary>
        /// PersistColorSelection sets this flag, and Apply clears it before raising
        /// ColorMapChanged.
        /// </summary>
        bool IsColorMapModified = false;
        #endregion
    }
}
