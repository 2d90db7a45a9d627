/*
 * Exercises IntervalDataBlocksWithHistory directly on files written to a per-instance temp folder:
 * opening in memory or mapped, typed and stream reads, insert, replace and remove with undo and
 * redo, saving, sector-aligned device reads and failure paths. The constructor routes every
 * HistoryChanged action into m_History. AssertUndoRedo takes the newest entry from there, undoes
 * and redoes it, and compares the whole document against arrays built with Pattern and Splice.
 * Dispose closes the engine first, then deletes the folder with everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common_Globalization;
using SyveNor;
using SyveNor.MemoryMappedFiles;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// The editing engine on files made in a temp folder: 100 bytes are held in memory, 20000
    /// bytes (above the engine's 16192-byte limit) are memory-mapped.
    /// </summary>
    public class EngineTests : IDisposable
    {
        private const int LargeSize = 20000;
        /// <summary>
        /// A GUID in the name gives each test instance its own folder.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "EngineTests-" + Guid.NewGuid().ToString("N"));
        private readonly IntervalDataBlocksWithHistory m_Engine = new IntervalDataBlocksWithHistory();
        private readonly List<ActionItem> m_History = new List<ActionItem>();

        public EngineTests()
        {
            if (CommonGlobalization.CultureName == null)
            {
                CommonGlobalization.CultureName = "en-US";
            }
            Directory.CreateDirectory(m_Folder);
            // Collects each action item the engine reports, in the order it is raised.
            m_Engine.HistoryChanged += e => m_History.Add(e.ActionItem);
        }

        public void Dispose()
        {
            m_Engine.Close();
            Directory.Delete(m_Folder, true);
        }

        private static byte[] Pattern(int size)
        {
            // i*7 repeats every 256 bytes, and adding i/256 shifts each 256-byte run by one. For
            // example, i=0 gives 0, while i=256 gives 1793, stored as 1. Runs at different offsets
            // therefore hold different bytes.
            return Enumerable.Range(0, size).Select(i => (byte)(i * 7 + i / 256)).ToArray();
        }

        private string MakeFile(string name, byte[] content)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllBytes(path, content);
            return path;
        }

        private byte[] Open(int size, bool createTempFile)
        {
            byte[] content = Pattern(size);
            // Each call rewrites doc.bin, so a second Open in one test replaces the document. On
            // failure, the engine's LastError becomes the assertion message.
            Assert.True(m_Engine.LoadFromFile(MakeFile("doc.bin", content), 1, size, null, createTempFile), m_Engine.LastError);
            return content;
        }

        private byte[] All()
        {
            ByteType[] types;
            return m_Engine.GetValues(0, m_Engine.Size, out types);
        }

        private static byte[] Splice(byte[] source, int at, int remove, byte[] insert)
        {
            return source.Take(at).Concat(insert).Concat(source.Skip(at + remove)).ToArray();
        }

        /// <summary>
        /// The last action was raised through HistoryChanged; undo gives before back, redo gives after.
        /// </summary>
        private void AssertUndoRedo(ActionType type, byte[] before, byte[] after)
        {
            // Relies on the edit just made being the newest HistoryChanged entry; the same
            // ActionItem is then handed to both the undo and the redo request.
            ActionItem ai = m_History.Last();
            Assert.Equal(type, ai.ActionType);
            Assert.Equal(after, All());
            m_Engine.UndoRedo(new UndoRedoRequestEventArgs(UndoRedoAction.Undo, ai));
            Assert.Equal(before, All());
            m_Engine.UndoRedo(new UndoRedoRequestEventArgs(UndoRedoAction.Redo, ai));
            Assert.Equal(after, All());
            m_Engine.VerifyIntegrity();
        }

        // ---- open and read ----

        [Fact]
        public void OpenReadsSmallFileFromMemoryAndLargeFileMapped()
        {
            byte[] small = Open(100, false);
            // Granularity stays 0 for the 100-byte file and is nonzero once the 20000-byte file is
            // loaded, which tells the in-memory and mapped cases apart.
            Assert.Equal(0u, m_Engine.Granularity);
            Assert.Equal(small, All());

            byte[] large = Open(LargeSize, true);
            Assert.NotEqual(0u, m_Engine.Granularity);
            Assert.Equal(LargeSize, m_Engine.Size);
            byte[] buffer = new byte[16];
            ByteType[] types;
            Assert.Equal(16, m_Engine.Read(buffer, 15000, out types));
            Assert.Equal(large.Skip(15000).Take(16), buffer);

            // Each typed read advances Position by its size: 100 + 2 + 4 + 8 = 114. The expected
            // values come from BitConverter over the same bytes.
            m_Engine.Seek(100, SeekOrigin.Begin);
            Assert.Equal(BitConverter.ToInt16(large, 100), m_Engine.ReadInt16());
            Assert.Equal(BitConverter.ToInt32(large, 102), m_Engine.ReadInt32());
            Assert.Equal(BitConverter.ToInt64(large, 106), m_Engine.ReadInt64());
            Assert.Equal(114, m_Engine.Position);
        }

        [Fact]
        public void VeryGenericStreamReadsTheEditedDocument()
        {
            byte[] large = Open(LargeSize, false);
            m_Engine.ReplaceDataBlock(19990, new byte[] { 1, 2 }, "edit");
            VeryGenericStream stream = new VeryGenericStream(m_Engine, "doc.bin");
            byte[] buffer = new byte[100];
            // Only 10 bytes lie between 19990 and the end of the 20000-byte document, so the read
            // returns 10 even though the buffer holds 100. The first two of those bytes come from
            // the edit.
            Assert.Equal(10, stream.Read(ref buffer, 19990));
            Assert.Equal(new byte[] { 1, 2 }.Concat(large.Skip(19992)), buffer.Take(10));
        }

        // ---- edit, undo and redo ----

        [Fact]
        public void InsertBytesFileAndStreamUndoAndRedo()
        {
            byte[] doc = Open(LargeSize, false);
            byte[] bytes = { 0xAA, 0xBB, 0xCC };
            // The count 2 inserts the three bytes twice, six bytes in all, as the expected array
            // shows.
            m_Engine.AddDataBlock(10, bytes, ByteType.Inserted, 2, "bytes");
            byte[] afterBytes = Splice(doc, 10, 0, bytes.Concat(bytes).ToArray());
            AssertUndoRedo(ActionType.Insert, doc, afterBytes);

            byte[] fileContent = Pattern(LargeSize).Reverse().ToArray();
            // LargeSize + 6 is the end of the 20006-byte document, so the file's contents are
            // appended.
            m_Engine.AddDataBlock(LargeSize + 6, MakeFile("insert.bin", fileContent), 1, ByteType.Inserted, "file", null);
            byte[] afterFile = afterBytes.Concat(fileContent).ToArray();
            AssertUndoRedo(ActionType.Insert, afterBytes, afterFile);

            MemoryMappedStream mapped = new MemoryMappedStream();
            mapped.LoadFromFile(MakeFile("stream.bin", new byte[] { 9, 8, 7, 6 }), 0);
            // The mapped stream's four bytes go in at offset 0, ahead of everything else.
            m_Engine.AddDataBlock(0, 0, mapped, ByteType.Inserted, 1, "stream");
            AssertUndoRedo(ActionType.Insert, afterFile, new byte[] { 9, 8, 7, 6 }.Concat(afterFile).ToArray());
            m_Engine.Close();
            mapped.Close();
        }

        [Fact]
        public void RemoveAcrossBlocksUndoAndRedo()
        {
            byte[] doc = Open(LargeSize, false);
            byte[] patch = { 1, 2, 3, 4 };
            // Overwriting four bytes at 5000 splits the single loaded block, so the later removal
            // spans several blocks.
            m_Engine.ReplaceDataBlock(5000, patch, "split the mapped block");
            byte[] before = Splice(doc, 5000, 4, patch);
            // From inside the first block to inside the last: more than 32 bytes go to a spill file.
            m_Engine.RemoveDataBlock(4990, 3000, "cut");
            // Removes offsets 4990..7989, cutting across the patched bytes at 5000..5003.
            AssertUndoRedo(ActionType.Remove, before, Splice(before, 4990, 3000, new byte[0]));
        }

        [Fact]
        public void ReplaceMarksBytesOverwrittenUndoAndRedo()
        {
            byte[] doc = Open(LargeSize, false);
            byte[] patch = Enumerable.Repeat((byte)0xEE, 40).ToArray();
            // Starts 20 bytes before the end: 20 bytes are overwritten and 20 appended, so the
            // document grows to 20020.
            m_Engine.ReplaceDataBlock(LargeSize - 20, patch, "overwrite past the end");
            ByteType[] types;
            m_Engine.GetValues(LargeSize - 21, 3, out types);
            // Offset 19979 is untouched; 19980 and 19981 are marked overwritten.
            Assert.Equal(new[] { ByteType.Unchanged, ByteType.Overwritten, ByteType.Overwritten }, types);
            AssertUndoRedo(ActionType.Replace, doc, Splice(doc, LargeSize - 20, 20, patch));
        }

        // ---- save ----

        [Fact]
        public void SaveWritesInMemoryDocumentAndFlushWritesOverMappedSource()
        {
            byte[] small = Open(100, false);
            m_Engine.RemoveDataBlock(0, 10, "cut");
            // The small document is held in memory, so Save rewrites doc.bin with bytes 10..99.
            m_Engine.Save();
            Assert.Equal(small.Skip(10), File.ReadAllBytes(Path.Combine(m_Folder, "doc.bin")));

            // doc.bin is rewritten with the 20000-byte pattern and loaded again, this time mapped.
            byte[] large = Open(LargeSize, false);
            m_Engine.ReplaceDataBlock(0, new byte[] { 0xFF }, "edit");
            byte[] expected = Splice(large, 0, 1, new byte[] { 0xFF });
            string copy = Path.Combine(m_Folder, "copy.bin");
            m_Engine.SaveAs(copy);
            Assert.Equal(expected, File.ReadAllBytes(copy));
            // The mapped source is shared for reading only: saving over it fails and leaves it whole.
            Assert.Throws<IOException>(() => m_Engine.Save());
            Assert.Equal(large, File.ReadAllBytes(Path.Combine(m_Folder, "doc.bin")));
            // Flush writes the edited document over doc.bin and leaves the engine with a size of
            // 0.
            m_Engine.Flush();
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(m_Folder, "doc.bin")));
            Assert.Equal(0, m_Engine.Size);
        }

        // ---- devices ----

        /// <summary>
        /// An ordinary file read as a device must be read: from a sector boundary, whole sectors.
        /// </summary>
        private class SectorFile : FileStream
        {
            public SectorFile(string path) : base(path, FileMode.Open, FileAccess.Read)
            {
            }

            /// <summary>
            /// Fails the test on any read that starts off a 512-byte boundary or asks for a count
            /// that is not a multiple of 512.
            /// </summary>
            public override int Read(byte[] array, int offset, int count)
            {
                Assert.Equal(0L, Position % 512);
                Assert.Equal(0, count % 512);
                return base.Read(array, offset, count);
            }
        }

        [Fact]
        public void ADeviceIsReadInWholeSectors()
        {
            byte[] content = Pattern(1300);
            MemoryMappedStream device = new MemoryMappedStream();
            // The private fields m_Device and m_Size are set by reflection, by name, so renaming
            // either of them in MemoryMappedStream breaks this test.
            typeof(MemoryMappedStream).GetField("m_Device", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(device, new SectorFile(MakeFile("disk.img", content)));
            typeof(MemoryMappedStream).GetField("m_Size", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(device, (long)content.Length);
            // Inside one sector, across a sector boundary, and past the end.
            foreach (int[] read in new[] { new[] { 10, 20 }, new[] { 500, 30 }, new[] { 1290, 100 } })
            {
                // One spare byte at the front checks that ReadAt honours the buffer offset.
                byte[] buffer = new byte[read[1] + 1];
                // In the last case only 1300 - 1290 = 10 bytes exist, so n is 10 and only those
                // bytes are compared.
                int n = device.ReadAt(read[0], buffer, 1, read[1]);
                Assert.Equal(content.Skip(read[0]).Take(read[1]), buffer.Skip(1).Take(n));
            }
            device.Close();
        }

        [Fact]
        public void ADeviceNameIsOpenedAsADeviceNotRefusedAsMissing()
        {
            // The device name must not be rejected as a missing file; the call returns false and
            // the error names the device open call.
            Assert.False(m_Engine.LoadFromFile(@"\\.\PhysicalDrive0", 1, -1, null, true));
            // The device open calls kernel32's CreateFileW, which Mono does not have.
            Assert.Contains("CreateFileW", m_Engine.LastError);
        }

        // ---- error paths ----

        [Fact]
        public void MissingFileFailsToOpenAndReadingPastTheEndGivesNothing()
        {
            // Opening a path that does not exist returns false. Save with nothing loaded then
            // throws, and Assert.Throws requires exactly Exception, not a subclass.
            Assert.False(m_Engine.LoadFromFile(Path.Combine(m_Folder, "missing.bin"), 1, 0, null, false));
            Assert.Contains("does not exist", m_Engine.LastError);
            Assert.Throws<Exception>(() => m_Engine.Save());

            Open(100, false);
            byte[] buffer = new byte[10];
            ByteType[] types;
            // A 10-byte read at 96 of a 100-byte file returns the 4 bytes left; at or past the end
            // it returns 0.
            Assert.Equal(4, m_Engine.Read(buffer, 96, out types));
            Assert.Equal(0, m_Engine.Read(buffer, 100, out types));
            Assert.Equal(0, m_Engine.Read(buffer, 5000, out types));
        }
    }
}
