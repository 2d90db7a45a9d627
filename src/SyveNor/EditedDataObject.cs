using System;
using System.Collections.Generic;
using SyveNor.MemoryMappedFiles;

namespace SyveNor
{
    /// <summary>
    /// One block of the edited document: Length bytes from Offset, taken either from MemoryData
    /// or from a memory-mapped stream. Blocks with the same ID come from the same source.
    /// </summary>
    public class EditedDataObject
    {
        private DataLocation m_DataLocation;
        private ByteType m_ByteType;

        /// <param name="erased">Not used: every caller passes false.</param>
        public EditedDataObject(long offset, long length, DataLocation dataLocation, int id, MemoryMappedStream stream, ByteType byteType, bool erased)
        {
            Offset = offset;
            Length = length;
            m_DataLocation = dataLocation;
            ID = id;
            Stream = stream;
            m_ByteType = byteType;
        }

        public long Offset { get; set; }
        public long Length { get; set; }
        public int ID { get; private set; }
        public byte[] MemoryData { get; set; }
        public MemoryMappedStream Stream { get; private set; }

        public DataLocation DataLocation
        {
            get { return m_DataLocation; }
        }

        public ByteType ByteType
        {
            get { return m_ByteType; }
        }

        /// <summary>
        /// A shallow copy: the clone shares MemoryData and Stream and keeps the ID.
        /// </summary>
        public EditedDataObject Clone()
        {
            return (EditedDataObject)this.MemberwiseClone();
        }

        /// <summary>
        /// Returns the Length bytes starting at Offset of the block's source.
        /// </summary>
        public byte[] GetValues()
        {
            byte[] values = new byte[Length];
            if (m_DataLocation == DataLocation.Memory)
            {
                Buffer.BlockCopy(MemoryData, (int)Offset, values, 0, (int)Length);
            }
            else
            {
                int done = 0, n;
                while (done < values.Length && (n = Stream.ReadAt(Offset + done, values, done, values.Length - done)) > 0)
                {
                    done += n;
                }
            }
            return values;
        }
    }

    /// <summary>
    /// The blocks of the document in address order.
    /// </summary>
    public class EditedDataBlocksCollection
    {
        private List<EditedDataObject> m_Blocks = new List<EditedDataObject>();

        public int Count
        {
            get { return m_Blocks.Count; }
        }

        public EditedDataObject this[int index]
        {
            get { return m_Blocks[index]; }
            set { m_Blocks[index] = value; }
        }

        public void Insert(int index, EditedDataObject block)
        {
            m_Blocks.Insert(index, block);
        }

        /// <summary>
        /// Removes the blocks from first to last, both included.
        /// </summary>
        public void RemoveAt(int first, int last)
        {
            m_Blocks.RemoveRange(first, last - first + 1);
        }

        /// <summary>
        /// Makes room for a block that breaks another apart: the caller then puts the first part,
        /// the new block and the last part in place, so the collection gets partsBefore +
        /// partsAfter more entries.
        /// </summary>
        public void InsertIntoBlock(int partsBefore, int partsAfter, EditedDataObject block)
        {
            m_Blocks.Capacity = Math.Max(m_Blocks.Capacity, m_Blocks.Count + partsBefore + partsAfter);
        }
    }

    /// <summary>
    /// A piece of the document handed out by GetRanges: a block descriptor and its start address.
    /// </summary>
    public class SingleBlockActionItem
    {
        public SingleBlockActionItem(ActionType actionType, long startAddress, EditedDataObject associatedDataBlock)
        {
            ActionType = actionType;
            StartAddress = startAddress;
            AssociatedDataBlock = associatedDataBlock;
        }

        public ActionType ActionType { get; private set; }
        public long StartAddress { get; private set; }
        public EditedDataObject AssociatedDataBlock { get; set; }
    }
}
