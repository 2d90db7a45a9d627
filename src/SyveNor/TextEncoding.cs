using System.Xml.Serialization;

namespace SyveNor
{
	/// <summary>
	/// Text encoding of the views; Unicode means UTF-16 little endian.
	/// </summary>
	public enum TextEncoding
	{
		ASCII,
		Unicode,
		BigEndianUnicode,
		UTF8,
		[XmlIgnore] Ascii = ASCII
	}
}
