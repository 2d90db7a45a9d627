using System.Xml.Serialization;

namespace SyveNor
{
	/// <summary>
	/// Byte order of a column; the values are the endianness items' indices in
	/// ContextMenuStripColumnViewMode's menu.
	/// </summary>
	public enum Endianness
	{
		Little = 7,
		Big = 8,
		[XmlIgnore] LE = Little,
		[XmlIgnore] BE = Big,
		[XmlIgnore] BigEndian = Big
	}
}
