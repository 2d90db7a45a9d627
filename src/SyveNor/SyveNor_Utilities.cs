/*
 * Defines small data holders the program passes around: event arguments for a context menu opening
 * and for a file change, a snapshot of one file's attributes, a byte signature paired with a
 * description, and OLE document properties with named custom properties. Only FileAttrFromAPI does
 * real work: its constructor calls the Win32 GetFileAttributesEx function once and fills its
 * properties from the result. It never reports failure by throwing from that call; it stores an
 * Exception instead, which callers should check before trusting the size or timestamps. The other
 * types only store values that callers supply, with no validation.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
namespace SyveNor
{
    /// <summary>
    /// Hands a ContextMenuStrip to event handlers; the strip is fixed at construction and exposed
    /// read-only, so a handler can add or change items on the same strip instance but cannot swap
    /// it for another.
    /// </summary>
    public class ContectMenuOpenEventArgs : EventArgs
    {
        private ContextMenuStrip m_ContextMenuStrip;
        public ContectMenuOpenEventArgs(ContextMenuStrip MenuStrip)
        {
            m_ContextMenuStrip = MenuStrip;
        }
        public ContextMenuStrip ContextMenuStrip
        {
            get { return m_ContextMenuStrip; }
        }
    }
    /// <summary>
    /// Holds a snapshot of a file's attributes, size and three timestamps, all taken once in the
    /// constructor and not refreshed later; the public setters let callers overwrite any of them
    /// afterwards.
    /// </summary>
    public class FileAttrFromAPI
    {
        private Exception m_Exception;
        private FileAttributes m_FileAttributes;
        private long m_Length;
        private DateTime m_LastAccessTime, m_CreationTime, m_LastWriteTime;
        private string m_FileName = "";
        /// <summary>
        /// Gets the parent directory by first cutting the name at a colon found at index 2 or
        /// later, so a drive colon at index 1 is kept, e.g. "C:\logs\app.txt:extra" becomes
        /// "C:\logs\app.txt" and then yields "C:\logs".
        /// </summary>
        public string DirectoryName
        {
            get
            {
                string FileName = m_FileName;
                int i = FileName.IndexOf(':', 2);
                if (i != -1) FileName = FileName.Substring(0, i);
                // If the trimmed name still holds characters that System.IO reports as invalid in
                // paths, the whole stored name is returned unchanged rather than a directory, so
                // callers can get back something that is not a directory.
                if (FileName.IndexOfAny(System.IO.Path.GetInvalidPathChars()) != -1) return m_FileName;
                // Uses the Alphaleonis Path helper rather than System.IO.Path for the final step
                // of splitting off the directory.
                return Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(FileName);
            }
        }
        public DateTime LastWriteTime
        {
            get { return m_LastWriteTime; }
            set { m_LastWriteTime = value; }
        }
        public DateTime CreationTime
        {
            get { return m_CreationTime; }
            set { m_CreationTime = value; }
        }
        public DateTime LastAccessTime
        {
            get { return m_LastAccessTime; }
            set { m_LastAccessTime = value; }
        }
        public long Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }
        public FileAttributes Attributes
        {
            get { return m_FileAttributes; }
            set { m_FileAttributes = value; }
        }
        public Exception Exception
        {
            get { return m_Exception; }
            set { m_Exception = value; }
        }
        /// <summary>
        /// Reads attributes for the given name right away; afterwards, Exception is null on
        /// success, a generic "Not OK" exception when the Win32 call returns false, or whatever the
        /// call threw. On either failure the numeric fields keep their defaults: zero length, zero
        /// attributes and DateTime.MinValue times.
        /// </summary>
        public FileAttrFromAPI(string FileName)
        {

            // Starts out as success; only the failure branch or the catch below sets it again.
            Exception = null;
            try
            {
                m_FileName = FileName;
                WIN32_FILE_ATTRIBUTE_DATA a;
                // Info level 0 asks for the standard attribute data, which fills the
                // WIN32_FILE_ATTRIBUTE_DATA structure read below.
                if (!WindowsNativeAPI.GetFileAttributesEx(FileName, 0, out a))
                {
                    Exception ex = new Exception("Not OK");
                    Exception = ex;
                }
                else
                {
                    // The native attribute bits are cast straight to the .NET enum, which uses the
                    // same flag values, so flags such as ReadOnly or Directory carry over bit for
                    // bit.
                    Attributes = (System.IO.FileAttributes)a.fileAttributes;

                    // The size arrives as two 32-bit halves; the cast to Int64 comes before the
                    // shift so the high half is not lost, e.g. high 1 and low 5 give 4294967296 +
                    // 5 = 4294967301 bytes.
                    Length = ((Int64)a.fileSizeHigh << 32) + a.fileSizeLow;
                    Int64 ftime;

                    // Each FILETIME is rebuilt from its halves the same way into a 64-bit count of
                    // 100-nanosecond ticks since 1601 UTC; DateTime.FromFileTime then turns it
                    // into local time, so the three timestamps are local times, not UTC.
                    ftime = ((Int64)a.lastAccessTime.dwHighDateTime << 32) + a.lastAccessTime.dwLowDateTime;
                    LastAccessTime = DateTime.FromFileTime(ftime);

                    ftime = ((Int64)a.creationTime.dwHighDateTime << 32) + a.creationTime.dwLowDateTime;
                    CreationTime = DateTime.FromFileTime(ftime);

                    ftime = ((Int64)a.lastWriteTime.dwHighDateTime << 32) + a.lastWriteTime.dwLowDateTime;
                    LastWriteTime = DateTime.FromFileTime(ftime);
                }

            }
            catch (Exception ex)
            {
                // Any exception raised while calling or reading the native data is kept here
                // instead of propagating, so the try block never lets an exception out of the
                // constructor.
                Exception = ex;
            }
        }
    }
    /// <summary>
    /// Carries one report about a watched file: raw size and line count plus ready-made description
    /// strings, a timestamp and the file name. Every value is set once in the constructor and has
    /// no setter, so handlers see a fixed snapshot. Nothing checks that a description matches its
    /// number; the caller that raises the event formats both.
    /// </summary>
    public class FileChangedEventArgs : EventArgs
    {
        private long m_Size;
        private string m_SizeDescription;
        private DateTime m_Timestamp;
        private string m_RefreshStatusDescription;
        private int m_TotalLines;
        private string m_TotalLinesDescription;
        private string m_FileName;

        public FileChangedEventArgs(long Size,
                                            string SizeDescription,
                                            DateTime Timestamp,
                                            string RefreshStatusDescription,
                                            int TotalLines,
                                            string TotalLinesDescription,
                                            string FileName
                                            )
        {
            m_Size = Size;
            m_SizeDescription = SizeDescription;
            m_Timestamp = Timestamp;
            m_RefreshStatusDescription = RefreshStatusDescription;
            m_TotalLines = TotalLines;
            m_TotalLinesDescription = TotalLinesDescription;
            m_FileName = FileName;
        }
        public long Size
        {
            get
            {
                return m_Size;
            }
        }
        public string SizeDescription
        {
            get
            {
                return m_SizeDescription;
            }
        }
        public DateTime Timestamp
        {
            get
            {
                return m_Timestamp;
            }
        }
        public string RefreshStatusDescription
        {
            get
            {
                return m_RefreshStatusDescription;
            }
        }
        public int TotalLines
        {
            get
            {
                return m_TotalLines;
            }
        }
        public string TotalLinesDescription
        {
            get
            {
                return m_TotalLinesDescription;
            }
        }

        public string FileName
        {
            get
            {
                return m_FileName;
            }
        }
    }
    /// <summary>
    /// Pairs a byte signature with a human-readable description; the class does no matching itself,
    /// and the setter keeps a reference to the given array, so later changes to that array show
    /// through Signature.
    /// </summary>
    public class KnownFileTypeIentifier
    {
        private byte[] m_Signature;
        public byte[] Signature
        {
            get { return m_Signature; }
            set { m_Signature = value; }
        }
        private string m_Description;
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
    }
    /// <summary>
    /// One named custom property of an OLE document: its name, its value boxed as object, and a
    /// type tag from the dsoFile interop enum. The type tag is not checked against the value's
    /// actual runtime type.
    /// </summary>
    public class OleCustomProperty
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        private object m_Value;
        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        private interop.dsoFile.dsoFilePropertyType m_Type;
        public interop.dsoFile.dsoFilePropertyType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public OleCustomProperty()
        {

        }
    }
    /// <summary>
    /// Flat container for an OLE document's summary and document properties plus file-level flags.
    /// The dates, thumbnail and icon are typed object, so they can hold null or whatever value a
    /// caller assigns. Failures are reported as text in Error rather than as an exception, and
    /// nothing here fills the properties; a caller sets each one.
    /// </summary>
    public class OleFileProperties
    {
        private string m_ApplicationName;
        private string m_Author;
        private int m_ByteCount;
        private string m_Category;
        /// <summary>
        /// The character counts keep the B prefix of their names, with and without spaces counted
        /// separately.
        /// </summary>
        private int m_BCharacterCount;
        private int m_BCharacterCountWithSpaces;
        private string m_Comments;
        private string m_Company;
        /// <summary>
        /// Typed object rather than DateTime, so a missing date can stay null instead of turning
        /// into DateTime.MinValue.
        /// </summary>
        private object m_DateCreated;
        private object m_DateLastPrinted;
        private object m_DateLastSaved;
        private int m_HiddenSlideCount;
        private string m_Keywords;
        private string m_LastSavedBy;
        private int m_LineCount;
        private string m_Manager;
        private int m_MultimediaClipCount;
        private int m_NoteCount;
        private int m_PageCount;
        private int m_ParagraphCount;
        private string m_PresentationFormat;
        private string m_RevisionNumber;
        private bool m_SharedDocument;
        private int m_SlideCount;
        private string m_Subject;
        private string m_Template;
        private object m_Thumbnail;
        private string m_Title;
        private int m_TotalEditTime;
        private string m_Version;
        private int m_WordCount;
        private string m_CLSID;
        private object m_Icon;
        private bool m_IsDirty;
        /// <summary>
        /// A flag the caller sets; when it is false, most other fields may simply keep their
        /// defaults, null or zero.
        /// </summary>
        private bool m_IsOleFile;
        private bool m_IsReadOnly;
        private string m_Name;
        private string m_OleDocumentFormat;
        private string m_OleDocumentType;
        private string m_Path;
        private string m_ProgID;
        private string m_Error;

        public string ApplicationName
        {
            get { return m_ApplicationName; }
            set { m_ApplicationName = value; }
        }

        public string Author
        {
            get { return m_Author; }
            set { m_Author = value; }
        }

        public int ByteCount
        {
            get { return m_ByteCount; }
            set { m_ByteCount = value; }
        }

        public string Category
        {
            get { return m_Category; }
            set { m_Category = value; }
        }

        public int BCharacterCount
        {
            get { return m_BCharacterCount; }
            set { m_BCharacterCount = value; }
        }

        public int BCharacterCountWithSpaces
        {
            get { return m_BCharacterCountWithSpaces; }
            set { m_BCharacterCountWithSpaces = value; }
        }

        public string Comments
        {
            get { return m_Comments; }
            set { m_Comments = value; }
        }

        public string Company
        {
            get { return m_Company; }
            set { m_Company = value; }
        }

        public object DateCreated
        {
            get { return m_DateCreated; }
            set { m_DateCreated = value; }
        }

        public object DateLastPrinted
        {
            get { return m_DateLastPrinted; }
            set { m_DateLastPrinted = value; }
        }

        public object DateLastSaved
        {
            get { return m_DateLastSaved; }
            set { m_DateLastSaved = value; }
        }

        public int HiddenSlideCount
        {
            get { return m_HiddenSlideCount; }
            set { m_HiddenSlideCount = value; }
        }

        public string Keywords
        {
            get { return m_Keywords; }
            set { m_Keywords = value; }
        }

        public string LastSavedBy
        {
            get { return m_LastSavedBy; }
            set { m_LastSavedBy = value; }
        }

        public int LineCount
        {
            get { return m_LineCount; }
            set { m_LineCount = value; }
        }

        public string Manager
        {
            get { return m_Manager; }
            set { m_Manager = value; }
        }

        public int MultimediaClipCount
        {
            get { return m_MultimediaClipCount; }
            set { m_MultimediaClipCount = value; }
        }

        public int NoteCount
        {
            get { return m_NoteCount; }
            set { m_NoteCount = value; }
        }

        public int PageCount
        {
            get { return m_PageCount; }
            set { m_PageCount = value; }
        }

        public int ParagraphCount
        {
            get { return m_ParagraphCount; }
            set { m_ParagraphCount = value; }
        }

        public string PresentationFormat
        {
            get { return m_PresentationFormat; }
            set { m_PresentationFormat = value; }
        }

        public string RevisionNumber
        {
            get { return m_RevisionNumber; }
            set { m_RevisionNumber = value; }
        }

        public bool SharedDocument
        {
            get { return m_SharedDocument; }
            set { m_SharedDocument = value; }
        }

        public int SlideCount
        {
            get { return m_SlideCount; }
            set { m_SlideCount = value; }
        }

        public string Subject
        {
            get { return m_Subject; }
            set { m_Subject = value; }
        }

        public string Template
        {
            get { return m_Template; }
            set { m_Template = value; }
        }

        public object Thumbnail
        {
            get { return m_Thumbnail; }
            set { m_Thumbnail = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public int TotalEditTime
        {
            get { return m_TotalEditTime; }
            set { m_TotalEditTime = value; }
        }

        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        public int WordCount
        {
            get { return m_WordCount; }
            set { m_WordCount = value; }
        }

        public string CLSID
        {
            get { return m_CLSID; }
            set { m_CLSID = value; }
        }

        public object Icon
        {
            get { return m_Icon; }
            set { m_Icon = value; }
        }

        public bool IsDirty
        {
            get { return m_IsDirty; }
            set { m_IsDirty = value; }
        }

        public bool IsOleFile
        {
            get { return m_IsOleFile; }
            set { m_IsOleFile = value; }
        }

        public bool IsReadOnly
        {
            get { return m_IsReadOnly; }
            set { m_IsReadOnly = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string OleDocumentFormat
        {
            get { return m_OleDocumentFormat; }
            set { m_OleDocumentFormat = value; }
        }

        public string OleDocumentType
        {
            get { return m_OleDocumentType; }
            set { m_OleDocumentType = value; }
        }

        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public string ProgID
        {
            get { return m_ProgID; }
            set { m_ProgID = value; }
        }

        /// <summary>
        /// Each instance starts with its own empty dictionary keyed by property name, using the
        /// default case-sensitive string comparison; Add throws on a duplicate name while the
        /// indexer overwrites, and the public setter can replace the whole dictionary, including
        /// with null.
        /// </summary>
        private Dictionary<string, OleCustomProperty> m_CustomProperties = new Dictionary<string, OleCustomProperty>();
        public Dictionary<string, OleCustomProperty> CustomProperties
        {
            get { return m_CustomProperties; }
            set { m_CustomProperties = value; }
        }
        /// <summary>
        /// Stays null until a caller assigns a message, so a null value means no error was recorded
        /// here.
        /// </summary>
        public string Error
        {
            get
            {
                return m_Error;
            }
            set
            {
                m_Error = value;
            }
        }
    }
}
#pragma warning restore 1591
