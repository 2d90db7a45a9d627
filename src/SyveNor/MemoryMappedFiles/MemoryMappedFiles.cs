using System;
using System.ComponentModel;
using System.IO;
using System.IO.MemoryMappedFiles;
using Microsoft.Win32.SafeHandles;

namespace SyveNor.MemoryMappedFiles
{
    /// <summary>
    /// A read-only Stream over a memory-mapped file. Each read maps a view that starts on a
    /// Granularity boundary. A stream made with () and written to keeps the bytes in a working
    /// file, which is mapped when it is first read. A device (drive or volume) cannot be mapped:
    /// it is read through its handle in whole sectors.
    /// </summary>
    public class MemoryMappedStream : Stream
    {
        private const uint IOCTL_DISK_GET_LENGTH_INFO = 0x0007405C;
        private const int SectorSize = 512;
        private MemoryMappedFile m_File;
        private FileStream m_Device;
        private FileStream m_Writer;
        private long m_Size;
        private long m_Position;

        public MemoryMappedStream()
        {
        }

        /// <summary>
        /// Maps the file (an alternate data stream "file:stream" is opened through ADS). A
        /// capacity of 0 maps the whole file. The file stays open, shared for reading only, until
        /// the stream is closed.
        /// </summary>
        public void LoadFromFile(string fileName, long capacity)
        {
            ReleaseFile();
            if (IsDevice(fileName))
            {
                SafeFileHandle handle = WindowsNativeAPI.CreateFile(fileName, FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);
                uint returned;
                if (handle.IsInvalid || !WindowsNativeAPI.DeviceIoControl(handle, IOCTL_DISK_GET_LENGTH_INFO, IntPtr.Zero, 0, out m_Size, sizeof(long), out returned, IntPtr.Zero))
                {
                    using (handle)
                    {
                        throw new Win32Exception();
                    }
                }
                m_Device = new FileStream(handle, FileAccess.Read, 1);  // unbuffered: ReadAt asks for whole sectors
                m_Position = 0;
                return;
            }
            FileStream fs = (fileName.LastIndexOf(':') > 1)
                ? ADS.CreateFileStream(fileName, FileAccess.Read, FileMode.Open, FileShare.Read)
                : new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            m_Size = (capacity > 0) ? Math.Min(capacity, fs.Length) : fs.Length;
            m_Position = 0;
            if (m_Size == 0)
            {   // an empty file cannot be mapped
                fs.Close();
                return;
            }
            m_File = MemoryMappedFile.CreateFromFile(fs, null, m_Size, MemoryMappedFileAccess.Read, null, HandleInheritability.None, false);
        }

        /// <summary>
        /// A drive or volume: the name starts with \\.\, or with \\?\ and is no existing file.
        /// </summary>
        public static bool IsDevice(string fileName)
        {
            return fileName.StartsWith(HexViewer.Settings.PHYSICAL_DRIVE_SIG) || (fileName.StartsWith(HexViewer.Settings.VOLUME_SIG) && !File.Exists(fileName));
        }

        /// <summary>
        /// The view alignment: the Windows allocation granularity, a multiple of the page size.
        /// </summary>
        public uint Granularity
        {
            get { return 65536; }
        }

        public long Size
        {
            get { return Length; }
        }

        public override long Length
        {
            get { return (m_Writer != null) ? m_Writer.Length : m_Size; }
        }

        public override long Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return m_File == null; }
        }

        public int Read(byte[] buffer)
        {
            return Read(buffer, 0, buffer.Length);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int n = ReadAt(m_Position, buffer, offset, count);
            m_Position += n;
            return n;
        }

        /// <summary>
        /// Reads from position without moving Position, so blocks sharing this stream can be read
        /// from several threads (the view and the tool windows).
        /// </summary>
        internal int ReadAt(long position, byte[] buffer, int offset, int count)
        {
            if (m_Writer != null)
            {   // map what was written
                string name = m_Writer.Name;
                m_Writer.Close();
                m_Writer = null;
                long current = m_Position;
                LoadFromFile(name, 0);
                m_Position = current;
            }
            long n = Math.Min(count, m_Size - position);
            if (n <= 0 || (m_File == null && m_Device == null))
            {
                return 0;
            }
            if (m_Device != null)
            {
                long first = position - (position % SectorSize);
                byte[] sectors = new byte[(position + n - first + SectorSize - 1) / SectorSize * SectorSize];
                lock (m_Device)
                {
                    m_Device.Position = first;
                    m_Device.Read(sectors, 0, sectors.Length);
                }
                Buffer.BlockCopy(sectors, (int)(position - first), buffer, offset, (int)n);
                return (int)n;
            }
            long viewStart = position - (position % Granularity);
            using (MemoryMappedViewAccessor view = m_File.CreateViewAccessor(viewStart, position - viewStart + n, MemoryMappedFileAccess.Read))
            {
                view.ReadArray(position - viewStart, buffer, offset, (int)n);
            }
            return (int)n;
        }

        /// <summary>
        /// Appends to a stream made with (); a mapped file is read-only.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (m_File != null)
            {
                throw new NotSupportedException("Memory mapped stream is read-only");
            }
            if (m_Writer == null)
            {
                m_Writer = new FileStream(Utils.CreateTempFileName("WorkingSet", "-MemBytes", HexViewer.Settings.Instance.MainFileGuid), FileMode.Create);
            }
            m_Writer.Write(buffer, offset, count);
            m_Position = m_Writer.Length;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    m_Position = offset;
                    break;
                case SeekOrigin.Current:
                    m_Position += offset;
                    break;
                case SeekOrigin.End:
                    m_Position = Length + offset;
                    break;
            }
            return m_Position;
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        {
            if (m_Writer != null)
            {
                m_Writer.Flush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseFile();
                if (m_Writer != null)
                {
                    m_Writer.Close();
                    m_Writer = null;
                }
            }
            base.Dispose(disposing);
        }

        private void ReleaseFile()
        {
            if (m_File != null)
            {
                m_File.Dispose();
                m_File = null;
            }
            if (m_Device != null)
            {
                m_Device.Close();
                m_Device = null;
            }
            m_Size = 0;
        }
    }
}
