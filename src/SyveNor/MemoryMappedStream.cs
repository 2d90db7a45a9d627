/*
 * Lists the NTFS streams of a file or directory with the Win32 BackupRead API, and creates,
 * truncates and copies streams through handles from the native CreateFile. CreateAdsInfoObject
 * decides whether a path is a file or a directory and picks a stream-type filter. It then collects
 * StreamInfo entries from GetStreams or GetStreamsForDirectories and stores them in an
 * ADSInfoForDisplay, whose setters derive the name and the alternate-stream count. The enumerators
 * are iterator methods, so opening the handle, the header/name/seek loop and the context cleanup
 * run only as the caller enumerates. CopyStream reads and resets the shared cancel flag in
 * HexViewer.Settings.Instance.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;


using System.Security.Permissions;

using System.Text.RegularExpressions;
using System.IO;

using Microsoft.Win32.SafeHandles;

namespace SyveNor
{
    /// <summary>
    /// Display model for one path. Name is derived in the Path setter and NumberOfADS in the
    /// StreamInfoList setter, so Type must already be set when StreamInfoList is assigned.
    /// </summary>
    public class ADSInfoForDisplay
    {
        string m_Path;

        /// <summary>
        /// Must be assigned before StreamInfoList, because that setter reads it to decide whether
        /// to subtract the main data stream from the count.
        /// </summary>
        public EntryType Type;

        List<SyveNor.StreamInfo> m_StreamInfoList;
        string m_Name;

        public int SerialNumber;
        int m_NumberOfADS;

        public string Path
        {
            get { return m_Path; }

            set
            {
                m_Path = value;
                // GetFileName keeps only the part after the last separator, e.g. "C:\a\b.txt"
                // gives "b.txt"; a path ending in a separator gives an empty name.
                m_Name = System.IO.Path.GetFileName(value);
            }
        }

        public List<StreamInfo> StreamInfoList
        {
            get { return m_StreamInfoList; }
            set
            {
                m_StreamInfoList = value;
                // value.Count throws on a null list. For a file the list also holds the main Data
                // entry: for example, Data plus two alternates gives Count 3 and NumberOfADS 2.
                m_NumberOfADS = value.Count;
                if (Type == EntryType.File)
                {
                    // Directory lists are built from Alternate entries only, so only files get
                    // this subtraction.
                    m_NumberOfADS = m_NumberOfADS - 1;
                }
            }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public int NumberOfADS
        {
            get { return m_NumberOfADS; }
        }
    }

    public class ADS
    {
        /// <summary>
        /// Checks file before directory because File.Exists is false for directories. Returns null
        /// when the path is neither, or cannot be seen.
        /// </summary>
        public static ADSInfoForDisplay CreateAdsInfoObject(string ItemPath)
        {
            // Return File Information
            if (File.Exists(ItemPath) == true)
            {
                return CreateAdsInfoObject(ItemPath, DirectoryItemType.File);
            }

            // Return Directory Information
            if (System.IO.Directory.Exists(ItemPath) == true)
            {
                return CreateAdsInfoObject(ItemPath, DirectoryItemType.Directory);
            }

            return null;
        }

        #region Common Methods

        // Revised Create ADS Info object for speed/efficiency... Combining Directory and File into '1' single method
        // using a block switch to determine file (EntryType.File) or Directory (EntryType.Directory)
        public static ADSInfoForDisplay CreateAdsInfoObject(string ItemPath, DirectoryItemType itemType)
        {
            // Path is set first so Name is derived from it.
            var adsInfo = new ADSInfoForDisplay();
            adsInfo.Path = ItemPath;
            List<StreamInfo> streams = null;
            FileStreamType[] filter;
            bool resetLoopContainsFile;

            switch (itemType)
            {
                case DirectoryItemType.File:
                    adsInfo.Type = EntryType.File;
                    // Only main data and alternate streams are kept; other backup stream types,
                    // such as security data, are skipped but still seeked past.
                    filter = new FileStreamType[2] { FileStreamType.Data, FileStreamType.Alternate };
                    // GetStreams is lazy. Copying it into a List runs the whole enumeration here,
                    // so the handle is opened, read and closed, and any exception surfaces now. An
                    // empty ignore filter disables name filtering.
                    streams = new List<StreamInfo>(ADS.GetStreams(ItemPath, filter, ""));
                    resetLoopContainsFile = false;
                    // Ensure primary file is added. Hidden system streams are not returned
                    foreach (var t in streams)
                    {
                        if (t.Type == FileStreamType.Data)
                        {
                            resetLoopContainsFile = true;
                            break;
                        }
                    }

                    // When no Data entry was returned, a size-0 placeholder is appended so the
                    // one-entry subtraction in StreamInfoList still gives the alternate count.
                    if (!resetLoopContainsFile)
                    {
                        streams.Add(new StreamInfo(ItemPath, FileStreamType.Data, 0));
                    }

                    break;
                case DirectoryItemType.Directory:
                {
                    adsInfo.Type = EntryType.Directory;
                    // Directories are asked for alternates only; GetStreamsForDirectories opens
                    // the handle with backup semantics, which CreateFile requires for a directory.
                    filter = new FileStreamType[1] { FileStreamType.Alternate };
                    streams = new List<StreamInfo>(ADS.GetStreamsForDirectories(ItemPath, filter));
                    break;
                }
                default:
                    // An unknown item type yields null, as a missing path does in the one-argument
                    // overload.
                    return null;
            }

            // Type was set in the switch, so the setter subtracts the Data entry for files.
            adsInfo.StreamInfoList = streams;
            return adsInfo;
        }

        public static FileStream CreateFileStream(string path, FileAccess access, FileMode mode, FileShare share)
        {
            // Going through the native CreateFile lets a path such as "name.txt:stream" address an
            // alternate stream directly. No security attributes, flags or template are passed.
            SafeFileHandle handle = WindowsNativeAPI.CreateFile(path, access, share, IntPtr.Zero, mode, 0, IntPtr.Zero);

            // Only the path goes into the IOException; the Win32 error code is not included.
            if (handle.IsInvalid)
            {
                throw new IOException("Could not open/create file stream: " + path);
            }

            // The FileStream takes over the handle, so closing the stream closes it.
            return new FileStream(handle, access);
        }

        // FileMode.OpenOrCreate - Specifies that the OS should open a file if it exists; otherwise, a new file should be created. 
        public static bool CreateEmptyStream(string StreamName)
        {
            // OpenOrCreate keeps any existing content. The method returns true or throws; it never
            // returns false.
            FileStream temp = CreateFileStream(StreamName, FileAccess.Write, FileMode.OpenOrCreate, FileShare.Write);
            temp.Close();
            return true;
        }

        public static bool EmptyFile(string Source)
        {
            // Truncate sets the length to zero and throws if the file does not exist.
            File.Open(Source, FileMode.Truncate).Close();
            return true;
        }

        // use for both reads and Writes of ADSs
        public static bool CopyStream(string Source, string Destination)
        {
            // Same copy with no progress reporting.
            return CopyStream(Source, Destination, null);
        }

        // callback is added to facilitate the concept of progress states for AutoMation Framework
        public static bool CopyStream(string Source, string Destination, System.ComponentModel.ProgressChangedEventHandler callback)
        {
            FileStream sourceFileHandle = null;
            FileStream destinationFileHandle = null;

            try
            {
                sourceFileHandle = CreateFileStream(Source, FileAccess.Read, FileMode.Open, FileShare.Read);

                // Create truncates an existing stream, so copying a shorter source over a longer
                // existing stream leaves none of its old tail bytes in place.
                destinationFileHandle = CreateFileStream(Destination, FileAccess.Write, FileMode.Create, FileShare.Write);
                // A 10,240,000-byte buffer is allocated on every call; this size is also the
                // threshold for progress reporting below.
                var buffer = new byte[10240000];
                int bytesRead = 0;
                // The first chunk is read before the loop, so an empty source skips the loop and
                // returns true, leaving an empty destination.
                bytesRead = sourceFileHandle.Read(buffer, 0, buffer.Length);
                long totalBytesRead = bytesRead;
                long totalLength = sourceFileHandle.Length;
                // Resetting here discards a cancel request made before the call. A request set
                // while copying stops the loop before the next write, returns false and leaves the
                // bytes written so far.
                HexViewer.Settings.Instance.GlobalCancelFlag = false;
                while (bytesRead > 0)
                {
                    if (HexViewer.Settings.Instance.GlobalCancelFlag)
                    {
                        return false;
                    }

                    destinationFileHandle.Write(buffer, 0, bytesRead);
                    bytesRead = sourceFileHandle.Read(buffer, 0, buffer.Length);
                    // Progress is reported only when the source is larger than one buffer, after
                    // every later read, including the final zero-byte read. Example with a
                    // 25,600,000-byte source and full reads: the second read gives 20,480,000 →
                    // 80%, the third 25,600,000 → 100%, and the last read repeats 100%.
                    if (callback != null && sourceFileHandle.Length > 10240000)
                    {
                        totalBytesRead += bytesRead;
                        var percentProgress = (int) (((double) totalBytesRead/(double) totalLength)*100.0);
                        var args = new System.ComponentModel.ProgressChangedEventArgs(percentProgress, null);
                        callback(null, args);
                    }
                }

                return true;
            }
            catch (Exception exc)
            {
                // Any exception is logged with both paths and turned into false; the finally block
                // still closes whatever handles were opened.
                LogServices.Log.LogThis(string.Format("CopyStream '{0}' to '{1}' failed: {2}", Source, 
                    Destination, exc.Message), LogServices.eloglevel.Error);
                return false;
            }
            finally
            {
                // Either handle is still null when its CreateFileStream call threw, hence the
                // checks.
                if (destinationFileHandle != null)
                {
                    destinationFileHandle.Close();
                }

                if (sourceFileHandle != null)
                {
                    sourceFileHandle.Close();
                }
            }
        }


        #endregion

        #region ADS Information Methods
        /// <summary>
        /// Opens through FileInfo rather than the native CreateFile used by the other enumerators.
        /// </summary>
        public static IEnumerable<StreamInfo> GetStreams(string fileName)
        {
            return GetStreams(new FileInfo(fileName));
        }

        /// <summary>
        /// Returns silently when the last error is 0, so callers carry on as if the failed call had
        /// succeeded.
        /// </summary>
        public static void ThrowLastWin32Error()
        {
            int error = Marshal.GetLastWin32Error();
            if (error != 0)
            {
                // the special values in HRESULT error codes denote an error, preventing all
                // kinds of nasty type mixups (STG_E_PATHNOTFOUND is 0x80030003)
                int hr = Marshal.GetHRForLastWin32Error();
                if (hr < 0)
                {
                    // ThrowExceptionForHR throws for a negative HRESULT, so the Win32Exception
                    // below is reached only for non-negative mappings.
                    Marshal.ThrowExceptionForHR(hr);
                }

                // else throw the Win32 error directly
                throw new System.ComponentModel.Win32Exception(error);
            }
        }

        /// <summary>
        /// Enumerates all the streams associated with a <see cref="FileInfo"/></summary>
        /// <param name="file">The file for which streams are to be returned</param>
        /// <returns>An enumerable collection of streams associated with the file</returns>
        public static IEnumerable<StreamInfo> GetStreams(FileInfo file)
        {
            // ReadWrite sharing lets other open handles stay open. Because this is an iterator,
            // the file opens on the first MoveNext, and the using and finally blocks run when
            // enumeration ends or the enumerator is disposed.
            using (var reader = file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var context = IntPtr.Zero;
                // One 4096-byte unmanaged buffer is reused for every header and every name.
                var buffer = Marshal.AllocHGlobal(4096);

                try
                {
                    uint bytesRead;
                    Win32StreamID wsid;
                    string streamName;

                    while (true)
                    {
                        // Reads exactly one stream header. bAbort is false and bProcessSecurity is
                        // true, so security headers appear too. The context ref carries the
                        // position between every BackupRead and BackupSeek call.
                        if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, buffer,
                            (uint)Marshal.SizeOf(typeof(Win32StreamID)), out bytesRead, false, true, ref context))
                            ThrowLastWin32Error();

                        // A read of zero bytes marks the end of all streams.
                        if (bytesRead <= 0)
                            break;

                        // Type of data stream.
                        wsid = (Win32StreamID)Marshal.PtrToStructure(buffer, typeof(Win32StreamID));

                        // Size of the name of the data stream associated with the file where the BackupRead operation is being performed.
                        //This value is zero if no data stream is present.
                        streamName = null;
                        if (wsid.dwStreamNameSize > 0)
                        {
                            // The name size is in bytes and is capped at the buffer size. UTF-16
                            // uses two bytes per character, so a 16-byte name becomes 8
                            // characters.
                            if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, buffer,
                                (uint)Math.Min(4096, wsid.dwStreamNameSize), out bytesRead, false, true, ref context))
                                ThrowLastWin32Error();
                            //bytesRead/2 counts only name
                            streamName = Marshal.PtrToStringUni(buffer, (int)bytesRead / 2);
                        }
                        else
                        {
                            // The main data stream has no name, so the full file path stands in;
                            // other unnamed stream types get an empty string.
                            if (wsid.dwStreamId == FileStreamType.Data)
                                streamName = file.FullName;
                            else streamName = "";
                        }

                        yield return new StreamInfo(streamName, wsid.dwStreamId, wsid.Size);

                        // BackupSeek cannot move past the end of the current stream, so asking for
                        // the largest offset skips just this stream's data and leaves the context
                        // at the next header. Its return value is ignored.
                        if (wsid.Size > 0)
                        {
                            //Skip to the next stream
                            uint seekStreamlow;
                            uint seekStreamHigh;
                            WindowsNativeAPI.BackupSeek(reader.SafeFileHandle, uint.MaxValue, int.MaxValue,
                                out seekStreamlow, out seekStreamHigh, ref context);
                        }
                    }
                }
                finally
                {
                    // The call with bAbort true releases the context that BackupRead allocated. It
                    // passes no buffer, so freeing the buffer first is harmless.
                    Marshal.FreeHGlobal(buffer);
                    uint bytesRead;
                    if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, IntPtr.Zero, 0, out bytesRead, true, false, ref context))
                        ThrowLastWin32Error();
                }
            }
        }

        // modified to process ADSFiles - greate way to learn enumerator process and blockreader process
        public static IEnumerable<StreamInfo> GetStreams(string directoryName, FileStreamType[] Filter, string ignoreFilter)
        {
            // Called with file paths by CreateAdsInfoObject despite the parameter name. It adds a
            // type filter and a name-ignore pattern to the loop above.
            const FileMode fileMode = FileMode.Open;
            const FileAccess fileAccess = FileAccess.ReadWrite;
            // Demands code-access ReadWrite permission on the path before any handle is opened; a
            // refusal throws here, on the first MoveNext.
            var fileAccesPerm = AlternateDataStreamInfo.CalculateAccess(fileMode, fileAccess);

            new System.Security.Permissions.FileIOPermission(fileAccesPerm, directoryName).Demand();
            // share permission to open the source folder handle stream
            SafeFileHandle hFile = WindowsNativeAPI.CreateFile(directoryName, FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, fileMode, 0, IntPtr.Zero);
            if (hFile.IsInvalid) 
                SafeNativeMethods.ThrowLastWin32Error();
            var reader = new FileStream(hFile, fileAccess);
            var context = IntPtr.Zero;
            var buffer = Marshal.AllocHGlobal(4096);

            try
            {
                uint bytesRead;
                Win32StreamID wsid;
                string streamName;

                while (true)
                {
                    if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, buffer,
                        (uint)Marshal.SizeOf(typeof(Win32StreamID)), out bytesRead, false, true, ref context))
                        ThrowLastWin32Error();

                    if (bytesRead <= 0)
                        break;

                    // Type of data stream.
                    wsid = (Win32StreamID)Marshal.PtrToStructure(buffer, typeof(Win32StreamID));
                    //Perform Filter
                    bool matchesFilter = false;
                    // Linear match of the header type against Filter. A null Filter throws here;
                    // an empty one yields nothing but still walks every stream.
                    for (int ifilter = 0; ifilter < Filter.Length; ifilter++)
                    {
                        if (wsid.dwStreamId == Filter[ifilter])
                        {
                            matchesFilter = true;
                            break;
                        }
                    }

                    // Headers that do not match are not yielded and their names are not read, but
                    // the seek below still runs for them.
                    if (matchesFilter)
                    {
                        // Size of the name of the data stream associated with the file where the BackupRead operation is being performed.
                        //This value is zero if no data stream is present.
                        streamName = null;
                        if (wsid.dwStreamNameSize > 0)
                        {
                            if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, buffer,
                                (uint)Math.Min(4096, wsid.dwStreamNameSize), out bytesRead, false, true, ref context))
                                ThrowLastWin32Error();

                            //bytesRead/2 counts only name
                            streamName = Marshal.PtrToStringUni(buffer, (int)bytesRead / 2);
                        }
                        else
                        {
                            if (wsid.dwStreamId == FileStreamType.Data)
                                streamName = directoryName;
                            else streamName = "";
                        }


                        //Filter 2
                        bool ignoreFilterRes = false;
                        // The pattern is tested only against non-Data streams, so the main stream
                        // is never dropped. A new case-insensitive WildCard is built for each
                        // matching stream.
                        if (!String.IsNullOrEmpty(ignoreFilter) && wsid.dwStreamId != FileStreamType.Data)
                        {
                            WildCard filter = new WildCard(ignoreFilter, RegexOptions.IgnoreCase);
                            ignoreFilterRes = filter.IsMatch(streamName);
                        }
                        //end filter2
                        if (!ignoreFilterRes)
                            yield return new StreamInfo(streamName, wsid.dwStreamId, wsid.Size);
                    }

                    // Runs whether or not the stream matched the filter, so every stream's data is
                    // skipped.
                    if (wsid.Size > 0)
                    {
                        //Skip to the next stream
                        uint seekStreamlow;
                        uint seekStreamHigh;
                        WindowsNativeAPI.BackupSeek(reader.SafeFileHandle, uint.MaxValue, int.MaxValue, out seekStreamlow, out seekStreamHigh, ref context);
                    }
                }
            }
            finally
            {
                // Same context release as in the FileInfo overload.
                Marshal.FreeHGlobal(buffer);
                uint bytesRead;
                if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, IntPtr.Zero, 0, out bytesRead, true, false, ref context))
                    ThrowLastWin32Error();
            }

            // Closing the FileStream also closes hFile, which it owns.
            reader.Close();
        }


        /// <summary>
        /// Same loop as the filtered GetStreams but with no ignore pattern. The handle is opened
        /// with backup semantics, which CreateFile needs for a directory.
        /// </summary>
        public static IEnumerable<StreamInfo> GetStreamsForDirectories(string directoryName, FileStreamType[] Filter)
        {
            const FileMode fileMode = FileMode.Open;
            const FileAccess fileAccess = FileAccess.ReadWrite;

            var fileAccesPerm = AlternateDataStreamInfo.CalculateAccess(fileMode, fileAccess);
            new System.Security.Permissions.FileIOPermission(fileAccesPerm, directoryName).Demand();

            // open a shared handle instead of exclusive handle
            SafeFileHandle hFile = WindowsNativeAPI.CreateFile(
                directoryName, 
                FileAccess.Read, 
                FileShare.ReadWrite, 
                IntPtr.Zero, 
                fileMode,
                EFileAttributes.BackupSemantics, 
                IntPtr.Zero);

            if (hFile.IsInvalid) 
                SafeNativeMethods.ThrowLastWin32Error();

            var reader = new FileStream(hFile, fileAccess);
            var context = IntPtr.Zero;
            var buffer = Marshal.AllocHGlobal(4096);

            try
            {
                uint bytesRead;
                Win32StreamID wsid;
                string streamName;

                while (true)
                {
                    if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, buffer,
                        (uint)Marshal.SizeOf(typeof(Win32StreamID)), out bytesRead, false, true, ref context))
                        ThrowLastWin32Error();

                    if (bytesRead <= 0)
                        break;

                    // Type of data stream.
                    wsid = (Win32StreamID)Marshal.PtrToStructure(buffer, typeof(Win32StreamID));
                    //Perform Filter
                    bool matchesFilter = false;
                    for (int ifilter = 0; ifilter < Filter.Length; ifilter++)
                    {
                        if (wsid.dwStreamId == Filter[ifilter])
                        {
                            matchesFilter = true;
                            break;
                        }
                    }

                    if (matchesFilter)
                    {
                        // Size of the name of the data stream associated with the file where the BackupRead operation is being performed.
                        //This value is zero if no data stream is present.
                        streamName = null;
                        if (wsid.dwStreamNameSize > 0)
                        {
                            if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, buffer,
                                (uint)Math.Min(4096, wsid.dwStreamNameSize), out bytesRead, false, true, ref context))
                                ThrowLastWin32Error();

                            //bytesRead/2 counts only name
                            streamName = Marshal.PtrToStringUni(buffer, (int)bytesRead / 2);
                        }
                        else
                        {
                            if (wsid.dwStreamId == FileStreamType.Data)
                                streamName = directoryName;
                            else streamName = "";
                        }
                        // Every stream that matches the type filter is yielded; there is no name
                        // filtering here.
                        yield return new StreamInfo(streamName, wsid.dwStreamId, wsid.Size);
                    }

                    if (wsid.Size > 0)
                    {
                        //Skip to the next stream
                        uint seekStreamlow;
                        uint seekStreamHigh;
                        // Skips the current stream's data so the next BackupRead returns the
                        // following header.
                        WindowsNativeAPI.BackupSeek(reader.SafeFileHandle, uint.MaxValue, int.MaxValue, out seekStreamlow, out seekStreamHigh, ref context);
                    }
                }
            }

            finally
            {
                // Frees the buffer and releases the BackupRead context with an abort call.
                Marshal.FreeHGlobal(buffer);
                uint bytesRead;
                if (!WindowsNativeAPI.BackupRead(reader.SafeFileHandle, IntPtr.Zero, 0, out bytesRead, true, false, ref context))
                    ThrowLastWin32Error();
            }

            // Releases hFile through the FileStream that owns it.
            reader.Close();
        }

        #endregion
    }
}
