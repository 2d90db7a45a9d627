/*
 * Builds the hex view document and wires it into the main window. InitializeHexView creates the
 * view, its loading cover, two status labels and the Edit and View menu entries, then applies the
 * settings once. Menu clicks write Settings.Instance and call ApplyHexViewSettings, which pushes
 * the view options into the control and re-checks the menu items by their Tag values. Caret moves
 * and settings changes both end in UpdateHexViewStatus. ShowGoToDialog reads typed text through
 * ParseAddress and jumps only to an address inside the data.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Common_Globalization;
using LogServices;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The hex view as the main window's document: File ▸ Open loads into it, the status strip
	/// shows the caret and the selection, Edit holds Go To and Select All, View the layout options
	/// kept in the settings.
	/// </summary>
	public partial class FormMain
	{
		/// <summary>
		/// Hosts both the view and its cover; without a close button and with HideOnClose, the
		/// document tab cannot be closed and stays alive.
		/// </summary>
		private DockContent m_HexViewDocument;
		private VerySimpleListView m_HexView;
		private CoverGlass m_HexViewCover;
		private ToolStripStatusLabel toolStripStatusLabelCaret;
		private ToolStripStatusLabel toolStripStatusLabelSelection;
		private ToolStripMenuItem goToToolStripMenuItem;
		private ToolStripMenuItem selectAllToolStripMenuItem;
		private ToolStripMenuItem bytesPerLineToolStripMenuItem;
		private ToolStripMenuItem addressViewModeToolStripMenuItem;

		/// <summary>
		/// The hex view showing the main file.
		/// </summary>
		public VerySimpleListView HexView
		{
			get { return m_HexView; }
		}

		private void InitializeHexView()
		{
			CommonGlobalization cg = Controller.CG;

			m_HexView = new VerySimpleListView { Name = "hexView", Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
			m_HexView.EmptyGridMessage = cg.Translate("Open a file with File > Open");
			m_HexView.CaretPositionChanged += (s, e) => UpdateHexViewStatus();
			m_HexViewCover = new CoverGlass();
			m_HexViewCover.OverlayMessage = cg.Translate("Loading...");
			m_HexViewDocument = new DockContent { Text = cg.Translate("Hex View"), CloseButton = false, CloseButtonVisible = false, HideOnClose = true };
			m_HexViewDocument.Controls.Add(m_HexView);
			m_HexViewDocument.Controls.Add(m_HexViewCover);
			m_HexViewDocument.Show(dockPanel, DockState.Document);

			toolStripStatusLabelCaret = new ToolStripStatusLabel();
			toolStripStatusLabelSelection = new ToolStripStatusLabel();
			statusStripMain.Items.Add(toolStripStatusLabelCaret);
			statusStripMain.Items.Add(toolStripStatusLabelSelection);

			goToToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Go To..."), null, (s, e) => ShowGoToDialog()) { ShortcutKeys = Keys.Control | Keys.G };
			selectAllToolStripMenuItem = new ToolStripMenuItem(cg.Translate("Select &All"), null, (s, e) => m_HexView.SelectAll()) { ShortcutKeys = Keys.Control | Keys.A };
			editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { goToToolStripMenuItem, selectAllToolStripMenuItem });

			bytesPerLineToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Bytes per Line"));
			foreach (ushort bytesPerLine in new ushort[] { 8, 16, 32, 64 })
			{
				// Each click handler keeps its own copy of the width, and Tag carries the same
				// ushort for the check marks.
				ushort value = bytesPerLine;
				// Tag must stay a boxed ushort, because ApplyHexViewSettings unboxes it with
				// (ushort)item.Tag, which throws for any other type.
				bytesPerLineToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(value.ToString(), null, (s, e) => { Settings.Instance.BytesPerLine = value; ApplyHexViewSettings(); }) { Tag = value });
			}
			addressViewModeToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Address"));
			addressViewModeToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(cg.Translate("Hexadecimal"), null, (s, e) => { Settings.Instance.AddressViewMode = AddressViewMode.Hex; ApplyHexViewSettings(); }) { Tag = AddressViewMode.Hex });
			addressViewModeToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(cg.Translate("Decimal"), null, (s, e) => { Settings.Instance.AddressViewMode = AddressViewMode.Decimal; ApplyHexViewSettings(); }) { Tag = AddressViewMode.Decimal });
			viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { bytesPerLineToolStripMenuItem, addressViewModeToolStripMenuItem });

			// Runs last because it iterates the menu items built above; this also makes the view
			// and the check marks match the stored settings before the first paint.
			ApplyHexViewSettings();
		}

		/// <summary>
		/// Copies the view options of the settings to the hex view and redraws it; call again
		/// whenever the settings change.
		/// </summary>
		public void ApplyHexViewSettings()
		{
			Settings s = Settings.Instance;
			m_HexView.Font = s.getViewerFont();
			m_HexView.BytesPerLine = s.BytesPerLine;
			m_HexView.AddressViewMode = s.AddressViewMode;
			m_HexView.UseUpperCaseForHex = s.ShowHexInUpperCase ? EditControlTextCasing.ToUpper : EditControlTextCasing.ToLower;
			m_HexView.SelectedActiveCellsBgColor = s.ActiveSelectionColor;
			m_HexView.SelectedInctiveCellsBgColor = s.InActiveSelectionColor;
			m_HexView.Encoding = s.Encoding;
			m_HexView.CaseSensitiveSearch = s.CaseSensitiveSearch;
			m_HexView.SetColumnViewMode(0, s.FirstColumnViewMode);
			m_HexView.SetColumnViewMode(1, s.SecondColumnViewMode);
			m_HexView.DataColumns = s.DataColumns;
			// Checks only the item whose Tag equals the setting; a stored width other than 8, 16,
			// 32 or 64 leaves every item unchecked.
			foreach (ToolStripMenuItem item in bytesPerLineToolStripMenuItem.DropDownItems)
			{
				item.Checked = (ushort)item.Tag == s.BytesPerLine;
			}
			foreach (ToolStripMenuItem item in addressViewModeToolStripMenuItem.DropDownItems)
			{
				item.Checked = (AddressViewMode)item.Tag == s.AddressViewMode;
			}
			// The status text uses the view's address format, so switching between hex and decimal
			// addresses must refresh it.
			UpdateHexViewStatus();
		}

		/// <summary>
		/// Loads the file just opened into the view; the cover hides the view while the working
		/// copy of a large file is made.
		/// </summary>
		private void LoadFileIntoHexView(string fileName, long address)
		{
			// The cover is placed and repainted now because LoadFromFile blocks the UI thread;
			// without Refresh the overlay would not be drawn until the load had returned.
			m_HexViewCover.CoverThis(m_HexView);
			m_HexViewCover.Refresh();
			Cursor = Cursors.WaitCursor;
			bool loaded = m_HexView.LoadFromFile(fileName, address);
			Cursor = Cursors.Default;
			m_HexViewCover.UncoverThis(UncoverStyle.MoveToRight);
			// The tab takes the file name before the result is known; on failure the generic title
			// is put back below.
			m_HexViewDocument.Text = System.IO.Path.GetFileName(fileName);
			if (!loaded)
			{
				Log.LogThis("Cannot load file into the view: " + m_HexView.LastError, eloglevel.error);
				MessageBox.Show(this, string.Format(Controller.CG.Translate("File '{0}' cannot be opened.\n\n{1}"), fileName, m_HexView.LastError), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// A failed load also clears IsFileOpen and resets the window title and the main
				// status label.
				Settings.Instance.IsFileOpen = false;
				m_HexViewDocument.Text = Controller.CG.Translate("Hex View");
				Text = Controller.ApplicationName;
				toolStripStatusLabelMain.Text = Controller.CG.Translate("Ready");
			}
			m_HexView.Focus();
		}

		/// <summary>
		/// Releases the file held by the view once the program is really closing.
		/// </summary>
		private void CloseHexViewOnExit(FormClosingEventArgs e)
		{
			// Another FormClosing handler may already have cancelled the close; in that case the
			// file stays open.
			if (!e.Cancel)
			{
				m_HexView.CloseFile();
			}
		}

		private void UpdateHexViewStatus()
		{
			CommonGlobalization cg = Controller.CG;
			// With no data loaded both labels are blanked; this covers the first call from
			// ApplyHexViewSettings during initialization.
			if (m_HexView.Data == null)
			{
				toolStripStatusLabelCaret.Text = "";
				toolStripStatusLabelSelection.Text = "";
				return;
			}
			toolStripStatusLabelCaret.Text = string.Format(cg.Translate("Address: {0} of {1}"), m_HexView.FormatAddress(m_HexView.CaretAddress), m_HexView.FormatAddress(m_HexView.DataSize));
			// Shown only for more than one byte, with an inclusive end. Start 0x10 and length 4
			// give "0x10 - 0x13 (4 bytes)"; the count gets group separators of the current
			// culture.
			toolStripStatusLabelSelection.Text = m_HexView.SelectionLength > 1
				? string.Format(cg.Translate("Selection: {0} - {1} ({2:###,##0} bytes)"), m_HexView.FormatAddress(m_HexView.SelectionStart), m_HexView.FormatAddress(m_HexView.SelectionStart + m_HexView.SelectionLength - 1), m_HexView.SelectionLength)
				: "";
		}

		/// <summary>
		/// Reads an address typed as hex ("0x1F", "1Fh") or decimal; without a marker the
		/// address column's mode decides. Returns -1 when the text is no address.
		/// </summary>
		public static long ParseAddress(string text, AddressViewMode mode)
		{
			// Commas and spaces are dropped, so "1,024" reads as 1024. Null becomes empty text,
			// which fails to parse and yields -1.
			string t = (text ?? "").Trim().Replace(",", "").Replace(" ", "");
			// Every mode except Decimal reads unmarked text as hex.
			bool hex = mode != AddressViewMode.Decimal;
			// The prefix is tested before the suffix, so "0x1Fh" keeps "1Fh", which fails to parse
			// and gives -1.
			if (t.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				t = t.Substring(2);
				hex = true;
			}
			else if (t.EndsWith("h", StringComparison.OrdinalIgnoreCase))
			{
				t = t.Substring(0, t.Length - 1);
				hex = true;
			}
			long address;
			// AllowHexSpecifier takes only hex digits and None takes only decimal digits, so signs
			// and stray letters fail. "1F" in Decimal mode gives -1, and "1Fh" gives 31. Sixteen
			// hex digits with the top bit set come back negative, and the Go To range check
			// rejects them.
			if (long.TryParse(t, hex ? NumberStyles.AllowHexSpecifier : NumberStyles.None, CultureInfo.InvariantCulture, out address))
			{
				return address;
			}
			return -1;
		}

		private void ShowGoToDialog()
		{
			if (m_HexView.Data == null)
			{
				return;
			}
			CommonGlobalization cg = Controller.CG;
			using (Form dlg = new Form())
			{
				// The upper bound is DataSize - 1, clamped to 0 for an empty file.
				Label label = new Label { Text = string.Format(cg.Translate("Address (0 - {0}, hex as 0x1F or 1Fh):"), m_HexView.FormatAddress(Math.Max(0, m_HexView.DataSize - 1))), AutoSize = true, Location = new Point(10, 12) };
				// Prefilled with the caret address in the view's current format, so it is accepted
				// as it stands.
				TextBox textBox = new TextBox { Text = m_HexView.FormatAddress(m_HexView.CaretAddress), Location = new Point(10, 36), Width = 300 };
				Button ok = new Button { Text = cg.Translate("&OK"), DialogResult = DialogResult.OK, Location = new Point(154, 70) };
				Button cancel = new Button { Text = cg.Translate("&Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 70) };
				dlg.Text = cg.Translate("Go To");
				dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
				dlg.MinimizeBox = dlg.MaximizeBox = dlg.ShowInTaskbar = false;
				dlg.StartPosition = FormStartPosition.CenterParent;
				dlg.ClientSize = new Size(322, 105);
				dlg.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				// A rejected address shows the warning and reopens the dialog with the typed text
				// kept; Cancel ends the loop, and the using block disposes the form.
				while (dlg.ShowDialog(this) == DialogResult.OK)
				{
					long address = ParseAddress(textBox.Text, m_HexView.AddressViewMode);
					// Accepts 0 up to DataSize - 1; with size 0x100, 0xFF passes and 0x100 is
					// refused. Math.Max lets 0 through when the file is empty.
					if (address >= 0 && address < Math.Max(1, m_HexView.DataSize))
					{
						m_HexView.GoTo(address);
						m_HexView.Focus();
						return;
					}
					MessageBox.Show(dlg, cg.Translate("The address is outside the file."), dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
	}
}
