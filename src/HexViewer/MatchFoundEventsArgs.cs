/*
 * Carries one match to MatchFound handlers: the full path, a location value and the entry's Win32
 * find record. Only the constructor or a subclass can set the path, while the location and the
 * find record stay writable.
 */
using System;

namespace HexViewer
{
    public class MatchFoundEventsArgs : EventArgs
    {
        /// <summary>
        /// Holds its own copy of the struct; from the managed walk every field is zero.
        /// </summary>
        FindInFilesHelper.WIN32_FIND_DATA m_findfileinfo;
        public FindInFilesHelper.WIN32_FIND_DATA FileFindInfo
        {
            get { return m_findfileinfo; }
            set { m_findfileinfo = value; }
        }

        string m_FileSpec;
        /// <summary>
        /// This is the fully qualified path to the eligible file
        /// </summary>
        public string FileSpec
        {
            get { return m_FileSpec; }
            protected set { m_FileSpec = value; }
        }

        Int64 m_LocationFound;
        public Int64 LocationFound
        {
            get { return m_LocationFound; }
            set { m_LocationFound = value; }
        }

        public MatchFoundEventsArgs(string fileSpec, Int64 locationFound, FindInFilesHelper.WIN32_FIND_DATA fileFindInfo)
        {
            FileSpec = fileSpec;
            LocationFound = locationFound;
            FileFindInfo = fileFindInfo;
        }
    }
}
