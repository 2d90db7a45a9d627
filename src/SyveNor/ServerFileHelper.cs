/*
 * Static helpers that list drives, folders and files and read log files line by line. GetUNCPath
 * asks WMI whether a drive is mapped and returns its network path. ReadLogFile reads a whole file,
 * while ReadAddedLinesOfLogFile starts at a position kept by its caller in LastStreamSize, so
 * calling it again and again follows a file as it grows. Both open the file with
 * FileShare.ReadWrite, so a file still held open by its writer can be read. Both deliver lines
 * through DelegateCallbackMethod in batches or one final list, report errors through the same
 * callback, and always return true.
 */
using LogServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;

namespace SyveNor
{
    public static class ServerFileHelper
    {
        //Get list of root folders on the server
        public static DirectoryInfo[] GetDirectories(DirectoryInfo directoryInfo)
        {
            // No catch here, so a missing folder or a denied folder throws to the caller.
            return directoryInfo.GetDirectories();
        }

     
        //UNC path of a mapped drive; other paths are returned unchanged
        public static string GetUNCPath(string sFilePath)
        {
            // Paths that start with a double backslash are already UNC and skip the WMI lookup.
            if (sFilePath.StartsWith(@"\\"))
            {
                return sFilePath;
            }
            try
            {
                // WMI keys logical disks as "C:" without the trailing backslash, so "Z:\" is looked
                // up as "Z:".
                string sDrive = sFilePath.EndsWith(@"\") ? sFilePath.Substring(0, sFilePath.Length - 1) : sFilePath;
                // Any WMI failure, such as no logical disk matching the key, is logged by the
                // catch below, and the input is returned unchanged.
                ManagementObject mo = new ManagementObject();
                mo.Path = new ManagementPath(String.Format("Win32_LogicalDisk='{0}'", sDrive));

                //Mapped drive
                if (Convert.ToUInt32(mo["DriveType"]) == 4)
                {
                    // The provider name replaces the whole input, so only a bare drive such as
                    // "Z:\" maps cleanly.
                    return Convert.ToString(mo["ProviderName"]);
                }
                return sFilePath;
            }
            catch (Exception ex)
            {
                Log.LogThis("ServerFileHelper: GetUNCPath: Message:"+ex.Message, LogServices.eloglevel.error);

                return sFilePath;
            }
        }

        //Get drive names on server
        public static ArrayList RootFolders()
        {
            // One DirectoryInfo per drive; a drive that throws while being wrapped is left out
            // without any report.
            ArrayList arl = new ArrayList();

            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                try
                {
                    arl.Add(new DirectoryInfo(di.Name));
                }
                catch
                {

                }
            }
            return arl;
        }


        //Get files on the server that match the selected pattern
        public static FileInfo[] GetServerFiles(string Path, string Filter, out string ErrorMessage)
        {
            // On success the message is "OK"; on failure the files are null and the message holds
            // the error, so callers must check for null.
            try
            {
                DirectoryInfo dir = new DirectoryInfo(Path);
                FileInfo[] files = dir.GetFiles(Filter);
                ErrorMessage = "OK";
                return files;
            }
            catch (Exception ex)
            {
                Log.LogThis("Error: " + ex.Message, eloglevel.error);
                ErrorMessage = ex.Message;
                return null;
            }

        }

        /// <summary>
        /// Completed is true only on the last call; a failure arrives as a null list with the
        /// exception. The readers clear the list right after each call, so a callback that keeps
        /// the lines must copy them.
        /// </summary>
        public delegate void DelegateCallbackMethod(List<RawListItem > RawList,bool Completed,Exception ex);

        /// <summary>
        /// On entry LastStreamSize is the byte position to resume from, and on exit it is the file
        /// length at open. Passing 0 reads the whole file.
        /// </summary>
        public static bool ReadAddedLinesOfLogFile(string sFileName, int MaxLinesToShow, int MaxLinesToReturn, out long FileSize, out long StreamSize,ref long LastStreamSize, DelegateCallbackMethod toCall)

        {
            List<RawListItem> list = new List<RawListItem>();
            FileSize = 0;
            StreamSize = 0;

            try
            {

                FileInfo fi = new FileInfo(sFileName);
                FileSize = fi.Length;

                using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    
                    // The old position must be saved before LastStreamSize is overwritten below,
                    // because the seek needs both values.
                    long LastPosition = LastStreamSize;
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        LastStreamSize = sr.BaseStream.Length;

                        // An offset from the end lands on the absolute old position: last 1000
                        // bytes, now 1500, seeks -500 from the end to byte 1000. If the file
                        // shrank, the seek goes past the end and nothing is read this time.
                        sr.BaseStream.Seek(LastPosition-LastStreamSize,SeekOrigin.End);
                  
                           
                            int i = 0;

                      while (!sr.EndOfStream)
                        {

                            RawListItem ll = new RawListItem();

                            // Row numbers restart at 1 for each batch, counting only its new lines.
                            ll.RowNumber = ++i;

                            ll.unParsedLine = sr.ReadLine();
                            list.Add(ll);

                            

                            // With a limit, only the newest lines are kept: a limit of 3 and 5 new
                            // lines leaves rows 3 to 5, and a limit of 0 leaves nothing.
                            if (MaxLinesToShow != -1)
                            {

                                while (list.Count > MaxLinesToShow)
                                {

                                    list.RemoveAt(0);
                                }
                            }
                            else if (list.Count >= MaxLinesToReturn)
                            {
                                // Batches are cut only when a callback is given; without one, the
                                // unlimited list keeps growing.
                                if (toCall != null)
                                {
                                    toCall(list, false, null);
                                    list.Clear();
                                    i = 0;
                                }
                            }

                        }
                    }

                    // The final call is made even when the list is empty, so the callback always
                    // learns that reading finished.
                    if (toCall != null)
                    {

                        //just send the list
                        if (MaxLinesToShow != -1)
                        {

                            toCall(list, true, null);
                            list.Clear();
                        }
                        else
                        {
                            toCall(list, true, null);
                            list.Clear();
                        }
                    }
                    
                }

            }
            catch (Exception ex)
            {

                Log.LogThis("Read Log file Exception: " + ex.Message, eloglevel.info);
                // The exception goes to the callback instead of being rethrown, so callers learn
                // of failures only there.
                if (toCall != null)
                {
                    toCall(null, true, ex);
                }
            }
            // The result is true even after a failure.
            return true;
            
        }

        /// <summary>
        /// Reads from the start of the file, with the same limit and batching rules as
        /// ReadAddedLinesOfLogFile.
        /// </summary>
        public static bool ReadLogFile(string sFileName, int MaxLinesToShow, int MaxLinesToReturn, out long FileSize, out long StreamSize,DelegateCallbackMethod toCall)
        
        {
            List<RawListItem> list = new List<RawListItem>();
            FileSize = 0;
            StreamSize = 0;

            //If the name is not rooted then it might be just the relative file name so 
            //append folder of the current log books to it
            if (!Path.IsPathRooted(sFileName))
            {
                sFileName = System.IO.Path.GetDirectoryName(Log.LogPath) + "\\" + sFileName;

            }

            try
            {

                FileInfo fi = new FileInfo(sFileName);
                FileSize = fi.Length;

                using (FileStream fs = new FileStream(sFileName,FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        // Length when the file is opened; the loop still reads to the current end,
                        // so lines added meanwhile are included.
                        StreamSize = sr.BaseStream.Length;
                        int i = 0;

                        while (!sr.EndOfStream)
                        {

                            RawListItem ll = new RawListItem();

                            // Unlike ReadAddedLinesOfLogFile, the counter is never reset, so row
                            // numbers continue across batches.
                            ll.RowNumber = ++i;

                            ll.unParsedLine = sr.ReadLine();
                            list.Add(ll);
                  
                            if (MaxLinesToShow != -1)
                            {

                                while (list.Count > MaxLinesToShow)
                                {
                                    
                                    list.RemoveAt(0);
                                }
                            }
                            else if (list.Count >= MaxLinesToReturn)
                            {
                                if (toCall != null)
                                {
                                    toCall(list, false,null);
                                    list.Clear();
                                }
                            }

                        }
                    }

                    if (toCall != null)
                    {

                        //just send the list
                        if (MaxLinesToShow != -1)
                        {

                            toCall(list,true,null);
                            list.Clear();
                        }
                        else
                        {
                            toCall(list, true, null);
                            list.Clear();
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                Log.LogThis("Read Log file Exception: " + ex.Message, eloglevel.info);
                if (toCall != null)
                {
                    toCall(null, true, ex);
                }
            }
            return true;

        }
        
        

    }
}
