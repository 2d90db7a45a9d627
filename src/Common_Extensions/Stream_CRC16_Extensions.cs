using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;

namespace Common_Extensions
{
    public static class Stream_CRC16_Extensions
    {
        const int BUFF_SIZE = 128 * 1024; //128kb







        /// <summary>
        /// Calculates Crc16 for all CRC16Types, return values dictionary,
        /// while walking throug stream uses all available kernels to preces parallel for all CRC types
        /// </summary>
        /// <param name="thisStream"></param>
        /// <returns></returns>
        public static async Task<Dictionary<CRC16Type, uint>> Crc16(this Stream thisStream)
        {
            var retVal = await thisStream.Crc16(System.Threading.CancellationToken.None, null);
            return retVal;
        }

        /// <summary>
        /// Calculates Crc16 for all CRC16Types, return values dictionary,
        /// while walking throug stream uses all available kernels to preces parallel for all CRC types
        /// </summary>
        /// <param name="thisStream"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<Dictionary<CRC16Type, uint>> Crc16(this Stream thisStream, System.Threading.CancellationToken cancellationToken,
                                                                                            IProgress<Tuple<int, TimeSpan>> progress)
        {
            var crcTypes = new HashSet<CRC16Type>() { CRC16Type.ANSI, CRC16Type.CCITT_1D0F, CRC16Type.CCITT_FFFF, CRC16Type.CCITT_XMODEM, CRC16Type.DNP, CRC16Type.KERMIT, CRC16Type.MODBUS, CRC16Type.SICK };
            var retValue = await thisStream.Crc16(crcTypes, cancellationToken, progress);
            return retValue;
        }


        /// <summary>
        /// Calculates Crc16 for types in type_set, return values dictionary,
        /// while walking throug stream uses all available kernels to preces parallel for all CRC types
        /// </summary>
        /// <param name="thisStream"></param>
        /// <param name="crcTypes"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<Dictionary<CRC16Type, uint>> Crc16(this Stream thisStream, HashSet<CRC16Type> crcTypes,
                                                                                            System.Threading.CancellationToken cancellationToken,
                                                                                            IProgress<Tuple<int, TimeSpan>> progress)
        {
            // One buffer is shared across iterations, and each Parallel.ForEach finishes before
            // the next read overwrites it.
            byte[] buffer = new byte[BUFF_SIZE];
            var retValue = new Dictionary<CRC16Type, UInt32>();
            foreach (var type in crcTypes)
            {
                // Each CRC state starts from its type's low 16 bits, which hold the start value.
                retValue.Add(type, (uint)(ushort)type);
            }
            
                 
            // Length requires a seekable stream.
            double totoalFileSize = thisStream.Length;
            long processedBytes = 0;
            DateTime startTime = DateTime.Now;
            DateTime lstReportedProgress = DateTime.Now;
            int lastReportedPercentCompleted = -1;
            int lastReportedSecondsRemining = -1;
            int bytesRead = 0;

            while ((bytesRead = await thisStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                if(progress != null)
                {

                    // Progress is reported at most every 200 ms and only after the first chunk,
                    // which avoids division by zero in the remaining-time estimate.
                    if (DateTime.Now.Subtract(lstReportedProgress).TotalMilliseconds > 200 && processedBytes > 0)
                            {
                                int percentCompleted = (int)(100 * (processedBytes / totoalFileSize));
                                int secondsRemining = (int)(DateTime.Now.Subtract(startTime).TotalSeconds * ((totoalFileSize - processedBytes) / processedBytes));
                                if (percentCompleted != lastReportedPercentCompleted ||
                                   secondsRemining != lastReportedSecondsRemining)
                                {
                                    var progressReport = new Tuple<int, TimeSpan>(percentCompleted, new TimeSpan(0, 0, secondsRemining));
                                    progress.Report(progressReport);
                                    lstReportedProgress = DateTime.Now;

                                    lastReportedPercentCompleted = percentCompleted;
                                    lastReportedSecondsRemining = secondsRemining;
                                }
                            }
                }
                processedBytes += bytesRead;
                // Cancellation is checked between chunks only, so the chunk being processed always
                // completes.
                cancellationToken.ThrowIfCancellationRequested();
                // Keys are copied to a list before writing to the dictionary; each task writes
                // only its own key.
                Parallel.ForEach(retValue.Keys.ToList(),
                    (type) =>
                    {
                        CRCPoly polyA = (CRCPoly)((UInt32)((UInt32)type) >> 16);
                        // postprocess is false so the state carries on to the next chunk; the
                        // final steps run after the loop.
                        retValue[type] = buffer.Crc16(polyA, retValue[type], bytesRead, false);
                    }
                    );
            }

            foreach(var type in retValue.Keys.ToList())
            {
                // The mask drops the high half, which for SICK holds the carried previous byte and
                // for CCITT holds overflow bits.
                uint crcVal = retValue[type] & 0x00FFFF;
                switch(type)
                {
                    case CRC16Type.SICK:
                        retValue[type] = ByteArray_CRC16_Extensions.SwapBytes(crcVal);
                        break;
                    case CRC16Type.KERMIT:
                        retValue[type] = ByteArray_CRC16_Extensions.SwapBytes(crcVal);
                        break;
                    case CRC16Type.DNP:
                        // The inversion sets the upper bits as well, so they are masked off before
                        // the UInt32 SwapBytes to keep the DNP result within 16 bits.
                        crcVal =  ~crcVal & 0x00FFFF;
                        retValue[type] = ByteArray_CRC16_Extensions.SwapBytes(crcVal);
                        break;
                    default:
                        retValue[type] = crcVal;
                        break;
                }
                
            }


            return retValue;
        }



        /// <summary>
        /// Calculates Crc16 for CRC16Type type parameter, return value,
        /// while walking throug stream uses all available kernels to preces parallel 
        /// </summary>
        /// <param name="thisStream"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<uint> Crc16(this Stream thisStream, CRC16Type type, System.Threading.CancellationToken cancellationToken,
                                                                                                                    IProgress<Tuple<int, TimeSpan>> progress)
        {
            var crcTypes = new HashSet<CRC16Type>() { type };
            var retValue = await thisStream.Crc16(crcTypes, cancellationToken, progress);
            return retValue[type];
        }

        public async static void Test()
        {
            string test = "Whenever";
            var sw = new System.Diagnostics.Stopwatch();

            sw.Start();
            using (Stream inStream = new MemoryStream(Encoding.ASCII.GetBytes(test)))
            {
                var resultInMem = await inStream.Crc16();
                var sickCrc = resultInMem[CRC16Type.SICK];
            }
            sw.Stop();
            var t = sw.Elapsed;
            sw.Reset();



            sw.Start();
            try
            {
                using (Stream inStream = System.IO.File.Open(@"c:\xen\a.bin", FileMode.Open, FileAccess.Read))
                {
                    var resultFromFile = await inStream.Crc16();
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            sw.Stop();
            t = sw.Elapsed;


        }
    }


}
