/*
 * Carries one match to event handlers: the file spec, the position where the match was found, and
 * the Win32 find data for that file.
 */
using System;

namespace SyveNor
{
    public class MatchFoundEventsArgs : EventArgs
    {
        public FindInFilesHelper.WIN32_FIND_DATA FileFindInfo { get; set; }

        /// <summary>
        /// Only the constructor or a subclass can set FileSpec, unlike the other two properties.
        /// </summary>
        public string FileSpec { get; protected set; }
        public Int64 LocationFound { get; set; }

        public MatchFoundEventsArgs(string fileSpec, long locationFound, FindInFilesHelper.WIN32_FIND_DATA fileFindInfo)
        {
            FileSpec = fileSpec;
            LocationFound = locationFound;
            FileFindInfo = fileFindInfo;
        }
    }
}
