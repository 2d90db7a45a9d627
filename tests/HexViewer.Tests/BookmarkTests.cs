/*
 * Checks bookmark lookup by address and stream, the naming and overlap rules applied on adding,
 * removal, and the saving of bookmark sets to disk and loading them back by file name or
 * extension. The tests share Settings.Instance.MainFileName and the PersistedBookmarks.Instance
 * singleton. Assigning null to Instance makes the next read build it anew from the saved file, so
 * a test can save, drop the instance and check what comes back. The last test writes to the real
 * settings storage path, including an unreadable bookmarks file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, so the classes that change the
    /// shared Settings.Instance take turns.
    /// </summary>
    [Collection("Settings.Instance")]
    public class BookmarkTests
    {
        private const string File1 = "/tmp/bookmarks/dump.bin";

        public BookmarkTests()
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            // Set before every test because tests in the collection change the main file name, as
            // the last test here does. Bookmarks added with a null stream name are found under
            // this name.
            Settings.Instance.MainFileName = File1;
        }

        [Fact]
        public void AddedBookmarkIsFoundByAddress()
        {
            Bookmarks bookmarks = new Bookmarks();
            // Header covers 0x10 to 0x1F (16 bytes) and Body covers 0x40 to 0x43.
            bookmarks.Add("Header", null, 0x10, 16, "", Color.Orange, 48);
            bookmarks.Add("Body", null, 0x40, 4, "", Color.Red, 48);

            Assert.Equal("Header", bookmarks.GetBookmarkAtAddress(0x1F, 0, 0x100, File1).Name);
            Assert.Equal("Body", bookmarks.GetBookmarkAtAddress(0x43, 0x40, 0x10, File1).Name);
            // 0x20 is one past Header's last byte, and the lookup at 0x1F under another stream
            // name finds nothing.
            Assert.Null(bookmarks.GetBookmarkAtAddress(0x20, 0, 0x100, File1));
            Assert.Null(bookmarks.GetBookmarkAtAddress(0x1F, 0, 0x100, "other.bin"));
            // BookmarkStatus takes only an address and finds Body at 0x41, but nothing at 0x05,
            // which lies before every bookmark.
            Assert.Equal("Body", bookmarks.BookmarkStatus(0x41).Name);
            Assert.Null(bookmarks.BookmarkStatus(0x05));
        }

        [Fact]
        public void AddRenamesDuplicatesAndRefusesOverlapsAndRemoveTakesItAway()
        {
            Bookmarks bookmarks = new Bookmarks();
            bookmarks.Add("Header", null, 0x10, 16, "", Color.Orange, 48);
            // A repeated name gets the next free suffix, _1 and then _2, and Add returns the
            // renamed bookmark.
            Assert.Equal("Header_1", bookmarks.Add("Header", null, 0x20, 1, "", Color.Orange, 48).Name);
            Assert.Equal("Header_2", bookmarks.Add("Header", null, 0x21, 1, "", Color.Orange, 48).Name);

            // A (0x1F–0x20) overlaps Header's last byte, and B (0x08–0x27) spans Header and both
            // renamed ones. C overlaps no bookmark, yet its length of 1025 is still refused.
            Assert.Throws<Exception>(() => bookmarks.Add("A", null, 0x1F, 2, "", Color.Orange, 48));
            Assert.Throws<Exception>(() => bookmarks.Add("B", null, 0x08, 0x20, "", Color.Orange, 48));
            Assert.Throws<Exception>(() => bookmarks.Add("C", null, 0x100, 1025, "", Color.Orange, 48));
            // The same range as Header is accepted under another stream name.
            bookmarks.Add("OtherStream", "other.bin", 0x10, 16, "", Color.Orange, 48);

            // Removal needs both name and stream to match; afterwards Header_1, Header_2 and
            // OtherStream are left.
            Assert.False(bookmarks.Remove("Header", "other.bin"));
            Assert.True(bookmarks.Remove("Header", File1));
            Assert.False(bookmarks.BookmarksByName.ContainsKey("Header"));
            Assert.Null(bookmarks.GetBookmarkAtAddress(0x10, 0, 0x100, File1));
            Assert.Equal(3, bookmarks.Count);
        }

        /// <summary>
        /// Saves a set, loads the saved sets again from disk, and lets the bookmarks window pick the
        /// set for a file of the same name, then for one of the same extension.
        /// </summary>
        [Fact]
        public void SavedSetsComeBackForTheSameFileNameAndExtension()
        {
            PersistedBookmarks.Instance = null;
            PersistedBookmarks.Instance.RemoveAll();
            PersistedBookmarks.Instance.ActiveBookmarks = new Bookmarks();
            PersistedBookmarks.Instance.ActiveBookmarks.Add("Header", null, 0x10, 16, "magic", Color.Blue, 100);
            // A set keeps the bookmarks that are active when it is saved: ByName holds Header
            // only, while ByExt, saved after Tail is added, holds both.
            Assert.True(PersistedBookmarks.Instance.AddCurrentToPersitedBookmarks("ByName", "", BookmarkSetAssociationType.FileName, "dump.bin"));
            PersistedBookmarks.Instance.ActiveBookmarks.Add("Tail", null, 0x80, 2, "", Color.Green, 60);
            Assert.True(PersistedBookmarks.Instance.AddCurrentToPersitedBookmarks("ByExt", "", BookmarkSetAssociationType.ByExtension, ".bin"));
            // A second set named ByExt is refused whatever its association.
            Assert.False(PersistedBookmarks.Instance.AddCurrentToPersitedBookmarks("ByExt", "", BookmarkSetAssociationType.None, ""));

            PersistedBookmarks.Instance = null;     // loads the saved file again
            PersistedBookmarks.Instance.ActiveBookmarks = new Bookmarks();
            Assert.Equal(2, PersistedBookmarks.Instance.PersistedBookmarksSets.Count);
            // A set saved as ByExtension reads back with AssociationType Extension.
            Assert.Equal(BookmarkSetAssociationType.Extension, PersistedBookmarks.Instance.PersistedBookmarksSets[1].AssociationType);

            // Constructing the window loads the set that matches the main file, dump.bin, so
            // ByName supplies one bookmark with its comment and color.
            using (BookmarksControl_dockable window = new BookmarksControl_dockable())
            {
                // The window lists the set it loaded for the file.
                Assert.Single(((BrightIdeasSoftware.ObjectListView)typeof(BookmarksControl_dockable).GetField("objectListView1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).Items);
                BookmarkItem header = PersistedBookmarks.Instance.ActiveBookmarks.GetBookmarkAtAddress(0x11, 0, 0x100, File1);
                Assert.Equal("magic", header.Comment);
                Assert.Equal(Color.Blue.ToArgb(), header.BackgroundColor.ToArgb());
                Assert.Equal(1, PersistedBookmarks.Instance.ActiveBookmarks.Count);

                // No set matches the name other.bin, so the .bin extension selects ByExt, and its
                // bookmarks take the full main file path as their stream name.
                Settings.Instance.MainFileName = "/tmp/bookmarks/other.bin";
                window.LoadPersistedBookmarkSet();
                Assert.Equal(2, PersistedBookmarks.Instance.ActiveBookmarks.Count);
                Assert.Equal("/tmp/bookmarks/other.bin", PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByName["Tail"].StreamName);

                // With ByExt removed and a .dat name, nothing matches, and the freshly emptied
                // active list stays empty.
                Assert.True(PersistedBookmarks.Instance.RemovePersistedBookmarks("ByExt"));
                Settings.Instance.MainFileName = "/tmp/bookmarks/other.dat";
                PersistedBookmarks.Instance.ActiveBookmarks = new Bookmarks();
                window.LoadPersistedBookmarkSet();
                Assert.Equal(0, PersistedBookmarks.Instance.ActiveBookmarks.Count);
            }

            PersistedBookmarks.Instance = null;     // saving a set before anything sets the active bookmarks
            // Saving succeeds even with no active bookmarks assigned; RemoveAll followed by a save
            // then leaves a file with no sets.
            Assert.True(PersistedBookmarks.Instance.AddCurrentToPersitedBookmarks("Empty", "", BookmarkSetAssociationType.None, ""));
            PersistedBookmarks.Instance.RemoveAll();
            PersistedBookmarks.Instance.SavePerisitedBookmarks();

            // A bookmarks file that cannot be read is kept aside before the next save replaces it.
            string file = Path.Combine(Utils.getStoragePath(WorkPath.Settings), "HexViewer_Bookmarks.xml");
            File.WriteAllText(file, "<not bookmarks");
            PersistedBookmarks.Instance = null;
            PersistedBookmarks.Instance.SavePerisitedBookmarks();
            Assert.Equal("<not bookmarks", File.ReadAllText(file + ".unreadable"));
        }
    }
}
