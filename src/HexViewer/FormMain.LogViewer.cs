using System.Windows.Forms;

namespace HexViewer
{
	/// <summary>
	/// Help menu entry that shows the program's own log in LogViewerDlg.
	/// </summary>
	public partial class FormMain
	{
		private void InitializeLogViewer()
		{
			helpToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(Controller.CG.Translate("&Log Viewer..."), null, (s, e) =>
			{
				using (LogViewerDlg dlg = new LogViewerDlg())
				{
					dlg.ShowDialog(this);
				}
			}));
		}
	}
}
