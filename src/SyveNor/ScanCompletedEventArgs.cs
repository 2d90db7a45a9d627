/*
 * Reports the end of a scan to event handlers. It carries the exceptions gathered, how the scan
 * ended, the number of files scanned and the time taken, all fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace SyveNor
{
    public class ScanCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the caller's list itself rather than a copy, so later changes to that list show
        /// through Exceptions.
        /// </summary>
        private List<Exception> m_Exceptions;
        private ScanCompletionStyle m_ScanCompletionStyle;
        private TimeSpan m_ScanDuration;
        private int m_ScannedFiles;

        public int ScannedFiles
        {
            get
            {
                return m_ScannedFiles;
            }
        }

        public TimeSpan ScanDuration
        {
            get
            {
                return m_ScanDuration;
            }
        }

        public ScanCompletionStyle ScanCompletionStyle
        {
            get
            {
                return m_ScanCompletionStyle;
            }
        }

        public List<Exception> Exceptions
        {
            get
            {
                return m_Exceptions;
            }
        }

        public ScanCompletedEventArgs(List<Exception> Exceptions, ScanCompletionStyle ScanCompletionStyle, DateTime ScanStartTime, int ScannedFiles)
        {
            m_Exceptions = Exceptions;
            m_ScanCompletionStyle = ScanCompletionStyle;
            // Duration is measured against local DateTime.Now when this object is built. Build it
            // as the scan ends, with a local start time. For example, a start of 10:00:00 and
            // construction at 10:00:05 give five seconds.
            m_ScanDuration = DateTime.Now.Subtract(ScanStartTime);
            m_ScannedFiles = ScannedFiles;
        }
    }
}
