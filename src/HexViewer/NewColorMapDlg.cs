using System;
using System.Drawing;
using System.Windows.Forms;
using Common_Globalization;

namespace HexViewer
{
	/// <summary>
	/// Asks for the name and description of a new visualizer colour map and for the existing map
	/// whose colours and descriptions it starts with. OK stays disabled while the name is empty or
	/// already taken by another map.
	/// </summary>
	public class NewColorMapDlg : Form
	{
		private TextBox textBoxName;
		private TextBox textBoxDescription;
		private ComboBox comboBoxInitializeWith;
		private Label labelError;
		private Button buttonOK;
		private Button buttonCancel;

		public NewColorMapDlg()
		{
			CommonGlobalization cg = CommonGlobalization.Instance;
			Text = cg.Translate("<!-SettingsDlg-->Define New Color Map");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 170);

			textBoxName = new TextBox { Location = new Point(130, 12), Width = 198 };
			textBoxDescription = new TextBox { Location = new Point(130, 40), Width = 198 };
			comboBoxInitializeWith = new ComboBox { Location = new Point(130, 68), Width = 198, DropDownStyle = ComboBoxStyle.DropDownList };
			labelError = new Label { Location = new Point(12, 98), Size = new Size(316, 30), ForeColor = Color.Red };
			buttonOK = new Button { Text = cg.Translate("&OK"), Location = new Point(172, 132), DialogResult = DialogResult.OK };
			buttonCancel = new Button { Text = cg.Translate("&Cancel"), Location = new Point(253, 132), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = cg.Translate("<!-SettingsDlg-->Name:"), Location = new Point(12, 15), AutoSize = true },
				new Label { Text = cg.Translate("<!-SettingsDlg-->Description:"), Location = new Point(12, 43), AutoSize = true },
				new Label { Text = cg.Translate("<!-SettingsDlg-->Initialize colors with:"), Location = new Point(12, 71), AutoSize = true },
				textBoxName, textBoxDescription, comboBoxInitializeWith, labelError, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;

			foreach (VisualizerColorMap map in Settings.Instance.VisualizerColorMaps)
			{
				comboBoxInitializeWith.Items.Add(map);
			}
			comboBoxInitializeWith.SelectedItem = Settings.Instance.ActiveVisualizerColorMap();

			textBoxName.TextChanged += (s, e) => CheckName();
			CheckName();
		}

		/// <summary>
		/// The name shown in the colour-map list; it must be unique, as a rename in the settings
		/// dialog requires.
		/// </summary>
		public string MapName
		{
			get { return textBoxName.Text.Trim(); }
			set { textBoxName.Text = value; }
		}

		public string MapDescription
		{
			get { return textBoxDescription.Text; }
			set { textBoxDescription.Text = value; }
		}

		/// <summary>
		/// The map whose colours and descriptions the new map copies.
		/// </summary>
		public VisualizerColorMap MapInitializeColorsWith
		{
			get { return (VisualizerColorMap)comboBoxInitializeWith.SelectedItem; }
			set { comboBoxInitializeWith.SelectedItem = value; }
		}

		private void CheckName()
		{
			string error = "";
			if (MapName.Length == 0)
			{
				error = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Enter a name for the new map.");
			}
			else if (Settings.Instance.VisualizerColorMaps.Exists(m => m.Name == MapName))
			{
				error = CommonGlobalization.Instance.Translate("<!-SettingsDlg-->Selected name already exists. Please select unique name.");
			}
			labelError.Text = error;
			buttonOK.Enabled = error.Length == 0;
		}
	}
}
