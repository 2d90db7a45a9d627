/*
 * Computes 16-bit CRCs over byte arrays for several predefined variants. The static constructor
 * fills crcTables, indexed by CRCTableIndex, with one 256-entry lookup table per table-driven
 * variant before any routine reads them. The SICK routine computes bit by bit without a table.
 * CRC16Type values pack a CRCPoly in the upper 16 bits and a start value in the lower 16, and the
 * public overloads split them to pick the polynomial and seed. The running value goes in and comes
 * out as a UInt32, so a calculation can be resumed chunk by chunk, as the stream extensions do.
 */
using System;
using System.Collections.Generic;

namespace Common_Extensions
{
    public static partial class ByteArray_CRC16_Extensions
    {
        /// <summary>
        /// One slot per CRCTableIndex value; the SICK slot stays null, since crc_16sick never reads
        /// it.
        /// </summary>
        private static UInt16[][] crcTables;

        static ByteArray_CRC16_Extensions()
        {
            crcTables = new UInt16[5][];
            crcTables[(int)CRCTableIndex.CRC16] = InitCrc16Tab();
            crcTables[(int)CRCTableIndex.CCITT] = InitCrc16CcittTab();
            crcTables[(int)CRCTableIndex.DNP] = InitCrc16DnpOrKermit((uint)CRCPoly.DNP);
            crcTables[(int)CRCTableIndex.KERMIT] = InitCrc16DnpOrKermit((uint)CRCPoly.KERMIT);
            crcTables[(int)CRCTableIndex.SICK] = null;
        }





        /// <summary>
        /// Right-shifting (reflected) table for 0xA001: each input byte runs eight steps, XORing
        /// the polynomial when the low bit of curByte XOR the remaining input is set. For divident
        /// 1 the register goes 0xA001, 0xF001, 0xD801, 0xCC01, 0xC601, 0xC301, 0xC181 and stores
        /// 0xC0C1; divident 0 never XORs and stores 0.
        /// </summary>
        private static UInt16[] InitCrc16Tab()
        {
            ushort[] crcTable = new ushort[256];
            const ushort polynom = (ushort)CRCPoly.CRC16;
            for (int divident = 0; divident < 256; ++divident) // iterate over all possible input byte values 0 - 255
            {
                ushort curByte = 0;
                ushort dividentBuffer = (ushort)divident;
                for (byte bit = 0; bit < 8; ++bit) // process each bit
                {
                    if (((curByte ^ dividentBuffer) & 0x0001) != 0)
                    {

                        curByte = (ushort)((curByte >> 1) ^ polynom);
                    }
                    else
                    {
                        curByte >>= 1;
                    }

                    dividentBuffer >>= 1;
                }
                crcTable[divident] = curByte;
            }
            return crcTable;
        }

        /// <summary>
        /// Testing for a cleared low bit with input divident is the same as testing for a set bit
        /// with input 0xFF - divident, and the result is stored at that mirrored index. So entry k
        /// equals the plain reflected entry for k with this polynomial; divident 0xFF never XORs
        /// and fills entry 0 with 0.
        /// </summary>
        private static UInt16[] InitCrc16DnpOrKermit(UInt32 polynomial)
        {
            ushort[] crcTable = new ushort[256];
            // reversed algorithm because of preference of bit values

            for (int divident = 0; divident < 256; ++divident) // iterate over all possible input byte values 0 - 255
            {
                ushort curByte = 0;
                ushort dividentBuffer = (ushort)divident;
                for (byte bit = 0; bit < 8; ++bit) // process each bit
                {
                    if (((curByte ^ dividentBuffer) & 0x0001) != 1)
                    {
                        curByte = (ushort)((curByte >> 1) ^ polynomial);
                    }
                    else
                    {
                        curByte >>= 1;
                    }
                    dividentBuffer >>= 1;
                }
                crcTable[0xFF - divident] = curByte;
            }
            return crcTable;
        }

        /// <summary>
        /// Left-shifting table for 0x1021: the input byte sits in the high byte and bit 0x8000
        /// decides each XOR. For divident 1 the set bit reaches 0x8000 only on the eighth step,
        /// giving 0x1021.
        /// </summary>
        private static UInt16[] InitCrc16CcittTab()
        {
            ushort[] crcTable = new ushort[256];
            const ushort polynom = (ushort)CRCPoly.CCITT;
            for (ushort divident = 0; divident < 256; ++divident) // iterate over all possible input byte values 0 - 255
            {
                ushort curByte = 0;
                ushort dividentBuffer = (ushort)(divident << 8);
                for (byte bit = 0; bit < 8; ++bit) // process each bit
                {
                    if (((curByte ^ dividentBuffer) & 0x8000) != 0)
                    {
                        curByte = (ushort)((curByte << 1) ^ polynom);
                    }
                    else
                    {
                        curByte <<= 1;
                    }
                    dividentBuffer <<= 1;
                }
                crcTable[divident] = curByte;
            }
            return crcTable;
        }





        /// <summary>
        /// Covers the whole array, passing its length and true as the last flag; a null array
        /// throws at Length.
        /// </summary>
        public static UInt32 Crc16(this byte[] thisArray, CRCPoly polynom, UInt32 initialCrcValue)
        {
            return Crc16(thisArray, polynom, initialCrcValue, thisArray.Length, true);
        }
        /// <summary>
        /// Calculate CRC for a CRC16Type type. CRC16Type is an enum holding all predefined variants with their poly, starting value and direction of bits
        /// </summary>
        /// <param name="thisArray"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static UInt32 Crc16(this byte[] thisArray, CRC16Type type)
        {
            // Low 16 bits are the start value, upper 16 the polynomial: MODBUS, 0xA001FFFF, splits
            // into polynomial 0xA001 and start 0xFFFF.
            UInt16 crcMask = (UInt16)(CRC16Type)(UInt32)type;
            CRCPoly polynom = (CRCPoly)((UInt32)((UInt32)type) >> 16);
            return Crc16(thisArray, polynom, crcMask);
        }

        /// <summary>
        /// Calculate CRC for one or more CRC16Type. CRC16Type is an enum holding all predefined variants with their poly, starting value and direction of bits.
        /// Use this form if you need to compare results of CRC calculation for different CRC variants on same array.
        /// </summary>
        /// <param name="thisArray"></param>
        /// <param name="types"></param>
        /// <returns></returns>
        public static Dictionary<CRC16Type, UInt32> Crc16(this byte[] thisArray, HashSet<CRC16Type> types)
        {
            // The HashSet keeps types unique, so Add never meets a duplicate key; an empty set
            // gives an empty dictionary.
            var retValue = new Dictionary<CRC16Type, UInt32>();
            foreach (CRC16Type type in types)
            {

                UInt16 crcMask = (UInt16)(CRC16Type)(UInt32)type;
                CRCPoly polynom = (CRCPoly)((UInt32)((UInt32)type) >> 16);
                retValue.Add(type, Crc16(thisArray, polynom, crcMask));
            }
            return retValue;
        }

        /// <summary>
        /// The low byte of the register XOR the next input byte selects the entry, and the register
        /// shifts right one byte; with zero bytes the seed comes back unchanged.
        /// </summary>
        private unsafe static UInt32 crc_16(byte* ptr, int bytes, UInt32 crcValue)
        {
            ushort[] crcTable = crcTables[(int)CRCTableIndex.CRC16];
            for (int i = 0; i < bytes; i++)
            {
                crcValue = (crcValue >> 8) ^ crcTable[(crcValue ^ *ptr++) & 0xff];
            }
            return crcValue;
        }

        /// <summary>
        /// The left shift is not masked, so bits above 15 build up in the UInt32 while only bits 8
        /// to 15 feed the index; the stream extensions keep only the low 16 bits.
        /// </summary>
        private unsafe static UInt32 crc_16ccitt(byte* ptr, int bytes, UInt32 crcValue)
        {
            ushort[] crcTable = crcTables[(int)CRCTableIndex.CCITT];
            for (int i = 0; i < bytes; i++)
            {
                crcValue = (crcValue << 8) ^ crcTable[((crcValue >> 8) ^ (*ptr++)) & 0xff];
            }
            return crcValue;
        }

        /// <summary>
        /// Postprocessing inverts and then swaps the low two bytes; the UInt32 inversion also flips
        /// the upper 16 bits, which SwapBytes(UInt32) leaves in place.
        /// </summary>
        private unsafe static UInt32 crc_16Dnp(byte* ptr, int bytes, UInt32 crcValue, bool postprocess)
        {
            ushort[] crcTable = crcTables[(int)CRCTableIndex.DNP];

            for (int i = 0; i < bytes; i++)
            {
                crcValue = (crcValue >> 8) ^ crcTable[(crcValue ^ *ptr++) & 0xff];
            }

            if (postprocess)
            {
                crcValue = ~crcValue;
                crcValue = SwapBytes(crcValue);
            }
            return crcValue;
        }

        /// <summary>
        /// Postprocessing here only swaps the low two bytes, with no inversion.
        /// </summary>
        private unsafe static UInt32 crc_16Kermit(byte* ptr, int bytes, UInt32 crcValue, bool postprocess)
        {
            ushort[] crcTable = crcTables[(int)CRCTableIndex.KERMIT];
            for (int i = 0; i < bytes; i++)
            {
                crcValue = (crcValue >> 8) ^ crcTable[(crcValue ^ *ptr++) & 0xff];
            }
            if (postprocess)
            {
                crcValue = SwapBytes(crcValue);
            }

            return crcValue;
        }

        /// <summary>
        /// 0x1234 becomes 0x3412.
        /// </summary>
        public static UInt16 SwapBytes(UInt16 value)
        {
            ushort swapped1 = (ushort)((value & 0xFF00) >> 8);
            ushort swapped2 = (ushort)((value & 0x00FF) << 8);
            return (UInt16)(swapped1 | swapped2);
        }

        /// <summary>
        /// Only the low two bytes swap; 0xAABB1234 becomes 0xAABB3412.
        /// </summary>
        public static UInt32 SwapBytes(UInt32 value)
        {
            ushort shortValue = (UInt16)value;
            UInt32 md = value & 0xFFFF0000;
            ushort swapped1 = (UInt16)((shortValue & 0xFF00) >> 8);
            ushort swapped2 = (UInt16)((shortValue & 0x00FF) << 8);
            return (UInt32)swapped1 | (UInt32)swapped2 | md;
        }


        /// <summary>
        /// The 32-bit state packs two values so a run can resume across chunks: the upper half,
        /// held in the local crcValue, is the previous byte shifted left 8, and the lower half,
        /// held in crcPoly, is the register. The result is repacked in the same layout. Each byte
        /// shifts the register left, XORs 0x8005 when the top bit falls out, then XORs in the
        /// current byte joined with the previous one.
        /// </summary>
        private unsafe static UInt32 crc_16sick(byte* ptr, int bytes, UInt32 crcValue32, bool postprocess)
        {
            ushort crcValue = (UInt16)(crcValue32 >> 16);
            ushort crcPoly = (UInt16)crcValue32;

            for (int byteCtr = 0; byteCtr < bytes; byteCtr++)
            {
                UInt16 currByte = (UInt16)(0xff & *ptr);
                if ((crcPoly & 0x8000) != 0)
                {
                    crcPoly = (UInt16)((crcPoly << 1) ^ 0x8005);
                }
                else
                {
                    crcPoly <<= 1;
                }
                crcPoly ^= (UInt16)(currByte | crcValue);
                crcValue = (UInt16)(currByte << 8);
                ptr++;
            }
            if (postprocess)
            {
                crcPoly = SwapBytes(crcPoly);
            }
            return (uint)crcPoly | (((UInt32)crcValue) << 16);
        }

    }

    /// <summary>
    /// 0xA001, 0xA6BC and 0x8408 feed right-shifting table code, 0x1021 left-shifting code;
    /// crc_16sick hard-codes 0x8005.
    /// </summary>
    public enum CRCPoly : uint
    {
        CRC16 = 0xA001,
        CCITT = 0x1021,
        DNP = 0xA6BC,
        KERMIT = 0x8408,
        SICK = 0x8005
    }

    /// <summary>
    /// Several names share 0, which C# enums allow, so those names compare equal.
    /// </summary>
    public enum CRCStart : UInt16
    {
        CRC16 = 0,
        MODBUS = 0xffff,
        CCITT_XMODEM = 0,
        CCITT_1D0F = 0x1D0F,
        CCITT_FFFF = 0xffff,
        KERMIT = 0,
        SICK = 0,
        DNP = 0
    }

    /// <summary>
    /// Each value is polynomial &lt;&lt; 16 plus start value; the consumers undo this with &gt;&gt;
    /// 16 and a UInt16 cast.
    /// </summary>
    public enum CRC16Type : UInt32
    {
        ANSI = ((uint)CRCPoly.CRC16 << 16) + (uint)CRCStart.CRC16,
        MODBUS = ((uint)CRCPoly.CRC16 << 16) + (uint)CRCStart.MODBUS,
        CCITT_XMODEM = ((uint)CRCPoly.CCITT << 16) + (uint)CRCStart.CCITT_XMODEM,
        CCITT_1D0F = ((uint)CRCPoly.CCITT << 16) + (uint)CRCStart.CCITT_1D0F,
        CCITT_FFFF = ((uint)CRCPoly.CCITT << 16) + (uint)CRCStart.CCITT_FFFF,
        KERMIT = ((uint)CRCPoly.KERMIT << 16) + (uint)CRCStart.KERMIT,
        SICK = ((uint)CRCPoly.SICK << 16) + (uint)CRCStart.SICK,
        DNP = ((uint)CRCPoly.DNP << 16) + (uint)CRCStart.DNP
    }

    public enum CRCTableIndex
    {
        CRC16 = 0,
        CCITT = 1,
        DNP = 2,
        KERMIT = 3,
        SICK = 4
    }


}
