using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SyveNor
{
    /// <summary>
    /// The properties a RIFF file (WAV, AVI, ...) can give: its chunk list, the wave format (fmt),
    /// the size of the data chunk, the AVI main header (avih) and the texts of the LIST INFO chunk.
    /// </summary>
    public enum RIFFProperties
    {
        FormType, Chunks,
        AudioFormat, Channels, SampleRate, AverageBytesPerSecond, BlockAlign, BitsPerSample, DataSize,
        MicroSecondsPerFrame, TotalFrames, Streams, Width, Height,
        Title, Artist, Album, Comments, Copyright, CreationDate, Genre, Software, Engineer, Keywords, Product, Subject, Source, TrackNumber,
    }

    /// <summary>
    /// One property found in a RIFF file, as the file properties grid shows it: RiffType is the
    /// form type of the file (e.g. "RIFF WAVE") and serves as the grid category.
    /// </summary>
    public class RIFFPropertyFullInfo
    {
        public RIFFPropertyFullInfo(RIFFProperties property, Type propertyType, string riffType, string propertyDescription, object propertyValue)
        {
            Property = property;
            PropertyType = propertyType;
            RiffType = riffType;
            PropertyDescription = propertyDescription;
            PropertyValue = propertyValue;
        }

        public RIFFProperties Property { get; private set; }
        public Type PropertyType { get; private set; }
        public string RiffType { get; private set; }
        public string PropertyDescription { get; private set; }
        public object PropertyValue { get; private set; }
    }

    /// <summary>
    /// Walks the chunks of a RIFF file: "RIFF", size, form type, then chunks of id, size and data
    /// (padded to an even length); LIST chunks hold further chunks (the AVI movi list is not
    /// entered). A chunk that runs past the end of the file is read as far as it goes.
    /// </summary>
    public class RiffParser
    {
        private static readonly Dictionary<string, RIFFProperties> InfoIds = new Dictionary<string, RIFFProperties>
        {
            { "INAM", RIFFProperties.Title }, { "IART", RIFFProperties.Artist }, { "IPRD", RIFFProperties.Album },
            { "ICMT", RIFFProperties.Comments }, { "ICOP", RIFFProperties.Copyright }, { "ICRD", RIFFProperties.CreationDate },
            { "IGNR", RIFFProperties.Genre }, { "ISFT", RIFFProperties.Software }, { "IENG", RIFFProperties.Engineer },
            { "IKEY", RIFFProperties.Keywords }, { "ISBJ", RIFFProperties.Subject }, { "ISRC", RIFFProperties.Source },
            { "ITRK", RIFFProperties.TrackNumber }, { "IPRT", RIFFProperties.TrackNumber },
        };

        private long m_End;
        private string m_RiffType;
        private Dictionary<string, RIFFPropertyFullInfo> m_Props;
        private List<string> m_Chunks;

        /// <summary>
        /// Reads the RIFF header; throws InvalidDataException when the stream is no RIFF file.
        /// </summary>
        public RiffParser(VeryGenericStream stream)
        {
            byte[] header = Read(stream, 0, 12);
            if (header.Length < 12 || Encoding.ASCII.GetString(header, 0, 4) != "RIFF")
                throw new InvalidDataException("Not a RIFF file");
            m_End = Math.Min(8 + (long)BitConverter.ToUInt32(header, 4), stream.Length);
            m_RiffType = "RIFF " + Encoding.ASCII.GetString(header, 8, 4).Trim();
        }

        /// <summary>
        /// Returns the properties found, keyed by the property's name.
        /// </summary>
        public Dictionary<string, RIFFPropertyFullInfo> ParserInitialize(VeryGenericStream stream)
        {
            m_Props = new Dictionary<string, RIFFPropertyFullInfo>();
            m_Chunks = new List<string>();
            Add(RIFFProperties.FormType, typeof(string), "Form type of the RIFF file", m_RiffType.Substring(5));
            ReadChunks(stream, 12, m_End, "");
            Add(RIFFProperties.Chunks, typeof(string), "Chunks of the file: id and size in bytes", string.Join(", ", m_Chunks));
            return m_Props;
        }

        private void ReadChunks(VeryGenericStream stream, long pos, long end, string prefix)
        {
            while (pos + 8 <= end)
            {
                byte[] head = Read(stream, pos, 12);
                string id = Encoding.ASCII.GetString(head, 0, 4);
                long size = BitConverter.ToUInt32(head, 4);
                long data = pos + 8;
                long dataEnd = Math.Min(data + size, end);
                if (id == "LIST" && head.Length == 12)
                {
                    string listType = Encoding.ASCII.GetString(head, 8, 4);
                    m_Chunks.Add(prefix + "LIST " + listType.Trim() + " (" + size + ")");
                    if (listType == "INFO")
                        ReadInfo(stream, data + 4, dataEnd);
                    else if (listType != "movi")
                        ReadChunks(stream, data + 4, dataEnd, prefix + listType.Trim() + "/");
                }
                else
                {
                    m_Chunks.Add(prefix + id.Trim() + " (" + size + ")");
                    if (id == "fmt ")
                        ReadFormat(Read(stream, data, (int)Math.Min(16, dataEnd - data)));
                    else if (id == "avih")
                        ReadAviHeader(Read(stream, data, (int)Math.Min(40, dataEnd - data)));
                    else if (id == "data" && prefix == "")
                        Add(RIFFProperties.DataSize, typeof(long), "Size of the data chunk in bytes", size);
                }
                pos = data + size + (size & 1);
            }
        }

        private void ReadFormat(byte[] fmt)
        {
            if (fmt.Length < 16)
                return;
            Add(RIFFProperties.AudioFormat, typeof(int), "Format tag (1 = PCM)", (int)BitConverter.ToUInt16(fmt, 0));
            Add(RIFFProperties.Channels, typeof(int), "Number of channels", (int)BitConverter.ToUInt16(fmt, 2));
            Add(RIFFProperties.SampleRate, typeof(long), "Samples per second", (long)BitConverter.ToUInt32(fmt, 4));
            Add(RIFFProperties.AverageBytesPerSecond, typeof(long), "Average bytes per second", (long)BitConverter.ToUInt32(fmt, 8));
            Add(RIFFProperties.BlockAlign, typeof(int), "Bytes per sample frame", (int)BitConverter.ToUInt16(fmt, 12));
            Add(RIFFProperties.BitsPerSample, typeof(int), "Bits per sample", (int)BitConverter.ToUInt16(fmt, 14));
        }

        private void ReadAviHeader(byte[] avih)
        {
            if (avih.Length < 40)
                return;
            Add(RIFFProperties.MicroSecondsPerFrame, typeof(long), "Microseconds per frame", (long)BitConverter.ToUInt32(avih, 0));
            Add(RIFFProperties.TotalFrames, typeof(long), "Total frames", (long)BitConverter.ToUInt32(avih, 16));
            Add(RIFFProperties.Streams, typeof(long), "Number of streams", (long)BitConverter.ToUInt32(avih, 24));
            Add(RIFFProperties.Width, typeof(long), "Width in pixels", (long)BitConverter.ToUInt32(avih, 32));
            Add(RIFFProperties.Height, typeof(long), "Height in pixels", (long)BitConverter.ToUInt32(avih, 36));
        }

        /// <summary>
        /// LIST INFO: chunks of zero-terminated texts, e.g. INAM (title) and IART (artist).
        /// </summary>
        private void ReadInfo(VeryGenericStream stream, long pos, long end)
        {
            while (pos + 8 <= end)
            {
                byte[] head = Read(stream, pos, 8);
                string id = Encoding.ASCII.GetString(head, 0, 4);
                long size = BitConverter.ToUInt32(head, 4);
                RIFFProperties property;
                if (InfoIds.TryGetValue(id, out property))
                {
                    byte[] text = Read(stream, pos + 8, (int)Math.Min(size, end - pos - 8));
                    Add(property, typeof(string), "INFO " + id, Encoding.GetEncoding(28591).GetString(text).TrimEnd('\0'));
                }
                pos += 8 + size + (size & 1);
            }
        }

        private void Add(RIFFProperties property, Type type, string description, object value)
        {
            m_Props[property.ToString()] = new RIFFPropertyFullInfo(property, type, m_RiffType, description, value);
        }

        /// <summary>
        /// Up to count bytes from address on; fewer at the end of the stream.
        /// </summary>
        private static byte[] Read(VeryGenericStream stream, long address, int count)
        {
            byte[] buf = new byte[Math.Max(0, count)];
            int read = buf.Length == 0 ? 0 : stream.Read(ref buf, address);
            Array.Resize(ref buf, Math.Max(0, read));
            return buf;
        }
    }
}
