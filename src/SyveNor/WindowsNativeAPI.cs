/*
 * P/Invoke declarations for Windows file and window functions, with the structures and enums they
 * pass. CreateFile opens a handle, with BackupSemantics when it is a directory. Through that
 * handle BackupRead and BackupSeek walk a file's streams, each of which starts with a
 * Win32StreamID header whose FileStreamType tells its kind. GetFileAttributesEx fills
 * WIN32_FILE_ATTRIBUTE_DATA, and GetDCEx and ReleaseDC pair up around drawing on a window's device
 * context. The kernel32 imports keep the last Win32 error for Marshal.GetLastWin32Error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace SyveNor
{
    /// <summary>
    /// The kernel32 and user32 functions the program calls. They exist on Windows only.
    /// </summary>
    public static class WindowsNativeAPI
    {
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;

        /// <summary>
        /// Opens a file, directory or stream ("file:stream"). FileMode and FileShare values are the
        /// Win32 creation dispositions and share flags; FileAccess is turned into GENERIC_READ and
        /// GENERIC_WRITE.
        /// </summary>
        public static SafeFileHandle CreateFile(string fileName, FileAccess access, FileShare share, IntPtr securityAttributes,
            FileMode creationDisposition, EFileAttributes flagsAndAttributes, IntPtr templateFile)
        {
            // Each FileAccess bit maps to one generic right: Read gives 0x80000000, and ReadWrite
            // gives 0x80000000 | 0x40000000 = 0xC0000000.
            uint desiredAccess = (((access & FileAccess.Read) != 0) ? GENERIC_READ : 0) | (((access & FileAccess.Write) != 0) ? GENERIC_WRITE : 0);
            // A failure gives an invalid SafeFileHandle, not an exception, so callers check
            // IsInvalid and read the last error at once.
            return CreateFileW(fileName, desiredAccess, share, securityAttributes, creationDisposition, flagsAndAttributes, templateFile);
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFileW(string lpFileName, uint dwDesiredAccess, FileShare dwShareMode, IntPtr lpSecurityAttributes,
            FileMode dwCreationDisposition, EFileAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// One lpContext, starting at IntPtr.Zero, is passed to every BackupRead and BackupSeek on
        /// a handle, and a last call with bAbort true frees it. Each stream arrives as a 20-byte
        /// Win32StreamID, then dwStreamNameSize bytes of name, then Size bytes of data.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool BackupRead(SafeFileHandle hFile, IntPtr lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead,
            [MarshalAs(UnmanagedType.Bool)] bool bAbort, [MarshalAs(UnmanagedType.Bool)] bool bProcessSecurity, ref IntPtr lpContext);

        /// <summary>
        /// Skips forward within the current stream only, by a 64-bit count split into low and high
        /// words. It stops at the stream's end, so the next BackupRead returns the next header.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool BackupSeek(SafeFileHandle hFile, uint dwLowBytesToSeek, uint dwHighBytesToSeek,
            out uint lpdwLowByteSeeked, out uint lpdwHighByteSeeked, ref IntPtr lpContext);

        /// <summary>
        /// lpOutBuffer is marshalled as one 64-bit value, so nOutBufferSize is at most 8 for the
        /// output to fit.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeviceIoControl(SafeFileHandle hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
            out long lpOutBuffer, uint nOutBufferSize, out uint lpBytesReturned, IntPtr lpOverlapped);

        /// <param name="fInfoLevelId">0 = GetFileExInfoStandard, which fills WIN32_FILE_ATTRIBUTE_DATA.</param>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetFileAttributesEx(string lpFileName, int fInfoLevelId, out WIN32_FILE_ATTRIBUTE_DATA lpFileInformation);

        /// <summary>
        /// flags take DCX_ values. A DC obtained here stays held until ReleaseDC is called with the
        /// same window.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }

    public static class SafeNativeMethods
    {
        public static void ThrowLastWin32Error()
        {
            // Only forwards to ADS.ThrowLastWin32Error. Call it right after the failing import,
            // before another call can replace the last error.
            ADS.ThrowLastWin32Error();
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WIN32_FILE_ATTRIBUTE_DATA
    {
        /// <summary>
        /// Win32 FILETIME with unsigned words, so that the low word adds as an unsigned value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILETIME
        {
            /// <summary>
            /// The full count is ((ulong)dwHighDateTime &lt;&lt; 32) | dwLowDateTime, in
            /// 100-nanosecond intervals.
            /// </summary>
            public uint dwLowDateTime;
            public uint dwHighDateTime;
        }

        public uint fileAttributes;
        public FILETIME creationTime;
        public FILETIME lastAccessTime;
        public FILETIME lastWriteTime;
        /// <summary>
        /// The high word comes first, as in the Win32 layout, and size = ((long)fileSizeHigh
        /// &lt;&lt; 32) | fileSizeLow. For example, high 1 and low 16 give 4294967312 bytes.
        /// </summary>
        public uint fileSizeHigh;
        public uint fileSizeLow;
    }

    /// <summary>
    /// WIN32_STREAM_ID header read by BackupRead (without the name that follows it): 20 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Win32StreamID
    {
        public FileStreamType dwStreamId;
        public int dwStreamAttributes;
        /// <summary>
        /// Pack = 4 keeps this long at offset 8 and the struct at 20 bytes. With default packing
        /// the struct would align to 8, and Marshal.SizeOf would report 24.
        /// </summary>
        public long Size;
        /// <summary>
        /// A byte count of the UTF-16 name, two bytes per character; it is zero for an unnamed
        /// stream.
        /// </summary>
        public int dwStreamNameSize;
    }

    /// <summary>
    /// BackupRead stream ids (BACKUP_DATA ... BACKUP_TXFS_DATA).
    /// </summary>
    public enum FileStreamType
    {
        Data = 1,
        ExtendedAttributes = 2,
        SecurityData = 3,
        Alternate = 4,
        Link = 5,
        PropertyData = 6,
        ObjectId = 7,
        ReparseData = 8,
        SparseBlock = 9,
        TransactionData = 10
    }

    [Flags]
    public enum EFileAttributes : uint
    {
        /// <summary>
        /// Without this flag CreateFile cannot open a directory handle.
        /// </summary>
        BackupSemantics = 0x02000000
    }

    public enum EntryType
    {
        File,
        Directory
    }

    public enum DirectoryItemType
    {
        File,
        Directory
    }
}
