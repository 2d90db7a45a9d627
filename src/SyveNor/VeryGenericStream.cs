namespace SyveNor
{
    /// <summary>
    /// Read access by address to the document as it is now, edits included, for the tool windows
    /// (histogram, file properties, tag readers, mapped structures).
    /// </summary>
    public class VeryGenericStream
    {
        private IntervalDataBlocksWithHistory m_Data;

        public VeryGenericStream(IntervalDataBlocksWithHistory data, string fileName)
        {
            m_Data = data;
            FileName = fileName;
        }

        public string FileName { get; set; }

        /// <summary>
        /// Length of the document in bytes.
        /// </summary>
        public long Length
        {
            get { return m_Data.Size; }
        }

        /// <summary>
        /// Fills buf from address on and returns how many bytes were read, fewer near the end.
        /// </summary>
        public int Read(ref byte[] buf, long address)
        {
            ByteType[] byteTypes;
            return m_Data.Read(buf, address, buf.Length, out byteTypes);
        }
    }
}
