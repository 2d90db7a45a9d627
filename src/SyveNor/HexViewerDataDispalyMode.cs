using System.Xml.Serialization;

namespace SyveNor
{
	/// <summary>
	/// How a column of the hex view shows its data. The values index the modes of
	/// ContextMenuStripColumnViewMode's menu (0-5); the other names are aliases used by other
	/// callers, and BaseAddress, the first column's default, shows hexadecimal.
	/// </summary>
	public enum HexViewerDataDispalyMode
	{
		Hexadecimal = 0,
		Binary = 1,
		UnsignedInteger = 2,
		Octal = 3,
		TextAscii = 4,
		TextUnicode = 5,
		[XmlIgnore] Hex = Hexadecimal,
		[XmlIgnore] HEX = Hexadecimal,
		[XmlIgnore] BaseAddress = Hexadecimal,
		[XmlIgnore] Bin = Binary,
		[XmlIgnore] BINARY = Binary,
		[XmlIgnore] Dec = UnsignedInteger,
		[XmlIgnore] DECIMAL = UnsignedInteger,
		[XmlIgnore] Oct = Octal,
		[XmlIgnore] OCTAL = Octal,
		[XmlIgnore] Ascii = TextAscii,
		[XmlIgnore] Unicode = TextUnicode
	}
}
