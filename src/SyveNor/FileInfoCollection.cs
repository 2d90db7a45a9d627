/*
 * Keeps a bindable, sortable list of existing files. Each FileInfoDetails wraps a FileInfo and
 * exposes its name, folder, size and creation time. The collection adds only files that exist, can
 * fill itself from a multi-select open dialog, and sorts itself by name.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;

namespace SyveNor
{
	public class FileInfoDetails
	{
		public String Name { get { return FileInfo.Name; } }
		public String Path { get { return FileInfo.DirectoryName; } }
		public long Length { get { return FileInfo.Length; } }
		public DateTime CreationTime { get { return FileInfo.CreationTime; } }

		public FileInfo FileInfo { get; set; }
	}

	/// <summary>
	/// this list of files used WPF binding, this is why it exists
	/// </summary>
	public class FileInfoCollection : ObservableCollection<FileInfoDetails>
	{
		public void Add(FileInfo fileInfo)
		{
			// Files missing at call time are skipped without notice.
			if (fileInfo.Exists)
			{
				FileInfoDetails newrecord = new FileInfoDetails();
				newrecord.FileInfo = fileInfo;
				Add(newrecord);
			}
		}

		public void Add(String fileName)
		{
			Add(new FileInfo(fileName));
		}

		public void Add()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "All files (*.*)|*.*";
			dlg.Multiselect = true;
			dlg.Title = "Select File";
			dlg.CheckFileExists = true;

			if (dlg.ShowDialog() == true)
			{
				foreach (String fileName in dlg.FileNames)
				{
					Add(fileName);
				}
			}
		}

		ListSortDirection m_currentSortDirection = ListSortDirection.Descending;
		public void Sort(ListSortDirection sortDirection)
		{
			m_currentSortDirection = sortDirection;
			Sort();
		}

		public void ToggleSort()
		{
			// The direction starts as Descending, so the first toggle sorts ascending.
			m_currentSortDirection = (m_currentSortDirection != ListSortDirection.Descending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
			Sort();
		}

		private void Sort()
		{
			ObservableCollection<FileInfoDetails> newList;

			switch (m_currentSortDirection)
			{
				case ListSortDirection.Descending:
					{
						// Building the new collection runs the query at once, so the sorted copy
						// exists before Clear empties this list; Clear raises a reset notification
						// and each re-add raises an add notification.
						newList = new ObservableCollection<FileInfoDetails>(from p in this orderby p.Name descending select p);
						break;
					}
				default:
					{
						newList = new ObservableCollection<FileInfoDetails>(from p in this orderby p.Name select p);
						break;
					}
			}

			Clear();
			foreach (FileInfoDetails item in newList)
			{
				Add(item);
			}
		}
	}
}
