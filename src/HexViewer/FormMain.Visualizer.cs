using System;
using System.IO;
using System.Windows.Forms;
using LogServices;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// View ▸ Visualizer: the open file drawn as an image. It follows the hex view's caret, and a
	/// click on a pixel moves the caret there.
	/// </summary>
	public partial class FormMain
	{
		private VisualizerNew_Dockable m_Visualizer;
		private FileStream m_VisualizerStream;
		private ToolStripMenuItem visualizerToolStripMenuItem;

		private void InitializeVisualizer()
		{
			m_Visualizer = new VisualizerNew_Dockable();
			m_Visualizer.ApplyLanguage();
			visualizerToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("&Visualizer"), null, (s, e) => m_Visualizer.Show(dockPanel, DockState.DockRight));
			viewToolStripMenuItem.DropDownItems.Add(visualizerToolStripMenuItem);

			m_Visualizer.AddressChanged += (s, e) =>
			{
				if (m_HexView.Data != null && e.Value != m_HexView.CaretAddress)
				{
					m_HexView.GoTo(e.Value);
				}
			};
			m_Visualizer.GoToRequested += (s, e) => ShowGoToDialog();
			m_HexView.CaretPositionChanged += (s, e) =>
			{
				if (m_HexView.Data != null)
				{
					m_Visualizer.ActiveAddress = m_HexView.CaretAddress;
				}
			};
		}

		/// <summary>
		/// The visualizer reads the file just opened through a stream of its own (read only).
		/// </summary>
		private void VisualizerFileOpened(string fileName)
		{
			CloseVisualizerFile();
			if (m_HexView.Data == null || !File.Exists(fileName))
			{
				return;
			}
			try
			{
				m_VisualizerStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
			}
			catch (Exception ex)
			{
				Log.LogThis("Visualizer cannot read the file: " + ex.Message, eloglevel.error);
				return;
			}
			m_Visualizer.ActiveAddress = m_HexView.CaretAddress;
			m_Visualizer.FileStream = m_VisualizerStream;
		}

		private void CloseVisualizerFile()
		{
			m_Visualizer.Cleanup();
			if (m_VisualizerStream != null)
			{
				m_VisualizerStream.Dispose();
				m_VisualizerStream = null;
			}
		}

		private void CloseVisualizerOnExit(FormClosingEventArgs e)
		{
			if (!e.Cancel)
			{
				CloseVisualizerFile();
				m_Visualizer.ShutDown();
			}
		}
	}
}
