/*
 * Declares the kernel32 calls FindFirstFile, FindNextFile and FindClose, and the record they fill
 * in, for the scanning code in the other part of this class. FindFirstFile returns a
 * SafeFindHandle, which FindNextFile advances and which calls FindClose when it is released or
 * disposed. WIN32_FIND_DATA is marshalled as Unicode with fixed-length name buffers, so its layout
 * lines up with the native record.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;           // for FileAttributes
using System.IO.Compression;
using System.Security.Permissions;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32.SafeHandles;

namespace HexViewer
{
    public static partial class FindInFilesHelper
    {
        //BOOL WINAPI FindClose(_Inout_  HANDLE hFindFile);
        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern bool FindClose(SafeHandle hFindFile);

        // HANDLE WINAPI FindFirstFile(_In_  LPCTSTR lpFileName, _Out_ LPWIN32_FIND_DATA lpFindFileData);
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static public extern SafeFindHandle FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

        // BOOL WINAPI FindNextFile(_In_   HANDLE hFindFile,_Out_  LPWIN32_FIND_DATA lpFindFileData);
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static public extern bool FindNextFile(SafeHandle hFindFile, out WIN32_FIND_DATA lpFindFileData);

        public sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            /// <summary>
            /// The interop marshaller creates the handle returned by FindFirstFile through this
            /// parameterless constructor; passing true marks the handle as owned, so it is released
            /// through ReleaseHandle.
            /// </summary>
            [SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
            private SafeFindHandle()
                : base(true)
            {
            }

            /// <summary>
            /// Wraps a handle obtained elsewhere; ownsHandle decides whether the base class will
            /// release it.
            /// </summary>
            private SafeFindHandle(IntPtr preExistingHandle, bool ownsHandle)
                : base(ownsHandle)
            {
                base.SetHandle(preExistingHandle);
            }

            protected override bool ReleaseHandle()
            {
                // FindClose runs only while the handle is neither invalid nor closed; on any other
                // path the method returns true.
                if (!IsInvalid && !IsClosed)
                {
                    return FindClose(this);
                }

                return IsInvalid || IsClosed;
            }

            /// <summary>
            /// Closes the search while the handle is still valid and open, then lets the base class
            /// finish its own disposal.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (!IsInvalid && !IsClosed)
                {
                    FindClose(this);
                }

                base.Dispose(disposing);
            }
        }

        // The CharSet must match the CharSet of the corresponding PInvoke signature
        // http://msdn.microsoft.com/en-us/library/aa365740(VS.85).aspx
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        public struct WIN32_FIND_DATA
        {
            public FileAttributes dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            /// <summary>
            /// The file size is split into two 32-bit halves: size = nFileSizeHigh * 2^32 +
            /// nFileSizeLow, so high 1 and low 5 give 4294967301 bytes.
            /// </summary>
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;
            /// <summary>
            /// 260-character buffer, the same as MAX_PATH, holding the entry's name without its
            /// folder; the scanner appends it to the folder path.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            /// <summary>
            /// 14-character buffer, the same as MAX_ALTERNATE, for the short 8.3 form of the name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternate;
        }

        /// <summary>
        /// These equal the SizeConst values of cFileName and cAlternate.
        /// </summary>
        public const int MAX_PATH = 260;
        public const int MAX_ALTERNATE = 14;
    }
}
