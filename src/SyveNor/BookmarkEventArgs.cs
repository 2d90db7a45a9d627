using System;

namespace SyveNor
{
    /// <summary>
    /// A bookmark and the stream it belongs to, sent by the bookmarks window when the viewer
    /// should show (select) the bookmarked range.
    /// </summary>
    public class BookmarkEventArgs : EventArgs
    {
        public BookmarkEventArgs(string streamName, BookmarkItem bookmark)
        {
            StreamName = streamName;
            Bookmark = bookmark;
        }

        public string StreamName { get; private set; }

        public BookmarkItem Bookmark { get; private set; }
    }
}
