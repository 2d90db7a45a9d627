/*
 * Builds small media files byte by byte (RIFF WAVE, ID3-tagged MP3, ASF header, an EXIF JPEG,
 * plain text), writes them to temp files and checks what FileProperties reads from them.
 * Properties opens each file through the editing engine and a VeryGenericStream, as the program
 * does. One test instead drives the FilePropertiesControl window and reads its property grids.
 * Bytes and Chunk compose the layouts, while Wave and Id3v2 build complete headers whose size
 * fields are computed from the parts. Truncated inputs check that parsing keeps what fits.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using gma.Drawing.ImageInfo;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class FilePropertiesTests
    {
        /// <summary> A JPEG whose EXIF tags say Make "HexCam", ExposureTime 1/200, ISO 100 </summary>
        private const string ExifJpeg = "/9j/4QDSRXhpZgAASUkqAAgAAAAGAA8BAgAHAAAAVgAAABABAgAJAAAAXgAAABIBAwABAAAAAQAAABoBBQABAAAAaAAAADIBAgAUAAAAcAAAAGmHBAABAAAAhAAAAAAAAABIZXhDYW0AAE1vZGVsIDEzAABIAAAAAQAAADIwMjQ6MDU6MDYgMDc6MDg6MDkAAwCaggUAAQAAAK4AAAAniAMAAQAAAGQAAAADkAIAFAAAALYAAAAAAAAAAQAAAMgAAAAyMDI0OjA1OjA2IDA3OjA4OjA5AP/bAEMAAwICAgICAwICAgMDAwMEBgQEBAQECAYGBQYJCAoKCQgJCQoMDwwKCw4LCQkNEQ0ODxAQERAKDBITEhATDxAQEP/AAAsIAAgACAEBEQD/xAAUAAEAAAAAAAAAAAAAAAAAAAAD/8QAFBABAAAAAAAAAAAAAAAAAAAAAP/aAAgBAQAAPwAn/9k=";

        /// <summary>
        /// Concatenates the parts: a byte[] as is, a string as ASCII, a uint as 4 bytes, and
        /// anything else unboxed as a ushort (2 bytes). Numbers are written in the machine's byte
        /// order, and any other type fails the ushort cast.
        /// </summary>
        private static byte[] Bytes(params object[] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (object p in parts)
            {
                byte[] b = p as byte[] ?? (p is string ? Encoding.ASCII.GetBytes((string)p) : p is uint ? BitConverter.GetBytes((uint)p) : BitConverter.GetBytes((ushort)p));
                ms.Write(b, 0, b.Length);
            }
            return ms.ToArray();
        }

        private static byte[] Chunk(string id, byte[] data)
        {
            // A RIFF chunk: ID, 4-byte length, data, then one zero pad byte when the length is
            // odd, which the length field does not count.
            return Bytes(id, (uint)data.Length, data, new byte[data.Length & 1]);
        }

        /// <summary> 8 kHz mono 16-bit PCM with a LIST INFO title, 1600 bytes of samples </summary>
        private static byte[] Wave(int samples)
        {
            // The fmt fields are format 1 (PCM), 1 channel, 8000 Hz, 16000 bytes/s, block align 2
            // and 16 bits. "INFO" plus the 18-byte INAM chunk make the 22-byte LIST body. For 1600
            // sample bytes, the body is 4 + 24 + 30 + 1608 = 1666 bytes.
            byte[] body = Bytes("WAVE",
                Chunk("fmt ", Bytes((ushort)1, (ushort)1, 8000u, 16000u, (ushort)2, (ushort)16)),
                Chunk("LIST", Bytes("INFO", Chunk("INAM", Encoding.ASCII.GetBytes("Test tone\0")))),
                Chunk("data", new byte[samples]));
            return Bytes("RIFF", (uint)body.Length, body);
        }

        private static byte[] Id3v2(params string[] frames)
        {
            // Each frame string is a 4-char ID followed by its body. The frame header is the ID, a
            // 4-byte size with the body length in its last byte only, and two zero flag bytes. For
            // example, "TIT2\0Song Title" gives a 10-byte header plus 11 body bytes.
            byte[] data = Bytes(frames.Select(f => Bytes(f.Substring(0, 4), new byte[] { 0, 0, 0, (byte)(f.Length - 4), 0, 0 }, f.Substring(4))).ToArray<object>());
            // Header: "ID3", version 3.0, no flags, then a syncsafe size of 7 bits per byte with
            // only the low two bytes used. The MP3 test's three frames total 21 + 21 + 14 = 56
            // bytes, written as 0, 0, 0, 56.
            return Bytes("ID3", new byte[] { 3, 0, 0, 0, 0, (byte)(data.Length >> 7), (byte)(data.Length & 0x7F) }, data);
        }

        private static string TempFile(byte[] data)
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, data);
            return file;
        }

        /// <summary> As the program reads it: the file through the editing engine. </summary>
        private static FileProperties Properties(string file)
        {
            IntervalDataBlocksWithHistory data = new IntervalDataBlocksWithHistory();
            Assert.True(data.LoadFromFile(file, 1, -1, null, true));
            try
            {
                // The engine is closed in finally before the result is used, so anything the tests
                // check must already have been read when the constructor returns.
                return new FileProperties(file, null, new VeryGenericStream(data, file), null);
            }
            finally
            {
                data.Close();
            }
        }

        [Fact]
        public void FilePropertiesWindowShowsTheRiffChunksOfAWave()
        {
            string file = TempFile(Wave(1600));
            IntervalDataBlocksWithHistory data = new IntervalDataBlocksWithHistory();
            Assert.True(data.LoadFromFile(file, 1, -1, null, true));
            using (FilePropertiesControl control = new FilePropertiesControl())
            {
                control.setFileName(file, new FileInfo(file), new VeryGenericStream(data, file), interop.dsoFile.OleDocumentProperties.Read(file));
                TabControl tabs = (TabControl)control.Controls[0];
                Assert.Equal(new[] { "Common", "File Specific" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                // Reads a named property from a tab's PropertyGrid object through TypeDescriptor,
                // so properties supplied by a type descriptor are found as well.
                Func<int, string, object> shown = (tab, name) =>
                {
                    object bag = ((PropertyGrid)tabs.TabPages[tab].Controls[0]).SelectedObject;
                    return TypeDescriptor.GetProperties(bag)[name].GetValue(bag);
                };
                Assert.Equal(8000L, shown(1, "SampleRate"));
                Assert.Equal(16, shown(1, "BitsPerSample"));
                Assert.Equal(1600L, shown(1, "DataSize"));
                Assert.Equal("Test tone", shown(1, "Title"));
                // Sizes come from the chunk headers (fmt 16, LIST 22, data 1600) and exclude the
                // 8-byte chunk headers.
                Assert.Equal("fmt (16), LIST INFO (22), data (1600)", shown(1, "Chunks"));
                Assert.Equal((long)new FileInfo(file).Length, shown(0, "Size"));
                control.Cleanup();
            }
            data.Close();
        }

        [Fact]
        public void TruncatedRiffIsReadAsFarAsItGoesAndOtherFilesHaveNoMetadata()
        {
            byte[] wave = Wave(1600);
            // Cutting the last 1000 of 1674 bytes leaves the data chunk short, yet DataSize is
            // still the 1600 that its header declares.
            FileProperties cut = Properties(TempFile(wave.Take(wave.Length - 1000).ToArray()));
            Assert.Equal(KnownFileType.Wav, cut.KnownFileType);
            Assert.Equal(1600L, cut.RIFFProps["DataSize"].PropertyValue);
            Assert.Equal("RIFF WAVE", cut.RIFFProps["SampleRate"].RiffType);

            // Header and fmt cut short: the chunk list stops where the next header does not fit.
            FileProperties head = Properties(TempFile(wave.Take(30).ToArray()));
            // 30 bytes hold the 12-byte RIFF/WAVE header, the fmt chunk header and 10 of its 16
            // body bytes, so the chunk is listed but no sample rate is read.
            Assert.Equal("fmt (16)", head.RIFFProps["Chunks"].PropertyValue);
            Assert.False(head.RIFFProps.ContainsKey("SampleRate"));

            FileProperties text = Properties(TempFile(Encoding.ASCII.GetBytes("just some text, no tags")));
            Assert.Equal(KnownFileType.Unknown, text.KnownFileType);
            Assert.False(text.Id3.ID3v1Info.HaveTag || text.Id3.ID3v2Info.HaveTag);
            Assert.Null(text.ASF);
            Assert.Null(text.RIFFProps);
        }

        [Fact]
        public void Id3v1AndV2TagsOfAnMp3()
        {
            // A 128-byte ID3v1.1 tag: "TAG", then 30-byte title, artist and album fields, a 4-byte
            // year, a 28-byte comment, a zero byte, track 5 and genre index 17.
            byte[] v1 = Bytes("TAG", "V1 Title".PadRight(30, '\0'), "V1 Artist".PadRight(30, '\0'), new string('\0', 30), "2024",
                              "V1 comment".PadRight(28, '\0'), new byte[] { 0, 5, 17 });
            // Layout: ID3v2 tag, then 400 filler bytes, then the ID3v1 tag at the very end.
            FileProperties fp = Properties(TempFile(Bytes(Id3v2("TIT2\0Song Title", "TPE1\0The Artist", "TXXX\0x\0y"), new byte[400], v1)));
            Assert.Equal("V1 Title", fp.Id3.ID3v1Info.Title);
            Assert.Equal("", fp.Id3.ID3v1Info.Album);
            Assert.Equal("V1 comment", fp.Id3.ID3v1Info.Comment);
            Assert.Equal(5, fp.Id3.ID3v1Info.TrackNumber);
            Assert.Equal("Rock", fp.Id3.ID3v1Info.Genre);
            // The TXXX frame is not among the listed text frames.
            Assert.Equal(new[] { "TIT2=Song Title", "TPE1=The Artist" }, fp.Id3.ID3v2Info.TextFrames.Select(f => f.FrameID + "=" + f.Text));
            Assert.Equal("Title", Tags.ID3.ID3v2Frames.FramesInfo.GetFrame("TIT2").Name);
            Assert.Null(fp.ASF);
            Assert.Null(fp.RIFFProps);
        }

        [Fact]
        public void TruncatedId3v2KeepsTheFramesThatFitAndNoV1TagIsMissing()
        {
            byte[] tag = Id3v2("TIT2\0Song Title", "TPE1\0The Artist");
            // Dropping 3 bytes from the 10 + 21 + 21 = 52-byte tag cuts into TPE1, so only TIT2 is
            // kept. The file has no trailing "TAG" block.
            FileProperties fp = Properties(TempFile(tag.Take(tag.Length - 3).ToArray()));
            Assert.True(fp.Id3.ID3v2Info.HaveTag);
            Assert.Equal(new[] { "TIT2" }, fp.Id3.ID3v2Info.TextFrames.Select(f => f.FrameID));
            Assert.False(fp.Id3.ID3v1Info.HaveTag);
        }

        [Fact]
        public void AsfContentDescriptionOfAWma()
        {
            Func<string, byte[]> text = s => Encoding.Unicode.GetBytes(s + "\0");
            // Each object is a 16-byte GUID, an 8-byte size covering those 24 bytes plus the body,
            // then the body.
            Func<string, byte[], byte[]> asfObject = (guid, body) => Bytes(new Guid(guid).ToByteArray(), BitConverter.GetBytes(24L + body.Length), body);
            // Five 2-byte lengths (20, 14, 2, 2, 2) followed by UTF-16 strings with terminators.
            // "WMA Title" is 10 chars, or 20 bytes, and each empty string is just its 2-byte
            // terminator.
            byte[] cd = asfObject("75B22633-668E-11CF-A6D9-00AA0062CE6C", Bytes((ushort)20, (ushort)14, (ushort)2, (ushort)2, (ushort)2, text("WMA Title"), text("Author"), text(""), text(""), text("")));
            // One descriptor: name length 30 for "WM/TrackNumber" plus its terminator, value type
            // 3, value length 4, value 9.
            byte[] ex = asfObject("D2D0A440-E307-11D2-97F0-00C04F8EDCF1", Bytes((ushort)1, (ushort)30, text("WM/TrackNumber"), (ushort)3, (ushort)4, 9u));
            // The outer header's size counts its own 30 bytes (GUID, size, 4-byte child count of
            // 2, two reserved bytes) plus both children.
            byte[] header = Bytes(new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C").ToByteArray(), BitConverter.GetBytes(30L + cd.Length + ex.Length), 2u, (ushort)0x201, cd, ex);
            FileProperties fp = Properties(TempFile(Bytes(header, new byte[200])));
            Assert.Equal("WMA Title", fp.ASF.ContentDescription.Title);
            Assert.Equal("Author", fp.ASF.ContentDescription.Author);
            // The rating string is only a terminator, so Ratings comes back empty.
            Assert.Empty(fp.ASF.ContentDescription.Ratings);
            Assert.Equal(9u, fp.ASF.ExContentDescription["WM/TrackNumber"]);
            Assert.Null(fp.RIFFProps);
        }

        [Fact]
        public void ExifTagsOfAJpeg()
        {
            FileProperties fp = Properties(TempFile(Convert.FromBase64String(ExifJpeg)));
            Assert.Equal(KnownFileType.Jpg1, fp.KnownFileType);
            // The JPEG is detected, its EXIF equipment make is read, and the exposure time is
            // formatted as a fraction. No ID3 reading is done for it.
            Assert.Equal("HexCam", fp.ImageInfo.PropertyItems[PropertyTagId.EquipMake]);
            Assert.Equal("1/200", fp.ImageInfo.GetDisplayPropertyValue(PropertyTagId.ExifExposureTime, fp.ImageInfo.PropertyItems[PropertyTagId.ExifExposureTime]));
            Assert.Null(fp.Id3);
        }

        [Fact]
        public void SizeDatesAndAttributesAreReadAndChangedOnDisk()
        {
            string file = TempFile(new byte[1234]);
            FileProperties fp = Properties(file);
            Assert.Equal(1234, fp.Size);
            Assert.False(fp.ReadOnly);

            DateTime written = new DateTime(2020, 1, 2, 3, 4, 5);
            // Setting LastWriteTime or ReadOnly changes the file on disk, not just the object, as
            // the File checks confirm.
            fp.LastWriteTime = written;
            Assert.Equal(written, File.GetLastWriteTime(file));

            fp.ReadOnly = true;
            Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);
            Assert.True(fp.ReadOnly);
            fp.ReadOnly = false;
            Assert.False((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);
        }
    }
}
