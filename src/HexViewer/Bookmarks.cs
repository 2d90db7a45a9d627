/*
 * Keeps the application's saved bookmark sets and the bookmarks currently shown, all in one lazily
 * created shared instance. The first read of Instance builds a default object.
 * LoadPerisitedBookmarks may then replace it with one that DataContractSerializer reads from an
 * XML file in the settings folder. After that, a name-keyed index is built and each loaded set
 * rebuilds its internal structures. Adding a set copies the active bookmarks into it, records it
 * in both the list and the index, and writes the whole object back to the same file. Brushes and
 * pens for drawing bookmarks are cached by bookmark name and disposed through
 * DisposeBrushesAndPens or Cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using SyveNor;
using SyveNor.AppCommon;
using SyveNor.WinForms;
using System.IO;
using LogServices;
using System.Windows.Forms;


namespace HexViewer
{
    /// <summary>
    /// Only members marked DataMember are written to the file, which here means only
    /// PersistedBookmarksSets; the active bookmarks and the drawing caches exist only at run time.
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class PersistedBookmarks
    {
        /// <summary>
        /// The shared object, which can be replaced by the Instance setter or by a successful load.
        /// </summary>
        [IgnoreDataMember()]
        private static PersistedBookmarks m_instance;
        [IgnoreDataMember()]
        private List<PersistedBookmarksSet> m_PersistedBookmarksSets;

        [XmlIgnore()]
        [IgnoreDataMember()]
        Bookmarks m_Bookmarks = new Bookmarks();
        [XmlIgnore()]
        [IgnoreDataMember()]
        private Dictionary<string, SolidBrush> m_BookmarkBrushes = new Dictionary<string, SolidBrush>();
        [XmlIgnore()]
        [IgnoreDataMember()]
        private Dictionary<string, Pen> m_BookmarkPens = new Dictionary<string, Pen>();



        /// <summary>
        /// An index of the sets by SetName that must stay in step with the list. It is built only
        /// in the Instance getter, so the methods that use it rely on the object having been
        /// reached through Instance.
        /// </summary>
        [XmlIgnore()]
        [IgnoreDataMember()]
        private SortedList<String, PersistedBookmarksSet> m_PersistedBookmarksSetsSorted;

        [DataMember()]
        public List<PersistedBookmarksSet> PersistedBookmarksSets
        {
            // Creates an empty list on demand, so a loaded file with no sets still yields a usable
            // list.
            get {
                if (this.m_PersistedBookmarksSets == null)
                {
                   this.m_PersistedBookmarksSets = new List<PersistedBookmarksSet>();
                }
                return this.m_PersistedBookmarksSets; 
            }
            set { this.m_PersistedBookmarksSets = value; }
        }


        [IgnoreDataMember()]
        public static bool IsInstanceNull 
        {
            get { return m_instance == null; }
        }

        /// <summary>
        /// Does nothing when no instance exists yet, so calling it at shutdown never triggers a
        /// file load.
        /// </summary>
        public static void Cleanup()
        {
            if (IsInstanceNull == false)
            {
                Instance.ActiveBookmarks.RemoveAll();
                Instance.DisposeBrushesAndPens(false);
            }
        }

        [IgnoreDataMember()]
        public static PersistedBookmarks Instance
        {
            get
            {
                if (m_instance == null)
                {
                    // m_instance is assigned before loading because the loader calls
                    // Instance.GetType(); with m_instance already set, that call returns this
                    // object instead of re-entering this getter.
                    m_instance = new PersistedBookmarks();
                    LoadPerisitedBookmarks();
                    // Reads m_instance again because the load may have swapped in the deserialized
                    // object.
                    m_instance.m_PersistedBookmarksSetsSorted = new SortedList<string, PersistedBookmarksSet>();
                    foreach (PersistedBookmarksSet pbs in m_instance.PersistedBookmarksSets)
                    {
                        // SortedList.Add throws if two saved sets share a name.
                        m_instance.m_PersistedBookmarksSetsSorted.Add(pbs.SetName, pbs);
                    }


                    foreach (PersistedBookmarksSet pbs in m_instance.PersistedBookmarksSets)
                    {
                        // A failure while rebuilding one set is swallowed so the remaining sets
                        // are still prepared; sets with no Bookmarks are skipped.
                        try
                        {
                            if (pbs.BookmarkSet != null)
                                pbs.BookmarkSet.RecreateIternalStructsAfterLoad();
                        
                        }
                        catch
                        {
                        }
                    }
                }

                return m_instance;
            }
            set { m_instance = value; }
        }

        
        [XmlIgnore()]
        [IgnoreDataMember()]
        public Bookmarks ActiveBookmarks
        {
            get {
                // Recreated here if it was set to null or left null by deserialization.
                if (m_Bookmarks == null)
                {
                    m_Bookmarks = new SyveNor.Bookmarks();
                }
                return m_Bookmarks; 
            }
            set { m_Bookmarks = value; }
        }

        

        /// <summary>
        /// Returns false and changes nothing when Name is already used; otherwise it snapshots the
        /// active bookmarks into a new set and saves the file at once.
        /// </summary>
        public bool AddCurrentToPersitedBookmarks(string Name,string Description, BookmarkSetAssociationType AssocType,string AssociatedOb)
        {
            if (IsNameUnique(Name))
            {
                LogServices.Log.LogThis("AddCurrentToPersitedBookmarks - start", LogServices.eloglevel.Sublog);
                PersistedBookmarksSet bmSet = new PersistedBookmarksSet(Name, Description, null, AssocType, AssociatedOb);
                LogServices.Log.LogThis("AddCurrentToPersitedBookmarks - 1", LogServices.eloglevel.Sublog);
                bmSet.BookmarkSet = new Bookmarks();
                LogServices.Log.LogThis("AddCurrentToPersitedBookmarks - 2", LogServices.eloglevel.Sublog);
                
                foreach (BookmarkItem bi in ActiveBookmarks.BookmarksByStartAddress)
                {
                    // The stored end is inclusive, so the length is end minus start plus one; for
                    // example, start 0x10 and end 0x1F give 16 bytes.
                    bmSet.BookmarkSet.Add(bi.Name, bi.StreamName,
                    bi.StartAddress, (int)(bi.EndAddress - bi.StartAddress + 1),
                    bi.Comment, bi.BackgroundColor, bi.BackgroundAlpha);
                }
                LogServices.Log.LogThis(string.Format("AddCurrentToPersitedBookmarks - is PersistedBookmarksSets null ={0}", (PersistedBookmarksSets == null).ToString()), eloglevel.Sublog);
                PersistedBookmarksSets.Add(bmSet);
                LogServices.Log.LogThis(string.Format("AddCurrentToPersitedBookmarks - is m_PersistedBookmarksSetsSorted null ={0}", (m_PersistedBookmarksSetsSorted == null).ToString()), eloglevel.Sublog);
                m_PersistedBookmarksSetsSorted.Add(Name, bmSet);
                LogServices.Log.LogThis("AddCurrentToPersitedBookmarks - 5", LogServices.eloglevel.Sublog);
                // Runs only after both the list and the index hold the new set, so the written
                // file matches memory.
                Instance.SavePerisitedBookmarks();
                return true;

            }
            return false;
        }

        /// <summary>
        /// Removes the set from both the list and the index but does not write the file; the change
        /// persists at the next save.
        /// </summary>
        public bool RemovePersistedBookmarks(string Name)
        {
            if (m_PersistedBookmarksSetsSorted.ContainsKey(Name))
            {
                PersistedBookmarksSet bmSet = m_PersistedBookmarksSetsSorted[Name];
                PersistedBookmarksSets.Remove(bmSet);
                m_PersistedBookmarksSetsSorted.Remove(Name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears both collections without saving.
        /// </summary>
        public void RemoveAll()
        {
            PersistedBookmarksSets.Clear();
            m_PersistedBookmarksSetsSorted.Clear();
        }
        public bool IsNameUnique(string Name)
        {
            return (m_PersistedBookmarksSetsSorted.ContainsKey(Name) == false);
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so each save replaces the whole file.
        /// Errors are logged rather than thrown, and progress is 1 for any failure inside the try.
        /// </summary>
        public  void SavePerisitedBookmarks()
        {
            string fileName = null;
            int progress = 0;
                try
                {
                    progress = 1;
                    fileName  =  Path.Combine(Utils.getStoragePath(WorkPath.Settings), 
                        Application.ProductName + "_Bookmarks.xml");
                    using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        System.Runtime.Serialization.DataContractSerializer dcs = new System.Runtime.Serialization.DataContractSerializer(Instance.GetType());
                        dcs.WriteObject(fs, this);
                    }
                }
                catch (Exception ex)
                {
                    Log.LogThis("Error saving settings(" + progress.ToString() + "): " + ex.Message, eloglevel.error);
                    Log.LogThis("Settings file name: " + fileName, eloglevel.error);
                }
        }

        /// <summary>
        /// Always returns true; a failure is reported only through the log, and m_instance is
        /// replaced only when reading succeeds.
        /// </summary>
        static bool LoadPerisitedBookmarks()
        {
            string fileName = "";
            try
            {
                fileName = Path.Combine(Utils.getStoragePath(WorkPath.Settings), 
                Application.ProductName + "_Bookmarks.xml");
                if (File.Exists(fileName))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        System.Runtime.Serialization.DataContractSerializer dcs = new System.Runtime.Serialization.DataContractSerializer(Instance.GetType());
                        m_instance = (PersistedBookmarks)dcs.ReadObject(fs);
                        // DataContractSerializer does not run constructors or field initializers,
                        // so the cache dictionaries would be null after reading; they are
                        // recreated here. The index is rebuilt afterwards by the Instance getter.
                        m_instance.BookmarkBrushes = new Dictionary<string, SolidBrush>();
                        m_instance.BookmarkPens = new Dictionary<string, Pen>();
                     }
                    
                }
            }
            catch (Exception ex)
            {
                // A missing file is checked first and is not an error, so this only catches
                // failures in reading or deserializing. The default empty instance is kept, and the
                // file is copied aside first, so the next save does not lose the sets it holds.
                LogServices.Log.LogThis("Cannot retrieve persisted bookmarks from " + fileName + ". It is kept as " + fileName + ".unreadable. Message=" + ex.Message, eloglevel.error);
                try
                {
                    // Overwrites any earlier .unreadable copy, and a failed copy is ignored.
                    File.Copy(fileName, fileName + ".unreadable", true);
                }
                catch (Exception)
                {
                }
            }
                    

            return true;
        }

        [XmlIgnore()]
        [IgnoreDataMember()]
        public Dictionary<string, SolidBrush> BookmarkBrushes
        {
            get { return m_BookmarkBrushes; }
            set { m_BookmarkBrushes = value; }
        }

        [XmlIgnore()]
        [IgnoreDataMember()]
        public Dictionary<string, Pen> BookmarkPens
        {
            get { return m_BookmarkPens; }
            set { m_BookmarkPens = value; }
        }

        /// <summary>
        /// With disposeOnly true, the active bookmarks are kept and only the cached drawing objects
        /// are released. After disposal the caches are cleared, so the next Get call builds fresh
        /// objects.
        /// </summary>
        public void DisposeBrushesAndPens(bool disposeOnly)
        {
            if (disposeOnly == false)
                ActiveBookmarks.RemoveAll();
            if (m_BookmarkBrushes != null)
            {
                foreach (SolidBrush sb in m_BookmarkBrushes.Values)
                {
                    sb.Dispose();
                }
            }
            if (m_BookmarkPens != null)
            {
                foreach (Pen pen in m_BookmarkPens.Values)
                {
                    pen.Dispose();
                }
                m_BookmarkPens.Clear();
                m_BookmarkBrushes.Clear();
            }
        }

        /// <summary>
        /// Cached by bookmark name. A brush is rebuilt when none exists or when the item asks for a
        /// refresh, and the old one is disposed first. The cache owns the returned brush, so
        /// callers should not dispose it. The refresh flag is not reset here.
        /// </summary>
        public SolidBrush GetBookmarkBrush(BookmarkItem BI)
        {
            SolidBrush br = null;
            if (!m_BookmarkBrushes.ContainsKey(BI.Name) || BI.NeedsCacheRefresh == true)
            {
                if (m_BookmarkBrushes.ContainsKey(BI.Name))
                {
                    m_BookmarkBrushes[BI.Name].Dispose();
                    m_BookmarkBrushes.Remove(BI.Name);
                }

                // Applies the item's alpha to its colour, keeping the colour's RGB.
                br = new SolidBrush(Color.FromArgb(BI.BackgroundAlpha, BI.BackgroundColor));
                m_BookmarkBrushes.Add(BI.Name, br);
            }
            else
            {
                br = m_BookmarkBrushes[BI.Name];
            }
            return br;
        }

        public Pen GetBookmarkPen(BookmarkItem BI)
        {
            Pen pen = null;
            if (!m_BookmarkPens.ContainsKey(BI.Name) || BI.NeedsCacheRefresh == true)
            {
                if (m_BookmarkPens.ContainsKey(BI.Name))
                {
                    m_BookmarkPens[BI.Name].Dispose();
                    m_BookmarkPens.Remove(BI.Name);
                }
                // Makes the outline more opaque than the fill, capped at 255; an alpha of 100
                // gives 150, and an alpha of 200 gives 300, which is capped to 255.
                byte alpha = (byte)Math.Min(1.5 * BI.BackgroundAlpha, 255);
                SolidBrush br = new SolidBrush(Color.FromArgb(alpha, BI.BackgroundColor));
                // A 2-pixel-wide outline pen made from the stronger-alpha brush.
                pen = new Pen(br, 2.0f);
                m_BookmarkPens.Add(BI.Name, pen);
            }
            else
            {
                pen = m_BookmarkPens[BI.Name];
            }
            return pen;
        }
    }

    /// <summary>
    /// One named, saved group of bookmarks, with an optional rule that ties it to a file extension
    /// or a file name.
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class PersistedBookmarksSet
    {
        [IgnoreDataMember()]
        private string m_SetName;
        [IgnoreDataMember()]
        private BookmarkSetAssociationType m_AssociationType;
        [IgnoreDataMember()]
        private string m_AssociatedObject;
        [IgnoreDataMember()]
        private string m_SetDesctiption;
        [IgnoreDataMember()]
        private DateTime m_CreationTime;
        [IgnoreDataMember()]
        private Bookmarks m_Bookmarks;

        public PersistedBookmarksSet()
        {
        }

        /// <summary>
        /// Bookmarks may be null, as AddCurrentToPersitedBookmarks passes null and assigns the set
        /// afterwards. CreationTime is local time.
        /// </summary>
        public PersistedBookmarksSet(string Name,string Description,Bookmarks Bookmarks,
            BookmarkSetAssociationType AssocType, string AssocOb)
        {
            this.SetName = Name;
            this.AssociationType = AssocType;
            this.AssociatedObject = AssocOb;
            this.SetDescription = Description;
            this.m_Bookmarks = Bookmarks;
            this.CreationTime = DateTime.Now;
        }


        [DataMember()]
        public string SetName
        {
            get { return m_SetName; }
            set { m_SetName = value; }
        }

        [DataMember()]
        public BookmarkSetAssociationType AssociationType
        {
            get { return m_AssociationType; }
            set { m_AssociationType = value; }
        }
        
        [IgnoreDataMember()]
        public string AssociationTypeDesc
        {
            get
            {
                // Any value other than Extension or File, including the enum's default, reads as
                // no association.
                switch (AssociationType)
                {
                    case BookmarkSetAssociationType.Extension:
                        return "By File Extension";
                    case BookmarkSetAssociationType.File:
                        return "By File Name";
                    default:
                        return "No Association";
                }
               
            }
        }

        [DataMember()]
        public string AssociatedObject
        {
            get { return m_AssociatedObject; }
            set { m_AssociatedObject = value; }
        }

        [DataMember()]
        public string SetDescription
        {
            get { return m_SetDesctiption; }
            set { m_SetDesctiption = value; }
        }

        [DataMember()]
        public DateTime CreationTime
        {
            get { return m_CreationTime; }
            set { m_CreationTime = value; }
        }

        [DataMember()]
        public Bookmarks BookmarkSet
        {
            get { return m_Bookmarks; }
            set { m_Bookmarks = value; }
        }

        [XmlIgnore()]
        [IgnoreDataMember()]
        public int Count
        {
            // Gives 0 when there is no bookmark set or its start-address collection is null.
            get
            {
                if (m_Bookmarks != null && m_Bookmarks.BookmarksByStartAddress != null)
                    return m_Bookmarks.BookmarksByStartAddress.Count;
                return 0;
            }
        }

        [IgnoreDataMember()]
        public SerializableDictionary<String,System.Collections.ObjectModel.ObservableCollection<SyveNor.WinForms.ScrollBarBookmark>> BookmarksForScrollBar
        {
            // Forwards to the bookmark set and, unlike Count, does not check it for null, so
            // BookmarkSet must be assigned first.
            get { return m_Bookmarks.BookmarksForScrollBar; }
            set { m_Bookmarks.BookmarksForScrollBar = value; }
        }


    }
}
