/*
 * Drives the settings dialog, the new-colour-map dialog and the main window by reaching their
 * private fields and event handlers through reflection, then checks what lands in the shared
 * Settings.Instance and in the hex view. A modal dialog opened by a handler is answered by a
 * Windows Forms timer that fills it in and returns OK, so each test runs on one thread without
 * user input. Each test that changes Settings.Instance puts the old values or maps back in a
 * finally block. The class shares the "Settings reload" collection, so no test that reloads
 * settings runs beside it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Common_Globalization;
using SyveNor;
using SyveNor.WinForms;
using Xunit;

namespace HexViewer.Tests
{
    [Collection("Settings reload")]
    public class SettingsDialogTests
    {
        /// <summary>
        /// Sets a culture only when none is set yet, so a value chosen elsewhere in the run is
        /// kept.
        /// </summary>
        public SettingsDialogTests()
        {
            if (CommonGlobalization.CultureName == null)
            {
                CommonGlobalization.CultureName = "en-US";
            }
        }

        /// <summary>
        /// Reads a private instance field of the object's runtime type by name. A misspelt name
        /// makes GetField return null and the call throw NullReferenceException, so a renamed field
        /// shows up as a failing test.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The list view of the dialog, given a window handle so its selection counts as in use.</summary>
        private static ObjectListView List(SettingsDlgNew dlg, string name)
        {
            ObjectListView list = Field<ObjectListView>(dlg, name);
            // Reading Handle creates the control's window if it has none, which the summary above
            // relies on; the assertion exists to force that read.
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            return list;
        }

        /// <summary>
        /// Invokes a private instance method by name; an exception thrown inside it reaches the
        /// test wrapped in TargetInvocationException.
        /// </summary>
        private static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>Runs action while a timer answers the first modal dialog of type T with fill and OK.</summary>
        private static void AnswerDialog<T>(Action<T> fill, Action action) where T : Form
        {
            // A Windows Forms timer ticks through the message loop, which the modal dialog's own
            // loop keeps running while action is blocked in ShowDialog. Every 50 ms it looks for
            // an open form of type T.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    T dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (dlg != null)
                    {
                        // The timer is stopped before fill, so a later dialog of the same type is
                        // left alone. If no dialog ever opens, the timer keeps ticking until the
                        // using block disposes it.
                        timer.Stop();
                        fill(dlg);
                        // Setting DialogResult on a modal form ends its ShowDialog with OK, which
                        // hands control back to action.
                        dlg.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void AppliedSettingsReachSettingsAndTheViewAndSurviveAReload()
        {
            // The three values are saved first because the test writes to the settings file, and
            // the finally block must restore them.
            Settings s = Settings.Instance;
            Color active = s.ActiveSelectionColor;
            bool upper = s.ShowHexInUpperCase;
            int columns = s.DataColumns;
            try
            {
                using (FormMain form = new FormMain(null, null, false))
                using (SettingsDlgNew dlg = form.CreateSettingsDialog())
                {
                    Field<Panel>(dlg, "panelActiveSelectionColor").BackColor = Color.Yellow;
                    dlg.ShowHexInUpperCase = false;
                    Field<RadioButton>(dlg, "radioButtonOneColumnDisplay").Checked = true;
                    // The OK handler is called directly, with the dialog as sender, so the dialog
                    // never has to be shown.
                    Call(dlg, "buttonOK_Click", dlg, EventArgs.Empty);

                    // Colours are compared through ToArgb because Color equality also compares the
                    // known-colour name, so Yellow and an equal ARGB value would not match.
                    Assert.Equal(Color.Yellow.ToArgb(), form.HexView.SelectedActiveCellsBgColor.ToArgb());
                    Assert.Equal(EditControlTextCasing.ToLower, form.HexView.UseUpperCaseForHex);
                    Assert.Equal(1, form.HexView.DataColumns);
                }
                Settings.SaveUserSettings();
                // Clearing Instance and reading it again makes the assertions below see what was
                // loaded from the saved file, not the object just changed.
                Settings.Instance = null;

                Assert.Equal(Color.Yellow.ToArgb(), Settings.Instance.ActiveSelectionColor.ToArgb());
                Assert.False(Settings.Instance.ShowHexInUpperCase);
                Assert.Equal(1, Settings.Instance.DataColumns);
            }
            finally
            {
                // These writes go to the instance reloaded above, and saving again puts the
                // original values back on disk.
                Settings.Instance.ActiveSelectionColor = active;
                Settings.Instance.ShowHexInUpperCase = upper;
                Settings.Instance.DataColumns = columns;
                Settings.SaveUserSettings();
            }
        }

        [Fact]
        public void NewMapCopiesItsSourceTakesTheDefaultAndHandsItBackWhenDeleted()
        {
            VisualizerColorMap standard = Settings.Instance.ActiveVisualizerColorMap();
            using (SettingsDlgNew dlg = new SettingsDlgNew())
            {
                ObjectListView maps = List(dlg, "objectListViewColorMapList");
                // The new map is named "Ramp" and seeded from the active map, so its colours must
                // equal the source's while living in a separate array.
                AnswerDialog<NewColorMapDlg>(d => { d.MapName = "Ramp"; d.MapInitializeColorsWith = standard; },
                    () => Call(dlg, "buttonNew_Click", dlg, EventArgs.Empty));
                VisualizerColorMap ramp = Settings.Instance.VisualizerColorMaps.Single(m => m.Name == "Ramp");
                try
                {
                    Assert.Equal(standard.Colors, ramp.Colors);
                    Assert.NotSame(standard.Colors, ramp.Colors);
                    Assert.False(ramp.IsDefault);

                    maps.SelectedObject = ramp;
                    // Column 3 is the default flag. The edit from false to true must leave "Ramp"
                    // as the only map with IsDefault set.
                    CellEditEventArgs edit = new CellEditEventArgs(null, null, maps.SelectedItem, 3) { RowObject = ramp, Value = false, NewValue = true };
                    Call(dlg, "objectListViewColorMapList_CellEditFinishing", maps, edit);
                    Assert.Same(ramp, Settings.Instance.VisualizerColorMaps.Single(m => m.IsDefault));

                    maps.SelectedObject = ramp;
                    Call(dlg, "buttonDelete_Click", dlg, EventArgs.Empty);
                    Assert.DoesNotContain(ramp, Settings.Instance.VisualizerColorMaps);
                    // Once the default map is deleted, the first remaining map must be the active
                    // one.
                    Assert.Same(Settings.Instance.VisualizerColorMaps[0], Settings.Instance.ActiveVisualizerColorMap());
                }
                finally
                {
                    // Removing again covers a failure before the delete step, and the old active
                    // map is restored for later tests.
                    Settings.Instance.VisualizerColorMaps.Remove(ramp);
                    Settings.Instance.VisualizerSetActiveMap(standard);
                }
            }
        }

        [Fact]
        public void ColorRangeFillsTheSelectedValuesWithAnEvenGradient()
        {
            // All 256 entries start red, so any value the gradient leaves untouched stays
            // recognisable.
            VisualizerColorMap map = new VisualizerColorMap { Name = "Gradient test", Colors = Enumerable.Repeat(Color.Red, 256).ToArray(), ColorDescriptions = new string[256] };
            Settings.Instance.VisualizerColorMaps.Insert(0, map);
            try
            {
                using (SettingsDlgNew dlg = new SettingsDlgNew())
                {
                    List(dlg, "objectListViewColorMapList").SelectedObject = map;
                    // The list's selection handler is invoked by hand so the values list below is
                    // filled for the chosen map.
                    Call(dlg, "objectListViewColorMapList_SelectedIndexChanged", dlg, EventArgs.Empty);
                    ObjectListView values = List(dlg, "objectListViewColorMap");
                    // Only the two ends are selected, yet the assertions expect every value
                    // between them to be filled.
                    values.SelectedIndices.Add(0x10);
                    values.SelectedIndices.Add(0x1F);
                    AnswerDialog<ColorGradientDialogBox>(d => { d.StartValueColor = Color.Black; d.EndValueColor = Color.White; },
                        () => Call(dlg, "editColorRangeToolStripMenuItem_Click", dlg, EventArgs.Empty));
                }
                Assert.Equal(Color.Red.ToArgb(), map.Colors[0x0F].ToArgb());
                Assert.Equal(Color.Black.ToArgb(), map.Colors[0x10].ToArgb());
                // 0x10 to 0x1F is 16 values, or 15 steps from 0 to 255, so each step adds 17 and
                // 0x11 gets (17, 17, 17).
                Assert.Equal(Color.FromArgb(17, 17, 17).ToArgb(), map.Colors[0x11].ToArgb());
                Assert.Equal(Color.White.ToArgb(), map.Colors[0x1F].ToArgb());
                Assert.Equal(Color.Red.ToArgb(), map.Colors[0x20].ToArgb());
            }
            finally
            {
                Settings.Instance.VisualizerColorMaps.Remove(map);
            }
        }

        [Fact]
        public void NewMapNeedsANameThatNoOtherMapHas()
        {
            using (NewColorMapDlg dlg = new NewColorMapDlg())
            {
                // The accept button starts disabled while there is no name, stays disabled for a
                // name an existing map already has, and is enabled once the name is new.
                Button ok = (Button)dlg.AcceptButton;
                Assert.False(ok.Enabled);
                dlg.MapName = Settings.Instance.VisualizerColorMaps[0].Name;
                Assert.False(ok.Enabled);
                dlg.MapName = "  Another map ";
                Assert.True(ok.Enabled);
                // MapName returns the name with its surrounding spaces trimmed.
                Assert.Equal("Another map", dlg.MapName);
            }
        }
    }
}
