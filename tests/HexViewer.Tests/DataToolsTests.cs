/*
 * Tests the SyveNor data tools by running each one on known or random input and checking the
 * output against fixed values, .NET framework functions or a round trip. The tools covered are
 * CRC-16 over byte arrays and streams, S-record parsing and binary export, Base64 file encoding
 * (async and thread-based) and symmetric file encryption. File-based tests write to their own new
 * temporary folder. Random data comes from a fixed seed, so it is the same on every run.
 * Cancellation is tested by passing a token that is already cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common_Extensions;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class DataToolsTests
    {
        /// <summary>
        /// Holds every CRC16Type value, so each Crc16 call computes all variants at once and
        /// returns a value per type.
        /// </summary>
        static readonly HashSet<CRC16Type> AllCrcTypes = new HashSet<CRC16Type>((CRC16Type[])Enum.GetValues(typeof(CRC16Type)));

        /// <summary>
        /// Uses a random folder name under the temp path, so tests running in parallel never share
        /// input or output files.
        /// </summary>
        static string NewTempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        static byte[] RandomBytes(int length)
        {
            byte[] data = new byte[length];
            // Seed 21 makes the bytes repeat from run to run, so a failing case can be reproduced.
            new Random(21).NextBytes(data);
            return data;
        }

        [Fact]
        public async Task Crc16OfCheckStringGivesPublishedValuesForTextAndFile()
        {
            // Check values of "123456789"; KERMIT and DNP come byte-swapped (transmission order) by design.
            var expected = new Dictionary<CRC16Type, uint>
            {
                { CRC16Type.ANSI, 0xBB3D }, { CRC16Type.MODBUS, 0x4B37 }, { CRC16Type.CCITT_XMODEM, 0x31C3 },
                { CRC16Type.CCITT_FFFF, 0x29B1 }, { CRC16Type.CCITT_1D0F, 0xE5CC }, { CRC16Type.KERMIT, 0x8921 },
                { CRC16Type.DNP, 0x82EA }, { CRC16Type.SICK, 0x56A6 }
            };
            byte[] check = Encoding.ASCII.GetBytes("123456789");

            // The array overload and the stream overload must both give the published value for
            // every type.
            Assert.Equal(expected, check.Crc16(AllCrcTypes));
            using (var stream = new MemoryStream(check))
            {
                var fromStream = await stream.Crc16(AllCrcTypes, CancellationToken.None, null);
                Assert.Equal(expected, fromStream);
            }
        }

        [Fact]
        public async Task Crc16OfFileCarriesStateAcrossChunksAndStopsOnCancel()
        {
            // That is 307,207 bytes: two full chunks of 131,072 bytes and a last chunk of 45,063
            // bytes.
            byte[] data = RandomBytes(300 * 1024 + 7);   // three 128 KB chunks
            var fromArray = data.Crc16(AllCrcTypes);
            using (var stream = new MemoryStream(data))
            {
                var fromStream = await stream.Crc16(AllCrcTypes, CancellationToken.None, null);
                // Only the low 16 bits of the stream results are compared with the array results.
                Assert.Equal(fromArray, fromStream.ToDictionary(kv => kv.Key, kv => kv.Value & 0xFFFF));
            }
            using (var stream = new MemoryStream(data))
            {
                // ThrowsAnyAsync also accepts derived types such as TaskCanceledException.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => stream.Crc16(AllCrcTypes, new CancellationToken(true), null));
            }
        }

        /// <summary>
        /// These are a header record, two data records (four bytes at 0x10 and two bytes at 0x16)
        /// and an end record with start address 0x10.
        /// </summary>
        const string S19Records = "S00600004844521B\nS1070010DEADBEEFB0\nS10500160102E1\nS9030010EC\n";

        [Fact]
        public async Task S19FileDecodesToBinaryFromFirstUsedOrZeroAddress()
        {
            string dir = NewTempDir();
            string srec = Path.Combine(dir, "in.s19"), bin = Path.Combine(dir, "out.bin"), bin0 = Path.Combine(dir, "out0.bin");
            File.WriteAllText(srec, S19Records);

            S19ParsedFile parsed;
            using (FileStream fs = File.OpenRead(srec))
            {
                parsed = await fs.ParseS19Async();
            }
            Assert.Equal("HDR", parsed.Header);
            Assert.Equal(0x10, parsed.StartAddress);
            Assert.Equal(0x10, parsed.FirstUsedAddress);
            // The last record starts at 0x16 and holds 2 bytes, so the image ends at 0x18.
            Assert.Equal(0x18, parsed.BinaryFileSize);
            Assert.Equal(new long[] { 0x10, 0x16 }, parsed.DataChunks.Select(c => c.Address));

            // The gap at 0x14–0x15 is filled with 0xFF; the false argument starts the file at
            // 0x10, giving 8 bytes.
            parsed.SaveAsBinary(bin, 0xFF, false);
            // True starts the file at address zero, so 16 fill bytes come before the data.
            parsed.SaveAsBinary(bin0, 0x00, true);
            Assert.Equal(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0xFF, 0xFF, 0x01, 0x02 }, File.ReadAllBytes(bin));
            Assert.Equal(new byte[16].Concat(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0, 0, 0x01, 0x02 }), File.ReadAllBytes(bin0));
        }

        /// <summary>
        /// Each bad line follows a valid header record, and its exact exception message is checked.
        /// </summary>
        [Theory]
        [InlineData("S1070010DEADBEEFB1", "Invalid checksum")]
        [InlineData("S1020010", "Invalid length of the record")]
        [InlineData("SX070010DEADBEEFB0", "Invalid record type")]
        [InlineData("X1070010DEADBEEFB0", "Invalid S-record line")]
        public async Task S19ParseRejectsMalformedRecords(string badLine, string message)
        {
            using (var stream = new MemoryStream(Encoding.ASCII.GetBytes("S00600004844521B\n" + badLine + "\n")))
            {
                // ThrowsAsync<Exception> requires exactly Exception, not a subclass.
                var ex = await Assert.ThrowsAsync<Exception>(() => stream.ParseS19Async());
                Assert.Equal(message, ex.Message);
            }
        }

        [Fact]
        public async Task Base64FileEncodeMatchesFrameworkAndDecodesBack()
        {
            string dir = NewTempDir();
            string plain = Path.Combine(dir, "plain.bin"), encoded = Path.Combine(dir, "plain.b64"), decoded = Path.Combine(dir, "plain.dec");
            byte[] data = RandomBytes(100 * 1024 + 1);   // Mono's CryptoStream is slow on the 512 KB writes
            File.WriteAllBytes(plain, data);

            await Base64Async.Encode(plain, encoded, null, CancellationToken.None);
            await Base64Async.Decode(encoded, decoded, null, CancellationToken.None);

            // Input of 102,401 bytes leaves remainder 2 mod 3, so padding is exercised; the output
            // must match with no line breaks.
            Assert.Equal(Convert.ToBase64String(data), File.ReadAllText(encoded));
            Assert.Equal(data, File.ReadAllBytes(decoded));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => Base64Async.Encode(plain, encoded, null, new CancellationToken(true)));
        }

        /// <summary>Runs the legacy thread encoder as Base64DialogCtl does and returns its last reported status.</summary>
        static ThreadProgressIndicator RunThreadEncoder(string src, string dst, Func<ThreadProgressIndicator, ThreadStatusChageRequest> answer)
        {
            // The encoder calls back from its own thread. The first report whose status is not
            // NotInitialised sets done and is taken as the final status. The callback's return
            // value tells the encoder to continue or stop.
            var last = ThreadProgressIndicator.NotInitialised;
            using (var done = new ManualResetEventSlim())
            {
                new Base64FileEncoder().AsyncEncode(src, dst, (read, percent, status) =>
                {
                    last = status;
                    if (status != ThreadProgressIndicator.NotInitialised) done.Set();
                    return answer(status);
                }, 1);
                Assert.True(done.Wait(30000));
            }
            return last;
        }

        [Fact]
        public void Base64ThreadEncoderReportsSuccessAndStopsOnTheDialogsCancel()
        {
            string dir = NewTempDir();
            string plain = Path.Combine(dir, "plain.bin"), encoded = Path.Combine(dir, "plain.b64");
            // An 8 MB file makes the encoder report progress before it finishes, so a StopWork
            // answer can take effect partway through.
            byte[] data = RandomBytes(8 * 1024 * 1024);
            File.WriteAllBytes(plain, data);

            Assert.Equal(ThreadProgressIndicator.Success, RunThreadEncoder(plain, encoded, s => ThreadStatusChageRequest.Continue));
            Assert.Equal(Convert.ToBase64String(data), File.ReadAllText(encoded));

            Assert.Equal(ThreadProgressIndicator.Cancelled, RunThreadEncoder(plain, encoded, s => ThreadStatusChageRequest.StopWork));
            // A cancelled run leaves output shorter than the full encoding.
            Assert.True(new FileInfo(encoded).Length < Convert.ToBase64String(data).Length);
        }

        /// <summary>
        /// Supplies a new cipher instance to each theory case.
        /// </summary>
        public static IEnumerable<object[]> Ciphers()
        {
            // AES is covered by EncryptionTests.
            yield return new object[] { SyveNor.DES.Create() };
            yield return new object[] { Rc2.Create() };
            yield return new object[] { SyveNor.Rijndael.Create() };
            yield return new object[] { TripleDes.Create() };
        }

        [Theory]
        [MemberData(nameof(Ciphers))]
        public async Task EncryptThenDecryptRestoresTheFile(BaseEncryption cipher)
        {
            string dir = NewTempDir();
            string plain = Path.Combine(dir, "plain.bin"), enc = Path.Combine(dir, "plain.enc"), dec = Path.Combine(dir, "plain.dec");
            byte[] data = RandomBytes(3000);
            File.WriteAllBytes(plain, data);

            await cipher.EncryptAsync(plain, enc, "pass word", null, CancellationToken.None);
            await cipher.DecryptAsync(enc, dec, "pass word", null, CancellationToken.None);

            // Take limits the comparison to the plaintext length, since the encrypted file may be
            // longer.
            Assert.NotEqual(data, File.ReadAllBytes(enc).Take(data.Length));
            Assert.Equal(data, File.ReadAllBytes(dec));
        }

        [Fact]
        public async Task DecryptWithWrongPasswordFailsWithCryptographicException()
        {
            string dir = NewTempDir();
            string plain = Path.Combine(dir, "plain.bin"), enc = Path.Combine(dir, "plain.enc"), dec = Path.Combine(dir, "plain.dec");
            File.WriteAllBytes(plain, RandomBytes(3000));

            await AES.Create().EncryptAsync(plain, enc, "right", null, CancellationToken.None);
            // Any CryptographicException subclass counts as the expected failure.
            await Assert.ThrowsAnyAsync<CryptographicException>(() => AES.Create().DecryptAsync(enc, dec, "wrong", null, CancellationToken.None));
        }
    }
}
