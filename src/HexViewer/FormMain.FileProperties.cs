using System;
using System.IO;
using System.Windows.Forms;
using LogServices;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The File Properties window (View menu): size, dates, attributes and the metadata (EXIF, ID3,
	/// ASF, RIFF, OLE) of the file opened, or the WMI data of a physical drive.
	/// </summary>
	public partial class FormMain
	{
		private DockContent m_FilePropertiesWindow;
		private FilePropertiesControl m_FileProperties;
		private ToolStripMenuItem filePropertiesToolStripMenuItem;

		private void InitializeFileProperties()
		{
			m_FileProperties = new FilePropertiesControl { Dock = DockStyle.Fill };
			m_FileProperties.ApplyLanguage();
			m_FilePropertiesWindow = new DockContent { Text = Controller.CG.Translate("File Properties"), HideOnClose = true };
			m_FilePropertiesWindow.Controls.Add(m_FileProperties);

			filePropertiesToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("File &Properties"), null, (s, e) => m_FilePropertiesWindow.Show(dockPanel, DockState.DockRight));
			viewToolStripMenuItem.DropDownItems.Add(filePropertiesToolStripMenuItem);
		}

		/// <summary>
		/// Shows the properties of the file just opened, read through the document as it is now. A
		/// name with a stream part (file:stream) is an alternate data stream.
		/// </summary>
		private void FilePropertiesFileOpened(string fileName)
		{
			if (fileName.StartsWith(Settings.PHYSICAL_DRIVE_SIG))
			{
				try
				{
					m_FileProperties.SetGenericCommonPropertyBag(new PhysicalDrive().VolumePropertiesByName(fileName));
				}
				catch (Exception ex)
				{
					Log.LogThis("Cannot read the drive's properties: " + ex.Message, eloglevel.error);
					m_FileProperties.SetGenericCommonPropertyBag(null);
				}
				return;
			}
			if (m_HexView.Data == null)
			{
				m_FileProperties.Cleanup();
				return;
			}
			VeryGenericStream stream = new VeryGenericStream(m_HexView.Data, fileName);
			if (fileName.IndexOf(':', 2) != -1)
				m_FileProperties.setFileName(fileName, (FileAttrFromAPI)null, stream);
			else
				m_FileProperties.setFileName(fileName, new FileInfo(fileName), stream, interop.dsoFile.OleDocumentProperties.Read(fileName));
		}

		/// <summary>
		/// Lets go of the file's property objects when the program closes.
		/// </summary>
		private void FilePropertiesClosing(FormClosingEventArgs e)
		{
			if (!e.Cancel)
			{
				m_FileProperties.Cleanup();
			}
		}
	}
}
