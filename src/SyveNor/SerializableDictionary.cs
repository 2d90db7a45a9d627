using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyveNor
{
    /// <summary>
    /// The dictionary the bookmarks keep their scroll bar markers in, one list per stream name.
    /// Callers lock on its ICollection.SyncRoot and use ContainsKey, the indexer and Add.
    /// </summary>
    [Serializable()]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

// Named by the using directives of HexViewer/Bookmarks.cs; none of its types are left.
namespace SyveNor.AppCommon
{
}
