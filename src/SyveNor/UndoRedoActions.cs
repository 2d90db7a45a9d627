using System;
using System.Collections.Generic;
using System.IO;

namespace SyveNor
{
    /// <summary>
    /// Defines the argument of the HistoryChanged event.
    /// </summary>
    public class HistoryChangedEventArgs : EventArgs
    {
        private ActionItem m_ActionItem;
        public ActionItem ActionItem
        {
            get
            {
                return m_ActionItem;
            }
            set
            {
                m_ActionItem = value;
            }
        }

        /// <summary>
        /// Initializes the newly created instance of the class.
        /// </summary>
        /// <param name="actionItem"></param>
        public HistoryChangedEventArgs(ActionItem actionItem)
        {
            m_ActionItem = actionItem;
        }
    }

    ///<summary>
    ///Performs the Undo/Redo operations on editmode stream
    ///</summary>
    public class UndoRedo
    {
        /// <summary>
        /// Contains a list of all the ActionItems that were performed on the editmode stream
        /// </summary>
        private List<ActionItem> m_AllActions = new List<ActionItem>();
        private String sGUID = "";

        /// <summary>
        /// Indicates the index of the current position for undo
        /// </summary>
        private int CurrentPosition = -1;

        public UndoRedo()
        {
            // Each instance gets its own GUID so that Cleanup deletes only the storage files this
            // history created.
            sGUID = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Deletes every storage file whose name starts with this instance's GUID. Any failure is
        /// swallowed, so Cleanup never throws and some files may remain.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Utils.getStoragePath(WorkPath.Storage));
                FileInfo[] fi = di.GetFiles(sGUID + "*.*");
                foreach (FileInfo file in fi)
                {
                    System.IO.File.Delete(file.FullName);
                }
            }
            catch (Exception)
            {
            }
            // A fresh GUID means files written after cleanup never share a prefix with the deleted
            // set.
            sGUID = System.Guid.NewGuid().ToString();
        }


        /// <summary>
        /// Captures the bytes about to be removed before the removal happens, so undo can restore
        /// them. Ranges longer than 32 bytes are also spilled to a storage file.
        /// </summary>
        public ActionItem RemoveActionItem(long StartAddress, long Length, String Description, IntervalDataBlocksWithHistory mms)
        {
            ActionItem aiRemoveActionItem = new ActionItem(ActionType.Remove, StartAddress, Length, 1, Description);
            String FileName = null;
            aiRemoveActionItem.OldValues = GetModifiedBytes(StartAddress, Length, mms, out FileName);
            aiRemoveActionItem.OldValuesFileName = FileName;
            return aiRemoveActionItem;
        }

        /// <summary>
        /// Records an action and advances CurrentPosition. Starting from -1, the first push makes
        /// it 0, the index of that item in m_AllActions.
        /// </summary>
        public ActionItem Push(ActionType actionType, long StartAddress, long Length, byte[] newData, int RepeatCount, String Description, List<EditedDataObject> DataObjects)
        {
            ActionItem aiActionItem = new ActionItem(actionType, StartAddress, Length, RepeatCount, Description);
            switch (actionType)
            {
                case ActionType.Insert:
                    aiActionItem.NewValues = newData;
                    aiActionItem.OldValues = null;
                    break;
                case ActionType.Remove:
                    aiActionItem.NewValues = null;
                    long sum = 0;
                    for (int i = 0; i < DataObjects.Count; i++)
                    {
                        sum = sum + DataObjects[i].Length;
                    }
                    break;
                case ActionType.Replace:
                    aiActionItem.NewValues = newData;
                    aiActionItem.OldValues = null;
                    break;
                default:
                    break;
            }
            m_AllActions.Add(aiActionItem);
            CurrentPosition = CurrentPosition + 1;
            return aiActionItem;
        }

        /// <summary>
        /// Records an insert of a file's contents; redo reads them again from FileName.
        /// </summary>
        public ActionItem Push(ActionType actionType, long StartAddress, long Length, String FileName, int RepeatCount, String Description, List<EditedDataObject> DataObjects)
        {
            ActionItem aiActionItem = new ActionItem(actionType, StartAddress, Length, RepeatCount, Description);
            aiActionItem.NewValuesFileName = FileName;
            m_AllActions.Add(aiActionItem);
            CurrentPosition = CurrentPosition + 1;
            return aiActionItem;
        }

        /// <summary>
        /// Records an insert of a stream's contents, which are copied to a storage file first so
        /// that redo does not depend on the stream.
        /// </summary>
        public ActionItem Push(ActionType actionType, long StartAddress, long Length, Stream FileName, int RepeatCount, String Description, List<EditedDataObject> DataObjects)
        {
            String spillName = sGUID + "-" + Guid.NewGuid().ToString();
            FileName.Position = 0;
            using (FileStream output = new FileStream(Path.Combine(Utils.getStoragePath(WorkPath.Storage), spillName), FileMode.Create))
            {
                FileName.CopyTo(output);
            }
            return Push(actionType, StartAddress, Length, spillName, RepeatCount, Description, DataObjects);
        }

        /// <summary>
        /// Reads the bytes about to be modified; when there are more than 32 of them,
        /// all of them are also written to a storage file whose name is returned.
        /// </summary>
        /// <param name="StartAddress"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        private byte[] GetModifiedBytes(long StartAddress, long Length, IntervalDataBlocksWithHistory mms, out String FileName)
        {
            // Bytes are read in order: a first read of up to 32 bytes, then Granularity-sized
            // chunks until the range is covered.
            DateTime milli = DateTime.Now;
            FileName = null;
            byte[] OldBytes = null;
            // The chunk buffer is one Granularity long (64 KB when every block is in memory), which
            // caps each later read.
            byte[] pBuffer_old = new byte[(mms.Granularity > 0) ? mms.Granularity : 65536];

            long remainingSize_old = Length;

            // The int cast cannot overflow because the size is at most 32. For Length 100, 32
            // bytes go here and the remaining 68 are read in chunks.
            OldBytes = new byte[(int)Math.Min(Length, 32)];
            ByteType[] dataTypes;
            long nodeTransferSize_old = mms.Read(OldBytes, StartAddress, out dataTypes);
            // Short ranges are kept only in memory; FileName stays null for them.
            if (Length <= 32)
            {
                return OldBytes;
            }

            // Continue right after the bytes the first read actually returned.
            remainingSize_old -= nodeTransferSize_old;
            StartAddress += nodeTransferSize_old;

            // The file name starts with the instance GUID so Cleanup can find it, and a second
            // GUID keeps each spill file unique.
            FileName = Path.Combine(Utils.getStoragePath(WorkPath.Storage), sGUID + "-" + Guid.NewGuid().ToString());
            using (FileStream output_old = new FileStream(FileName, FileMode.Create))
            using (BinaryWriter bw_old = new BinaryWriter(output_old))
            {
                // The file repeats the in-memory head first, so it holds the whole range from the
                // original StartAddress.
                bw_old.Write(OldBytes, 0, (int)nodeTransferSize_old);
                int bufferSize = (int)Math.Min(pBuffer_old.Length, remainingSize_old);
                int dwBytesRead = mms.Read(pBuffer_old, StartAddress, bufferSize, out dataTypes);
                remainingSize_old -= dwBytesRead;
                // The loop ends when a read returns 0 or nothing remains.
                while (dwBytesRead > 0)
                {
                    bw_old.Write(pBuffer_old, 0, dwBytesRead);
                    StartAddress += dwBytesRead;

                    if (remainingSize_old > 0)
                    {
                        bufferSize = (int)Math.Min(pBuffer_old.Length, remainingSize_old);
                        dwBytesRead = mms.Read(pBuffer_old, StartAddress, bufferSize, out dataTypes);
                        remainingSize_old -= dwBytesRead;
                    }
                    else dwBytesRead = 0;
                }

            }
            // Only the bare name is stored; the directory comes from the storage path when the
            // file is needed.
            FileName = Path.GetFileName(FileName);
            return OldBytes;
        }
    }

}
