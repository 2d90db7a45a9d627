using System;
using System.Collections.Generic;

namespace SyveNor
{
    /// <summary>
    /// Byte provider of a HexBox. Made without a file, it holds its bytes in memory, so
    /// ApplyChanges has nothing to write.
    /// </summary>
    public class DynamicFileByteProvider : IByteProvider
    {
        private readonly List<byte> m_Bytes = new List<byte>();

        public event EventHandler Changed;

        public long Length
        {
            get { return m_Bytes.Count; }
        }

        public byte ReadByte(long index)
        {
            return m_Bytes[(int)index];
        }

        public void InsertBytes(long index, byte[] bs)
        {
            m_Bytes.InsertRange((int)index, bs);
            OnChanged();
        }

        public void DeleteBytes(long index, long length)
        {
            m_Bytes.RemoveRange((int)index, (int)length);
            OnChanged();
        }

        public void ApplyChanges()
        {
        }

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
