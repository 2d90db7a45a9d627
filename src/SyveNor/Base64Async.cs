/*
 * Converts files to and from Base64 as awaitable operations. Encode and Decode stream the data
 * through a CryptoStream with a Base64 transform and check the token after each chunk. They report
 * progress at most about every 100 ms as a percentage and an estimated remaining time, and return
 * the elapsed time. MemoryEncode and MemoryDecode load the whole input and convert it in one call
 * on a thread-pool task, and return a byte count instead.
 */
using System;
using System.IO;
using System.Security;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;
using System.Security.Permissions;
using System.Security.Cryptography;

namespace SyveNor
{
	public static class Base64Async
	{
		static public async Task<TimeSpan> Encode(String inFileName, String outputFileName, IProgress<Tuple<int,TimeSpan>> progress, CancellationToken token)
		 {
			Stopwatch sw = Stopwatch.StartNew();

			// Asserts code-access write permission for the output path before the file is created;
			// Decode does this only when a file name is given.
			CodeAccessPermission st = new FileIOPermission(FileIOPermissionAccess.Write, outputFileName);
			st.Assert();

			DateTime reportingStart = DateTime.Now;
			ToBase64Transform base64Xfrm = new ToBase64Transform();
			using (FileStream inFile = new FileStream(inFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 512 * 1024, true))
			{
				long inFileLength = inFile.Length;

				long bytesToBeRead = inFileLength;
				using (FileStream outFile = new FileStream(outputFileName, FileMode.Create, FileAccess.Write, FileShare.None, 512 * 1024, true))
				{
					using (System.Security.Cryptography.CryptoStream cryptoStream =
						new CryptoStream(outFile,
						    			 base64Xfrm,
										 CryptoStreamMode.Write))
					{
						byte[] buffer = new byte[512 * 1024];	// buffer size is a power of 2
						int bytes;
						while ((bytes = await inFile.ReadAsync(buffer, 0, buffer.Length)) > 0)	// asynchronous read (call to OS api), await yields to caller if response is not immedaite
						{
							bytesToBeRead -= bytes;

							cryptoStream.Write(buffer, 0, bytes);	// write performed synchronously because write to encryptor stream does not block which could block

							// Cancellation is seen only between chunks, after the chunk has been
							// written; the exception leaves through the using blocks, which close
							// the streams.
							token.ThrowIfCancellationRequested();

							if (progress != null)
							{
								TimeSpan elapsed = DateTime.Now.Subtract(reportingStart);
								if (elapsed.TotalMilliseconds > 100)
								{
									// Remaining time scales the elapsed time by unread over read
									// bytes: 2000 ms spent after reading 25 of 100 MB gives 2000 *
									// 75 / 25 = 6000 ms, and done is 25.
									TimeSpan remaining = new TimeSpan(0, 0, 0, 0, (int)(sw.Elapsed.TotalMilliseconds * ((double)bytesToBeRead / (double)(inFileLength - bytesToBeRead))));
									int done = (int)((double)(inFileLength - bytesToBeRead) / inFileLength * 100);
									progress.Report(new Tuple<int,TimeSpan>(done, remaining));
									reportingStart = DateTime.Now;
								}
							}
						}
						// The transform works in 3-byte groups and 524288 is not a multiple of 3,
						// so the CryptoStream holds back leftover bytes; FlushFinalBlock encodes
						// them with = padding, and without it the tail of the output is lost.
						cryptoStream.FlushFinalBlock();
					}
				}
			}

			sw.Stop();
			return sw.Elapsed;
		}

		static public async Task<TimeSpan> Decode(String inFileName, String outputFileName, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
		{
			Stopwatch sw = Stopwatch.StartNew();

			if (outputFileName != null)
			{
				CodeAccessPermission st = new FileIOPermission(FileIOPermissionAccess.Write, outputFileName);
				st.Assert();
			}

			DateTime reportingStart = DateTime.Now;
			FromBase64Transform base64Xfrm = new FromBase64Transform();
			using (FileStream inFile = File.OpenRead(inFileName))
			{
				long inFileLength = inFile.Length;

				long bytesToBeRead = inFileLength;
				// A null output name sends the decoded bytes to standard output.
				using (Stream outFile = (outputFileName == null) ? Console.OpenStandardOutput() : File.Create(outputFileName))
				{
					using (System.Security.Cryptography.CryptoStream cryptoStream =
						new CryptoStream(inFile,
						    			 base64Xfrm,
										 CryptoStreamMode.Read))
					{
						int bufferMAx = 65536;
						byte[] buffer = new byte[bufferMAx];
						int bytes;
						// Reading through the CryptoStream in Read mode pulls Base64 text from the
						// input file and yields decoded bytes, so each buffer holds output, not
						// input.
						while ((bytes = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
						{
							bytesToBeRead -= bytes;

							await outFile.WriteAsync(buffer, 0, bytes);

							token.ThrowIfCancellationRequested();

							if (progress != null)
							{
								TimeSpan elapsed = DateTime.Now.Subtract(reportingStart);
								if (elapsed.TotalMilliseconds > 100)
								{
									TimeSpan remaining = new TimeSpan(0, 0, 0, 0, (int)(sw.Elapsed.TotalMilliseconds * ((double)bytesToBeRead / (double)(inFileLength - bytesToBeRead))));
									int done = (int)((double)(inFileLength - bytesToBeRead) / inFileLength * 100);
									progress.Report(new Tuple<int, TimeSpan>(done, remaining));
									reportingStart = DateTime.Now;
								}
							}
						}

						outFile.Flush();
					}
				}
			}

			sw.Stop();
			return sw.Elapsed;
		}

		static public async Task<int> MemoryEncode(string inFileName, string outFileName)
		{
			return await Task.Run<int>(() =>
			{
				byte[] inFile = System.IO.File.ReadAllBytes(inFileName);
				System.IO.File.WriteAllText(outFileName, Convert.ToBase64String(inFile));
				return inFile.Length;
			});
		}

		static public async Task<int> MemoryDecode(string inFileName, string outFileName)
		{
			return await Task.Run<int>(() =>
			{
				string inFile = System.IO.File.ReadAllText(inFileName);
				// Convert.FromBase64String throws FormatException on text that is not valid
				// Base64; the count returned is of decoded bytes.
				byte[] output = Convert.FromBase64String(inFile);
				System.IO.File.WriteAllBytes(outFileName, output);
				return output.Length;
			});
		}

	}
}
