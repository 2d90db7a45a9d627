/*
 * Parses Motorola S-record text from a stream into an S19ParsedFile, which can then write the
 * collected data as a flat binary image. ParseS19 and ParseS19Async share one logic and differ
 * only in how they read lines. Each line is dispatched on its first character, and each S line
 * goes through ReadData, which splits out the address and data bytes while a running sum is
 * checked against the record's checksum. S1 to S3 records are appended through AddParsedLine,
 * which tracks the lowest start and highest end address. S0 sets the header and S7 to S9 the start
 * address. Disposing the StreamReader also closes the input stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;


namespace Common_Extensions
{
    public static class Stream_S19Parser_Extensions
    {
        /// <summary>
        /// Bad type, length, S0 address or checksum throw a plain Exception; bad hex or a short
        /// line throw from the conversion calls, and an empty line throws IndexOutOfRangeException
        /// when its first character is read.
        /// </summary>
        public static S19ParsedFile ParseS19(this Stream inputStream)
        {
            S19ParsedFile retValue = new S19ParsedFile();
            using (StreamReader sr = new StreamReader(inputStream))
            {
                string line;
                int recordsRead = 0;
                S19ParsedLine parsedLine = null;
                while ((line = sr.ReadLine()) != null)
                {
                    switch (line[0])
                    {
                        case ';':
                            parsedLine = new S19ParsedLine();
                            parsedLine.Comment = line;
                            break;
                        case 'S':
                            // "S9" gives 9; a non-digit falls outside 0 to 9 and is rejected,
                            // while 4 passes but matches no case below, so that line is skipped.
                            int recordType = line[1] - '0'; //Magic, but effective: converts char[1] representing a digit to int
                            if (recordType < 0 || recordType > 9)
                                throw new Exception("Invalid record type");


                            // The count covers address, data and checksum bytes, so 3 is the least
                            // a record with a 2-byte address holds.
                            int byteCount = ReadByteFromString(line, 2);
                            if (byteCount < 3)
                                throw new Exception("Invalid length of the record");
                            // The checksum covers the count byte too, so the sum starts with it.
                            int checkSum = byteCount;

                            switch (recordType)
                            {
                                case 0:
                                    // S0 uses a 2-byte address that must be 0; any bytes between
                                    // address and checksum become Header, decoded with the system
                                    // default encoding.
                                    parsedLine = ReadData(2, byteCount, line, ref checkSum);
                                    if (parsedLine.Address != 0)
                                        throw new Exception("Invalid S0 record");
                                    if (byteCount > 3)
                                    {
                                        retValue.Header = Encoding.Default.GetString(parsedLine.DataHex);
                                    }
                                    recordsRead++;
                                    break;
                                case 1:                             //16bit address + DATA + Checksum
                                case 2:                             //24bit address + DATA + Checksum
                                case 3:                             //32bit address + DATA + Checksum
                                    // Address width is type + 1: S1 uses 2 bytes, S2 uses 3, S3
                                    // uses 4.
                                    parsedLine = ReadData(recordType + 1, byteCount, line, ref checkSum);
                                    parsedLine.RecordType = recordType;
                                    retValue.AddParsedLine(parsedLine);
                                    recordsRead++;
                                    break;
                                case 5:                             // 16 bit address ends here!
                                case 6:                             // 24 bit
                                    // The field is read and its checksum verified, but nothing is
                                    // kept.
                                    ReadData(recordType - 3, byteCount, line, ref checkSum);
                                    break;
                                case 7:                             //32bit address + Checksum + trailing record
                                case 8:
                                case 9:
                                    // Width is 11 - type: S7 uses 4 bytes, S8 uses 3, S9 uses 2.
                                    // Tracing S9030000FC: count 3, address 0, no data, and the sum
                                    // is 3. Its complement 0xFC matches the last two characters,
                                    // so StartAddress becomes 0.
                                    retValue.StartAddress = ReadData(11 - recordType, byteCount, line, ref checkSum).Address;
                                    break;
                            }
                            break;
                        default:
                            throw new Exception("Invalid S-record line");
                    }


                }
            }
            return retValue;
        }

        /// <summary>
        /// Same logic as ParseS19 using ReadLineAsync; a change to one must be mirrored in the
        /// other.
        /// </summary>
        public async static Task<S19ParsedFile> ParseS19Async(this Stream inputStream)
        {
            S19ParsedFile parsed = new S19ParsedFile();
            using (StreamReader sr = new StreamReader(inputStream))
            {
                string line;
                int recordsRead = 0;
                S19ParsedLine parsedLine = null;
                while ((line = await sr.ReadLineAsync()) != null)
                {
                    switch (line[0])
                    {
                        case ';':
                            parsedLine = new S19ParsedLine();
                            parsedLine.Comment = line;
                            break;
                        case 'S':
                            int recordType = line[1] - '0'; //Magic, but effective: converts char[1] representing a digit to int
                            if (recordType < 0 || recordType > 9)
                                throw new Exception("Invalid record type");


                            int byteCount = ReadByteFromString(line, 2);
                            if (byteCount < 3)
                                throw new Exception("Invalid length of the record");
                            int checkSum = byteCount;

                            switch (recordType)
                            {
                                case 0:
                                    parsedLine = ReadData(2, byteCount, line, ref checkSum);
                                    if (parsedLine.Address != 0)
                                        throw new Exception("Invalid S0 record");
                                    if (byteCount > 3)
                                    {
                                        parsed.Header = Encoding.Default.GetString(parsedLine.DataHex);
                                    }
                                    recordsRead++;
                                    break;
                                case 1:                             //16bit address + DATA + Checksum
                                case 2:                             //24bit address + DATA + Checksum
                                case 3:                             //32bit address + DATA + Checksum
                                    parsedLine = ReadData(recordType + 1, byteCount, line, ref checkSum);
                                    parsedLine.RecordType = recordType;
                                    parsed.AddParsedLine(parsedLine);
                                    recordsRead++;
                                    break;
                                case 5:                             // 16 bit address ends here!
                                case 6:                             // 24 bit
                                    var d = ReadData(recordType - 3, byteCount, line, ref checkSum).Address;
                                    break;
                                case 7:                             //32bit address + Checksum + trailing record
                                case 8:
                                case 9:
                                    parsed.StartAddress = ReadData(11 - recordType, byteCount, line, ref checkSum).Address;
                                    break;
                            }
                            break;
                        default:
                            throw new Exception("Invalid S-record line");
                    }


                }
            }
            return parsed;
        }


        /// <summary>
        /// Adds every address and data byte to checksum before the comparison; a mismatch throws,
        /// so callers only receive verified records.
        /// </summary>
        private static S19ParsedLine ReadData(int addressLength, int byteCount, string line, ref int checksum)
        {
            S19ParsedLine retValue = new S19ParsedLine();

            retValue.Address = ReadAddress(addressLength, line, ref checksum);
            retValue.DataHex = ReadDataBytes(addressLength, byteCount, line, ref checksum);

            if (!VerifyChecksum(checksum, line))
                throw new Exception("Invalid checksum");

            return retValue;

        }

        private static byte[] ReadDataBytes(int addressLength, int byteCount, string line, ref int checksum)
        {


            // The count minus the address bytes and one checksum byte gives the data length. Data
            // starts after four characters for S, type and count, plus two per address byte. For
            // S11F: 31 - 2 - 1 = 28 bytes starting at character 8; a shorter line makes Substring
            // throw.
            int dataLength = byteCount - addressLength - 1;
            int offset = 4 + addressLength * 2;
            string dataString = line.Substring(offset, dataLength * 2);

            byte[] retValue = new byte[dataLength];

            for (int ctr = 0; ctr < dataLength; ctr++)
            {
                retValue[ctr] = (byte)ReadByteFromString(dataString, ctr * 2);
                checksum += retValue[ctr];
            }

            return retValue;
        }

        private static bool VerifyChecksum(int checksum, string line)
        {
            // Ones' complement of the sum's low byte, compared with the line's last two
            // characters, so anything trailing the checksum breaks the match.
            checksum = ~(0xff & checksum) & 0xff;
            int enteredChecksum = ReadByteFromString(line, line.Length - 2);
            return checksum == enteredChecksum;
        }

        /// <summary>
        /// Big-endian accumulation: for 001C the value is 0x00, then 0x00 * 0x100 + 0x1C = 0x1C.
        /// Each address byte is also added to checksum.
        /// </summary>
        private static long ReadAddress(int addressLength, string line, ref int checksum)
        {
            ulong retValue = 0;

            int[] checkSumBuffer = new int[addressLength];
            ulong intermediateResult = 0x100;
            for (int ctr = 0; ctr < addressLength; ctr++)
            {
                checkSumBuffer[ctr] = ReadByteFromString(line, 4 + ctr * 2);
                retValue = intermediateResult * retValue + (ulong)checkSumBuffer[ctr];
                checksum = checksum + checkSumBuffer[ctr];
            }
            return (long)retValue;
        }

        private static int ReadByteFromString(string s, int offset)
        {
            // Each character converts separately as a hex digit, so a non-hex one throws
            // FormatException; "1F" gives (1 << 4) | 15 = 31.
            byte hi = Convert.ToByte(s[offset].ToString(), 16);
            int lo = Convert.ToByte(s[offset + 1].ToString(), 16);

            return (hi << 4) | lo;
        }






        /// <summary>
        /// Parses a fixed in-memory sample and discards the result, so it only shows whether
        /// parsing throws.
        /// </summary>
        public static void Test()
        {

            string s = @";Example from Wikipedia
S00F000068656C6C6F202020202000003C
S11F00007C0802A6900100049421FFF07C6C1B787C8C23783C6000003863000026
S11F001C4BFFFFE5398000007D83637880010014382100107C0803A64E800020E9
S111003848656C6C6F20776F726C642E0A0042
S5030003F9
S9030000FC";

            using (Stream inStream = new MemoryStream(Encoding.ASCII.GetBytes(s)))
            {
                ParseS19(inStream);
            }


        }

    }

    /// <summary>
    /// FirstUsedAddress starts at Int64.MaxValue so the first chunk always lowers it;
    /// BinaryFileSize is the highest end address (address + length), not a byte count.
    /// </summary>
    public class S19ParsedFile
    {
        public String Header { set; get; }
        public Int64 FirstUsedAddress { get; set; }
        public Int64 StartAddress { get; set; }
        public Int64 BinaryFileSize { protected set; get; }
        public List<S19ParsedLine> DataChunks { get; }
        public S19ParsedFile()
        {
            Header = "";
            FirstUsedAddress = Int64.MaxValue;
            StartAddress = 0;
            BinaryFileSize = 0;
            DataChunks = new List<S19ParsedLine>();
        }

        public void AddParsedLine(S19ParsedLine parsed)
        {
            // RowNumber counts data chunks from 1, not input lines.
            parsed.RowNumber = DataChunks.Count + 1;
            DataChunks.Add(parsed);

            // For the Test sample, chunks at 0x00 (28 bytes), 0x1C (28) and 0x38 (14) give
            // FirstUsedAddress 0 and BinaryFileSize 0x38 + 14 = 70.
            Int64 tempSize = parsed.Address + parsed.DataHex.Length;
            BinaryFileSize = Math.Max(BinaryFileSize, tempSize);
            FirstUsedAddress = Math.Min(FirstUsedAddress, parsed.Address);
        }

        public void SaveAsBinary(string fileName, byte fillBlanks, bool startFromZero)
        {

            using (var fileStream = File.Create(fileName))
            {
                // With startFromZero, padding up to FirstUsedAddress puts each byte at its
                // absolute offset; for 10000 that is two 4096-byte buffers plus 1808 bytes.
                if (FirstUsedAddress > 0 & startFromZero)
                {
                    int bufferSize = 4096;
                    var bufferBefore = new byte[bufferSize];
                    // New arrays are already zero, so filling runs only for a non-zero fill byte.
                    if (fillBlanks != 0)
                    {
                        for (int ctr = 0; ctr < bufferSize; ctr++)
                        {
                            bufferBefore[ctr] = fillBlanks;
                        }
                    }
                    Int64 noOfBufferBefore = FirstUsedAddress / bufferSize;
                    if (noOfBufferBefore > 0)
                    {
                        for (int i = 0; i < noOfBufferBefore; i++)
                        {
                            fileStream.Write(bufferBefore, 0, bufferSize);
                        }
                    }
                    int remains = (int)(FirstUsedAddress % bufferSize);
                    if (remains > 0)
                        fileStream.Write(bufferBefore, 0, remains);
                }
                
                // The image spans the lowest address to the highest end; gaps keep the fill byte,
                // and where chunks overlap the later one in DataChunks wins because it is copied
                // last.
                byte[] memory = new byte[BinaryFileSize - FirstUsedAddress];
                if (fillBlanks != 0)
                {
                    for (int i = 0; i < memory.Length; i++)
                    {
                        memory[i] = fillBlanks;
                    }
                }
                foreach (var d in DataChunks)
                {
                    Array.Copy(d.DataHex, 0, memory, d.Address - FirstUsedAddress, d.DataHex.Length);
                }


                fileStream.Write(memory, 0, memory.Length);
            }

        }
    }

    public class S19ParsedLine
    {
        public int RowNumber { set; get; }
        public int RecordType { set; get; }
        public Int64 Address { set; get; }
        public byte[] DataHex { set; get; }
        public String DataText
        {
            get
            {
                // Code page 20127 is US-ASCII, so with the replacement fallback bytes above 0x7F
                // decode as ●. Bytes below 31 are first set to 0xff so they show as ● too, while
                // 31 itself is kept. Changes go to a copy, leaving DataHex intact.
                var ascii = Encoding.GetEncoding(20127, new EncoderReplacementFallback("●"), new DecoderReplacementFallback("●"));
                byte[] temp = new byte[DataHex.Length];
                DataHex.CopyTo(temp,0);
                for (int ctr = 0; ctr < temp.Length; ctr++)
                {
                    if(temp[ctr] < 31)
                        temp[ctr] = 0xff;
                }
                return ascii.GetString(temp);
            }
        }
        
        public int Length
        {
            get
            {
                return DataHex.Length;
            }
        }

        public String FormatedData
        {
            get
            {
                // Gives hyphen-separated hex pairs such as 7C-08-02; this, Length and DataText
                // throw when DataHex is null, as for comment lines.
                return BitConverter.ToString(DataHex);
            }
        }
        public string Comment { set; get; }

        public S19ParsedLine()
        {
            // The parser overwrites this default of 4 only for S1 to S3 records; an S0 result
            // keeps 4.
            RecordType = 0x04;
            Address = 0;
            DataHex = null;
            Comment = null;
        }
    }
}
