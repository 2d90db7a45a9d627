/*
 * Turns text into bytes by keeping only hex digits, pairing them in order and staging bytes in a
 * 4096-byte buffer that is flushed to a MemoryStream.
 */
using System;
using System.IO;

namespace Common_Extensions
{
    public static class String_Extensions
    {
        public static byte[] HexStringToBinary(this string thisString)
        {
            const int bufferSize = 4096;
            byte[] outBuffer = new byte[bufferSize];

            int bIndex = 0;

            using (System.IO.MemoryStream msOut = new MemoryStream(bufferSize))
            {
                string strToProcess = "";
                for (int i = 0; i < thisString.Length; i++)
                {
                    char chr = thisString[i];
                    // Case-insensitive; separators are dropped, so "7C-08" gives 0x7C, 0x08. A
                    // pair is written when the next digit arrives.
                    if ("01234567890ABCDEF".IndexOf(chr.ToString(), StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        if (strToProcess.Length == 2)
                        {
                            outBuffer[bIndex++] = Convert.ToByte(strToProcess, 16);
                            if (bIndex == bufferSize)
                            {
                                msOut.Write(outBuffer, 0, bIndex);
                                bIndex = 0;
                            }
                            strToProcess = "";
                        }
                        strToProcess += chr.ToString();
                    }

                }

                if (strToProcess.Length != 0)
                {
                    // A leftover single digit becomes the low nibble: "ABC" gives 0xAB, 0x0C.
                    if (strToProcess.Length == 1)
                    {
                        strToProcess = "0" + strToProcess;
                    }
                    outBuffer[bIndex++] = Convert.ToByte(strToProcess, 16);
                }

                if (bIndex != 0)
                {
                    msOut.Write(outBuffer, 0, bIndex);
                }

                // GetBuffer can be longer than the written data, so only Length bytes are copied.
                byte[] retValue = new byte[msOut.Length];
                Array.Copy(msOut.GetBuffer(), retValue, msOut.Length);
                return retValue;
            }
        }
    }
}
