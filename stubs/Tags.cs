// Stand-in for the outside ID3/ASF tag library of namespace Tags (a locally modified copy that reads
// from the program's VeryGenericStream), which no package registry here serves. Written from this
// program's callers only (FileProperties, FilePropertiesControl), with only the members they use:
// ID3Info reads the ID3v1 tag (last 128 bytes, v1.1 track number) and the text frames of an ID3v2
// tag (v2.2 to v2.4) at the start of the file; ASFTagInfo reads the content description and the
// extended content description objects of an ASF (WMA/WMV) header and throws for other files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SyveNor;
using Tags.ID3.ID3v2Frames.TextFrames;
using Tags.Objects;

namespace Tags.ID3
{
    public class ID3Info
    {
        public ID3Info(VeryGenericStream stream)
        {
            ID3v1Info = new ID3v1(stream);
            ID3v2Info = new ID3v2(stream);
        }

        public ID3v1 ID3v1Info { get; private set; }
        public ID3v2 ID3v2Info { get; private set; }

        internal static byte[] Read(VeryGenericStream stream, long address, int count)
        {
            byte[] buf = new byte[Math.Max(0, count)];
            int read = buf.Length == 0 || address < 0 ? 0 : stream.Read(ref buf, address);
            Array.Resize(ref buf, Math.Max(0, read));
            return buf;
        }
    }

    public class ID3v1
    {
        private static readonly string[] Genres = ("Blues,Classic Rock,Country,Dance,Disco,Funk,Grunge,Hip-Hop,Jazz,Metal,New Age,Oldies,Other,Pop,R&B,Rap,Reggae,Rock,Techno,Industrial," +
            "Alternative,Ska,Death Metal,Pranks,Soundtrack,Euro-Techno,Ambient,Trip-Hop,Vocal,Jazz+Funk,Fusion,Trance,Classical,Instrumental,Acid,House,Game,Sound Clip,Gospel,Noise," +
            "AlternRock,Bass,Soul,Punk,Space,Meditative,Instrumental Pop,Instrumental Rock,Ethnic,Gothic,Darkwave,Techno-Industrial,Electronic,Pop-Folk,Eurodance,Dream,Southern Rock,Comedy,Cult,Gangsta," +
            "Top 40,Christian Rap,Pop/Funk,Jungle,Native American,Cabaret,New Wave,Psychadelic,Rave,Showtunes,Trailer,Lo-Fi,Tribal,Acid Punk,Acid Jazz,Polka,Retro,Musical,Rock & Roll,Hard Rock").Split(',');

        public ID3v1(VeryGenericStream stream)
        {
            Title = Artist = Album = Year = Comment = Genre = "";
            byte[] tag = ID3Info.Read(stream, stream.Length - 128, 128);
            if (tag.Length < 128 || tag[0] != 'T' || tag[1] != 'A' || tag[2] != 'G')
                return;
            HaveTag = true;
            Title = Text(tag, 3, 30);
            Artist = Text(tag, 33, 30);
            Album = Text(tag, 63, 30);
            Year = Text(tag, 93, 4);
            // ID3v1.1: a zero byte before the last comment byte makes that byte the track number.
            bool hasTrack = tag[125] == 0 && tag[126] != 0;
            Comment = Text(tag, 97, hasTrack ? 28 : 30);
            TrackNumber = hasTrack ? tag[126] : 0;
            Genre = tag[127] < Genres.Length ? Genres[tag[127]] : tag[127] == 255 ? "" : tag[127].ToString();
        }

        private static string Text(byte[] tag, int offset, int length)
        {
            int end = Array.IndexOf(tag, (byte)0, offset, length);
            return Encoding.GetEncoding(28591).GetString(tag, offset, (end < 0 ? offset + length : end) - offset).TrimEnd();
        }

        public bool HaveTag { get; private set; }
        public string Title { get; private set; }
        public string Artist { get; private set; }
        public string Album { get; private set; }
        public string Year { get; private set; }
        public string Comment { get; private set; }
        public int TrackNumber { get; private set; }
        public string Genre { get; private set; }
    }

    public class ID3v2
    {
        public ID3v2(VeryGenericStream stream)
        {
            TextFrames = new List<TextFrame>();
            byte[] header = ID3Info.Read(stream, 0, 10);
            if (header.Length < 10 || header[0] != 'I' || header[1] != 'D' || header[2] != '3' || header[3] < 2 || header[3] > 4)
                return;
            HaveTag = true;
            int version = header[3];
            byte[] tag = ID3Info.Read(stream, 10, (int)Math.Min(SyncSafe(header, 6), stream.Length - 10));
            if ((header[5] & 0x80) != 0)
                tag = RemoveUnsynchronisation(tag);
            int pos = 0;
            if ((header[5] & 0x40) != 0 && version > 2 && tag.Length >= 4)
                pos = version == 3 ? 4 + ((tag[0] << 24) | (tag[1] << 16) | (tag[2] << 8) | tag[3]) : SyncSafe(tag, 0);

            int idLength = version == 2 ? 3 : 4, headerLength = version == 2 ? 6 : 10;
            while (pos + headerLength <= tag.Length && tag[pos] != 0)
            {
                string id = Encoding.ASCII.GetString(tag, pos, idLength);
                int size = version == 2 ? (tag[pos + 3] << 16) | (tag[pos + 4] << 8) | tag[pos + 5]
                         : version == 3 ? (tag[pos + 4] << 24) | (tag[pos + 5] << 16) | (tag[pos + 6] << 8) | tag[pos + 7]
                         : SyncSafe(tag, pos + 4);
                int data = pos + headerLength;
                if (size < 0 || data + size > tag.Length)
                    break;
                // Frames whose data is compressed or encrypted are skipped; a data length indicator
                // (v2.4) comes before the data.
                int flags = version == 2 ? 0 : tag[pos + 9];
                bool skip = version == 3 ? (flags & 0xC0) != 0 : (flags & 0x0C) != 0;
                int skipLength = version == 4 && (flags & 0x01) != 0 ? 4 : 0;
                if (id[0] == 'T' && id != "TXXX" && id != "TXX" && !skip && size > skipLength)
                    TextFrames.Add(new TextFrame(id, DecodeText(tag, data + skipLength, size - skipLength)));
                pos = data + size;
            }
        }

        private static int SyncSafe(byte[] b, int offset)
        {
            return (b[offset] << 21) | (b[offset + 1] << 14) | (b[offset + 2] << 7) | b[offset + 3];
        }

        private static byte[] RemoveUnsynchronisation(byte[] tag)
        {
            List<byte> result = new List<byte>(tag.Length);
            for (int i = 0; i < tag.Length; i++)
            {
                result.Add(tag[i]);
                if (tag[i] == 0xFF && i + 1 < tag.Length && tag[i + 1] == 0)
                    i++;
            }
            return result.ToArray();
        }

        /// <summary>
        /// First byte: 0 ISO-8859-1, 1 UTF-16 with byte order mark, 2 UTF-16BE, 3 UTF-8. Several
        /// values (separated by zero characters) are joined with "/".
        /// </summary>
        private static string DecodeText(byte[] tag, int offset, int length)
        {
            Encoding encoding;
            switch (tag[offset])
            {
                case 1: encoding = length > 2 && tag[offset + 1] == 0xFE ? Encoding.BigEndianUnicode : Encoding.Unicode; break;
                case 2: encoding = Encoding.BigEndianUnicode; break;
                case 3: encoding = Encoding.UTF8; break;
                default: encoding = Encoding.GetEncoding(28591); break;
            }
            string text = encoding.GetString(tag, offset + 1, length - 1).Replace("\uFEFF", "");
            return string.Join("/", text.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public bool HaveTag { get; private set; }
        public List<TextFrame> TextFrames { get; private set; }
    }
}

namespace Tags.ID3.ID3v2Frames
{
    public class FrameInfo
    {
        public FrameInfo(string id, string name)
        {
            ID = id;
            Name = name;
        }

        public string ID { get; private set; }
        public string Name { get; private set; }
    }

    public static class FramesInfo
    {
        private static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "TIT1", "Content group" }, { "TIT2", "Title" }, { "TIT3", "Subtitle" }, { "TPE1", "Artist" }, { "TPE2", "Band" },
            { "TPE3", "Conductor" }, { "TPE4", "Remixed by" }, { "TALB", "Album" }, { "TYER", "Year" }, { "TDRC", "Recording time" },
            { "TCON", "Genre" }, { "TRCK", "Track number" }, { "TPOS", "Part of a set" }, { "TCOM", "Composer" }, { "TEXT", "Lyricist" },
            { "TPUB", "Publisher" }, { "TCOP", "Copyright" }, { "TENC", "Encoded by" }, { "TSSE", "Encoder settings" }, { "TLEN", "Length (ms)" },
            { "TBPM", "Beats per minute" }, { "TKEY", "Initial key" }, { "TLAN", "Language" }, { "TOPE", "Original artist" }, { "TORY", "Original release year" },
            { "TT2", "Title" }, { "TP1", "Artist" }, { "TAL", "Album" }, { "TYE", "Year" }, { "TCO", "Genre" }, { "TRK", "Track number" },
        };

        /// <summary>
        /// The frame's display name; a frame not in the table is named by its id.
        /// </summary>
        public static FrameInfo GetFrame(string frameID)
        {
            string name;
            return new FrameInfo(frameID, Names.TryGetValue(frameID, out name) ? name : frameID);
        }
    }
}

namespace Tags.ID3.ID3v2Frames.TextFrames
{
    public class TextFrame
    {
        public TextFrame(string frameID, string text)
        {
            FrameID = frameID;
            Text = text;
        }

        public string FrameID { get; private set; }
        public string Text { get; private set; }
    }
}

namespace Tags.Objects
{
    /// <summary>
    /// One entry of the ASF extended content description: name, value and the value's type.
    /// </summary>
    public class Descriptor
    {
        public Descriptor(string name, object value)
        {
            Name = name;
            Value = value;
            DataType = value.GetType();
        }

        public string Name { get; private set; }
        public Type DataType { get; private set; }
        public object Value { get; private set; }
    }
}

namespace Tags.ASF
{
    public class ContentDescription
    {
        public string Title { get; internal set; }
        public string Author { get; internal set; }
        public string Copyright { get; internal set; }
        public string Description { get; internal set; }
        public ArrayList Ratings { get; internal set; }
    }

    /// <summary>
    /// The extended content descriptors, enumerated in file order; the indexer gives the value of
    /// the descriptor of that name (null if there is none).
    /// </summary>
    public class ExContentDescription : IEnumerable<Descriptor>
    {
        private readonly List<Descriptor> m_Descriptors = new List<Descriptor>();

        internal void Add(Descriptor d) { m_Descriptors.Add(d); }

        public object this[string name]
        {
            get { return m_Descriptors.Find(d => d.Name == name)?.Value; }
        }

        public IEnumerator<Descriptor> GetEnumerator() { return m_Descriptors.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ASFTagInfo
    {
        private static readonly Guid HeaderObject = new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C");
        private static readonly Guid ContentDescriptionObject = new Guid("75B22633-668E-11CF-A6D9-00AA0062CE6C");
        private static readonly Guid ExtendedContentDescriptionObject = new Guid("D2D0A440-E307-11D2-97F0-00C04F8EDCF1");

        /// <summary>
        /// Throws InvalidDataException when the stream does not start with an ASF header object.
        /// </summary>
        public ASFTagInfo(VeryGenericStream stream)
        {
            ExContentDescription = new ExContentDescription();
            byte[] start = ID3.ID3Info.Read(stream, 0, 30);
            if (start.Length < 30 || new Guid(Sub(start, 0, 16)) != HeaderObject)
                throw new InvalidDataException("Not an ASF file");
            long headerSize = BitConverter.ToInt64(start, 16);
            byte[] header = ID3.ID3Info.Read(stream, 0, (int)Math.Min(Math.Min(headerSize, stream.Length), 16 << 20));
            int pos = 30;
            while (pos + 24 <= header.Length)
            {
                Guid id = new Guid(Sub(header, pos, 16));
                long size = BitConverter.ToInt64(header, pos + 16);
                if (size < 24 || pos + size > header.Length)
                    break;
                if (id == ContentDescriptionObject)
                    ReadContentDescription(header, pos + 24);
                else if (id == ExtendedContentDescriptionObject)
                    ReadExtendedContentDescription(header, pos + 24, (int)(pos + size));
                pos += (int)size;
            }
        }

        private void ReadContentDescription(byte[] h, int pos)
        {
            int[] lengths = new int[5];
            for (int i = 0; i < 5; i++)
                lengths[i] = BitConverter.ToUInt16(h, pos + 2 * i);
            pos += 10;
            string[] texts = new string[5];
            for (int i = 0; i < 5; i++)
            {
                texts[i] = Encoding.Unicode.GetString(h, pos, lengths[i]).TrimEnd('\0');
                pos += lengths[i];
            }
            ContentDescription = new ContentDescription { Title = texts[0], Author = texts[1], Copyright = texts[2], Description = texts[3], Ratings = new ArrayList() };
            if (texts[4].Length > 0)
                ContentDescription.Ratings.Add(texts[4]);
        }

        /// <summary>
        /// Value types: 0 text, 1 bytes, 2 BOOL (4 bytes), 3 DWORD, 4 QWORD, 5 WORD.
        /// </summary>
        private void ReadExtendedContentDescription(byte[] h, int pos, int end)
        {
            int count = BitConverter.ToUInt16(h, pos);
            pos += 2;
            for (int i = 0; i < count && pos + 2 <= end; i++)
            {
                int nameLength = BitConverter.ToUInt16(h, pos);
                if (pos + 2 + nameLength + 4 > end)
                    break;
                string name = Encoding.Unicode.GetString(h, pos + 2, nameLength).TrimEnd('\0');
                pos += 2 + nameLength;
                int type = BitConverter.ToUInt16(h, pos), valueLength = BitConverter.ToUInt16(h, pos + 2);
                pos += 4;
                if (pos + valueLength > end)
                    break;
                object value;
                switch (type)
                {
                    case 0: value = Encoding.Unicode.GetString(h, pos, valueLength).TrimEnd('\0'); break;
                    case 2: value = BitConverter.ToUInt32(h, pos) != 0; break;
                    case 3: value = BitConverter.ToUInt32(h, pos); break;
                    case 4: value = BitConverter.ToUInt64(h, pos); break;
                    case 5: value = BitConverter.ToUInt16(h, pos); break;
                    default: value = Sub(h, pos, valueLength); break;
                }
                ExContentDescription.Add(new Descriptor(name, value));
                pos += valueLength;
            }
        }

        private static byte[] Sub(byte[] b, int offset, int length)
        {
            byte[] r = new byte[length];
            Array.Copy(b, offset, r, 0, length);
            return r;
        }

        public ContentDescription ContentDescription { get; private set; }
        public ExContentDescription ExContentDescription { get; private set; }
    }
}
