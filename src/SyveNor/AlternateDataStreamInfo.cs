using System;
using System.IO;
using System.Security.Permissions;
using System.Text.RegularExpressions;

namespace SyveNor
{
    /// <summary>
    /// One stream of a file as BackupRead lists it: its name, type and size in bytes.
    /// </summary>
    public class StreamInfo
    {
        public StreamInfo(string name, FileStreamType type, long size)
        {
            Name = name;
            Type = type;
            Size = size;
        }

        public string Name { get; private set; }
        public FileStreamType Type { get; private set; }
        public long Size { get; private set; }
    }

    /// <summary>
    /// A file's main data or one of its alternate data streams ("file:stream"), opened for reading.
    /// </summary>
    public class AlternateDataStreamInfo
    {
        private string m_FullPath;

        /// <param name="fullPath">"file" or "file:stream".</param>
        public AlternateDataStreamInfo(string fullPath)
        {
            m_FullPath = fullPath;
        }

        /// <param name="fullPath">The path to open; null builds it from filePath and streamName.</param>
        /// <param name="exists">Not used.</param>
        public AlternateDataStreamInfo(string filePath, string streamName, string fullPath, bool exists)
        {
            m_FullPath = fullPath ?? (String.IsNullOrEmpty(streamName) ? filePath : filePath + ":" + streamName);
        }

        public Stream OpenRead()
        {
            // A colon after the drive letter names an alternate stream, which only CreateFile opens.
            if (m_FullPath.LastIndexOf(':') > 1)
            {
                return ADS.CreateFileStream(m_FullPath, FileAccess.Read, FileMode.Open, FileShare.Read);
            }
            return File.OpenRead(m_FullPath);
        }

        /// <summary>
        /// The code-access permission that opening a file with this mode and access requires.
        /// </summary>
        public static FileIOPermissionAccess CalculateAccess(FileMode mode, FileAccess access)
        {
            FileIOPermissionAccess result = FileIOPermissionAccess.NoAccess;
            if ((access & FileAccess.Read) != 0)
            {
                result |= FileIOPermissionAccess.Read;
            }
            if ((access & FileAccess.Write) != 0)
            {
                result |= (mode == FileMode.Append) ? FileIOPermissionAccess.Append : FileIOPermissionAccess.Write;
            }
            return result;
        }
    }

    /// <summary>
    /// A file-name pattern with * (any run of characters) and ? (one character), as a Regex.
    /// </summary>
    public class WildCard : Regex
    {
        public WildCard(string pattern, RegexOptions options)
            : base("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", options)
        {
        }
    }
}
