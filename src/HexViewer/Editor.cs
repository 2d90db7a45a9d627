/*
 * Keeps an in-memory journal of byte overwrites and insertions at file addresses. Each call
 * compares the change with the newest journal entry. If that entry has the same action and the
 * address falls from its start to one past its end, the bytes are folded into it. Otherwise a new
 * timestamped entry is appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO.MemoryMappedFiles;
using System.Security.Permissions;
using SyveNor;


namespace HexViewer
{
    class Editor
    {
        enum EditActions { Edit, Insert, Delete };
        class editJouralItem
        {
            public DateTime Timestamp;
            public EditActions Action;
            public long startAddress;
            public long endAddress;
            public List<byte> values;
        }
        /// <summary>
        /// Entries are appended in call order, and only the last one is ever considered for
        /// merging.
        /// </summary>
        List<editJouralItem> Journal = new List<editJouralItem>();



        public void EditByte(byte[] b, long address)
        {
            editJouralItem item;

            if (Journal.Count > 0)
            {
                item = Journal[Journal.Count - 1];
                // The change merges only when the newest entry has the same action and address
                // lies from its start up to one byte past its end; for a range of 10..12,
                // addresses 10 through 13 qualify.
                if ((item.Action == EditActions.Edit) && 
                    (address >= item.startAddress) && 
                    (address <= item.endAddress + 1))
                {
                    // adjust the last journal item
                    List<byte> values = item.values;
                    // Offset of the address within the entry's values. For an entry starting at
                    // 10, an edit at 11 gives k = 1.
                    int k = (int)(address - item.startAddress);
                    // The end address only grows. For start 10, end 10, k = 1 and a one-byte edit,
                    // the end becomes max(10, 10 + 1 + 1) = 12.
                    item.endAddress = Math.Max(item.endAddress, item.startAddress + k + b.Length);
                    for (int i = 0; i < b.Length; ++i)
                    {
                        // Positions beyond the stored list are appended, and positions inside it
                        // overwrite the earlier value.
                        if (k + i >= values.Count)
                        {
                            values.Add(b[i]);
                        }
                        else
                        {
                            values[k + i] = b[i];
                        }
                    }
                    return;
                }
            }

            // Create a new item
            item = new editJouralItem();
            item.Action = EditActions.Edit;
            item.startAddress = address;
            item.endAddress = address;
            // The timestamp is set only when an entry is created, so merged changes keep the
            // original time.
            item.Timestamp = DateTime.Now;
            item.values = new List<byte>();
            for (int i = 0; i < b.Length; ++i)
            {
                item.values.Add(b[i]);
            }
            Journal.Add(item);
        }

        public void InsertByte(byte[] b, long address)
        {
            editJouralItem item;

            if (Journal.Count > 0)
            {
                item = Journal[Journal.Count - 1];
                // This merges only with a preceding Insert entry, from its start address up to
                // one byte past its end.
                if ((item.Action == EditActions.Insert) &&
                    (address >= item.startAddress) &&
                    (address <= item.endAddress + 1))
                {
                    // adjust the last journal item
                    List<byte> values = item.values;
                    // This is one less than the offset, so position k + 1 + i equals address -
                    // start + i. For start 20 and an insert of two bytes at 22, they land at
                    // indices 2 and 3.
                    int k = (int)(address - item.startAddress - 1);
                    for (int i = 0; i < b.Length; ++i)
                    {
                        values.Insert(k + 1 + i, b[i]);
                    }
                    // The end advances by the number of inserted bytes.
                    item.endAddress += b.Length;
                    return;
                }
            }
            
            // Create a new item
            item = new editJouralItem();
            item.Action = EditActions.Insert;
            item.startAddress = address;
            item.endAddress = address;
            item.Timestamp = DateTime.Now;
            item.values = new List<byte>();
            for (int i = 0; i < b.Length; ++i)
            {
                item.values.Add(b[i]);
            }
            Journal.Add(item);
        }

        /// <summary>
        /// Wraps the byte in a one-element array so it follows the same merging rules as multi-byte
        /// inserts.
        /// </summary>
        public void InsertByte(byte b, long address)
        {
            byte[] bytes = new byte[1];
            bytes[0] = b;
            InsertByte(bytes, address);
        }
    }
}
