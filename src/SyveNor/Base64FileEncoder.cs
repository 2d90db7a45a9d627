/*
 * Encodes and decodes files to Base64, either synchronously or on a new thread with a progress
 * callback. AsyncEncode and AsyncDecode pack their arguments into an object array and start a
 * thread on the private overloads, which unpack them and run localAsyncEncode or localAsyncDecode.
 * Those choose a file or standard output and call the private Encode or Decode loop. Each loop
 * streams 64 KB chunks through a CryptoStream and calls the callback at most once per interval. A
 * Cancel reply stops the loop, and a final call reports Completed, Canceled or, on an exception,
 * Failed.
 */
using System;
using System.IO;
using System.Threading;
using System.Security.Cryptography;

namespace SyveNor
{
	public class Base64FileEncoder
	{
		/// <summary>
		/// Returns as soon as the thread starts, and the callback then runs on that worker thread,
		/// so UI code must marshal back itself. The thread is a foreground thread, so the process
		/// stays alive until it finishes.
		/// </summary>
		public void AsyncEncode(string srcFile, string dstFile,
					       Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> reportProgress,
				           int FrequncyOfUpdatesInMs)
		{
			// The order matters: the private AsyncEncode reads source, destination, callback and
			// interval back by these indices.
			object[] args = new object[] {srcFile, dstFile, reportProgress, FrequncyOfUpdatesInMs };
			Thread thread = new Thread(new ParameterizedThreadStart(AsyncEncode));
			thread.Start(args);
		}

		public void AsyncDecode(string srcFile, string dstFile,
					       Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> reportProgress,
				           int FrequncyOfUpdatesInMs)
		{
			object[] args = new object[] {srcFile, dstFile, reportProgress, FrequncyOfUpdatesInMs };
			Thread thread = new Thread(new ParameterizedThreadStart(AsyncDecode));
			thread.Start(args);
		}

		private void AsyncEncode(object args)
		{
			object[] objects = (object[])args;
			string inFileName = (string)(objects[0]);
			string outFileName = (string)(objects[1]);
			Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> ProgressCallback = (Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest>)(objects[2]);
			int ProgressUpdaterequency = (int)objects[3];

			// Any exception, from opening a file to one thrown by the callback, ends here and
			// becomes a single Failed report with zero counts.
			try
			{
				localAsyncEncode(inFileName, outFileName, ProgressCallback, ProgressUpdaterequency);
			}
			catch (Exception)
			{
				if (ProgressCallback != null) ProgressCallback(0, 0, ThreadProgressIndicator.Failed);
			}
		}

		private void AsyncDecode(object args)
		{
			object[] objects = (object[])args;
			string inFileName = (string)(objects[0]);
			string outFileName = (string)(objects[1]);
			Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> ProgressCallback = (Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest>)(objects[2]);
			int ProgressUpdaterequency = (int)objects[3];

			try
			{
				localAsyncDecode(inFileName, outFileName, ProgressCallback, ProgressUpdaterequency);
			}
			catch (Exception)
			{
				if (ProgressCallback != null) ProgressCallback(0, 0, ThreadProgressIndicator.Failed);
			}
		}

		/// <summary>
		/// Runs on the calling thread with no callback and a zero interval, so no progress is
		/// reported.
		/// </summary>
		public void Encode(string srcFile, string dstFile)
		{
			localAsyncEncode(srcFile, dstFile, null, 0);
		}

		private void localAsyncDecode(String inFileName, String outFileName, Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> ProgressCallback, int ProgressUpdaterequency)
		{
			// A null destination name writes to standard output; either stream is disposed when
			// decoding ends, normally or by exception.
			if (outFileName != null)
			{
				using (System.IO.FileStream outFile = System.IO.File.Create(outFileName))
				{
					Decode(inFileName, outFile, ProgressCallback, ProgressUpdaterequency);
				}
			}
			else
			{
				using (Stream outFile = Console.OpenStandardOutput())
				{
					Decode(inFileName, outFile, ProgressCallback, ProgressUpdaterequency);
				}
			}
		}

		private void localAsyncEncode(String inFileName, String outFileName, Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> ProgressCallback, int ProgressUpdaterequency)
		{
			if (outFileName != null)
			{
				using (System.IO.FileStream outFile = System.IO.File.Create(outFileName))
				{
					Encode(inFileName, outFile, ProgressCallback, ProgressUpdaterequency);
				}
			}
			else
			{
				using (Stream outFile = Console.OpenStandardOutput())
				{
					Encode(inFileName, outFile, ProgressCallback, ProgressUpdaterequency);
				}
			}
		}

		public void Decode(string inFileName, string outFileName)
		{
			localAsyncDecode(inFileName, outFileName, null, 0);
		}

		private void Encode(String inFileName, Stream outFile, Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> ProgressCallback, int ProgressUpdaterequency)
		{
			ThreadProgressIndicator outstatus = ThreadProgressIndicator.Completed;
			ToBase64Transform base64Xfrm = new ToBase64Transform();

			using (FileStream inFile = File.OpenRead(inFileName))
			{
				long inFileLength = inFile.Length;
				using (System.Security.Cryptography.CryptoStream cryptoStream =
					new CryptoStream(outFile,
					    			 base64Xfrm,
									 CryptoStreamMode.Write))
				{
					int bufferLength = 65536;
					byte[] buffer = new byte[bufferLength];
					int bytes;

					DateTime startTime = DateTime.Now;
					long totBytesReadBase64 = 0;
					while ((bytes = inFile.Read(buffer, 0, buffer.Length)) > 0)
					{
						totBytesReadBase64 += bytes;
						cryptoStream.Write(buffer, 0, bytes);

						DateTime currTime = DateTime.Now;
						// An interval of zero or less turns off in-progress reports; the final
						// report below is still sent if a callback exists.
						if (ProgressUpdaterequency > 0)
						{
							// Reports only when more than the interval has passed since the last
							// report; with 131072 of 524288 bytes read, the percentage passed is
							// 25.0.
							if (currTime.Subtract(startTime).TotalMilliseconds > ProgressUpdaterequency)
							{
								if (ProgressCallback != null)
								{
									ThreadStatusChageRequest request = ProgressCallback(totBytesReadBase64, 100.0 * totBytesReadBase64 / inFileLength, ThreadProgressIndicator.In_Progress);
									if (request == ThreadStatusChageRequest.Cancel)
									{
										outstatus = ThreadProgressIndicator.Canceled;
										break;
									}
								}
								startTime = currTime;
							}
						}
					}

					// Runs after a Cancel break too, so the output for the bytes already read is
					// completed with padding.
					cryptoStream.FlushFinalBlock();
					if (ProgressCallback != null)
					{
						// The final percentage is truncated to a whole number before it is passed
						// as a double, so 99.7 arrives as 99.
						ProgressCallback(totBytesReadBase64, (int)(100.0 * totBytesReadBase64 / inFileLength), outstatus);
					}
				}
			}

		}

		private void Decode(String inFileName, Stream outFile, Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest> ProgressCallback, int ProgressUpdaterequency)
		{
			ThreadProgressIndicator outstatus = ThreadProgressIndicator.Completed;
			FromBase64Transform base64Xfrm = new FromBase64Transform();

			using (FileStream inFile = File.OpenRead(inFileName))
			{
				long inFileLength = inFile.Length;
				using (System.Security.Cryptography.CryptoStream cryptoStream =
					new CryptoStream(inFile,
					    			 base64Xfrm,
									 CryptoStreamMode.Read))
				{
					int bufferLength = 65536;
					byte[] buffer = new byte[bufferLength];
					int bytes;

					DateTime startTime = DateTime.Now;
					long totBytesReadBase64 = 0;
					// Decoding reads through the CryptoStream, so the counter adds decoded bytes
					// for each chunk.
					while ((bytes = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
					{
						totBytesReadBase64 += bytes;
						outFile.Write(buffer, 0, bytes);

						DateTime currTime = DateTime.Now;
						if (ProgressUpdaterequency > 0)
						{
							if (currTime.Subtract(startTime).TotalMilliseconds > ProgressUpdaterequency)
							{
								if (ProgressCallback != null)
								{
									ThreadStatusChageRequest request = ProgressCallback(totBytesReadBase64, 100.0 * totBytesReadBase64 / inFileLength, ThreadProgressIndicator.In_Progress);
									if (request == ThreadStatusChageRequest.Cancel)
									{
										outstatus = ThreadProgressIndicator.Canceled;
										break;
									}
								}
								startTime = currTime;
							}
						}
					}

					// Flush pushes buffered output to the destination before the final report;
					// there is no final block to write because the transform sits on the reading
					// side.
					outFile.Flush();
					if (ProgressCallback != null)
					{
						ProgressCallback(totBytesReadBase64, (int)(100.0 * totBytesReadBase64 / inFileLength), outstatus);
					}
				}
			}
		}


		/// <summary>
		/// Loads the whole file into memory and writes it as one Base64 string, with no streaming
		/// or progress.
		/// </summary>
		public void MemoryEncode(string inFileName, string outFileName)
		{
			byte[] inFile = System.IO.File.ReadAllBytes(inFileName);
			System.IO.File.WriteAllText(outFileName, Convert.ToBase64String(inFile));
		}
	}
}
