/*
 * Shows a dialog whose controls are built in code and filled in only on Load, so ExceptionInfo and
 * AddtLinfo have to be set before the form is shown. The label shows the exception message and the
 * read-only text box shows the full exception text, followed by any extra information.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HexViewer
{
	/// <summary>
	/// Shows an exception that stopped the program or an operation, with its details and any
	/// additional information, so the user can copy them into a report.
	/// </summary>
	public class ErrorDialog : Form
	{
		private TextBox textBoxDetails;
		private Label labelMessage;
		private Button buttonClose;

		public string AddtLinfo { get; set; }

		public Exception ExceptionInfo { get; set; }

		public ErrorDialog()
		{
			Text = Application.ProductName + " - Error";
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(560, 320);
			MinimizeBox = false;
			ShowInTaskbar = false;

			labelMessage = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(8), Text = "An unexpected error occurred." };
			textBoxDetails = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
			buttonClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			// Docked controls are laid out in reverse of the order added, so the label and button
			// claim the top and bottom first and the text box fills what remains.
			Controls.Add(textBoxDetails);
			Controls.Add(buttonClose);
			Controls.Add(labelMessage);
			AcceptButton = buttonClose;
			Load += ErrorDialog_Load;
		}

		private void ErrorDialog_Load(object sender, EventArgs e)
		{
			if (ExceptionInfo != null)
			{
				labelMessage.Text = "An unexpected error occurred: " + ExceptionInfo.Message;
				// Line endings are first unified to a bare newline and then expanded to
				// Environment.NewLine, because the multiline TextBox breaks lines only at CR LF;
				// replacing bare newlines directly would turn CR LF into CR CR LF.
				textBoxDetails.Text = ExceptionInfo.ToString().Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			}
			if (!string.IsNullOrEmpty(AddtLinfo))
			{
				// Extra information goes after a blank line, with or without an exception above
				// it.
				textBoxDetails.Text += Environment.NewLine + Environment.NewLine + AddtLinfo.Replace("\n", Environment.NewLine);
			}
		}
	}
}
