/*
 * Reports scan progress to event handlers: the current file name, how many files have been scanned
 * so far, and how many have matched. The name and scanned count are fixed at construction.
 */
using System;

namespace SyveNor
{
    public class SearchFileProgressEventArgs : EventArgs
    {
        private string m_FileName;
        private int m_ScannedFilesCount;
        private int m_MatchedFiles;

        /// <summary>
        /// The only property with a public setter, so the matched count can change after the object
        /// is built.
        /// </summary>
        public int MatchedFiles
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

        public int ScannedFilesCount
        {
            get
            {
                return m_ScannedFilesCount;
            }
        }

        public string FileName
        {
            get
            {
                return m_FileName;
            }
        }

        /// <summary>
        /// Values are stored as given, with no range or null checks.
        /// </summary>
        public SearchFileProgressEventArgs(string FileName, int ScannedFilesCount, int MatchedFiles)
        {
            m_FileName = FileName;
            m_ScannedFilesCount = ScannedFilesCount;
            m_MatchedFiles = MatchedFiles;
        }
    }
}
