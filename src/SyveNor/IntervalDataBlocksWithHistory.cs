/*
 * Keeps an editable byte view as an ordered set of blocks. Each block is a window, an offset and a
 * length, into an in-memory array or a memory-mapped stream, and sits at a start address in the
 * view. Inserts, removals and replacements split, trim, shift and merge these blocks rather than
 * moving the underlying bytes, and reads collect the pieces that cover the requested range. The
 * public edit methods record each change with the undo helper and raise HistoryChanged, while
 * UndoRedo and the private overloads apply changes without recording them. Larger data goes to
 * temporary mapped files and smaller data stays in memory. Saving streams the whole view out in
 * chunks.
 */
namespace SyveNor
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using LogServices;
    using MemoryMappedFiles;
    using System.ComponentModel;
    using Common_Globalization;

    /// <summary>
    /// Holds two parallel lists of equal length, start addresses and block objects, both ordered by
    /// start. Block i covers view addresses from m_Intervals[i] up to m_Intervals[i] plus its
    /// Length. Each start equals the previous start plus the previous length, which VerifyIntegrity
    /// checks. All lookups depend on this ordering for List.BinarySearch. In its result, a negative
    /// value x means the address was not a block start, and ~x - 1 is the index of the block that
    /// contains it.
    /// </summary>
    public class IntervalDataBlocksWithHistory : IDisposable
    {
        #region Protected Fields
        /// <summary>
        /// Byte threshold that decides where data lives. In-memory data with a repeated total above
        /// it is written to a temp file and mapped. A file whose size times repeat count is below
        /// it is read whole into memory. So a byte array of exactly this size stays in memory,
        /// while a file of exactly this size is mapped.
        /// </summary>
        private const int MAX_FILE_SIZE = 16192;
        /// <summary>
        /// View start address of each block, kept ascending and indexed in step with
        /// m_AssociatedObjects. Every edit that changes a block's length must shift the starts of
        /// all later entries by the same amount.
        /// </summary>
        private List<long> m_Intervals = new List<long>();
        /// <summary>
        /// The blocks themselves, each giving Offset and Length into its MemoryData or Stream plus
        /// a ByteType. They are replaced by a new empty collection on Dispose.
        /// </summary>
        private EditedDataBlocksCollection m_AssociatedObjects = new EditedDataBlocksCollection();
        /// <summary>
        /// Builds the ActionItem for each recorded edit. CleanupUndoRedo discards it and creates a
        /// fresh one.
        /// </summary>
        private UndoRedo m_UndoRedoHelper = new UndoRedo();
        /// <summary>
        /// Pre-incremented before each EditedDataObject built in this class and passed to its
        /// constructor. It is reset to zero by Dispose.
        /// </summary>
        private int m_EventCounter = 0;
        /// <summary>
        /// Set by whichever public add runs while no block exists, and reset by Dispose. Flush()
        /// refuses to run unless it is File.
        /// </summary>
        private MainObjectType m_MainStreamType = MainObjectType.None;
        /// <summary>
        /// Name of the source file when the view was loaded from a file, otherwise empty. Save
        /// needs it non-empty, and OnHistoryChanged stamps it on each action item as StreamName.
        /// </summary>
        private string m_MainObjectFileName = "";
        /// <summary>
        /// Message from the last failed LoadFromFile, or the read-only warning from a failed copy.
        /// Exposed through LastError.
        /// </summary>
        private string m_lastError = "";
        /// <summary>
        /// Current position used by the stream-style Read, Write and Seek members. GetValues also
        /// moves it.
        /// </summary>
        private long m_Position;
        #endregion Protected Fields


        #region Public Constructors

        /// <summary>
        /// Does nothing itself; the field initializers give an empty view with no history.
        /// </summary>
        public IntervalDataBlocksWithHistory()
        {
        }

        #endregion Public Constructors

        /// <summary>
        /// Undo of a remove reinserts each saved range back to back from StartAddress, keeping its
        /// byte type. Example: ranges of 3 and 5 at 100 are reinserted at 100 and 103. Redo of a
        /// remove cuts again without recording undo data. Undo of an insert cuts the inserted bytes
        /// and redo inserts them again; undo of a replace cuts the new bytes and reinserts the old.
        /// </summary>
        public void UndoRedo(UndoRedoRequestEventArgs e)
        {
            if (e.UndoRedoAction == UndoRedoAction.Undo)
            {
                switch (e.ActionItem.ActionType)
                {
                    case ActionType.Insert:
                        // An insert is recorded with the length of one copy, so undo cuts that
                        // length times RepeatCount. For example, 4 bytes inserted 3 times removes
                        // 12 bytes at StartAddress. Passing false keeps the cut out of the undo
                        // data.
                        RemoveDataBlock(e.ActionItem.StartAddress, e.ActionItem.Length * e.ActionItem.RepeatCount, false);
                        break;
                    case ActionType.Replace:
                        // The new bytes occupy Length bytes from StartAddress. Once they are cut,
                        // control jumps to the Remove case, which restores the old ranges at the
                        // same address.
                        RemoveDataBlock(e.ActionItem.StartAddress, e.ActionItem.Length, false);
                        goto case ActionType.Remove;
                    case ActionType.Remove:
                        // OldValues holds the saved bytes back to back. totalRowsOffset is both
                        // the read position in that array and the distance from StartAddress at
                        // which each range is reinserted.
                        if (e.ActionItem.OldValuesFileName == null)  //oldValues in Memory
                        {
                            long totalRowsOffset = 0;
                            for (int j = 0; j < e.ActionItem.OldValuesRanges.Count; j++)
                            {
                                long rowLength = e.ActionItem.OldValuesRanges[j].Length;
                                // The private byte-array overload slices rowLength bytes from
                                // totalRowsOffset with a repeat count of 1. It adds the block
                                // without touching the history.
                                AddDataBlock(e.ActionItem.StartAddress + totalRowsOffset, e.ActionItem.OldValues, totalRowsOffset, rowLength, 1, e.ActionItem.OldValuesRanges[j].byteType);
                                totalRowsOffset += e.ActionItem.OldValuesRanges[j].Length;
                            }
                        }
                        else
                        {
                            long totalRowsOffset = 0;
                            for (int j = 0; j < e.ActionItem.OldValuesRanges.Count; j++)
                            {
                                long rowLength = e.ActionItem.OldValuesRanges[j].Length;
                                // The saved old bytes live in a file in the detached local storage
                                // folder. Each range reads the next rowLength bytes of that same
                                // file at the running offset.
                                string filename = System.IO.Path.Combine(Utils.getStoragePath(WorkPath.eDetachedLocalStorage), e.ActionItem.OldValuesFileName) ;
                                // CreateTempFile is false, so the stored file is not copied. It is
                                // read into memory if small, or mapped directly.
                                AddDataBlock(e.ActionItem.StartAddress + totalRowsOffset, filename, totalRowsOffset, rowLength, 1, e.ActionItem.OldValuesRanges[j].byteType, false,null);
                                totalRowsOffset += e.ActionItem.OldValuesRanges[j].Length;
                            }
                        }
                        break;
                }
            }
            else
                switch (e.ActionItem.ActionType)
                {
                    case ActionType.Insert:
                        // Redo of an insert takes the bytes from NewValues when present, otherwise
                        // from the stored file. In the file case a length of -1 takes the whole
                        // file, and the repeat count is applied again.
                        if (e.ActionItem.NewValues != null)
                            AddDataBlock(e.ActionItem.StartAddress, e.ActionItem.NewValues, 0, e.ActionItem.NewValues.Length, e.ActionItem.RepeatCount, ByteType.Inserted);
                        else
                            AddDataBlock(e.ActionItem.StartAddress, System.IO.Path.Combine(Utils.getStoragePath(WorkPath.eDetachedLocalStorage), e.ActionItem.NewValuesFileName), 0, -1, e.ActionItem.RepeatCount, ByteType.Inserted, false, null);
                        break;
                    case ActionType.Remove:
                        long startAddress = e.ActionItem.StartAddress;
                        long length = e.ActionItem.Length;
                        // false here means no undo ranges are collected and no history event is
                        // raised for the redo.
                        RemoveDataBlock(startAddress, length, false);
                        break;
                    case ActionType.Replace:
                        // The private overload cuts data.Length bytes and reinserts them as
                        // Overwritten. The old ranges it returns are not needed for a redo and are
                        // dropped.
                        ReplaceDataBlock(e.ActionItem.StartAddress, e.ActionItem.NewValues);
                        break;

                }

        }

        #region Public Properties

        /// <summary>
        /// Granularity of the first block that lives in a mapped stream, searched in view order. It
        /// is 0 when the view is empty or every block is in memory.
        /// </summary>
        public uint Granularity
        {
            get
            {
                for (int i = 0; i < m_AssociatedObjects.Count; i++)
                {
                    if (DataLocation.MMS == m_AssociatedObjects[i].DataLocation)
                    {
                        return m_AssociatedObjects[i].Stream.Granularity;
                    }
                }

                return 0;
            }
        }
        #endregion Public Properties

        #region Public Events

        /// <summary>
        /// Raised once for each edit made through the public edit methods. UndoRedo, Write and
        /// LoadFromFile do not raise it.
        /// </summary>
        [Category("Action")]
        [Description("Fires when Edit Action was perormed.")]
        public event HistoryChangedRequestHandler HistoryChanged;
        public delegate void HistoryChangedRequestHandler(HistoryChangedEventArgs e);
        /// <summary>
        /// The stream name is only written into the item when a handler is attached. Without
        /// subscribers the item is left as the undo helper built it.
        /// </summary>
        protected virtual void OnHistoryChanged(ActionItem ai)
        {
            if (HistoryChanged != null)
            {
                ai.StreamName = m_MainObjectFileName;
                HistoryChangedEventArgs e = new HistoryChangedEventArgs(ai);
                HistoryChanged(e);
            }
        }

        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// One line per block: view start, location, offset and length. The offset and length use
        /// digit grouping. VerifyIntegrity puts this text in its exception.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_Intervals.Count; i++)
            {
                sb.Append(m_Intervals[i].ToString());
                sb.Append(", ");
                sb.Append(m_AssociatedObjects[i].DataLocation);
                sb.Append(", ");
                sb.Append(m_AssociatedObjects[i].Offset.ToString("###,##0"));
                sb.Append(", ");
                sb.Append(m_AssociatedObjects[i].Length.ToString("###,##0"));
                sb.AppendLine("; ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Walks the blocks with a running sum of lengths. It throws if any block before the last
        /// has zero length, or if a start differs from the sum of all earlier lengths. Example:
        /// lengths 10 and 5 need starts 0, 10 and 15. The first start and the last block's length
        /// are not checked.
        /// </summary>
        public void VerifyIntegrity()
        {
            Int64 totalLengt = 0;
            for (int i = 1; i < m_Intervals.Count; i++)
            {
                if (m_AssociatedObjects[i - 1].Length == 0)
                {
                    throw new Exception("Integrity broken:\n" + this.ToString());
                }
                totalLengt += m_AssociatedObjects[i - 1].Length;
                if (m_Intervals[i] != totalLengt)
                {
                    throw new Exception("Integrity broken:\n" + this.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the current view over the file the view was loaded from. When the view was
        /// started from memory or a stream the name is empty, so it throws instead.
        /// </summary>
        public void Save()
        {
            if (!String.IsNullOrEmpty(this.m_MainObjectFileName))
            {
                this.SaveAs(m_MainObjectFileName);
            }
            else
            {
                throw new Exception("Cannot save because main stream is not the file");
            }
        }

        /// <summary>
        /// Writes the whole edited view to FileName in chunks of bufferLength bytes, stopping when
        /// GetValues returns an empty array at the end, then cuts the file to that length. A mapped
        /// source is shared for reading only, so saving over it fails before anything is written;
        /// Flush saves over it.
        /// </summary>
        public void SaveAs(string FileName)
        {
            // Chunk size requested from GetValues on each pass. The last chunk can be shorter.
            const int bufferLength = 4098;
            long startAddress = 0;
            // OpenOrCreate keeps any existing bytes past the new end. That is why the length is
            // cut after writing, so a shorter edit does not leave stale data behind.
            FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate);
            ByteType[] bt;
            // Byte types are returned but not needed for saving.
            byte[] b = this.GetValues(startAddress, bufferLength, out bt);
            using (BinaryWriter bwrtr = new BinaryWriter(fs))
            {
                // GetValues returns an empty array once startAddress reaches Size, which ends the
                // loop.
                while (b.Length > 0)
                {
                    bwrtr.Write(b);
                    // Advances by the bytes actually returned. For a 10,000-byte view this gives
                    // chunks of 4098, 4098 and 1804.
                    startAddress += b.Length;
                    b = this.GetValues(startAddress, bufferLength, out bt);
                }
                bwrtr.Flush();
                fs.SetLength(startAddress);
            }
        }


        /// <summary>
        /// Same as Dispose. The object stays usable afterwards, which LoadFromFile relies on.
        /// </summary>
        public void Close()
        {
            this.Dispose();
        }
        /// <summary>
        /// Releases in-memory arrays and closes mapped streams for every block. It then resets
        /// lists, history, counter and main-object info, leaving an empty reusable view.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < m_AssociatedObjects.Count; i++)
            {
                EditedDataObject edo = m_AssociatedObjects[i];
                switch (edo.DataLocation)
                {
                    case DataLocation.Memory:
                        edo.MemoryData = null;
                        break;
                    case DataLocation.MMS:
                        edo.Stream.Close();
                        edo.Stream.Dispose();
                        break;
                }
            }
            m_AssociatedObjects = new EditedDataBlocksCollection();
            CleanupUndoRedo();
            m_EventCounter = 0;
            m_Intervals = new List<long>();
            this.m_MainObjectFileName = "";
            this.m_MainStreamType = MainObjectType.None;
        }

        

        /// <summary>
        /// Calls Cleanup on the old helper before replacing it, so the history afterwards is empty.
        /// </summary>
        public void CleanupUndoRedo()
        {
            m_UndoRedoHelper.Cleanup();
            m_UndoRedoHelper = new UndoRedo();
        }
        /// <summary>
        /// The view is first saved in full to a temp file. Dispose then closes every mapped block,
        /// including one mapped from FileName, so the target is no longer held open when the temp
        /// file is copied over it. The view is empty afterwards, and the caller has to load again
        /// to keep working.
        /// </summary>
        public void Flush(string FileName)
        {
            String tempFile = Utils.CreateTempFileName("WorkingSet", "-TmpForSave", HexViewer.Settings.Instance.MainFileGuid);
            this.SaveAs(tempFile);
            this.Dispose();
            System.IO.File.Copy(tempFile, FileName, true);
            System.IO.File.Delete(tempFile);
            
        }
        /// <summary>
        /// Only allowed when the view was loaded from a file. It then overwrites that same file.
        /// </summary>
        public void Flush()
        {
            if (this.m_MainStreamType != MainObjectType.File)
            {
                throw new Exception("Cannot flush " + this.m_MainStreamType.ToString() + " object");
            }
            Flush(this.m_MainObjectFileName);
        }
        #endregion Public Methods

        #region Public Properties
        /// <summary>
        /// Not limited to the view's size. Seek and Write can move it past the end, where reads
        /// return nothing.
        /// </summary>
        public long Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }

        }
        #endregion Public Properties

        #region Private Properties
        /// <summary>
        /// Used so each increment in the AddDataBlock overloads and GetRanges goes through one
        /// place.
        /// </summary>
        private int EventCounter
        {
            get
            {
                return this.m_EventCounter;
            }
            set
            {
                this.m_EventCounter = value;
            }
        }
        #endregion Private Properties

        #region Public Methods
        /// <summary>
        /// The undo item is requested from the helper, with this instance passed in, before
        /// anything is cut. The per-block type ranges produced by the cut are attached to it
        /// afterwards, and then the event is raised.
        /// </summary>
        public void RemoveDataBlock(Int64 startAddress, Int64 length, string Description)
        {
            ActionItem ai = m_UndoRedoHelper.RemoveActionItem(startAddress, length, Description, this);
            List<ByteTypRange> oldValues = RemoveDataBlock(startAddress, length);
            ai.OldValuesRanges = oldValues;
            OnHistoryChanged(ai);
        }

        /// <summary>
        /// Returns the blocks touching the range, keyed by their index. When startAddress falls
        /// inside a block, that block is added first. The end address startAddress + length is
        /// treated as inclusive. Example: with starts 0, 10 and 20, asking for 5 bytes at 5 gives
        /// blocks 0 and 1, and 15 bytes at 5 also gives block 2 because it starts exactly at 20.
        /// </summary>
        public Dictionary<int, EditedDataObject> GetBlocks(Int64 startAddress, Int64 length)
        {
            Dictionary<int, EditedDataObject> hsDobj = new Dictionary<int, EditedDataObject>();
            int ind1 = m_Intervals.BinarySearch(startAddress);
            if (ind1 < 0)
            {
                ind1 = ~ind1;
                hsDobj.Add(ind1 - 1, m_AssociatedObjects[ind1 - 1]);
            }
            int ind2 = m_Intervals.BinarySearch(startAddress + length);
            if (ind2 < 0)
            {
                ind2 = ~ind2; ind2--;
            }
            for (int i = ind1; i <= ind2; i++)
            {
                hsDobj.Add(i, m_AssociatedObjects[i]);
            }
            return hsDobj;
        }
        #endregion Public Methods

        #region Protected Methods
        
        /// <summary>
        /// Overload that collects the removed ranges for undo.
        /// </summary>
        private List<ByteTypRange> RemoveDataBlock(Int64 startAddress, Int64 length)
        {
            return RemoveDataBlock(startAddress, length, true);
        }

        /// <summary>
        /// Cuts length bytes from startAddress by trimming, splitting and dropping blocks, then
        /// shifts later starts down. It returns the ByteType and length of each removed piece in
        /// view order, or null when SaveForUndo is false. The four branches depend on whether the
        /// first removed byte and the last removed byte are each a block start.
        /// </summary>
        private List<ByteTypRange> RemoveDataBlock(Int64 startAddress, Int64 length, bool SaveForUndo)
        {
            List<ByteTypRange> removeValues = null;
            ByteTypRange btr_rem = null;
            if (SaveForUndo) removeValues = new List<ByteTypRange>();
            int iCnt = this.m_Intervals.Count;
            int lastInd = iCnt - 1;
            // This equals Size: the end of the last block.
            long LastAddress = (iCnt > 0) ? m_Intervals[lastInd] + m_AssociatedObjects[lastInd].Length : 0;
            long endAddress = startAddress + length;
            // Keeps the requested length before the clipping below.
            long bytesToRemove = length;
            // An empty view, a start at or past the end, or a non-positive length removes nothing.
            // The result is then an empty list, or null without undo.
            if ((iCnt <= 0) || (startAddress >= LastAddress) || length <= 0)
            {   // Nothign to remove
            }
            else
            {
                // Clips the cut at the end of the view. Example: Size 100, remove 30 at 90 cuts
                // only 10.
                length = Math.Min(length, LastAddress - startAddress);
                int ind1 = this.m_Intervals.BinarySearch(startAddress);
                // Searches for the address of the last removed byte, not the one after it. A hit
                // therefore means the cut ends with the first byte of a block.
                int ind2 = this.m_Intervals.BinarySearch(startAddress + length - 1);
                //ind1 and ind2 are negative and is binary complement of index after intreval has been inserted.

                //NOre For Developer: if Result is negative value, you can use ~ operator (bitwise complement) 
                //to get index of the first element that is larger than the search value.
                if ((ind1 < 0) && (ind2 < 0))
                {   // either start nor end not found in the intervals list
                    ind1 = ~ind1; ind1--;
                    ind2 = ~ind2; ind2--;
                    // Both ends fall inside one block, so only that block changes.
                    if (ind1 == ind2)   // the start and end are within single block
                    {
                        // The cut reaches the block's end, so the block only shrinks. Example:
                        // block at 10 of length 20, remove 5 at 25: 10+20 equals 30, the length
                        // becomes 15 and every later start drops by 5.
                        if ((m_Intervals[ind1] + m_AssociatedObjects[ind1].Length) == (startAddress + length))
                        {   // this removes to the very end of the block
                            if (SaveForUndo)
                            {
                                btr_rem = new ByteTypRange();
                                btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                                btr_rem.Length = length;
                                removeValues.Add(btr_rem);
                            }
                            this.m_AssociatedObjects[ind1].Length -= length;
                            for (int i = ind1 + 1; i < m_Intervals.Count; i++)
                            {
                                m_Intervals[i] -= length;
                            }
                        }
                        else
                        {   // this woul split block presumably at address to which 1 would be added in below code
                            // The cut is strictly inside the block, so the block becomes a front
                            // piece and a back piece. Example: block at 10, offset 0, length 20,
                            // remove 5 at 14. The front has length 4. The back has length 20-4-5 =
                            // 11 and offset 9, and starts at 14 because the removed bytes are
                            // gone.
                            if (SaveForUndo)
                            {
                                btr_rem = new ByteTypRange();
                                btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                                btr_rem.Length = length;
                                removeValues.Add(btr_rem);
                            }
                            EditedDataObject edo = m_AssociatedObjects[ind1].Clone();
                            EditedDataObject edo1 = m_AssociatedObjects[ind1].Clone();
                            edo.Length = startAddress - m_Intervals[ind1]; //Note: m_Intervals[ind1]  may not be startAddress. So this is length from start of block that contins removeStartAddress
                            long oldLength = m_Intervals[ind1] + m_AssociatedObjects[ind1].Length;
                            long oldDDLength = m_AssociatedObjects[ind1].Length;
                            // Removes the single block at ind1 so the trimmed front clone can take
                            // its place.
                            m_AssociatedObjects.RemoveAt(ind1, ind1);
                            m_AssociatedObjects.Insert(ind1, edo); //Copy of edo will now replace block at cur ind1 interval.

                            if (oldLength >= (startAddress + length))
                            {   // Add second part
                                edo1.Length = (oldDDLength - edo.Length - length);
                                edo1.Offset = edo.Offset + edo.Length + length;
                                m_AssociatedObjects.Insert(ind1 + 1, edo1);
                                m_Intervals.Insert(ind1 + 1, startAddress);
                                for (int i = ind1 + 2; i < m_Intervals.Count; i++)
                                {
                                    // Inside a single block the cut is never clipped, because
                                    // clipping makes it reach the end of the last block, which the
                                    // branch above handles. So bytesToRemove equals length here.
                                    m_Intervals[i] -= bytesToRemove;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The cut starts inside block ind1 and ends inside a later block ind2. ll
                        // accumulates the bytes removed before the last block.
                        long ll = 0;

                        // Bytes of the first block that stay, in front of the cut.
                        long delta = startAddress - m_Intervals[ind1];
                        if (SaveForUndo)
                        {
                            btr_rem = new ByteTypRange();
                            btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                            btr_rem.Length = (m_AssociatedObjects[ind1].Length - delta);
                            removeValues.Add(btr_rem);
                        }
                        ll = m_AssociatedObjects[ind1].Length - delta;
                        m_AssociatedObjects[ind1].Length = delta;
                        ind1++;
                        // Drops the start of each whole block between the two ends. RemoveAt(ind1)
                        // is repeated because the list shifts each time. The block objects are
                        // still in place, so index i still reads their lengths.
                        for (int i = ind1; i < ind2; i++)
                        {
                            m_Intervals.RemoveAt(ind1);
                            ll += m_AssociatedObjects[i].Length;
                            if (SaveForUndo)
                            {
                                btr_rem = new ByteTypRange();
                                btr_rem.byteType = this.m_AssociatedObjects[i].ByteType;
                                btr_rem.Length = m_AssociatedObjects[i].Length;
                                removeValues.Add(btr_rem);
                            }
                        }
                        if (ind2 > ind1)
                        {
                            // Removes the whole middle blocks ind1..ind2-1 in one call. The block
                            // that held the cut's end now sits at ind1.
                            m_AssociatedObjects.RemoveAt(ind1, ind2 - 1);
                        }
                        // What is left of the cut is taken from the front of that last block by
                        // advancing its offset.
                        delta = length - ll;
                        if (SaveForUndo)
                        {
                            btr_rem = new ByteTypRange();
                            btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                            btr_rem.Length = delta;
                            removeValues.Add(btr_rem);
                        }

                        m_AssociatedObjects[ind1].Offset += delta; ;
                        m_AssociatedObjects[ind1].Length -= delta;
                        // Its new start is right after the kept part of the first block.
                        m_Intervals[ind1] = m_Intervals[ind1 - 1] + m_AssociatedObjects[ind1 - 1].Length;

                        // A block emptied by the cut is dropped. Otherwise the shift below starts
                        // after it. Example: blocks of 10 at 0, 10 and 20, remove 15 at 5. Block 0
                        // keeps 5 bytes, block 1 becomes empty and is dropped, and the third block
                        // moves from 20 to 5.
                        if (m_AssociatedObjects[ind1].Length == 0)
                        {
                            m_Intervals.RemoveAt(ind1);
                            m_AssociatedObjects.RemoveAt(ind1, ind1);
                        }
                        else ind1++;
                        for (int i = ind1; i < m_Intervals.Count; i++) m_Intervals[i] -= length;
                    }
                }
                else if ((ind1 < 0) && (ind2 >= 0))
                {
                    // The cut starts inside a block and its last byte is the first byte of block
                    // ind2.
                    ind1 = ~ind1;
                    ind1--;

                    long ll = 0;
                    long delta = startAddress - m_Intervals[ind1];

                    ll = m_AssociatedObjects[ind1].Length - delta;
                    // The first block keeps only the bytes before the cut.
                    m_AssociatedObjects[ind1].Length = delta;


                    if (SaveForUndo)
                    {
                        btr_rem = new ByteTypRange();
                        btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                        btr_rem.Length = ll;
                        removeValues.Add(btr_rem);
                    }

                    ind1++;
                    // Whole blocks between the two ends are dropped, adding their lengths to ll.
                    for (int i = ind1; i < ind2; i++)
                    {
                        m_Intervals.RemoveAt(ind1);
                        ll += m_AssociatedObjects[i].Length;
                        if (SaveForUndo)
                        {
                            btr_rem = new ByteTypRange();
                            btr_rem.byteType = this.m_AssociatedObjects[i].ByteType;
                            btr_rem.Length = m_AssociatedObjects[i].Length;
                            removeValues.Add(btr_rem);
                        }
                    }
                    if (ind2 > ind1)
                    {
                        m_AssociatedObjects.RemoveAt(ind1, ind2 - 1);
                    }

                    // Since the last removed byte is the first byte of this block, exactly one
                    // byte is cut from its front.
                    m_AssociatedObjects[ind1].Length -= 1;
                    m_AssociatedObjects[ind1].Offset += 1;
                    // Its old start minus the bytes cut before it gives the new start. Example:
                    // blocks of 10 at 0 and 10, remove 6 at 5. The second block becomes 9 bytes at
                    // 5, and a block at 20 moves to 14.
                    m_Intervals[ind1] -= ll;

                    if (SaveForUndo)
                    {
                        btr_rem = new ByteTypRange();
                        btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                        btr_rem.Length = 1;
                        removeValues.Add(btr_rem);
                    }


                    if (m_AssociatedObjects[ind1].Length == 0)
                    {
                        m_Intervals.RemoveAt(ind1);
                        m_AssociatedObjects.RemoveAt(ind1, ind1);
                    }
                    else ind1++;
                    for (int i = ind1; i < m_Intervals.Count; i++)
                        m_Intervals[i] -= length;

                }
                else if (ind1 >= 0 && ind2 < 0)
                {

                    // The cut starts exactly at block ind1 and ends inside block ind2.
                    ind2 = ~ind2; ind2--;

                    long ll = 0;
                    // Whole blocks from the start up to ind2 are dropped, and their lengths summed
                    // in ll.
                    for (int i = ind1; i < ind2; i++)
                    {
                        m_Intervals.RemoveAt(ind1);
                        ll += m_AssociatedObjects[i].Length;
                        if (SaveForUndo)
                        {
                            btr_rem = new ByteTypRange();
                            btr_rem.byteType = this.m_AssociatedObjects[i].ByteType;
                            btr_rem.Length = m_AssociatedObjects[i].Length;
                            removeValues.Add(btr_rem);
                        }
                    }
                    if (ind2 > ind1)
                    {
                        m_AssociatedObjects.RemoveAt(ind1, ind2 - 1);
                    }

                    // Bytes removed from the front of the block that holds the end. The start that
                    // block had, minus ll, equals startAddress.
                    long delta = (length - ll);
                    m_AssociatedObjects[ind1].Length -= (delta);
                    m_AssociatedObjects[ind1].Offset += (delta);
                    m_Intervals[ind1] -= ll;

                    if (SaveForUndo)
                    {
                        btr_rem = new ByteTypRange();
                        btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                        btr_rem.Length = (delta);
                        removeValues.Add(btr_rem);
                    }


                    if (m_AssociatedObjects[ind1].Length == 0)
                    {
                        m_Intervals.RemoveAt(ind1);
                        m_AssociatedObjects.RemoveAt(ind1, ind1);
                    }
                    else ind1++;

                    for (int i = ind1; i < m_Intervals.Count; i++)
                    {
                        m_Intervals[i] -= length;
                    }

                }
                else if (ind1 >= 0 && ind2 >= 0)
                {
                    // Both ends are block starts. Whole blocks from ind1 up to ind2 are dropped,
                    // and one byte, the first of block ind2, is cut. Example: blocks of 10 at 0,
                    // 10 and 20, remove 11 at 10. Block 1 is dropped and block 2 becomes 9 bytes
                    // at 10.
                    for (int i = ind1; i < ind2; i++)
                    {
                        m_Intervals.RemoveAt(ind1);
                        if (SaveForUndo)
                        {
                            btr_rem = new ByteTypRange();
                            btr_rem.byteType = this.m_AssociatedObjects[i].ByteType;
                            btr_rem.Length = m_AssociatedObjects[i].Length;
                            removeValues.Add(btr_rem);
                        }
                    }

                    if (ind2 > ind1)
                    {
                        m_AssociatedObjects.RemoveAt(ind1, ind2 - 1);
                    }

                    m_AssociatedObjects[ind1].Length -= 1;
                    m_AssociatedObjects[ind1].Offset += 1;
                    // The trimmed block now begins where the cut began.
                    m_Intervals[ind1] = startAddress;

                    if (SaveForUndo)
                    {
                        btr_rem = new ByteTypRange();
                        btr_rem.byteType = this.m_AssociatedObjects[ind1].ByteType;
                        btr_rem.Length = 1;
                        removeValues.Add(btr_rem);
                    }


                    if (m_AssociatedObjects[ind1].Length == 0)
                    {
                        m_Intervals.RemoveAt(ind1);
                        m_AssociatedObjects.RemoveAt(ind1, ind1);
                    }
                    else
                    {
                        ind1++;
                    }
                    for (int i = ind1; i < m_Intervals.Count; i++)
                    {
                        m_Intervals[i] -= length;
                    }
                }


                // Joins neighbours that the cut made adjacent, when they are contiguous windows of
                // the same kind and type.
                MergeBlocks();
            }

            return removeValues;
        }

        /// <summary>
        /// Recorded as a remove of data.Length bytes and then retyped as Replace. The new bytes are
        /// kept for redo and the removed type ranges for undo.
        /// </summary>
        public void ReplaceDataBlock(Int64 startAddress, Byte[] data, string description)
        {
            ActionItem ai = m_UndoRedoHelper.RemoveActionItem(startAddress, data.Length, description, this);
            ai.ActionType = ActionType.Replace;
            ai.NewValues = data;
            ai.OldValuesRanges = ReplaceDataBlock(startAddress, data);
            OnHistoryChanged(ai);
        }

        /// <summary>
        /// Cuts data.Length bytes and inserts the new ones at the same address. Because the cut is
        /// clipped at the end of the view, a replace near the end grows the view. Example: with
        /// Size 100, replacing 10 bytes at 95 cuts 5, inserts 10, and gives Size 105.
        /// </summary>
        private List<ByteTypRange> ReplaceDataBlock(Int64 startAddress, Byte[] data)
        {
            List<ByteTypRange> oldValues = RemoveDataBlock(startAddress, data.Length);
            AddDataBlock(startAddress, data, 0, data.Length, 1, ByteType.Overwritten);
            return oldValues;
        }

        /// <summary>
        /// The first block added to an empty view makes it a memory-based view with no file name,
        /// so Save and Flush() will refuse it.
        /// </summary>
        public void AddDataBlock(Int64 startAddress, Byte[] data, ByteType byteType, int RepeatCount, string description)
        {
            if (m_AssociatedObjects.Count == 0)
            {
                m_MainStreamType = MainObjectType.Memory;
                m_MainObjectFileName = "";
            }

            AddDataBlock(startAddress, data, 0, data.Length, RepeatCount, byteType);
            // The insert is recorded with the length of one copy plus the repeat count, matching
            // how UndoRedo multiplies them back.
            ActionItem ai = m_UndoRedoHelper.Push(ActionType.Insert, startAddress, data.Length, data, RepeatCount, description, null);
            OnHistoryChanged(ai);
        }

        /// <summary>
        /// Stores length bytes of data from Offset (all of it when length is -1), repeated
        /// RepeatCount times. Example: 100 bytes repeated 3 times is 300
        /// bytes. A total above MAX_FILE_SIZE is written to a temp file and mapped; a smaller total
        /// stays in memory.
        /// </summary>
        private EditedDataObject AddDataBlock(Int64 startAddress, Byte[] data, long Offset, long length, int RepeatCount, ByteType byteType)
        {
            EditedDataObject edo;
            // A negative length means everything from Offset to the end of the array.
            if (length < 0) length = data.Length - Offset;
            // Example: 100 bytes repeated 3 times gives 300.
            int totalLength = (int)length * RepeatCount;

            if (totalLength > MAX_FILE_SIZE)
            {   // convert large memory block into temp file
                // The repeated bytes are written into a new WorkingSet temp file, tied to the main
                // file's GUID.
                string FileSpec = Utils.CreateTempFileName("WorkingSet", "-MemBytes",HexViewer.Settings.Instance.MainFileGuid);
                FileStream fs = new FileStream(FileSpec, FileMode.Create);
                using (BinaryWriter wr = new BinaryWriter(fs))
                {
                    for (int i = 0; i < RepeatCount; i++)
                    {
                        wr.Write(data, (int)Offset, (int)length);
                    }
                }
                {
                    MemoryMappedStream ms = new MemoryMappedStream();
                    ms.LoadFromFile(FileSpec, 0);
                    // The repeats are already in the file, so the mapped block is added with a
                    // count of 1 over the whole mapped length.
                    edo = this.AddDataBlock(startAddress, 0, ms.Length, ms, 1, byteType);
                }
            }
            else
            {
                // A single copy keeps the caller's array with its original Offset. A repeated copy
                // gets a new array that starts at 0.
                EditedDataObject mb = new EditedDataObject((RepeatCount == 1) ? Offset : 0, totalLength, DataLocation.Memory, ++this.EventCounter, null, byteType, false);
                if (RepeatCount == 1)
                {
                    mb.MemoryData = data;
                }
                else
                {
                    // Example: 4 bytes repeated 3 times fills a 12-byte array with copies at 0, 4
                    // and 8.
                    byte[] nd = new byte[totalLength];
                    for (int i = 0; i < RepeatCount; i++)
                        Buffer.BlockCopy(data, (int)Offset, nd, (int)(length * i), (int)length);

                    mb.MemoryData = nd;
                }
                this.AddInterval(startAddress, mb);
                edo = mb;
            }
            return edo;
        }


        /// <summary>
        /// The first block added to an empty view makes this file the main object, so Save and
        /// Flush() write back to it. The source is copied to a temp file before mapping.
        /// </summary>
        public void AddDataBlock(Int64 startAddress, String fileSpec,
            int RepeatCount, ByteType byteType, string description, ProgressChangedEventHandler callback)
        {
            if (this.m_AssociatedObjects.Count == 0)
            {
                this.m_MainStreamType = MainObjectType.File;
                this.m_MainObjectFileName = fileSpec;
            }
            EditedDataObject edo = this.AddDataBlock(startAddress, fileSpec, 0, -1, RepeatCount, byteType, true, callback);
            // The insert is recorded with the length of one copy. Example: a 1000-byte file
            // repeated 3 times gives a 3000-byte block, recorded as 1000.
            OnHistoryChanged(this.m_UndoRedoHelper.Push(ActionType.Insert, startAddress, edo.Length / RepeatCount, fileSpec, RepeatCount, description, null));
        }

        /// <summary>
        /// Sets Position and returns it without checking it against Size. End counts back from the
        /// last byte: with Size 100, offset 0 gives 99 and offset 9 gives 90.
        /// </summary>
        public long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.m_Position = offset;
                    break;
                case SeekOrigin.Current:
                    this.m_Position = this.m_Position + offset;
                    break;
                case SeekOrigin.End:
                    this.m_Position = this.Size - 1 - offset;
                    break;
            }
            return m_Position;
        }

        /// <summary>
        /// Reads buffer.Length bytes at Position. GetValues leaves Position at the end of what it
        /// returned, so repeated calls read on.
        /// </summary>
        public int Read(byte[] buffer, out ByteType[] byteType)
        {
            int bytesRead = Read(buffer, this.Position, out byteType);
            return bytesRead;
        }
        public int Read(byte[] buffer, long offset, out ByteType[] byteType)
        {
            return Read(buffer, offset, buffer.Length, out byteType);
        }

        /// <summary>
        /// Overwrites buffer.Length bytes at offset through the private replace. Nothing is
        /// recorded in history and no event is raised.
        /// </summary>
        public int Write(byte[] buffer, long offset)
        {
            ReplaceDataBlock(offset, buffer);
            return buffer.Length;
        }

        /// <summary>
        /// Copies the requested slice first because the replace takes a whole array. Position then
        /// advances by count.
        /// </summary>
        public int Write(byte[] buffer, int offset, int count)
        {
            byte[] data = new byte[count];
            Buffer.BlockCopy(buffer, offset, data, 0, count);
            this.Position += Write(data, this.Position);
            return count;
        }

        /// <summary>
        /// Resets the view, then adds the whole file as one Unchanged block at 0 without recording
        /// history. A temp copy is made only when createTempFile is set. Any failure is caught: its
        /// message goes to LastError and the log, and false is returned.
        /// </summary>
        public bool LoadFromFile(string FileSpec, Int32 RepeatCount, Int64 FileSize, ProgressChangedEventHandler callback, bool createTempFile)
        {
            try
            {
                this.Close();
                AddDataBlock(0, FileSpec, 0, -1, RepeatCount, ByteType.Unchanged, createTempFile, callback);
                this.m_MainStreamType = MainObjectType.File;
                this.m_MainObjectFileName = FileSpec;
                return true;
            }
            catch (Exception e)
            {
                this.m_lastError = e.Message;
                Log.LogThis("IntervalDataBlocks.LoadFromFile faled: " + e.Message, eloglevel.info);
                return false;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        private EditedDataObject AddDataBlock(Int64 startAddress, String fileSpec, Int64 Offset, Int64 Length,
            int RepeatCount, ByteType byteType, bool CreateTempFile, ProgressChangedEventHandler callback)
        {
            // A device (drive or volume, decided first) and a spec with ':' after the drive letter
            // (an alternate data stream) skip the existence check and, below, the size check: they
            // are never read into memory. A device is not copied either, so it opens read-only.
            bool device = MemoryMappedStream.IsDevice(fileSpec);
            if (!device && !File.Exists(fileSpec) && fileSpec.LastIndexOf(':') < 2)
            {
                throw new Exception("File '" + fileSpec + "' does not exist");
            }
            try
            {
                if (HexViewer.Settings.Instance.VerboseLogging)
                {
                    Log.LogThis("Adding Data Block from file: " + fileSpec, eloglevel.info);
                }
                FileInfo fi = null;
                // FileInfo is only built for plain files, so a device or alternate stream never
                // takes the in-memory path below.
                if (!device && fileSpec.LastIndexOf(':') < 2) //not Alternate Data Stream
                {
                    fi = new FileInfo(fileSpec);
                }
                // Example: a 10,000-byte file repeated once is read into memory, while repeated
                // twice, 20,000 bytes, it is mapped.
                if (fi != null && ((fi.Length * RepeatCount) < MAX_FILE_SIZE))
                {
                    if (HexViewer.Settings.Instance.VerboseLogging)
                    {
                        Log.LogThis("File is small converting it to sequence of bytes in memory", eloglevel.info);
                    }
                    FileStream fs = new FileStream(fileSpec, FileMode.Open, FileAccess.Read);
                    using (BinaryReader rdr = new BinaryReader(fs))
                    {
                        // The small-file check keeps this cast in range. Offset and Length then
                        // slice the bytes in the byte-array overload.
                        byte[] b = rdr.ReadBytes((Int32)fs.Length);

                        return this.AddDataBlock(startAddress, b, Offset, Length, RepeatCount, byteType);
                    }

                }

                // Writes a WorkingSet .info file that names the source path. Any failure here is
                // ignored so loading goes on.
                if (CreateTempFile)
                {
                    try
                    {
                        String tempStorageInfoSpec = Utils.CreateTempFileName("WorkingSet", ".info",HexViewer.Settings.Instance.MainFileGuid);
                        using (TextWriter wr = new StreamWriter(tempStorageInfoSpec))
                        {
                            wr.WriteLine(fileSpec);
                            wr.Close();
                        }
                    }
                    catch { }
                }

                {
                    bool success = false;
                    string tempFileName;
                    // The copy goes to a new WorkingSet temp file, reporting progress through
                    // callback. success stays false when no copy is attempted.
                    if (CreateTempFile && !device)
                    {
                        tempFileName = Utils.CreateTempFileName("WorkingSet", "-MappedFile",HexViewer.Settings.Instance.MainFileGuid);
                        success = ADS.CopyStream(fileSpec, tempFileName, callback);
                    }
                    else
                    {
                        // Without a temp copy the original file itself is mapped.
                        tempFileName = fileSpec;
                    }
                    // Reached when the copy succeeded or no copy was wanted. Either way editing is
                    // allowed again.
                    if (success || CreateTempFile == false)
                    {
                        if (HexViewer.Settings.Instance.VerboseLogging)
                        {
                            Log.LogThis(string.Format("Copy File to: {0}", tempFileName), eloglevel.info);
                        }
                        MemoryMappedStream mmsNewData = new MemoryMappedStream();
                        mmsNewData.LoadFromFile(tempFileName, 0);
                        EditedDataObject cc = this.AddDataBlock(startAddress, Offset, Length, mmsNewData, RepeatCount, byteType);
                        HexViewer.Settings.Instance.EditingSuspended = false;
                        return cc;
                    }
                    else
                    {
                        // The copy failed (a device is not copied), so the original is opened
                        // directly. Outside WriteShare mode editing is suspended, and the message
                        // goes to LastError only when a temp copy was requested.
                        MemoryMappedStream mmsNewData = new MemoryMappedStream();
                        mmsNewData.LoadFromFile(fileSpec, 0);
                        EditedDataObject cc = this.AddDataBlock(startAddress, Offset, Length, mmsNewData, RepeatCount, byteType);
                        if (HexViewer.Settings.Instance.EditMode != HexViewer.EditMode.WriteShare)
                        {
                            HexViewer.Settings.Instance.EditingSuspended = true;

                            string cap = String.Format(CommonGlobalization.Instance.Translate("File '{0}' cannot be open in the mode allowing editing.\n\nOpening in read-only mode."), fileSpec);
                            string hdr = CommonGlobalization.Instance.Translate("File cannot ne edited");
                            if (CreateTempFile)
                            {
                                this.m_lastError = cap;
                            }
                        }
                        return cc;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }


        }

        /// <summary>
        /// The first block added to an empty view makes it a stream-based view with no file name.
        /// The block covers the stream from offset for stream.Length bytes.
        /// </summary>
        public void AddDataBlock(Int64 startAddress, Int64 offset, MemoryMappedStream stream, ByteType byteType, int RepeatCount, string description)
        {
            if (this.m_AssociatedObjects.Count == 0)
            {
                this.m_MainStreamType = MainObjectType.MMS;
                this.m_MainObjectFileName = "";
            }
            EditedDataObject edo = AddDataBlock(startAddress, offset, stream.Length, stream, RepeatCount, byteType);
            OnHistoryChanged(this.m_UndoRedoHelper.Push(ActionType.Insert, startAddress, edo.Length / RepeatCount, stream, RepeatCount, description, null));
        }

        /// <summary>
        /// With one copy the block is a window on the given stream. Length -1 means the stream's
        /// full Size.
        /// </summary>
        private EditedDataObject AddDataBlock(Int64 startAddress, Int64 offset, Int64 Length, MemoryMappedStream stream, int RepeatCount, ByteType byteType)
        {
            EditedDataObject edo = null;
            if (RepeatCount == 1)
            {
                if (Length == -1)
                {
                    edo = new EditedDataObject(offset, stream.Size, DataLocation.MMS, ++this.EventCounter, stream, byteType,false);
                }
                else
                {
                    edo = new EditedDataObject(offset, Length, DataLocation.MMS, ++this.EventCounter, stream, byteType,false);
                }
            }
            else
            {
                // With repeats, each pass rewinds the source to offset and appends everything up
                // to where Read returns 0 into a new stream. The block built on the last pass,
                // covering the whole new stream, is the one added.
                MemoryMappedStream newMMS = new MemoryMappedStream();
                for (int i = 0; i < RepeatCount; i++)
                {
                    byte[] b = new byte[32768];
                    int bytesRead;
                    stream.Position = offset;
                    while ((bytesRead = stream.Read(b)) > 0)
                    {
                        newMMS.Write(b, 0, bytesRead);
                    }
                    edo = new EditedDataObject(offset, newMMS.Size, DataLocation.MMS, ++this.EventCounter, newMMS, byteType,false);
                }
            }
            this.AddInterval(startAddress, edo);
            return edo;
        }

        /// <summary>
        /// Places dataObject so its first byte sits at startAddress, then shifts every later block
        /// by its length. In-memory data may be merged into a neighbouring memory block of the same
        /// type instead of becoming a block of its own.
        /// </summary>
        private void AddInterval(Int64 startAddress, EditedDataObject dataObject)
        {
            // Valid starts run from 0 up to Size inclusive, where Size means append. Example: with
            // Size 100, 100 is accepted and 101 throws.
            if (startAddress < 0 || (m_Intervals.Count > 0 && startAddress > m_Intervals[m_Intervals.Count - 1] + m_AssociatedObjects[m_Intervals.Count - 1].Length))
            {
                throw new Exception(string.Format("AddInterrval start address:{0} is invalid", startAddress));
            }
            int ind1;
            // The first block is taken at whatever start is given.
            if (m_Intervals.Count == 0)
            {
                this.m_AssociatedObjects.Insert(0, dataObject);
                this.m_Intervals.Add(startAddress);
                return;
            }
            else
            {
                ind1 = this.m_Intervals.BinarySearch(startAddress);
                // An append exactly at Size is not a block start, but it is treated like one at
                // index Count. That way it can merge onto the end of the last block.
                if (ind1 < 0 && (~ind1) == m_Intervals.Count && (~ind1) > 0 &&
                    (m_Intervals[(~ind1) - 1] + m_AssociatedObjects[(~ind1) - 1].Length == startAddress))
                {
                    ind1 = ~ind1;
                }

                if (ind1 >= 0)
                {   // found directly in intervals
                    // Tries to put the new bytes in front of block ind1 first, then at the end of
                    // block ind1-1. Only when neither merges is it inserted as its own block.
                    if (!mergeAtStart(ind1, dataObject))
                    {
                        if (!mergeAtEnd(ind1 - 1, dataObject))
                        {
                            this.m_AssociatedObjects.Insert(ind1, dataObject);
                            this.m_Intervals.Insert(ind1, startAddress);
                            // The new block sits at ind1 and keeps startAddress, so shifting
                            // starts with the block after it.
                            ind1++;
                        }
                        else
                        {
                            // nothing needs to be done. It has already been merged
                        }
                    }
                    else
                    {   // nothign needs to be done it hasalready been merged
                        // Block ind1 keeps its start but grew, so only the blocks after it shift.
                        // In the merge-at-end case ind1 is left unchanged, so shifting starts at
                        // ind1.
                        ind1++;
                    }
                }
                else
                { //Start address is within the interval
                    m_AssociatedObjects.InsertIntoBlock(1, 1, dataObject); //Make room for dit inside large block: original block is broken apart
                    ind1 = ~ind1;
                    // RelativeOffset is the distance from the containing block's start. When both
                    // are memory blocks of the same type, the new bytes are spliced into it.
                    bool merged = this.subMergeWith(ind1 - 1, startAddress - m_Intervals[ind1 - 1], dataObject);
                    if (!merged)
                    {
                        // Otherwise the containing block is split around the insert point.
                        // Example: block at 10, offset 0, length 20, insert 5 at 14. The first
                        // part has length 4. The new block goes in at 14. The second part has
                        // length 16 and offset 4, and the shift moves it to 19.
                        EditedDataObject first = m_AssociatedObjects[ind1 - 1].Clone();
                        EditedDataObject last = m_AssociatedObjects[ind1 - 1].Clone();
                        long newLenght = startAddress - m_Intervals[ind1 - 1];
                        first.Length = newLenght;
                        last.Length -= first.Length;
                        last.Offset += newLenght;
                        this.m_AssociatedObjects[ind1 - 1] = first;

                        m_Intervals.Insert(ind1, startAddress);
                        m_AssociatedObjects.Insert(ind1, dataObject);

                        m_Intervals.Insert(ind1 + 1, startAddress);
                        m_AssociatedObjects.Insert(ind1 + 1, last);
                        ind1++;

                    }
                }

            }
            // Shifts every block from ind1 on by the inserted length, so the starts stay equal to
            // the running sum of lengths.
            for (int i = m_Intervals.Count - 1; i >= ind1; i--)
                m_Intervals[i] += dataObject.Length;
        }

        /// <summary>
        /// Appends the new block's window to the end of block Idx when both are in memory and have
        /// the same type. The result is a fresh array with offset 0. It returns false otherwise,
        /// including when Idx is out of range.
        /// </summary>
        bool mergeAtEnd(int Idx, EditedDataObject edo)
        {
            if (Idx < 0) return false;
            if (Idx >= m_Intervals.Count) return false;
            if (
                edo.DataLocation == DataLocation.Memory &&
                m_AssociatedObjects[Idx].DataLocation == DataLocation.Memory && m_AssociatedObjects[Idx].ByteType == edo.ByteType)
            {
                EditedDataObject me = m_AssociatedObjects[Idx];
                byte[] data = new byte[me.Length + edo.Length];
                byte[] dat1 = me.MemoryData;
                long len1 = me.Length;
                long off1 = me.Offset;
                byte[] dat2 = edo.MemoryData;
                long len2 = edo.Length;
                long off2 = edo.Offset;
                
                Buffer.BlockCopy(dat1, (int)off1, data, 0, (int)len1);
                Buffer.BlockCopy(dat2, (int)off2, data, (int)len1, (int)len2);

                me.MemoryData = data;
                me.Offset = 0;
                me.Length = data.Length;

                return true;

            }
            return false;
        }

        /// <summary>
        /// Like mergeAtEnd, but the new bytes go before the existing ones. Block Idx therefore
        /// keeps its start address while growing.
        /// </summary>
        bool mergeAtStart(int Idx, EditedDataObject edo)
        {
            if (Idx < 0) return false;
            if (Idx >= m_Intervals.Count) return false;

            if (
                edo.DataLocation == DataLocation.Memory &&
                m_AssociatedObjects[Idx].DataLocation == DataLocation.Memory && m_AssociatedObjects[Idx].ByteType == edo.ByteType)
            {
                EditedDataObject me = m_AssociatedObjects[Idx];
                byte[] data = new byte[me.Length + edo.Length];
                byte[] dat1 = me.MemoryData;
                long len1 = me.Length;
                long off1 = me.Offset;
                byte[] dat2 = edo.MemoryData;
                long len2 = edo.Length;
                long off2 = edo.Offset;

                Buffer.BlockCopy(dat2, (int)off2, data, 0, (int)len2);
                for (int i = 0; i < len1; i++)
                {
                    data[i + len2] = dat1[i + off1];
                }
                me.MemoryData = data;
                me.Offset = 0;
                me.Length = data.Length;

                return true;
            }
            return false;

        }

        /// <summary>
        /// Builds a fresh array: the block's bytes before RelativeOffset, then the new bytes, then
        /// the rest. Example: block bytes ABCD, offset 2, new XY gives ABXYCD with offset 0. It
        /// applies only to two memory blocks of the same type.
        /// </summary>
        private bool subMergeWith(int Idx, long RelativeOffset, EditedDataObject edo)
        {
            if (Idx < 0) return false;
            if (Idx >= m_Intervals.Count) return false;

            if ((edo.DataLocation == DataLocation.Memory &&
                m_AssociatedObjects[Idx].DataLocation == DataLocation.Memory) && m_AssociatedObjects[Idx].ByteType == edo.ByteType)
            {
                EditedDataObject me = m_AssociatedObjects[Idx];
                byte[] data = new byte[me.Length + edo.Length];
                byte[] dat1 = me.MemoryData;
                long len1 = me.Length;
                long off1 = me.Offset;
                byte[] dat2 = edo.MemoryData;
                long len2 = edo.Length;
                long off2 = edo.Offset;

                for (int i = 0; i < RelativeOffset; i++)
                {   //add first part
                    data[i] = dat1[i + off1];
                }

                for (int i = 0; i < len2; i++)
                {   //add second part
                    data[i + RelativeOffset] = dat2[i + off2];
                }

                for (int i = (int)RelativeOffset; i < len1; i++)
                {
                    data[i + len2] = dat1[i + off1];
                }
                me.MemoryData = data;
                me.Offset = 0;
                me.Length = data.Length;

                return true;
            }
            return false;
        }

        #endregion Protected Methods

        #region IDataBlockStream Members

        /// <summary>
        /// Copies the GetValues result to the front of dataRow. It returns the count, which is less
        /// than chunkSize at the end of the view and 0 past it.
        /// </summary>
        public Int32 Read(Byte[] dataRow, Int64 Offset, Int32 chunkSize, out ByteType[] byteType)
        {
            Byte[] buf = this.GetValues(Offset, chunkSize, out byteType);
            buf.CopyTo(dataRow, 0);
            return buf.Length;
        }

        /// <summary>
        /// Reads at Position and advances it. The bytes are decoded in the machine's byte order by
        /// BitConverter. A read that comes up short leaves the missing bytes as zero.
        /// </summary>
        public Int16 ReadInt16()
        {
            ByteType[] bt;
            byte[] buf = new byte[2];
            Read(buf, out bt);
            return BitConverter.ToInt16(buf, 0);
        }

        public int ReadInt32()
        {
            ByteType[] bt;
            byte[] buf = new byte[4];
            Read(buf, out bt);
            return BitConverter.ToInt32(buf, 0);
        }

        public Int64 ReadInt64()
        {
            ByteType[] bt;
            byte[] buf = new byte[8];
            Read(buf, out bt);
            return BitConverter.ToInt64(buf, 0);
        }

        #endregion

        #region Public Properties

        public string LastError
        {
            get
            {
                return this.m_lastError;
            }
        }
        /// <summary>
        /// End of the last block, or 0 when the view is empty.
        /// </summary>
        public Int64 Size
        {
            get
            {
                if (m_Intervals.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return m_Intervals[m_Intervals.Count - 1] + m_AssociatedObjects[m_Intervals.Count - 1].Length;
                }
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gathers the pieces covering the range and joins their bytes. Each byte gets a type taken
        /// from the block it came from. Position ends at startAddress plus the bytes returned. A
        /// range starting at or past Size returns empty arrays.
        /// </summary>
        public Byte[] GetValues(Int64 startAddress, Int64 length, out ByteType[] byteType)
        {
            this.Position = startAddress;
            List<SingleBlockActionItem> rr = this.GetRanges(startAddress, length);
            if (rr.Count == 0)
            {
                byteType = new ByteType[0];
                return new Byte[0];
            }
            SingleBlockActionItem last = rr[rr.Count - 1];
            // Size of the result. Example: pieces at 95 of length 5 and at 100 trimmed to 3 give
            // 100-95+3 = 8 bytes.
            byte[] data = new Byte[last.StartAddress - rr[0].StartAddress + last.AssociatedDataBlock.Length];
            byteType = new ByteType[data.Length];
            int offset = 0;
            foreach (SingleBlockActionItem ddo in rr)
            {
                // Each piece's bytes are copied in order, and its ByteType is repeated over the
                // same span.
                byte[] dat = ddo.AssociatedDataBlock.GetValues();
                this.Position += dat.Length;
                ByteType bt = ddo.AssociatedDataBlock.ByteType;
                dat.CopyTo(data, offset);
                for (int i = offset; i < offset + dat.Length; i++) byteType[i] = bt;
                offset += dat.Length;
            }
            return data;
        }

        /// <summary>
        /// Returns pieces in view order covering at most length bytes from startAddress, each with
        /// its own view start. Pieces for whole blocks are the stored objects. The first piece,
        /// when it starts mid-block, and the last piece are new objects, so trimming them never
        /// changes a stored block.
        /// </summary>
        public List<SingleBlockActionItem> GetRanges(Int64 startAddress, Int64 length)
        {
            List<SingleBlockActionItem> bb = new List<SingleBlockActionItem>();
            // No block, or a single empty block, is treated as no data.
            if (m_Intervals.Count == 0 || (m_Intervals.Count == 1 && m_AssociatedObjects[0].Length == 0))
            {
                return bb;
            }
            else
            {   //iterror - beginning with nearest index = StartAddress(search) interval
                int iterror = m_Intervals.BinarySearch(startAddress);
                if (iterror < 0)
                {
                    iterror = ~iterror; iterror--;//nearest index 
                    // Builds a piece that starts ssta bytes into the containing block. Example:
                    // block at 10, offset 100, length 20, with 3 bytes asked at 15: ssta 5, length
                    // 3, piece offset 105.
                    long sta = m_Intervals[iterror];
                    EditedDataObject edo = m_AssociatedObjects[iterror];
                    long ssta = startAddress - sta;
                    long remmainingLength = m_AssociatedObjects[iterror].Length - ssta;
                    long Length = Math.Min(remmainingLength, length);
                    if (iterror < m_Intervals.Count - 1)
                    {
                        // Also bounded by the next block's start, which equals the block's length
                        // while the start invariant holds.
                        Length = Math.Min(Length, m_Intervals[iterror + 1] - m_Intervals[iterror] - ssta);

                    }
                    // A start at or past the end of the last block gives a length of zero or less.
                    // No piece is added, and the loop below finds nothing.
                    if (Length > 0)
                    {

                        EditedDataObject dob = new EditedDataObject(edo.Offset + ssta, Length, edo.DataLocation, ++this.EventCounter, edo.Stream, edo.ByteType, false);
                        dob.MemoryData = edo.MemoryData;
                        bb.Add(new SingleBlockActionItem(ActionType.Insert, startAddress, dob));
                    }
                    iterror++;
                }


                // Adds every block that starts before the range ends. The next index comes from
                // searching for the end address of the current block.
                while (iterror < m_Intervals.Count && m_Intervals[iterror] < startAddress + length)
                {
                    bb.Add(new SingleBlockActionItem(ActionType.Insert, this.m_Intervals[iterror], this.m_AssociatedObjects[iterror]));
                    iterror = m_Intervals.BinarySearch(m_Intervals[iterror] + m_AssociatedObjects[iterror].Length);
                    if (iterror < 0)
                    {
                        iterror = ~iterror;
                    }
                }

                if (bb.Count > 0)
                {
                    // FindEnd is the last byte to return, so bn is the trimmed length of the last
                    // piece. Example: a last piece at 20 of length 10 with the range ending at 25
                    // gives FindEnd 24 and bn 5.
                    long FindEnd = Math.Min(bb[bb.Count - 1].StartAddress + bb[bb.Count - 1].AssociatedDataBlock.Length, startAddress + length) - 1;
                    long bn = FindEnd - bb[bb.Count - 1].StartAddress + 1;
                    bb[bb.Count - 1].AssociatedDataBlock = bb[bb.Count - 1].AssociatedDataBlock.Clone();
                    bb[bb.Count - 1].AssociatedDataBlock.Length = bn;
                }

            }
            return bb;
        }


        /// <summary>
        /// Walks from the end so that removing block i never moves a block still to be visited.
        /// Neighbours are joined when both are in memory, or share an ID, when they have the same
        /// type, and when the first window ends exactly where the second begins.
        /// </summary>
        void MergeBlocks()
        {
            for (int i = m_Intervals.Count - 1; i > 0; i--)
            {
                EditedDataObject prevBlock = m_AssociatedObjects[i - 1];
                EditedDataObject nextBlock = m_AssociatedObjects[i];
                if (((prevBlock.DataLocation == DataLocation.Memory &&
                    nextBlock.DataLocation == DataLocation.Memory) ||
                    (prevBlock.ID == nextBlock.ID)) && prevBlock.ByteType == nextBlock.ByteType)
                {
                    if (prevBlock.Offset + prevBlock.Length == nextBlock.Offset)
                    {
                        long len0 = prevBlock.Length;
                        // For a mapped block, growing the first window is enough, because the
                        // bytes already follow in the same source.
                        prevBlock.Length += nextBlock.Length;
                        switch (prevBlock.DataLocation)
                        {
                            case DataLocation.Memory:
                                byte[] bb = prevBlock.MemoryData;
                                // The new array is at least as long as the old one and long enough
                                // for the joined window. The next block's bytes are then written
                                // right after the first window. Example: with prev at offset 0 and
                                // length 4 and next at offset 4 and length 3, positions 4 to 6
                                // receive next's bytes.
                                if (prevBlock.MemoryData.Length > prevBlock.Offset + prevBlock.Length)
                                {
                                    prevBlock.MemoryData = new byte[prevBlock.MemoryData.Length];
                                }
                                else
                                {
                                    prevBlock.MemoryData = new byte[prevBlock.Offset + prevBlock.Length];
                                }
                                bb.CopyTo(prevBlock.MemoryData, 0);
                                for (int j = 0; j < nextBlock.Length; j++)
                                {
                                    prevBlock.MemoryData[j + len0 + prevBlock.Offset] = nextBlock.MemoryData[nextBlock.Offset + j];
                                }
                                break;
                            case DataLocation.MMS:
                                break;
                        }
                        // The absorbed block's start and object are dropped. The earlier block's
                        // start is unchanged, so no shift is needed.
                        this.m_Intervals.RemoveAt(i);
                        this.m_AssociatedObjects.RemoveAt(i, i);
                    }
                }
            }
        }
        #endregion Private Methods


    }
}
