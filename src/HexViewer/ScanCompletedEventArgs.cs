/*
 * Defines how a scan ended and the summary handed to ScanCompleted handlers. The constructor turns
 * the start time into a duration at the moment it runs, and it keeps the error list by reference.
 */
using System;
using System.Collections.Generic;

namespace HexViewer
{
    public enum ScanCompletionStyle
    {
        Normal,
        /// <summary>
        /// Chosen when the cancel flag is set at the moment the walk returns.
        /// </summary>
        UserCancel
    }

    public class ScanCompletedEventArgs : EventArgs
    {
        private List<Exception> m_Exceptions;
        private ScanCompletionStyle m_ScanCompletionStyle;
        private TimeSpan m_ScanDuration;
        private int m_ScannedFiles;

        public int ScannedFiles
        {
            get { return m_ScannedFiles; }
        }

        public TimeSpan ScanDuration
        {
            get { return m_ScanDuration; }
        }

        public ScanCompletionStyle ScanCompletionStyle
        {
            get { return m_ScanCompletionStyle; }
        }

        public List<Exception> Exceptions
        {
            get { return m_Exceptions; }
        }

        public ScanCompletedEventArgs(List<Exception> Exceptions, 
                                      ScanCompletionStyle ScanCompletionStyle, 
                                      DateTime ScanStartTime, 
                                      int ScannedFiles)
        {
            // This is the scanner's own list object, so a later scan clears its contents under any
            // handler that kept it.
            m_Exceptions = Exceptions;
            m_ScanCompletionStyle = ScanCompletionStyle;
            // Measured up to construction: a scan started 1.5 s earlier gives 00:00:01.5.
            m_ScanDuration = DateTime.Now.Subtract(ScanStartTime);
            m_ScannedFiles = ScannedFiles;
        }
    }
}
