using System;
using System.Collections.Generic;

namespace SyveNor
{
    /// <summary>
    /// One edit action of the history. It holds what undo and redo need: the address, the length
    /// of one repetition, the inserted bytes (or the file they came from) and the removed bytes
    /// (at most 32 in memory, all of them in a spill file when there are more) with their ranges.
    /// </summary>
    public class ActionItem
    {
        public ActionItem(ActionType actionType, long startAddress, long length, int repeatCount, string description)
        {
            ActionType = actionType;
            StartAddress = startAddress;
            Length = length;
            RepeatCount = repeatCount;
            Description = description;
            ActionTimestamp = DateTime.Now;
        }

        public ActionType ActionType { get; set; }
        public long StartAddress { get; private set; }
        public long Length { get; set; }
        public int RepeatCount { get; private set; }
        public string Description { get; private set; }
        public DateTime ActionTimestamp { get; private set; }
        public string StreamName { get; set; }

        public byte[] OldValues { get; set; }
        public byte[] NewValues { get; set; }
        /// <summary>Bare name of the spill file under the undo storage path, or null.</summary>
        public string OldValuesFileName { get; set; }
        /// <summary>Name of the file whose contents were inserted, or null.</summary>
        public string NewValuesFileName { get; set; }
        public List<ByteTypRange> OldValuesRanges { get; set; }
    }
}
