/*
 * Holds the byte pattern and mask produced by BitMaskEditCtl.GetBitmapMask and passes them to
 * BinaryPatternValueChangedEvent handlers; both arrays are kept and returned as given, without
 * copying.
 */
namespace Syvenor.HexOrTextInputBox
{
    public class BinaryPatternValueChangedEvenArgs
    {
        private byte[] m_Pattern;
        private byte[] m_Mask;

        public BinaryPatternValueChangedEvenArgs(byte[] Pattern, byte[] Mask)
        {
            this.m_Pattern = Pattern;
            this.m_Mask = Mask;
        }

        public byte[] Pattern
        {
            get
            {
                return this.m_Pattern;
            }
        }

        public byte[] Mask
        {
            get
            {
                return this.m_Mask;
            }
        }
    }
}
