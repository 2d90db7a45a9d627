using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LogServices;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// Drives and alternate data streams: File ▸ Open Drive lists the physical drives (WMI, through
	/// PhysicalDrive) and opens one read through the engine, the Physical Disk Map window shows
	/// its partition table; File ▸ Alternate Data Streams lists the streams of the open file
	/// (BackupRead), opens one as "file:stream" and creates an empty one named in RenameADSDialog.
	/// </summary>
	public partial class FormMain
	{
		private MapOfEntireDisk_Dockable m_DiskMap;
		private ToolStripMenuItem openDriveToolStripMenuItem;
		private ToolStripMenuItem streamsToolStripMenuItem;
		private ToolStripMenuItem diskMapToolStripMenuItem;

		private void InitializeDrives()
		{
			m_DiskMap = new MapOfEntireDisk_Dockable();
			m_DiskMap.ApplyLanguage();
			m_DiskMap.GoToRequested += (s, e) => { m_HexView.GoTo(e.LongArg); m_HexView.Focus(); };

			openDriveToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("Open &Drive"));
			openDriveToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem());
			openDriveToolStripMenuItem.DropDownOpening += (s, e) => FillDrivesMenu();
			streamsToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("Alternate Data &Streams"));
			streamsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem());
			streamsToolStripMenuItem.DropDownOpening += (s, e) => FillStreamsMenu();
			fileToolStripMenuItem.DropDownItems.Insert(fileToolStripMenuItem.DropDownItems.IndexOf(openToolStripMenuItem) + 1, openDriveToolStripMenuItem);
			fileToolStripMenuItem.DropDownItems.Insert(fileToolStripMenuItem.DropDownItems.IndexOf(openDriveToolStripMenuItem) + 1, streamsToolStripMenuItem);

			diskMapToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("Physical Disk &Map"), null, (s, e) => m_DiskMap.Show(dockPanel, DockState.DockBottom));
			viewToolStripMenuItem.DropDownItems.Add(diskMapToolStripMenuItem);
		}

		/// <summary>
		/// Lists the drives WMI reports with Status 'OK'; where WMI cannot be queried the error is
		/// logged and the list stays empty.
		/// </summary>
		private void FillDrivesMenu()
		{
			openDriveToolStripMenuItem.DropDownItems.Clear();
			try
			{
				foreach (PropertyBag bag in new PhysicalDrive().VolumeProperties())
				{
					PropertySpec name = bag.Properties.Find(p => p.Name == "Name" && p.Category == "Standard");
					if (name != null && name.DefaultValue != null)
					{
						string drive = name.DefaultValue.ToString();
						openDriveToolStripMenuItem.DropDownItems.Add(drive, null, (s, a) => OpenFile(drive, 0));
					}
				}
			}
			catch (Exception ex)
			{
				Log.LogThis("Cannot list the physical drives: " + ex.Message, eloglevel.error);
			}
			if (openDriveToolStripMenuItem.DropDownItems.Count == 0)
			{
				openDriveToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(Controller.CG.Translate("(no drives found)")) { Enabled = false });
			}
		}

		/// <summary>
		/// A drive or volume just opened gets its disk map.
		/// </summary>
		private void DrivesFileOpened(string fileName)
		{
			if ((fileName.StartsWith(Settings.PHYSICAL_DRIVE_SIG) || fileName.StartsWith(Settings.VOLUME_SIG)) && m_HexView.Data != null)
			{
				ShowDiskMap(fileName);
			}
		}

		internal void ShowDiskMap(string fileName)
		{
			MapPartitionTable(new VeryGenericStream(m_HexView.Data, fileName), m_DiskMap);
			m_DiskMap.Show(dockPanel, DockState.DockBottom);
		}

		/// <summary>
		/// Fills the map from the master boot record at the start of the disk: the entire disk,
		/// the MBR sector, each used entry of its four-entry partition table (start and size in
		/// 512-byte sectors) and the unused gaps between them. Without the 0x55AA signature only
		/// the entire disk is listed.
		/// </summary>
		public static void MapPartitionTable(VeryGenericStream disk, MapOfEntireDisk_Dockable map)
		{
			const int SectorSize = 512;
			byte[] mbr = new byte[SectorSize];
			bool valid = disk.Read(ref mbr, 0) == SectorSize && mbr[510] == 0x55 && mbr[511] == 0xAA;

			map.Clear();
			TreeNode<DiskMapEntry> root = map.AddEntry(null, "Entire Disk", 0, (UInt64)disk.Length, valid ? "" : Controller.CG.Translate("No partition table"));
			if (valid)
			{
				map.AddEntry(root, "MBR Record", 0, SectorSize, "");
				List<int> entries = new List<int>();
				for (int i = 0; i < 4; i++)
				{
					int o = 446 + i * 16;
					if (mbr[o + 4] != 0 && BitConverter.ToUInt32(mbr, o + 12) != 0)
					{
						entries.Add(o);
					}
				}
				entries.Sort((a, b) => BitConverter.ToUInt32(mbr, a + 8).CompareTo(BitConverter.ToUInt32(mbr, b + 8)));

				UInt64 next = SectorSize;
				int unused = 0;
				foreach (int o in entries)
				{
					UInt64 start = (UInt64)BitConverter.ToUInt32(mbr, o + 8) * SectorSize;
					UInt64 length = (UInt64)BitConverter.ToUInt32(mbr, o + 12) * SectorSize;
					if (start > next)
					{
						map.AddEntry(root, "Unused #" + (++unused), next, start - next, "");
					}
					string info = string.Format(Controller.CG.Translate(mbr[o] == 0x80 ? "Partition type 0x{0:X2}, bootable" : "Partition type 0x{0:X2}"), mbr[o + 4]);
					map.AddEntry(root, "Partition #" + ((o - 446) / 16 + 1), start, length, info);
					next = Math.Max(next, start + length);
				}
				if ((UInt64)disk.Length > next)
				{
					map.AddEntry(root, "Unused #" + (++unused), next, (UInt64)disk.Length - next, "");
				}
			}
			map.ApplyChanges();
		}

		/// <summary>
		/// The file the open document's streams belong to: "file:stream" gives "file".
		/// </summary>
		private static string StreamOwner(string fileName)
		{
			return fileName.LastIndexOf(':') < 2 ? fileName : fileName.Substring(0, fileName.IndexOf(':', 2));
		}

		/// <summary>
		/// Lists the alternate data streams of the open file (BackupRead, NTFS only); where they
		/// cannot be read the error is logged and only New Stream is offered.
		/// </summary>
		private void FillStreamsMenu()
		{
			streamsToolStripMenuItem.DropDownItems.Clear();
			if (!Settings.Instance.IsFileOpen || Settings.Instance.MainFileName.StartsWith(Settings.PHYSICAL_DRIVE_SIG) || Settings.Instance.MainFileName.StartsWith(Settings.VOLUME_SIG))
			{
				streamsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(Controller.CG.Translate("(no file open)")) { Enabled = false });
				return;
			}
			string owner = StreamOwner(Settings.Instance.MainFileName);
			try
			{
				foreach (StreamInfo info in ADS.GetStreams(owner))
				{
					if (info.Type == FileStreamType.Alternate)
					{
						string stream = owner + info.Name;
						streamsToolStripMenuItem.DropDownItems.Add(string.Format("{0} ({1:###,##0} bytes)", info.Name, info.Size), null, (s, a) => OpenFile(stream, 0));
					}
				}
			}
			catch (Exception ex)
			{
				Log.LogThis("Cannot list the alternate data streams of " + owner + ": " + ex.Message, eloglevel.error);
			}
			if (streamsToolStripMenuItem.DropDownItems.Count > 0)
			{
				streamsToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
			}
			streamsToolStripMenuItem.DropDownItems.Add(Controller.CG.Translate("&New Stream..."), null, (s, a) => CreateStream(owner));
		}

		/// <summary>
		/// Creates an empty stream "owner:name" with the name given in RenameADSDialog and opens it.
		/// </summary>
		private void CreateStream(string owner)
		{
			using (RenameADSDialog dlg = new RenameADSDialog())
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				string stream = owner + ":" + dlg.StreamName;
				try
				{
					ADS.CreateEmptyStream(stream);
				}
				catch (Exception ex)
				{
					Log.LogThis("Cannot create the stream " + stream + ": " + ex.Message, eloglevel.error);
					MessageBox.Show(this, string.Format(Controller.CG.Translate("Stream '{0}' cannot be created.\n\n{1}"), stream, ex.Message), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				OpenFile(stream, 0);
			}
		}
	}
}
