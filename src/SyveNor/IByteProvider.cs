using System;

namespace SyveNor
{
    /// <summary>
    /// The bytes a HexBox shows and edits.
    /// </summary>
    public interface IByteProvider
    {
        /// <summary>
        /// Raised after bytes were inserted or deleted.
        /// </summary>
        event EventHandler Changed;

        long Length { get; }

        byte ReadByte(long index);

        void InsertBytes(long index, byte[] bs);

        void DeleteBytes(long index, long length);

        /// <summary>
        /// Writes the changes made so far to the provider's backing store.
        /// </summary>
        void ApplyChanges();
    }
}
