using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SyveNor
{
	/// <summary>
	/// Splits a file into parts (by part sizes or by number of lines) and merges files into one.
	/// Progress is reported as percent done and estimated time left; cancellation is checked
	/// after each buffer.
	/// </summary>
	static public class FilesSpiltAndMerge
	{
		private const int BUFF_SIZE = 1 << 20;

		/// <summary>
		/// Writes the source files one after another into the destination file. totalBytes is the
		/// sum of the source lengths and is used for the progress only.
		/// </summary>
		static public async Task<TimeSpan> MergeFilesAsync(List<string> sourceFiles, string destinationFile, long totalBytes, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
		{
			Stopwatch sw = Stopwatch.StartNew();
			byte[] buffer = new byte[BUFF_SIZE];
			long written = 0;
			using (FileStream output = new FileStream(destinationFile, FileMode.Create, FileAccess.Write))
			{
				foreach (string sourceFile in sourceFiles)
				{
					using (FileStream input = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						int read;
						while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
						{
							await output.WriteAsync(buffer, 0, read, token);
							written += read;
							ReportProgress(progress, sw, written, totalBytes);
							token.ThrowIfCancellationRequested();
						}
					}
				}
			}
			sw.Stop();
			return sw.Elapsed;
		}

		/// <summary>
		/// Writes the parts of the source file, in order, with the sizes given; the sizes must add
		/// up to the file length. Part names come from the mask (see PartFileName), numbered from 1.
		/// </summary>
		static public async Task<TimeSpan> SplitFileAsync(string sourceFile, string destinationMask, List<long> partSizes, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
		{
			Stopwatch sw = Stopwatch.StartNew();
			byte[] buffer = new byte[BUFF_SIZE];
			using (FileStream input = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (partSizes.Any(size => size <= 0))
					throw new ArgumentOutOfRangeException(nameof(partSizes), "Every part has to be at least one byte long.");
				if (partSizes.Sum() != input.Length)
					throw new ArgumentException(string.Format("Part sizes add up to {0:N0} bytes, the file has {1:N0} bytes.", partSizes.Sum(), input.Length), nameof(partSizes));

				long done = 0;
				for (int part = 0; part < partSizes.Count; part++)
				{
					using (FileStream output = new FileStream(PartFileName(destinationMask, part + 1), FileMode.Create, FileAccess.Write))
					{
						long remaining = partSizes[part];
						while (remaining > 0)
						{
							int read = await input.ReadAsync(buffer, 0, (int)Math.Min(remaining, buffer.Length), token);
							await output.WriteAsync(buffer, 0, read, token);
							remaining -= read;
							done += read;
							ReportProgress(progress, sw, done, input.Length);
							token.ThrowIfCancellationRequested();
						}
					}
				}
			}
			sw.Stop();
			return sw.Elapsed;
		}

		/// <summary>
		/// Writes parts of the given number of lines each (a line ends with '\n'); the last part
		/// holds what is left. The bytes are copied unchanged, so merging the parts gives the
		/// source back.
		/// </summary>
		static public async Task<TimeSpan> SplitFileAsync(string sourceFile, string destinationMask, int lines, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
		{
			if (lines < 1)
				throw new ArgumentOutOfRangeException(nameof(lines), "Every part has to hold at least one line.");

			Stopwatch sw = Stopwatch.StartNew();
			byte[] buffer = new byte[BUFF_SIZE];
			FileStream output = null;
			int part = 0, linesInPart = 0;
			long done = 0;
			try
			{
				using (FileStream input = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					int read;
					while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
					{
						int start = 0;
						while (start < read)
						{
							// The next part is opened only when a byte is there to write, so no empty
							// last part is left behind.
							if (output == null)
								output = new FileStream(PartFileName(destinationMask, ++part), FileMode.Create, FileAccess.Write);
							int end = start;
							while (end < read && linesInPart < lines)
							{
								if (buffer[end++] == (byte)'\n')
									linesInPart++;
							}
							await output.WriteAsync(buffer, start, end - start, token);
							start = end;
							if (linesInPart == lines)
							{
								output.Dispose();
								output = null;
								linesInPart = 0;
							}
						}
						done += read;
						ReportProgress(progress, sw, done, input.Length);
						token.ThrowIfCancellationRequested();
					}
				}
			}
			finally
			{
				if (output != null)
					output.Dispose();
			}
			sw.Stop();
			return sw.Elapsed;
		}

		/// <summary>
		/// Formats the file name part of the mask with the part number, e.g. "part{0:000}.bin" gives
		/// "part001.bin". A name that does not format, or gives the same name for every number, has
		/// its braces turned into underscores and "_{0}" put before its first dot (or at its end),
		/// as SplitFiles_WPF shows it. Characters not allowed in file names become underscores.
		/// </summary>
		static public string PartFileName(string destinationMask, int partNumber)
		{
			string mask = Path.GetFileName(destinationMask);
			if (!IsValidMaskForFormatting(mask))
			{
				mask = string.Join("_", mask.Split(new char[] { '{', '}' }));
				int dotIndex = mask.IndexOf('.');
				mask = dotIndex != -1 ? mask.Substring(0, dotIndex) + "_{0}" + mask.Substring(dotIndex) : mask + "_{0}";
			}
			string name = string.Join("_", string.Format(mask, partNumber).Split(Path.GetInvalidFileNameChars()));
			return Path.Combine(Path.GetDirectoryName(destinationMask), name);
		}

		static private bool IsValidMaskForFormatting(string mask)
		{
			try
			{
				return string.Format(mask, 1) != string.Format(mask, 2);
			}
			catch (FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Time left = elapsed × remaining / done, as RandomFileGenerator reports it.
		/// </summary>
		static private void ReportProgress(IProgress<Tuple<int, TimeSpan>> progress, Stopwatch sw, long done, long total)
		{
			if (progress == null || done == 0 || total <= 0)
				return;
			long remaining = Math.Max(0, total - done);
			long milliseconds = ((long)sw.Elapsed.TotalMilliseconds * remaining) / done;
			progress.Report(new Tuple<int, TimeSpan>((int)(done * 100 / total), new TimeSpan(milliseconds * TimeSpan.TicksPerMillisecond)));
		}
	}
}
