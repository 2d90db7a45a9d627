using System;

namespace Common_Extensions
{
    public static partial class ByteArray_CRC16_Extensions
    {
        /// <summary>
        /// Core of all Crc16 overloads: runs the first length bytes of the array through the routine of
        /// the polynomial, starting from crc. With postprocess false the raw state is returned, so the
        /// next chunk can carry on from it (Stream_CRC16_Extensions finishes it after the last chunk);
        /// with postprocess true the final steps are applied and the result is cut to 16 bits.
        /// </summary>
        public unsafe static UInt32 Crc16(this byte[] thisArray, CRCPoly polynom, UInt32 crc, int length, bool postprocess)
        {
            UInt32 retValue;
            fixed (byte* ptr = thisArray)
            {
                switch (polynom)
                {
                    case CRCPoly.CRC16:
                        retValue = crc_16(ptr, length, crc);
                        break;
                    case CRCPoly.CCITT:
                        retValue = crc_16ccitt(ptr, length, crc);
                        break;
                    case CRCPoly.DNP:
                        retValue = crc_16Dnp(ptr, length, crc, postprocess);
                        break;
                    case CRCPoly.KERMIT:
                        retValue = crc_16Kermit(ptr, length, crc, postprocess);
                        break;
                    case CRCPoly.SICK:
                        retValue = crc_16sick(ptr, length, crc, postprocess);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(polynom));
                }
            }
            return postprocess ? retValue & 0xFFFF : retValue;
        }
    }
}
