/*
 * Exercises the file utilities against real files, each test in a fresh temporary folder:
 * splitting by byte sizes or by line counts and merging back, generating random files within a
 * byte range, finding duplicate files, and combining or shifting file bytes bitwise, always
 * checked by reading the output back. A second class runs a local HTTP listener that serves a
 * version document. It checks what the version check parses from that document and the check time
 * it records in Settings.Instance. The version tests sit in a collection with parallelization off,
 * because that settings object is shared with other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common_WPF_FileUtilities;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class FileToolsTests
    {
        /// <summary>
        /// Each call makes a folder with a random name under the temp path, so tests running in
        /// parallel never see each other's files.
        /// </summary>
        static string NewDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// A fixed seed gives the same bytes on every run, so a failure repeats exactly.
        /// </summary>
        static byte[] RandomBytes(int count, int seed)
        {
            byte[] data = new byte[count];
            new Random(seed).NextBytes(data);
            return data;
        }

        [Fact]
        public async Task SplitBySizesThenMergeGivesTheOriginal()
        {
            string dir = NewDir(), source = Path.Combine(dir, "source.bin"), merged = Path.Combine(dir, "merged.bin");
            byte[] data = RandomBytes(10000, 1);
            File.WriteAllBytes(source, data);

            // The mask holds a {0:00} placeholder, and the expected names show parts numbered from
            // 1 with two digits, part01.bin to part04.bin. The sizes add up to 10000, exactly the
            // source length.
            await FilesSpiltAndMerge.SplitFileAsync(source, Path.Combine(dir, "part{0:00}.bin"), new List<long> { 3000, 3000, 3000, 1000 }, null, CancellationToken.None);
            var parts = Enumerable.Range(1, 4).Select(i => Path.Combine(dir, $"part{i:00}.bin")).ToList();
            Assert.Equal(new long[] { 3000, 3000, 3000, 1000 }, parts.Select(p => new FileInfo(p).Length));

            // Merge is given the total length of 10000, and the byte-for-byte comparison proves
            // the parts were joined in order, with no gap or overlap.
            await FilesSpiltAndMerge.MergeFilesAsync(parts, merged, 10000, null, CancellationToken.None);
            Assert.Equal(data, File.ReadAllBytes(merged));
        }

        [Fact]
        public async Task SplitByLinesKeepsTheBytesAndNumbersAMaskWithoutPlaceholder()
        {
            string dir = NewDir(), source = Path.Combine(dir, "text.txt");
            File.WriteAllText(source, "a\r\nb\nc\n\nd");

            // The mask "out.txt" has no placeholder, so the expected names show the number
            // inserted as _1, _2, _3 before the extension. With two lines per part, "a\r\n" and
            // "b\n" form part 1, so mixed line endings are kept as raw bytes. The empty line
            // counts as a line, so part 2 is "c\n\n", and the final "d" without a newline becomes
            // part 3.
            await FilesSpiltAndMerge.SplitFileAsync(source, Path.Combine(dir, "out.txt"), 2, null, CancellationToken.None);

            Assert.Equal("a\r\nb\n", File.ReadAllText(Path.Combine(dir, "out_1.txt")));
            Assert.Equal("c\n\n", File.ReadAllText(Path.Combine(dir, "out_2.txt")));
            Assert.Equal("d", File.ReadAllText(Path.Combine(dir, "out_3.txt")));
            // No empty extra part is written after the last line.
            Assert.False(File.Exists(Path.Combine(dir, "out_4.txt")));
        }

        [Fact]
        public async Task SplitRefusesMissingFileEmptyPartAndPartsLongerThanTheFile()
        {
            string dir = NewDir(), source = Path.Combine(dir, "source.bin"), mask = Path.Combine(dir, "p{0}");
            File.WriteAllBytes(source, new byte[100]);

            // These are four bad calls: a missing source, a zero-sized part, sizes totalling 120
            // for a 100-byte file, and zero lines per part. Each must throw, and none may leave a
            // file matching the "p" mask behind.
            await Assert.ThrowsAsync<FileNotFoundException>(() => FilesSpiltAndMerge.SplitFileAsync(Path.Combine(dir, "none.bin"), mask, new List<long> { 1 }, null, CancellationToken.None));
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => FilesSpiltAndMerge.SplitFileAsync(source, mask, new List<long> { 100, 0 }, null, CancellationToken.None));
            await Assert.ThrowsAsync<ArgumentException>(() => FilesSpiltAndMerge.SplitFileAsync(source, mask, new List<long> { 60, 60 }, null, CancellationToken.None));
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => FilesSpiltAndMerge.SplitFileAsync(source, mask, 0, null, CancellationToken.None));
            Assert.Empty(Directory.GetFiles(dir, "p*"));
        }

        [Fact]
        public async Task RandomFileHasTheSizeAndOnlyBytesOfTheRange()
        {
            string file = Path.Combine(NewDir(), "random.bin");

            // The bounds 0x41 and 0x5A are inclusive, which gives 26 values. Spread over 4096
            // bytes that is about 157 of each, so a Distinct count of 26 shows both ends of the
            // range can occur.
            await RandomFileGenerator.CreateRandomFile(file, 4096, null, 0x41, 0x5A, CancellationToken.None);

            byte[] data = File.ReadAllBytes(file);
            Assert.Equal(4096, data.Length);
            Assert.All(data, b => Assert.InRange(b, (byte)0x41, (byte)0x5A));
            Assert.Equal(26, data.Distinct().Count());
            // A lower bound above the upper bound is refused.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => RandomFileGenerator.CreateRandomFile(file, 10, null, 0x5A, 0x41, CancellationToken.None));
        }

        [Fact]
        public async Task DuplicatesAreFoundOutsideExcludedFolders()
        {
            string dir = NewDir();
            byte[] same = RandomBytes(500, 2);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            Directory.CreateDirectory(Path.Combine(dir, "skip"));
            File.WriteAllBytes(Path.Combine(dir, "a.bin"), same);
            File.WriteAllBytes(Path.Combine(dir, "sub", "b.bin"), same);
            File.WriteAllBytes(Path.Combine(dir, "skip", "c.bin"), same);
            File.WriteAllBytes(Path.Combine(dir, "d.bin"), RandomBytes(500, 3));
            File.WriteAllBytes(Path.Combine(dir, "e.txt"), same);
            // The callback gets one tuple per group of equal files: Item1 is the file size and
            // Item3 the paths. Item2 is not checked here.
            var found = new List<Tuple<long, long, List<string>>>();

            // Only a.bin and sub/b.bin should match. The search enters the sub folder, c.bin is
            // dropped by the excluded folder, and e.txt by the "*.bin" mask. d.bin has the same
            // size but different bytes, so content is compared, not just length.
            await new FindDuplicateFiles().FindDuplicates(FilesPath: dir, ExcludeFolders: new List<string> { Path.Combine(dir, "skip") }, FileMask: "*.bin", Found: found.Add);

            var group = Assert.Single(found);
            Assert.Equal(500, group.Item1);
            Assert.Equal(new[] { Path.Combine(dir, "a.bin"), Path.Combine(dir, "sub", "b.bin") }, group.Item3.OrderBy(n => n));
        }

        /// <summary>
        /// The inputs are 00 0F F0 and FF 3C AA, each taken over the inclusive range 0 to 2. For
        /// example, XOR of 0x0F and 0x3C gives 0x33, and NAND of 0xF0 and 0xAA is NOT 0xA0, which
        /// is 0x5F. The NOT row inverts only the first file: 00 to FF, 0F to F0, F0 to 0F.
        /// </summary>
        [Theory]
        [InlineData(BitwiseLogicalOperations.AND, new byte[] { 0x00, 0x0C, 0xA0 })]
        [InlineData(BitwiseLogicalOperations.NAND, new byte[] { 0xFF, 0xF3, 0x5F })]
        [InlineData(BitwiseLogicalOperations.OR, new byte[] { 0xFF, 0x3F, 0xFA })]
        [InlineData(BitwiseLogicalOperations.NOR, new byte[] { 0x00, 0xC0, 0x05 })]
        [InlineData(BitwiseLogicalOperations.XOR, new byte[] { 0xFF, 0x33, 0x5A })]
        [InlineData(BitwiseLogicalOperations.XNOR, new byte[] { 0x00, 0xCC, 0xA5 })]
        [InlineData(BitwiseLogicalOperations.NOT, new byte[] { 0xFF, 0xF0, 0x0F })]
        public async Task BitwiseOperationCombinesTwoFiles(BitwiseLogicalOperations operation, byte[] expected)
        {
            string dir = NewDir(), file1 = Path.Combine(dir, "1.bin"), file2 = Path.Combine(dir, "2.bin"), output = Path.Combine(dir, "out.bin");
            File.WriteAllBytes(file1, new byte[] { 0x00, 0x0F, 0xF0 });
            File.WriteAllBytes(file2, new byte[] { 0xFF, 0x3C, 0xAA });

            await FileLogicalOperationsProcessor.CombineAsync(operation, file1, 0, 2, file2, 0, 2, false, output, false);

            Assert.Equal(expected, File.ReadAllBytes(output));
        }

        [Fact]
        public async Task BitwiseRangeCyclesTheShorterFileOrAffectsOnlyItsLength()
        {
            string dir = NewDir(), file1 = Path.Combine(dir, "1.bin"), file2 = Path.Combine(dir, "2.bin"), output = Path.Combine(dir, "out.bin");
            File.WriteAllBytes(file1, new byte[] { 1, 2, 3, 4, 5, 6 });
            File.WriteAllBytes(file2, new byte[] { 0x99, 0x10, 0x20, 0x99 });

            // The ranges are inclusive, so file1 bytes 2 to 5 meet file2 bytes 0x10 and 0x20
            // repeated. For example, 2^0x10 = 0x12, 3^0x20 = 0x23, then 4^0x10 = 0x14. With
            // cycling on and the last flag off, bytes outside the range are copied unchanged.
            await FileLogicalOperationsProcessor.CombineAsync(BitwiseLogicalOperations.XOR, file1, 1, 4, file2, 1, 2, true, output, false);
            Assert.Equal(new byte[] { 1, 0x12, 0x23, 0x14, 0x25, 6 }, File.ReadAllBytes(output));

            // Without cycling, only the shorter range's two bytes are combined. The last flag set
            // makes the output hold just those affected bytes.
            await FileLogicalOperationsProcessor.CombineAsync(BitwiseLogicalOperations.XOR, file1, 1, 4, file2, 1, 2, false, output, true);
            Assert.Equal(new byte[] { 0x12, 0x23 }, File.ReadAllBytes(output));

            // An end index of 6 lies past the last index, 5, of the six-byte file.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => FileLogicalOperationsProcessor.CombineAsync(BitwiseLogicalOperations.XOR, file1, 4, 6, file2, 0, 1, false, output, false));
        }

        [Theory]
        [InlineData(ShiftDirection.Left, false, false, new byte[] { 0x02, 0x02, 0x7E })]
        [InlineData(ShiftDirection.Right, false, true, new byte[] { 0xC0, 0x80, 0xDF })]
        [InlineData(ShiftDirection.Right, true, false, new byte[] { 0xC0, 0x80, 0xDF })]
        [InlineData(ShiftDirection.Left, true, false, new byte[] { 0x02, 0x03, 0x7F })]
        [InlineData(ShiftDirection.Right, false, false, new byte[] { 0x40, 0x80, 0x5F })]
        public async Task ShiftMovesBitsWithinBigEndianGroups(ShiftDirection direction, bool rotate, bool arithmetic, byte[] expected)
        {
            string dir = NewDir(), file1 = Path.Combine(dir, "1.bin"), output = Path.Combine(dir, "out.bin");
            // One 2-byte group 0x8101 and a 1-byte tail 0xBF.
            File.WriteAllBytes(file1, new byte[] { 0x81, 0x01, 0xBF });

            // The call shifts the range 0 to 2 by one bit in groups of two bytes, so 0x8101 is one
            // group and 0xBF a lone group. Shifted left: 0x0202 and 0x7E. Rotated left: 0x0203 and
            // 0x7F. Logical right: 0x4080 and 0x5F. Arithmetic right keeps the top bit and gives
            // 0xC080 and 0xDF. Rotating right gives the same result here, because the low bit of
            // each group is 1.
            await FileLogicalOperationsProcessor.ShiftAsync(file1, 0, 2, output, false, direction, 1, 2, rotate, arithmetic);

            Assert.Equal(expected, File.ReadAllBytes(output));
        }
    }

    /// <summary>
    /// The version check reads and writes Settings.Instance, which other tests replace; these run
    /// after the parallel tests.
    /// </summary>
    [CollectionDefinition("Settings.Instance", DisableParallelization = true)]
    public class SettingsInstanceCollection { }

    [Collection("Settings.Instance")]
    public class VersionCheckTests
    {
        static int FreePort()
        {
            // Port 0 lets the OS pick a free port. The port is read and then released, so later
            // code can bind to it, or use it as an address where nothing listens.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task VersionCheckReadsTheDocumentAtTheSettingsAddressAndComparesWithThisProgram()
        {
            string prefix = $"http://127.0.0.1:{FreePort()}/";
            var listener = new HttpListener();
            // HttpListener requires a prefix that ends with '/'.
            listener.Prefixes.Add(prefix);
            listener.Start();
            try
            {
                // The two rounds use a version far above this program's and one below it, so
                // IsNewerVersionAvailable is seen both true and false.
                foreach (string latest in new[] { "999.1.2.3", "0.0.0.1" })
                {
                    // GetContext blocks, so each round serves exactly one request on a worker
                    // task. The body is a key=value document that starts with a comment line.
                    var serving = Task.Run(() =>
                    {
                        var context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes($"# version\nLatestVersion={latest}\nReleaseDate=2026-12-01\nDownloadURL={prefix}setup.exe\nProductHomePage={prefix}\n");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    });
                    Settings settings = Settings.Instance;
                    settings.NewestVersionInfoAddress = prefix + "version.txt";
                    // The time is taken before the check so the timestamp the check records can be
                    // range-checked.
                    DateTime before = DateTime.Now;

                    ProgramVersionUpdate pvs = await ProgramVersionUpdate.CheckAsync();
                    Assert.NotNull(pvs);
                    // Awaiting the server task surfaces any exception thrown on the serving side.
                    await serving;

                    Assert.InRange(settings.CheckForNewestVersionTimestamp, before, DateTime.Now);
                    Assert.Equal(Version.Parse(latest), pvs.LatestVersion);
                    Assert.Equal(new DateTime(2026, 12, 1), pvs.ReleaseDate);
                    Assert.Equal(prefix + "setup.exe", pvs.DownloadURL);
                    // CurrentVersion is the version of the assembly that contains
                    // ProgramVersionUpdate.
                    Assert.Equal(typeof(ProgramVersionUpdate).Assembly.GetName().Version, pvs.CurrentVersion);
                    Assert.Equal(latest == "999.1.2.3", pvs.IsNewerVersionAvailable);
                }
            }
            finally
            {
                listener.Close();
                // Clearing the address keeps later tests from reaching the closed listener.
                Settings.Instance.NewestVersionInfoAddress = null;
            }
        }

        [Fact]
        public async Task VersionCheckDoesNothingWithoutAddressAndGivesNullWhenTheServerIsDown()
        {
            Settings settings = Settings.Instance;
            // With an empty address the check returns null and leaves the timestamp at MinValue,
            // so no attempt is recorded.
            settings.NewestVersionInfoAddress = "";
            settings.CheckForNewestVersionTimestamp = DateTime.MinValue;
            Assert.Null(await ProgramVersionUpdate.CheckAsync());
            Assert.Equal(DateTime.MinValue, settings.CheckForNewestVersionTimestamp);

            // Nothing listens on the freed port. CheckAsync still returns null but records the
            // time of the attempt, while FetchAsync below lets the WebException escape.
            settings.NewestVersionInfoAddress = $"http://127.0.0.1:{FreePort()}/version.txt";
            Assert.Null(await ProgramVersionUpdate.CheckAsync());
            Assert.NotEqual(DateTime.MinValue, settings.CheckForNewestVersionTimestamp);
            settings.NewestVersionInfoAddress = null;
            await Assert.ThrowsAsync<WebException>(() => ProgramVersionUpdate.FetchAsync($"http://127.0.0.1:{FreePort()}/version.txt"));
        }
    }
}
