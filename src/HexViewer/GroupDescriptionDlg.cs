/*
 * A fixed-size modal form with a single text box and OK and Cancel buttons. Enter and Esc close it
 * through AcceptButton and CancelButton with the matching DialogResult, and the caller then reads
 * Description.
 */
using System.Drawing;
using System.Windows.Forms;
using Common_Globalization;

namespace HexViewer
{
	/// <summary>
	/// Asks for one description that the settings dialog gives to every selected byte value of a
	/// colour map.
	/// </summary>
	public class GroupDescriptionDlg : Form
	{
		private TextBox textBoxDescription;

		public GroupDescriptionDlg()
		{
			CommonGlobalization cg = CommonGlobalization.Instance;
			Text = cg.Translate("<!-SettingsDlg-->Description");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 80);

			textBoxDescription = new TextBox { Location = new Point(12, 12), Width = 316 };
			Button buttonOK = new Button { Text = cg.Translate("&OK"), Location = new Point(172, 45), DialogResult = DialogResult.OK };
			Button buttonCancel = new Button { Text = cg.Translate("&Cancel"), Location = new Point(253, 45), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] { textBoxDescription, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		/// <summary>
		/// Reads and writes the text box directly, so a value set before ShowDialog appears as the
		/// starting text, and the result comes back exactly as typed, with no trimming.
		/// </summary>
		public string Description
		{
			get { return textBoxDescription.Text; }
			set { textBoxDescription.Text = value; }
		}
	}
}
