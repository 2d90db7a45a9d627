using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LogServices;
using SyveNor;
using SyveNor.Utilities;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The Mapped Structures window (View menu) and Edit ▸ Map Structure at Caret, which binds one
	/// of the structure definitions at the caret address of the opened file.
	/// </summary>
	public partial class FormMain
	{
		private DockContent m_MappedStructuresWindow;
		private UserControlMappedStructuresCtl m_MappedStructures;
		private VeryGenericStream m_MappedStructuresStream;
		private ToolStripMenuItem mappedStructuresToolStripMenuItem;
		private ToolStripMenuItem mapStructureToolStripMenuItem;

		private void InitializeMappedStructures()
		{
			m_MappedStructures = new UserControlMappedStructuresCtl { Dock = DockStyle.Fill };
			m_MappedStructures.RefreshRequest += MappedStructures_RefreshRequest;
			m_MappedStructuresWindow = new DockContent { Text = Controller.CG.Translate("Mapped Structures"), HideOnClose = true };
			m_MappedStructuresWindow.Controls.Add(m_MappedStructures);

			mappedStructuresToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("&Mapped Structures"), null, (s, e) => ShowMappedStructures());
			viewToolStripMenuItem.DropDownItems.Add(mappedStructuresToolStripMenuItem);
			mapStructureToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("&Map Structure at Caret"));
			mapStructureToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("-"));
			mapStructureToolStripMenuItem.DropDownOpening += (s, e) => ListStructureDefinitions();
			editToolStripMenuItem.DropDownItems.Add(mapStructureToolStripMenuItem);
		}

		private void ShowMappedStructures()
		{
			m_MappedStructuresWindow.Show(dockPanel, DockState.DockBottom);
		}

		/// <summary>
		/// Lists every structure definition, each binding itself at the caret when clicked.
		/// </summary>
		private void ListStructureDefinitions()
		{
			mapStructureToolStripMenuItem.DropDownItems.Clear();
			foreach (KeyValuePair<string, List<MappedStructure>> file in StructureMapper.Instance.MappedStructures)
			{
				foreach (MappedStructure structure in file.Value)
				{
					MappedStructure definition = structure;
					ToolStripMenuItem item = new ToolStripMenuItem(definition.Name, null, (s, e) => BindStructureAtCaret(definition));
					item.ToolTipText = file.Key + ": " + definition.Description;
					item.Enabled = m_MappedStructuresStream != null;
					mapStructureToolStripMenuItem.DropDownItems.Add(item);
				}
			}
			if (mapStructureToolStripMenuItem.DropDownItems.Count == 0)
			{
				mapStructureToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(Controller.CG.Translate("(no structure definitions)")) { Enabled = false });
			}
		}

		private void BindStructureAtCaret(MappedStructure definition)
		{
			long address = m_HexView.CaretAddress;
			try
			{
				definition.Bind(address, m_MappedStructuresStream);
			}
			catch (Exception ex)
			{
				Log.LogThis("Cannot map " + definition.Name + " at " + address + ": " + ex.Message, eloglevel.error);
				MessageBox.Show(this, string.Format(Controller.CG.Translate("Cannot map {0} at {1}.\n\n{2}"), definition.Name, m_HexView.FormatAddress(address), ex.Message), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			ShowMappedStructures();
			m_MappedStructures.RefreshBindedObjects(address, m_MappedStructuresStream);
		}

		/// <summary>
		/// The file just opened is the one structures are bound to from now on.
		/// </summary>
		private void MappedStructuresFileOpened(string fileName)
		{
			m_MappedStructuresStream = m_HexView.Data != null ? new VeryGenericStream(m_HexView.Data, fileName) : null;
		}

		private void CloseMappedStructures(FormClosingEventArgs e)
		{
			if (!e.Cancel)
			{
				m_MappedStructures.Cleanup();
			}
		}

		/// <summary>
		/// Moves the caret to the address of the field or structure chosen; a structure of another
		/// file opens that file there. -1 without a name only redraws the view.
		/// </summary>
		private void MappedStructures_RefreshRequest(GoToEventArgs e)
		{
			if (e.Address < 0 || e.StreamName == null)
			{
				m_HexView.RefreshView();
			}
			else if (!string.Equals(e.StreamName, Settings.Instance.MainFileName, StringComparison.OrdinalIgnoreCase))
			{
				OpenFile(e.StreamName, e.Address);
			}
			else
			{
				m_HexView.GoTo(e.Address);
			}
		}
	}
}
