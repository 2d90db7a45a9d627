using System;
using System.Windows.Forms;
using LogServices;

namespace HexViewer
{
	/// <summary>
	/// Tools ▸ Settings: the settings dialog, whose redraw request stores the display values it
	/// carries in the settings and redraws the hex view.
	/// </summary>
	public partial class FormMain
	{
		public ToolStripMenuItem settingsToolStripMenuItem;

		private void InitializeSettings()
		{
			settingsToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("&Settings..."), Properties.Resources.settings, settingsToolStripMenuItem_Click);
			toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), settingsToolStripMenuItem });
		}

		/// <summary>
		/// The dialog as the menu opens it: with the Editing tab, and wired to this window.
		/// </summary>
		internal SettingsDlgNew CreateSettingsDialog()
		{
			SettingsDlgNew dlg = new SettingsDlgNew();
			dlg.EditingVisible = true;
			dlg.RedrawRequested += SettingsDlg_RedrawRequested;
			dlg.ColorMapChanged += (s, e) => m_Visualizer.ColorMapChaged();
			return dlg;
		}

		private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (SettingsDlgNew dlg = CreateSettingsDialog())
			{
				dlg.ShowDialog(this);
			}
			// Apply may have changed the settings even when the dialog was then cancelled.
			try
			{
				Settings.SaveUserSettings();
			}
			catch (Exception ex)
			{
				Log.LogThis("Cannot save user settings: " + ex.Message, eloglevel.error);
			}
		}

		/// <summary>
		/// The dialog stores the other settings itself; these it only hands on.
		/// </summary>
		private void SettingsDlg_RedrawRequested(RedrawEventArgs e)
		{
			Settings s = Settings.Instance;
			s.ActiveSelectionColor = e.ActiveSelection;
			s.InActiveSelectionColor = e.InactiveSelection;
			s.ShowHexInUpperCase = e.UseUpperCaseForHex;
			s.InsertedBrushColor = e.InsertedTextColor;
			s.InsertedFontStyle = e.InsertedTextFontStyle;
			s.OverwrittenBrushColor = e.OverwrittenTextColor;
			s.OverWrittenFontStyle = e.OverwrittenFontStyle;
			s.UnchangedBrushColor = e.UnchangedTextColor;
			s.UnchangedFontStyle = e.UnchangedFontStyle;
			ApplyHexViewSettings();
		}
	}
}
