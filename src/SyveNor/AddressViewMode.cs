/*
 * Address display base; Hexadecimal is another name for Hex, marked XmlIgnore.
 */
using System.Xml.Serialization;

namespace SyveNor
{
	public enum AddressViewMode
	{
		Hex,
		Decimal,
		[XmlIgnore] Hexadecimal = Hex
	}
}
