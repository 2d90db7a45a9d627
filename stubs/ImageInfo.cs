// Stand-in for the outside EXIF reader of namespace gma.Drawing.ImageInfo, which no package
// registry here serves. Written from this program's callers only (FileProperties,
// FilePropertiesControl), with only the members they use. The work is handed on to
// System.Drawing.Image.PropertyItems, which reads the EXIF tags of an image: Info decodes each item
// by its EXIF type (text, numbers, fractions, bytes) and gives a display text for it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace gma.Drawing.ImageInfo
{
    /// <summary>
    /// EXIF/TIFF tag ids, named as GDI+ names them (PropertyTag...). Other ids are kept as numbers.
    /// </summary>
    public enum PropertyTagId
    {
        ImageWidth = 0x0100, ImageHeight = 0x0101, BitsPerSample = 0x0102, Compression = 0x0103,
        ImageDescription = 0x010E, EquipMake = 0x010F, EquipModel = 0x0110, Orientation = 0x0112,
        XResolution = 0x011A, YResolution = 0x011B, ResolutionUnit = 0x0128, SoftwareUsed = 0x0131,
        DateTime = 0x0132, Artist = 0x013B, YCbCrPositioning = 0x0213, Copyright = 0x8298,
        ExifExposureTime = 0x829A, ExifFNumber = 0x829D, ExifIFD = 0x8769, ExifExposureProg = 0x8822,
        GpsIFD = 0x8825, ExifISOSpeed = 0x8827, ExifVer = 0x9000, ExifDTOrig = 0x9003,
        ExifDTDigitized = 0x9004, ExifCompConfig = 0x9101, ExifShutterSpeed = 0x9201, ExifAperture = 0x9202,
        ExifExposureBias = 0x9204, ExifMaxAperture = 0x9205, ExifMeteringMode = 0x9207, ExifLightSource = 0x9208,
        ExifFlash = 0x9209, ExifFocalLength = 0x920A, ExifMakerNote = 0x927C, ExifUserComment = 0x9286,
        ExifFPXVer = 0xA000, ExifColorSpace = 0xA001, ExifPixXDim = 0xA002, ExifPixYDim = 0xA003,
    }

    /// <summary>
    /// An EXIF fraction (RATIONAL or SRATIONAL), shown as "numerator/denominator".
    /// </summary>
    public struct Fraction
    {
        public Fraction(long numerator, long denominator) { Numerator = numerator; Denominator = denominator; }
        public long Numerator { get; private set; }
        public long Denominator { get; private set; }
        public override string ToString() { return Numerator + "/" + Denominator; }
    }

    public static class PropertyTag
    {
        /// <summary>
        /// The tag's name, or "0x" and its id in hex for a tag without a name; PropertyNameToTagId
        /// turns either back into the id.
        /// </summary>
        public static string PropertyTagName(PropertyTagId id)
        {
            return Enum.IsDefined(typeof(PropertyTagId), id) ? id.ToString() : "0x" + ((int)id).ToString("X4");
        }

        public static PropertyTagId PropertyNameToTagId(string name)
        {
            return name.StartsWith("0x") ? (PropertyTagId)Convert.ToInt32(name.Substring(2), 16) : (PropertyTagId)Enum.Parse(typeof(PropertyTagId), name);
        }

        public static string PropertyDescription(PropertyTagId id)
        {
            return "Image tag 0x" + ((int)id).ToString("X4") + " (" + PropertyTagName(id) + ")";
        }
    }

    public class Info
    {
        public Info(string fileName)
        {
            using (Image image = Image.FromFile(fileName))
                Read(image);
        }

        public Info(Stream stream)
        {
            using (Image image = Image.FromStream(stream))
                Read(image);
        }

        /// <summary>
        /// The image's tags by id, each decoded: text as string, BYTE and UNDEFINED as byte[],
        /// SHORT, LONG and SLONG as a number (an array when there are several), fractions as Fraction.
        /// </summary>
        public Dictionary<PropertyTagId, object> PropertyItems { get; private set; }

        private void Read(Image image)
        {
            PropertyItems = new Dictionary<PropertyTagId, object>();
            foreach (System.Drawing.Imaging.PropertyItem item in image.PropertyItems)
                PropertyItems[(PropertyTagId)item.Id] = Decode(item.Type, item.Value ?? new byte[0], item.Len);
        }

        private static object Decode(short type, byte[] v, int length)
        {
            length = Math.Min(length, v.Length);
            switch (type)
            {
                case 2:
                    return Encoding.ASCII.GetString(v, 0, length).TrimEnd('\0');
                case 3:
                    return Values(length / 2, i => BitConverter.ToUInt16(v, 2 * i));
                case 4:
                    return Values(length / 4, i => BitConverter.ToUInt32(v, 4 * i));
                case 9:
                    return Values(length / 4, i => BitConverter.ToInt32(v, 4 * i));
                case 5:
                    return Values(length / 8, i => new Fraction(BitConverter.ToUInt32(v, 8 * i), BitConverter.ToUInt32(v, 8 * i + 4)));
                case 10:
                    return Values(length / 8, i => new Fraction(BitConverter.ToInt32(v, 8 * i), BitConverter.ToInt32(v, 8 * i + 4)));
                default:
                    return v.Take(length).ToArray();
            }
        }

        private static object Values<T>(int count, Func<int, T> get)
        {
            T[] values = Enumerable.Range(0, count).Select(get).ToArray();
            return values.Length == 1 ? (object)values[0] : values;
        }

        /// <summary>
        /// The text shown for a tag: arrays with their items separated by commas, bytes that are
        /// printable ASCII (e.g. ExifVer "0210") as that text, other bytes in hex.
        /// </summary>
        public object GetDisplayPropertyValue(PropertyTagId id, object value)
        {
            byte[] bytes = value as byte[];
            if (bytes != null)
                return bytes.All(b => b >= 0x20 && b < 0x7F) ? Encoding.ASCII.GetString(bytes) : BitConverter.ToString(bytes.Take(64).ToArray()) + (bytes.Length > 64 ? "..." : "");
            Array array = value as Array;
            if (array != null)
                return string.Join(", ", array.Cast<object>());
            return value == null ? "" : value.ToString();
        }
    }
}
