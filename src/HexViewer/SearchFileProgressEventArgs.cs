/*
 * Carries a progress snapshot to ScanProgress handlers: the file being examined and the scanned
 * and matched counts at that moment. The scanned count is fixed at construction, while a handler
 * can still change the matched count.
 */
using System;

namespace HexViewer
{
    public class SearchFileProgressEventArgs : EventArgs
    {
        string m_FileName;
        readonly Int32 m_ScannedFilesCount;
        Int32 m_MatchedFiles;
        public Int32 MatchedFiles
        {
            get
            {
                return m_MatchedFiles;
            }
            set
            {
                m_MatchedFiles = value;
            }
        }

        public Int32 ScannedFilesCount
        {
            get { return m_ScannedFilesCount; }
        }

        public string FileName
        {
            get { return m_FileName; }
        }

        public SearchFileProgressEventArgs(string FileName, Int32 ScannedFilesCount, Int32 MatchedFiles)
        {
            // The kernel32 walk passes the bare name here; the managed walk passes the full path.
            m_FileName = FileName;
            m_ScannedFilesCount = ScannedFilesCount;
            m_MatchedFiles = MatchedFiles;
        } 
    }
}
