using System;
using System.IO;

namespace SyveNor
{
    /// <summary>
    /// Reads a file or stream block by block and counts how often each byte value occurs. Every
    /// n-th block is read (n = samplingInterval; 1 reads all of it). The progress callback gets
    /// the percentage done after each block; a non-zero answer stops the reading, and the
    /// statistics then cover the part read so far.
    /// </summary>
    public class FileStats : IDisposable
    {
        public const int DefaultBlockSize = 65536;

        /// <summary> The file opened by the file-name constructor, closed by Dispose </summary>
        private FileStream m_File;

        public FileStats(Func<long, int, byte[]> getData, VeryGenericStream stream, Func<double, int> progress, int samplingInterval)
        {
            Collect(getData, stream.Length, progress, samplingInterval, DefaultBlockSize);
        }

        public FileStats(string fileName, int samplingInterval, int blockSize)
        {
            m_File = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Collect(ReadFile, m_File.Length, null, samplingInterval, blockSize);
        }

        /// <summary> Length of the file or stream in bytes </summary>
        public long Size { get; private set; }

        /// <summary> True when the progress callback stopped the reading </summary>
        public bool Cancelled { get; private set; }

        /// <summary> Statistics of all the bytes read </summary>
        public Stats GlobalStats { get; private set; }

        private void Collect(Func<long, int, byte[]> getData, long size, Func<double, int> progress, int samplingInterval, int blockSize)
        {
            Size = size;
            long[] frequencies = new long[256];
            long block = 0;
            for (long address = 0; address < size; address += blockSize, block++)
            {
                if (block % samplingInterval != 0)
                    continue;

                byte[] data = getData(address, (int)Math.Min(blockSize, size - address));
                if (data == null || data.Length == 0)
                    break;
                foreach (byte b in data)
                    frequencies[b]++;

                if (progress != null && progress(100.0 * Math.Min(size, address + blockSize) / size) != 0)
                {
                    Cancelled = true;
                    break;
                }
            }
            GlobalStats = new Stats(frequencies);
        }

        private byte[] ReadFile(long address, int size)
        {
            byte[] data = new byte[size];
            m_File.Position = address;
            int read = 0, n;
            while (read < size && (n = m_File.Read(data, read, size - read)) > 0)
                read += n;
            if (read < size)
                Array.Resize(ref data, read);
            return data;
        }

        public void Dispose()
        {
            if (m_File != null)
            {
                m_File.Dispose();
                m_File = null;
            }
        }
    }
}
