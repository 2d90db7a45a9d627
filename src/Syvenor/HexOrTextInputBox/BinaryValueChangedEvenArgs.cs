/*
 * Holds a byte array, fixed at construction, as the payload for a binary value change
 * notification.
 */
namespace Syvenor.HexOrTextInputBox
{
    public class BinaryValueChangedEvenArgs
    {
        private byte[] m_value;

        public BinaryValueChangedEvenArgs(byte[] value)
        {
            m_value = value;
        }

        /// <summary>
        /// Returns the same array reference passed to the constructor, not a copy.
        /// </summary>
        public byte[] Value
        {
            get
            {
                return m_value;
            }
        }
    }
}
