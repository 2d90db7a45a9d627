/*
 * Stores the bookmarks of all streams in views kept in step: a list sorted by start address, the
 * only view marked DataMember; a second list placed by binary search on end addresses; a
 * dictionary by name; and, per stream name, an observable collection of scroll-bar markers. Add
 * checks the request, renames duplicates, builds the marker and inserts into every view under
 * nested locks, and Remove takes items out under the same locks. After deserialization only the
 * start list is filled, so RecreateIternalStructsAfterLoad has to run before Remove or name
 * lookups. Range queries binary-search for a first index and then scan forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SyveNor;

using Common_Globalization;
using HexViewer;
using System.Collections.ObjectModel;
using SyveNor.WinForms;

namespace SyveNor
{
    [Serializable()]
    [DataContract()]
    public class Bookmarks
    {
        /// <summary>
        /// Primary store, kept ascending by StartAddress through FindIndexToInsertAddress; the
        /// other views are rebuilt from it.
        /// </summary>
        [IgnoreDataMember]
        private List<BookmarkItem> m_BookmarksByStartAddress;

        /// <summary>
        /// Holds the same items as the start list, each at the index FindIndexToInsertEndAddress
        /// returns; it stays null after deserialization until it is rebuilt.
        /// </summary>
        [XmlIgnore][IgnoreDataMember]
        private List<BookmarkItem> m_BookmarksByEndAddress;

        /// <summary>
        /// Maps each name to its item; Add makes names unique, and Remove finds the item through
        /// this map.
        /// </summary>
        [XmlIgnore][IgnoreDataMember]
        private Dictionary<string, BookmarkItem> m_BookmarksByName;
        [XmlIgnore][IgnoreDataMember]
        public Dictionary<string, BookmarkItem> BookmarksByName
        {
            get { return m_BookmarksByName; }
        }


        /// <summary>
        /// Markers handed to the scroll bar, grouped by stream name; Add and Remove lock its
        /// SyncRoot before touching it.
        /// </summary>
        [IgnoreDataMember]
        public SerializableDictionary<string, ObservableCollection<ScrollBarBookmark>> BookmarksForScrollBar { get; set; }
        /// <summary>
        /// The name dictionary and end list stay null until Add, RemoveAll or
        /// RecreateIternalStructsAfterLoad creates them.
        /// </summary>
        public Bookmarks()
        {
            BookmarksForScrollBar = new SerializableDictionary<string ,ObservableCollection<ScrollBarBookmark>>();            
            m_BookmarksByStartAddress = new List<BookmarkItem>();
        }

        [DataMember()]
        public List<BookmarkItem> BookmarksByStartAddress
        {
            get { return m_BookmarksByStartAddress; }
            set { m_BookmarksByStartAddress = value; }
        }

        /// <summary>
        /// Replaces all four containers with new empty ones instead of clearing them, so code still
        /// holding the old collections keeps their old contents.
        /// </summary>
        public void RemoveAll()
        {
            m_BookmarksByStartAddress = new List<BookmarkItem>();
            m_BookmarksByEndAddress = new List<BookmarkItem>();
            m_BookmarksByName = new Dictionary<string, BookmarkItem>();
            BookmarksForScrollBar = new SerializableDictionary<string, ObservableCollection<ScrollBarBookmark>>();
        }
        /// <summary>
        /// This method clones current bookmarks. Bookmarks are added using Bookmarks.Add so all secondary structures will be updated
        /// </summary>
        /// <returns>A clone of current bookmarks</returns>
        public Bookmarks Clone()
        {
            // Each length is recovered as EndAddress - StartAddress + 1, the inverse of how Add
            // sets EndAddress, so a bookmark from 100 to 115 is re-added with length 16. Add's
            // rename and overlap checks run again for every item.
            Bookmarks newBookmarks = new Bookmarks();

            if (BookmarksByStartAddress != null)
            {
                foreach (BookmarkItem item in BookmarksByStartAddress)
                {
                    newBookmarks.Add(item.Name, 
                                     item.StreamName, 
                                     item.StartAddress, 
                                     (int)(item.EndAddress - item.StartAddress + 1), 
                                     item.Comment,
                                     item.BackgroundColor,
                                     item.BackgroundAlpha);
                }
            }

            return newBookmarks;
        }



        /// <summary>
        /// This method must be called as soon as our object has been deserialized
        /// </summary>
        public void RecreateIternalStructsAfterLoad()
        {
            // Rebuilds the views that serialization does not store, starting from
            // BookmarksByStartAddress, which must not be null; a duplicate Name in the loaded list
            // makes Dictionary.Add throw.
            m_BookmarksByEndAddress = new List<BookmarkItem>();
            m_BookmarksByName = new Dictionary<string, BookmarkItem>();

            int insertionIndex;
            foreach (BookmarkItem bookmarkItem in BookmarksByStartAddress)
            {
                m_BookmarksByName.Add(bookmarkItem.Name, bookmarkItem);

                // The first item goes straight to index 0; later ones are placed by comparing
                // their StartAddress with the stored EndAddress values.
                if (m_BookmarksByEndAddress.Count == 0)
                    m_BookmarksByEndAddress.Insert(0, bookmarkItem);
                else
                {
                    insertionIndex = FindIndexToInsertEndAddress(bookmarkItem.StartAddress, 0, m_BookmarksByEndAddress.Count - 1);
                    m_BookmarksByEndAddress.Insert(insertionIndex, bookmarkItem);
                }
            }
        }

        [IgnoreDataMember]
        public int Count
        {
            get
            {
                // Returns zero when the start list has been set to null through the property
                // setter.
                if (BookmarksByStartAddress != null)
                    return BookmarksByStartAddress.Count;

                return 0;
            }
        }

        /// <summary>
        /// Removes an item only when both Name and StreamName match, returning true on removal and
        /// false otherwise. The name dictionary and end list must already exist, because their
        /// SyncRoot is locked.
        /// </summary>
        public bool Remove(string Name, string StreamName)
        {
            if (m_BookmarksByStartAddress == null)
                return false;

            BookmarkItem bookmarkItem;

            // The marker with this name is removed from the stream's collection first, whatever
            // the item lookup below finds.
            if (this.BookmarksForScrollBar != null)
            {
                lock (((ICollection)this.BookmarksForScrollBar).SyncRoot)
                {
                    if (this.BookmarksForScrollBar.ContainsKey(StreamName))
                    {
                        foreach (ScrollBarBookmark item in this.BookmarksForScrollBar[StreamName])
                        {
                            if (item.Name == Name)
                            {
                                this.BookmarksForScrollBar[StreamName].Remove(item);
                                // Leaves the foreach right after Remove, because enumerating a
                                // modified ObservableCollection further throws.
                                break;
                            }
                        }
                    }
                }
            }

            // Takes the three locks in the same order as Add (name dictionary, then end list, then
            // start list), so these two methods never acquire them in opposite orders.
            lock (((ICollection)m_BookmarksByName).SyncRoot)
            {
                lock (((ICollection)this.m_BookmarksByEndAddress).SyncRoot)
                {
                    lock (((ICollection)this.m_BookmarksByStartAddress).SyncRoot)
                    {
                        if (m_BookmarksByName.ContainsKey(Name))
                        {
                            bookmarkItem = m_BookmarksByName[Name];
                            // A name held by another stream is left alone, and the method returns
                            // false.
                            if (bookmarkItem.StreamName == StreamName)
                            {
                                m_BookmarksByName.Remove(Name);
                                m_BookmarksByEndAddress.Remove(bookmarkItem);
                                m_BookmarksByStartAddress.Remove(bookmarkItem);
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        
        /// <summary>
        /// Gathers candidates from RangeStartAddress to RangeStartAddress + RageLength in the given
        /// stream, then returns the first whose inclusive StartAddress..EndAddress holds Address.
        /// Returns null when no bookmark matches.
        /// </summary>
        public BookmarkItem GetBookmarkAtAddress(Int64 Address, Int64 RangeStartAddress, int RageLength, string StreamName)
        {
            if (m_BookmarksByStartAddress == null)
                return null;

            // GetBookmarksPerAddressRange returns null rather than an empty list when the store is
            // empty, which is why the result is checked.
            List<BookmarkItem> bookmarks = GetBookmarksPerAddressRange(RangeStartAddress, RangeStartAddress + RageLength, StreamName);
            if (bookmarks != null)
                foreach (BookmarkItem book in bookmarks)
                    if (Address >= book.StartAddress && Address <= book.EndAddress)
                        return book;
            return null;
        }

        /// <summary>
        /// Checks, names and stores a bookmark of length bytes starting at StartAddress, then
        /// returns it with its final, possibly renamed, Name. Throws for a length outside 0..1024
        /// or an overlap with a bookmark in the same stream.
        /// </summary>
        public BookmarkItem Add(string Name, string StreamName, Int64 StartAddress, int length, string Comment, Color BackgroundColor, byte BackGroundAlpha)
        {
            // A null stream stands for the main file, whose name comes from
            // Settings.Instance.MainFileName.
            if (StreamName == null)
                StreamName = Settings.Instance.MainFileName;

            // Creates any view that is still null, as after deserialization or construction.
            if (m_BookmarksByStartAddress == null)
                m_BookmarksByStartAddress = new List<BookmarkItem>();
            if (m_BookmarksByEndAddress == null)
                m_BookmarksByEndAddress = new List<BookmarkItem>();
            if (m_BookmarksByName == null)
                m_BookmarksByName = new Dictionary<string, BookmarkItem>();

            if (BookmarksForScrollBar == null)
                BookmarksForScrollBar = new SerializableDictionary<string, ObservableCollection<ScrollBarBookmark>>();

            //see I have already a bookmark with the same name. If so then
            //create a new one with a new name
            string DupName = Name;
            int counter = 1;
            // Appends _1, _2 and so on until the name is free: if Mark and Mark_1 are taken, the
            // new bookmark becomes Mark_2.
            while (m_BookmarksByName.ContainsKey(Name))
            {
                Name = DupName + "_" + counter.ToString();
                counter++;
            }

            if (m_BookmarksByName.ContainsKey(Name))
                throw new Exception("Bookmark '" + Name + "' already exists");

            // The limit is inclusive: a length of 1024 is accepted and 1025 throws.
            if (length < 0 || length > 1024)
                throw new Exception(string.Format("Bookmark cannot be longer than {0} bytes", 1024));

            // Compares the new start and start + length with each stored inclusive range. Against
            // an existing 100..109, start 95 with length 10 reaches 105 and throws in the first
            // branch; start 90 with length 30 covers the range and throws in the else branch;
            // start 110 passes. Bookmarks of other streams never block the add.
            foreach (BookmarkItem biScan in m_BookmarksByStartAddress)
            {
                if ((StartAddress >= biScan.StartAddress && StartAddress <= biScan.EndAddress) ||
                    (StartAddress + length > biScan.StartAddress && StartAddress + length <= biScan.EndAddress))
                {
                    if (biScan.StreamName == StreamName)
                        throw new Exception(CommonGlobalization.Instance.Translate("<!--Bookmarks-->Bookmarks cannot overlap"));
                }
                else
                    if (StartAddress <= biScan.StartAddress && StartAddress + length > biScan.StartAddress && biScan.StreamName == StreamName)
                    throw new Exception(CommonGlobalization.Instance.Translate("<!--Bookmarks-->Bookmarks cannot overlap"));
            }

            ScrollBarBookmark scrollBarBookmark;
            
            // The marker starts at line StartAddress / BytesPerLine as a 6 by 6 orange rectangle;
            // its colour is replaced when BackgroundColor is assigned below.
            lock (((ICollection)this.BookmarksForScrollBar).SyncRoot)
            {
                scrollBarBookmark = new BasicShapeScrollBarBookmark(Name,
                                                              StartAddress / (long)Settings.Instance.BytesPerLine,
                                                              ScrollBarBookmarkAlignment.MiddleLeft,
                                                              (ushort)6,
                                                              (ushort)6,
                                                              ScrollbarBookmarkShape.Rectangle,
                                                              Color.Orange,
                                                              true,
                                                              false,
                                                              null);


                // A stream's marker collection is created with its first bookmark.
                if (!BookmarksForScrollBar.ContainsKey(StreamName))
                    BookmarksForScrollBar.Add(StreamName, new ObservableCollection<ScrollBarBookmark>());
                BookmarksForScrollBar[StreamName].Add(scrollBarBookmark);
            }

            lock (((ICollection)this.m_BookmarksByName).SyncRoot)
            {
                lock (((ICollection)this.m_BookmarksByEndAddress).SyncRoot)
                {
                    lock (((ICollection)this.m_BookmarksByStartAddress).SyncRoot)
                    {
            BookmarkItem newbk = new BookmarkItem();
            // The marker is attached before the setters run, so Name, StartAddress and
            // BackgroundColor are pushed onto it.
            newbk.AssociatedScrollBarBookmark = scrollBarBookmark;
            newbk.Name = Name;
            newbk.StartAddress = StartAddress;
            // EndAddress is inclusive: start 0x100 with length 16 ends at 0x10F.
            newbk.EndAddress = StartAddress + length - 1;
            newbk.StreamName = StreamName;
            newbk.Comment = Comment;
            newbk.BackgroundColor = BackgroundColor;
            newbk.BackgroundAlpha = BackGroundAlpha;

                        m_BookmarksByName.Add(Name, newbk);

                        //lets insert the new bookmark ordering it by start address.
                        if (m_BookmarksByStartAddress.Count == 0)
                            m_BookmarksByStartAddress.Insert(0, newbk);
                        else
                        {
                            // Equal start addresses land before existing ones, because the search
                            // returns the first index whose StartAddress is not below the new one.
                            int insertionIndex = FindIndexToInsertAddress(StartAddress, 0, m_BookmarksByStartAddress.Count - 1);
                            m_BookmarksByStartAddress.Insert(insertionIndex, newbk);
                        }

                        if (m_BookmarksByEndAddress.Count == 0)
                            m_BookmarksByEndAddress.Insert(0, newbk);
                        else
                        {
                            // The position comes from comparing the new StartAddress with the
                            // stored EndAddress values.
                            int insertionIndex = FindIndexToInsertEndAddress(StartAddress, 0, m_BookmarksByEndAddress.Count - 1);
                            m_BookmarksByEndAddress.Insert(insertionIndex, newbk);
                        }

            return newbk;
        }
            }
        }
            }

        /// <summary>
        /// Collects the bookmarks of one stream that touch StartAddress..EndAddress in two forward
        /// scans. Returns null, not an empty list, when no bookmarks exist.
        /// </summary>
        public List<BookmarkItem> GetBookmarksPerAddressRange(Int64 StartAddress, Int64 EndAddress, string StreamName)
        {

            if (m_BookmarksByStartAddress == null ||
                m_BookmarksByStartAddress.Count == 0)
                return null;

            List<BookmarkItem> br = new List<BookmarkItem>();

            //when scanning for a given address range I just need to scan 
            //the list m_BookmarksByStartAddress.
            //I start by finding the one with the lowest m_StartAddress
            int currentIndex = FindIndexToInsertAddress(StartAddress, 0, m_BookmarksByStartAddress.Count - 1, StreamName);
            // The first scan walks the start-sorted list from the search result and stops at the
            // first item that ends after EndAddress.
            while (currentIndex < m_BookmarksByStartAddress.Count &&
                   m_BookmarksByStartAddress[currentIndex].EndAddress <= EndAddress)
            {
                if (m_BookmarksByStartAddress[currentIndex].StreamName == StreamName &&
                    !br.Contains(m_BookmarksByStartAddress[currentIndex]) && 
                    m_BookmarksByStartAddress[currentIndex].StreamName == StreamName)
                        br.Add(m_BookmarksByStartAddress[currentIndex]);
                currentIndex++;
            }


            //when scanning for a given address range I just need to scan 
            //the list m_BookmarksByStartAddress.
            //I start by finding the one with the lowest m_StartAddress
            currentIndex = FindIndexToInsertEndAddress(StartAddress, 0, m_BookmarksByStartAddress.Count - 1, StreamName);
            // The second scan adds items while their EndAddress is at least StartAddress;
            // br.Contains keeps an item found by both scans from appearing twice.
            while (currentIndex < m_BookmarksByEndAddress.Count &&
                   m_BookmarksByEndAddress[currentIndex].EndAddress >= StartAddress)
            {
                if (m_BookmarksByEndAddress[currentIndex].StreamName == StreamName &&
                    !br.Contains(m_BookmarksByEndAddress[currentIndex]) && 
                    m_BookmarksByStartAddress[currentIndex].StreamName == StreamName)
                    br.Add(m_BookmarksByEndAddress[currentIndex]);
                currentIndex++;
            }
            return br;
        }


        /// <summary>
        /// Binary search for the first index whose StartAddress is not below Address, or Count when
        /// every start is below it. The list must not be empty, since the pivot is read at once.
        /// With starts 10, 20, 30: Address 5 gives 0, Address 25 gives 2 and Address 35 gives 3.
        /// </summary>
        private int FindIndexToInsertAddress(Int64 Address, int startIdxToSearch, int lastIndexToSearch)
        {
            while (true)
            {
                int pivot = (lastIndexToSearch + startIdxToSearch) >> 1;
                if (m_BookmarksByStartAddress[pivot].StartAddress < Address)
                {
                    startIdxToSearch = pivot + 1;
                    if (startIdxToSearch == (lastIndexToSearch + 1))
                        return startIdxToSearch;
                }
                else
                    if (pivot == startIdxToSearch)
                    return startIdxToSearch;
                else
                    lastIndexToSearch = pivot - 1;
            }
        }

        /// <summary>
        /// Runs the same search over the end list by EndAddress, returning 0 for an empty list
        /// before any index is read.
        /// </summary>
        private int FindIndexToInsertEndAddress(Int64 Address, int startIdxToSearch, int lastIndexToSearch)
        {
            if (m_BookmarksByEndAddress.Count == 0)
                return 0;

            while (true)
            {
                int pivot = (lastIndexToSearch + startIdxToSearch) >> 1;
                if (m_BookmarksByEndAddress[pivot].EndAddress < Address)
                {
                    startIdxToSearch = pivot + 1;
                    if (startIdxToSearch == (lastIndexToSearch + 1))
                        return startIdxToSearch;
                }
                else
                    if (pivot == startIdxToSearch)
                    return startIdxToSearch;
                else
                    lastIndexToSearch = pivot - 1;
            }
        }


        /// <summary>
        /// Stream-aware form used by range queries: an entry of another stream counts as not below
        /// Address, so the search narrows to its left and can stop on it.
        /// </summary>
        private int FindIndexToInsertAddress(Int64 Address, int startIdxToSearch, int lastIndexToSearch, string streamName)
        {
            while (true)
            {
                int pivot = (lastIndexToSearch + startIdxToSearch) >> 1;
                if ((m_BookmarksByStartAddress[pivot].StartAddress < Address) && 
                    m_BookmarksByStartAddress[pivot].StreamName == streamName)
                {
                    startIdxToSearch = pivot + 1;
                    if (startIdxToSearch == (lastIndexToSearch + 1))
                        return startIdxToSearch;
                }
                else
                    if (pivot == startIdxToSearch)
                    return startIdxToSearch;
                else
                    lastIndexToSearch = pivot - 1;
            }
        }

        /// <summary>
        /// Stream-aware form of the end-address search; like the plain form, it returns 0 for an
        /// empty end list.
        /// </summary>
        private int FindIndexToInsertEndAddress(Int64 Address, int startIdxToSearch, int lastIndexToSearch, string streamName)
        {
            if (m_BookmarksByEndAddress.Count == 0)
                return 0;

            while (true)
            {
                int pivot = (lastIndexToSearch + startIdxToSearch) >> 1;
                if ((m_BookmarksByEndAddress[pivot].EndAddress < Address) && 
                    m_BookmarksByStartAddress[pivot].StreamName == streamName)
                {
                    startIdxToSearch = pivot + 1;
                    if (startIdxToSearch == (lastIndexToSearch + 1))
                        return startIdxToSearch;
                }
                else
                    if (pivot == startIdxToSearch)
                    return startIdxToSearch;
                else
                    lastIndexToSearch = pivot - 1;
            }
        }


        /// <summary>
        /// Returns the first bookmark, in start-address order, whose inclusive range holds Address.
        /// </summary>
        public BookmarkItem BookmarkStatus(Int64 Address)
        {
            if (m_BookmarksByStartAddress == null)
                return null;

            // Linear scan across all streams; the StreamName of a match is not checked.
            foreach (BookmarkItem pivot in m_BookmarksByStartAddress)
            {
                if (Address >= pivot.StartAddress && Address <= pivot.EndAddress)
                    return pivot;
            }

            return null;
        }
    }
}
