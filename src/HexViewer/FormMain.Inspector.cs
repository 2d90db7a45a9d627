using System;
using System.Windows.Forms;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The Data Inspector and Histogram windows: View menu entries; the inspector shows the bytes
	/// at the caret, the histogram the statistics of the file opened.
	/// </summary>
	public partial class FormMain
	{
		/// <summary>
		/// The inspector reads at most this many bytes at the caret (a decimal needs 16).
		/// </summary>
		private const int InspectedBytes = 16;

		private DataInspector_Dockable m_DataInspector;
		private Histogram_Dockable m_Histogram;
		private ToolStripMenuItem dataInspectorToolStripMenuItem;
		private ToolStripMenuItem histogramToolStripMenuItem;

		private void InitializeInspectorAndHistogram()
		{
			m_DataInspector = new DataInspector_Dockable();
			m_DataInspector.Active = false;
			m_Histogram = new Histogram_Dockable();

			dataInspectorToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("Data &Inspector"), null, (s, e) => m_DataInspector.Show(dockPanel, DockState.DockRight));
			histogramToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("&Histogram"), null, (s, e) => m_Histogram.Show(dockPanel, DockState.DockBottom));
			viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), dataInspectorToolStripMenuItem, histogramToolStripMenuItem });

			m_HexView.CaretPositionChanged += (s, e) => InspectCaret();
		}

		/// <summary>
		/// Hands the file just opened to the histogram and the bytes at the caret to the inspector.
		/// </summary>
		private void InspectorAndHistogramFileOpened(string fileName)
		{
			if (m_HexView.Data != null)
			{
				m_Histogram.FileStream = new VeryGenericStream(m_HexView.Data, fileName);
			}
			InspectCaret();
		}

		/// <summary>
		/// Shows up to 16 bytes from the caret on (fewer at the end of the file); with no file, or
		/// after it is closed (also when the program ends), the inspector is inactive and the
		/// histogram empty.
		/// </summary>
		private void InspectCaret()
		{
			if (m_HexView.Data == null || m_HexView.DataSize == 0)
			{
				m_DataInspector.Address = -1;
				m_DataInspector.Active = false;
				if (m_HexView.Data == null)
				{
					m_Histogram.Cleanup();
				}
				return;
			}

			long address = m_HexView.CaretAddress;
			byte[] bytes = new byte[Math.Min(InspectedBytes, m_HexView.DataSize - address)];
			ByteType[] byteTypes;
			int read = m_HexView.Data.Read(bytes, address, bytes.Length, out byteTypes);
			if (read <= 0)
			{
				m_DataInspector.Address = -1;
				m_DataInspector.Active = false;
				return;
			}
			Array.Resize(ref bytes, read);
			m_DataInspector.Address = address;
			m_DataInspector.Value = bytes;
		}
	}
}
