/*
 * Converts text between character encodings, for whole files or streams, and previews the start of
 * a file as a string. The file overload opens both files and passes the streams to the stream
 * overload. That overload converts 1 KB at a time and carries the bytes of a character split at a
 * chunk edge into the next chunk.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Permissions;

namespace SyveNor
{
	public class Encodings
	{
		public static void Convert(Encoding srcEncoding, Encoding dstEncoding, String srcFile, String dstFile)
		{
			// The input is opened without a share flag, so the default FileShare.Read applies,
			// with read-only access.
			using (Stream inFile = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
			{
				using (Stream outFile = new FileStream(dstFile, FileMode.Create))
				{
					Convert(srcEncoding, dstEncoding, inFile, outFile);
				}
			}
		}

		// View the first 1024 bytes as Unicode
		public static String ViewText(String fileSpec, Encoding srcEncoding)
		{
			int bytesToRead = 1024;

			byte[] buffer = new byte[bytesToRead];
			byte[] bufferUsed;
			using (Stream inFile = new FileStream(fileSpec, FileMode.Open, FileAccess.Read))
			{
				// This is a single Read call, so a file shorter than 1024 bytes, or a short read,
				// gives a trimmed copy holding only the bytes returned.
				int bytes = inFile.Read(buffer, 0, bytesToRead);
				if (bytes < bytesToRead)
				{
					bufferUsed = new byte[bytes];
					Array.Copy(buffer, bufferUsed, bytes);
				}
				else
				{
					bufferUsed = buffer;
				}
				byte[] unicodeBytes = Encoding.Convert(srcEncoding, Encoding.Unicode, bufferUsed);
				return Encoding.Unicode.GetString(unicodeBytes);
			}
		}

		public static void Convert(Encoding srcEncoding, Encoding dstEncoding, Stream srcFile, Stream dstFile)
		{
			int stdBufferSize = 1024;
			byte[] srcBuffer = new byte[stdBufferSize];

			int read = 0;
			int srcBufferData = 0;
			// read counts the carried bytes at the start of the buffer plus the new ones; the loop
			// ends only when both are zero.
			while ((read = srcFile.Read(srcBuffer, srcBufferData, stdBufferSize - srcBufferData) + srcBufferData) > 0)
			{
				byte[] dstBuffer;
				byte[] srcBufferUsed;
				if (read != stdBufferSize)
				{
					srcBufferUsed = new byte[read];
					Array.Copy(srcBuffer, srcBufferUsed, read);
				}
				else
				{
					srcBufferUsed = srcBuffer;
				}
				dstBuffer = Encoding.Convert(srcEncoding, dstEncoding, srcBufferUsed);
				int prefixBytes = 0;
				if (stdBufferSize == read)
				{
					// if we break the buffer at a character, the code will translate to the wrong character or generate a ?
					//  we need to handle a case when the enter buffer is translated as a separate chunnk
					string foo = dstEncoding.GetString(dstBuffer);
					char lastChar = foo[foo.Length - 1];
					// Tries tail lengths of 1 to 7 bytes and keeps the longest that alone converts
					// to exactly the last output character; a 3-byte UTF-8 character at the end
					// gives prefixBytes 3.
					for (int testcase = 1; testcase < 8; testcase++)
					{
						byte[] subsetSrcBufferUsed = new byte[testcase];
						for (int counter = 0; counter < testcase; counter++)
						{
							subsetSrcBufferUsed[counter] = srcBufferUsed[srcBufferUsed.Length - testcase + counter];
						}
						byte[] subsetDstBuffer = Encoding.Convert(srcEncoding, dstEncoding, subsetSrcBufferUsed);
						string subsetChar = dstEncoding.GetString(subsetDstBuffer);
						if (subsetChar.Length == 1 && subsetChar[0] == lastChar)
						{
							prefixBytes = testcase;
						}
					}
					// Converts all but the carried tail, then moves those bytes to the buffer
					// start so the next Read appends after them; a chunk shorter than 1024 bytes
					// is converted whole with nothing carried.
					dstBuffer = Encoding.Convert(srcEncoding, dstEncoding, srcBufferUsed, 0, read - prefixBytes);
					for (int counter = 0; counter < prefixBytes; counter++)
					{
						srcBuffer[counter] = srcBuffer[read - prefixBytes + counter];
					}
				}
				srcBufferData = prefixBytes;

				dstFile.Write(dstBuffer, 0, dstBuffer.Length);
			}
		}
	}
}
