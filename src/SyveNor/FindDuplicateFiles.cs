using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace SyveNor
{
	/// <summary>
	/// Finds files with identical contents: files are grouped by length, and files of one length
	/// by the MD5 hash of their contents.
	/// </summary>
	public class FindDuplicateFiles
	{
		/// <summary>
		/// Searches FilesPath and its subfolders for files matching FileMask, skipping the folders
		/// listed in ExcludeFolders (full paths, may be null) and folders that cannot be read. For
		/// each set of two or more identical files, Found gets (file length, first 8 bytes of the
		/// MD5 hash, full file names), on a worker thread.
		/// </summary>
		public Task FindDuplicates(string FilesPath, List<string> ExcludeFolders, string FileMask, Action<Tuple<long, long, List<string>>> Found)
		{
			return Task.Run(() =>
			{
				HashSet<string> excluded = new HashSet<string>((ExcludeFolders ?? new List<string>()).Select(folder => Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar)), StringComparer.OrdinalIgnoreCase);
				List<FileInfo> files = new List<FileInfo>();
				CollectFiles(new DirectoryInfo(FilesPath), FileMask, excluded, files);

				using (MD5 md5 = MD5.Create())
				{
					foreach (var sameLength in files.GroupBy(file => file.Length).Where(group => group.Count() > 1))
					{
						var sameContents = sameLength.GroupBy(file => BitConverter.ToInt64(HashOf(md5, file), 0));
						foreach (var group in sameContents.Where(group => group.Count() > 1))
						{
							Found(new Tuple<long, long, List<string>>(sameLength.Key, group.Key, group.Select(file => file.FullName).ToList()));
						}
					}
				}
			});
		}

		private static void CollectFiles(DirectoryInfo directory, string fileMask, HashSet<string> excluded, List<FileInfo> files)
		{
			if (excluded.Contains(directory.FullName.TrimEnd(Path.DirectorySeparatorChar)))
				return;
			try
			{
				files.AddRange(directory.GetFiles(fileMask));
				foreach (DirectoryInfo subDirectory in directory.GetDirectories())
				{
					CollectFiles(subDirectory, fileMask, excluded, files);
				}
			}
			catch (UnauthorizedAccessException) { }
			catch (DirectoryNotFoundException) { }
		}

		private static byte[] HashOf(MD5 md5, FileInfo file)
		{
			using (FileStream stream = file.OpenRead())
			{
				return md5.ComputeHash(stream);
			}
		}
	}
}
