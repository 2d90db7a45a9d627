using System;

namespace SyveNor
{
    /// <summary>
    /// Describes a run of Length bytes that share one ByteType.
    /// </summary>
    public class ByteTypRange
    {
        /// <summary>
        /// ByteType: Type of storage, and if the data is erased or not
        /// </summary>
        public ByteType byteType;
        /// <summary>
        /// Length of data byte
        /// </summary>
        public long Length;
    }
}
