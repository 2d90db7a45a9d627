/*
 * Decompresses a byte array in the MS-OVBA compressed container format into plain bytes.
 * Decompress checks the leading signature byte, then decodes one chunk at a time; each chunk's
 * two-byte header gives its size and a flag that selects either token-sequence decoding or a raw
 * copy. Positions in the input and output are instance fields shared by every helper, and all
 * output goes into one ArrayList. Decompress does not reset these fields between calls. Bounds
 * checks throw InvalidDataException, which Decompress turns into a null result.
 */
using System;
using System.IO;

namespace SyveNor
{
    /* Decompression algorithm, 2.4.1 from [MS-OVBA] */
    public class Decompression
    {
        private int CompressedRecordEnd;
        private int CompressedCurrent;
        private int CompressedChunkStart;
        private int DecompressedCurrent;
        private int DecompressedChunkStart;

        private System.Collections.ArrayList DecompressedBuffer = new System.Collections.ArrayList();

        public byte[] Decompress(byte[] CompressedContainer, int StreamSize)
        {
            // The smaller of the stated size and the array length is used, so a StreamSize larger
            // than the array cannot move reads past its end.
            CompressedRecordEnd = Math.Min(StreamSize, CompressedContainer.Length);

            // The length test also makes an empty array return null instead of throwing.
            if (CompressedCurrent < CompressedContainer.Length && CompressedContainer[CompressedCurrent] == (byte)1) //The first byte in the given array is always the signature of the compression algorithm (the value 0x01)
            {
                CompressedCurrent++;

                try
                {
                    while (CompressedCurrent < CompressedRecordEnd)
                    {
                        CompressedChunkStart = CompressedCurrent;
                        DecompressingCompressedChunk(CompressedContainer);
                    }
                }
                catch (InvalidDataException)
                {
                    // Any bounds failure discards all partial output.
                    return null;
                }

                // The ArrayList holds boxed bytes, so the result is converted back to byte[].
                return (byte[])DecompressedBuffer.ToArray(typeof(byte));
            }
            else
            {
                return null;
            }
        }

        private void DecompressingCompressedChunk (byte[] CompressedContainer)
        {
            //Header, where it also exists the first bit as '1'
            if (CompressedCurrent + 1 >= CompressedRecordEnd)
            {
                throw new InvalidDataException("Compressed chunk header exceeds the compressed container.");
            }
            // The header is little-endian: bytes 0x10, 0xB0 give 0xB010.
            UInt16 InitialHeader = Convert.ToUInt16(CompressedContainer[CompressedCurrent + 1] * 256 + CompressedContainer[CompressedCurrent]);
            //Get the size information and the flag
            int Size = ExtractCompressedChunkSize(InitialHeader);
            // For 0xB010 the flag is 1, so the chunk holds token sequences. With a flag of 0 its
            // data is copied raw.
            int Flag = ExtractCompressedChunkFlag(InitialHeader);
            DecompressedChunkStart = DecompressedCurrent;
            // The chunk end is clipped to the record end, so a truncated final chunk stops early.
            int CompressedEnd = Math.Min(CompressedRecordEnd, CompressedChunkStart + Size);
            // Skips the two header bytes. CompressedChunkStart was set in Decompress to the header
            // position.
            CompressedCurrent = CompressedChunkStart + 2;
            if (Flag == 1)
            {
                while (CompressedCurrent < CompressedEnd)
                {
                    DecompressingTokenSequence(CompressedEnd, CompressedContainer);
                }
            }
            else 
            {
                DecompressingRawChunk(CompressedContainer);
            }
        }

        private int ExtractCompressedChunkSize(UInt16 Header)
        {
            // The low 12 bits hold the size minus 3. For 0xB010: 0x010 + 3 = 19 bytes, header
            // included.
            int Size = ((int)Header & 0x0FFF) + 3;
            return Size;
        }


        private int ExtractCompressedChunkFlag(UInt16 Header)
        {
            int Flag = ((int)Header & 0x8000) >> 15;
            return Flag;
        }

        /// <summary>
        /// Copies at most 4096 bytes, fewer at the record end, yet both positions always advance by
        /// the full 4096.
        /// </summary>
        private void DecompressingRawChunk(byte[] CompressedContainer)
        {            
            //Copy uncompressed data
            for (int CompressedIndex = CompressedCurrent; CompressedIndex < Math.Min(CompressedCurrent + 4096, CompressedRecordEnd); CompressedIndex++)
            {
                DecompressedBuffer.Add(CompressedContainer[CompressedIndex]);
            }
            //Update the Current pointers
            DecompressedCurrent = DecompressedCurrent + 4096;
            CompressedCurrent = CompressedCurrent + 4096;
        }

        private void DecompressingTokenSequence(int CompressedEnd, byte[] CompressedContainer)
        {
            // One flag byte controls up to eight following tokens, lowest bit first.
            byte FlagByte = CompressedContainer[CompressedCurrent];
            CompressedCurrent++;
            if (CompressedCurrent < CompressedEnd)
            {
                for (int Index = 0; Index < 8; Index++)
                {
                    if (CompressedCurrent < CompressedEnd)
                    {
                        DecompressingToken(CompressedContainer, Index, FlagByte);
                    }
                }
            }
        }

        private void DecompressingToken(byte[] CompressedContainer, int Index, byte FlagByte)
        {
            // Bit 0 means a literal byte; bit 1 means a two-byte copy token.
            int FlagBit = (FlagByte >> Index) & 1;
            if (FlagBit == 0)
            {
                DecompressedBuffer.Add (CompressedContainer[CompressedCurrent]);
                DecompressedCurrent++;
                CompressedCurrent++;
            }
            else
            {
                if (CompressedCurrent + 1 >= CompressedRecordEnd)
                {
                    throw new InvalidDataException("Copy token exceeds the compressed container.");
                }
                // The copy token is also read little-endian.
                UInt16 CopyToken = Convert.ToUInt16(CompressedContainer[CompressedCurrent] + 256 * CompressedContainer[CompressedCurrent + 1]);
                UInt16 Offset, Length;
                UnpackCopyToken(CopyToken, out Offset, out Length);
                int CopySource = DecompressedCurrent - Offset;
                // The offset must point back into bytes already produced.
                if (CopySource < 0 || CopySource >= DecompressedBuffer.Count)
                {
                    throw new InvalidDataException("Copy token offset is outside the decompressed data.");
                }
                ByteCopy(CompressedContainer, CopySource, DecompressedCurrent, Length);
                DecompressedCurrent = DecompressedCurrent + Length;
                CompressedCurrent = CompressedCurrent + 2;                
            }
        }

        /// <summary>
        /// Bytes are appended one at a time from the output itself, so a copy may overlap its own
        /// result. An offset of 1 with length 5 repeats the last byte five times.
        /// </summary>
        private void ByteCopy(byte[] CompressedContainer, int CopySource, int DestinationSource, int ByteCount)
        {
            int SourcePosition = CopySource;
            for (int ByteIndex = 1; ByteIndex <= ByteCount; ByteIndex++)
            {
                DecompressedBuffer.Add(DecompressedBuffer[SourcePosition]);                
                SourcePosition++;
            }
        }

        private int ExtractFlagBit(int Index, byte FlagByte)
        {
            int FlagBit = (FlagByte >> Index) & 1;
            return FlagBit;
        }

        private void UnpackCopyToken(UInt16 Token, out UInt16 Offset, out UInt16 Length)
        {
            UInt16 LengthMask, OffsetMask, BitCount, MaximumLength;
            CopyTokenHelp(out LengthMask, out OffsetMask, out BitCount, out MaximumLength);
            // Example with BitCount 4: the length mask is 0x0FFF, so token 0x2005 gives length 5 +
            // 3 = 8.
            Length = Convert.ToUInt16((Token & LengthMask) + 3);
            UInt16 TempOffset = Convert.ToUInt16(Token & OffsetMask);
            UInt16 TempBitCount = Convert.ToUInt16(16 - BitCount);
            // The high bits shifted down, plus 1, give the offset: (0x2000 >> 12) + 1 = 3.
            Offset = Convert.ToUInt16((TempOffset >> TempBitCount) + 1);
        }

        private void CopyTokenHelp (out UInt16 LengthMask, out UInt16 OffsetMask, out UInt16 BitCount, out UInt16 MaximumLength)
        {
            // Offset width grows with the distance into the current chunk's output. For 100 bytes,
            // ceil(log2 100) = 7 bits, which leaves 9 bits for the length.
            int DifferenceValue = DecompressedCurrent - DecompressedChunkStart;
            BitCount = (UInt16)Math.Ceiling(Math.Log(DifferenceValue, 2));
            // At least 4 offset bits are used, so a distance of 16 or less still gets 4.
            BitCount = Math.Max(BitCount, (UInt16)4);
            LengthMask = Convert.ToUInt16(0xFFFF >> BitCount);
            OffsetMask = (UInt16)(~LengthMask);
            MaximumLength = Convert.ToUInt16((0xFFFF >> BitCount) + 3);
        }
    }
}
