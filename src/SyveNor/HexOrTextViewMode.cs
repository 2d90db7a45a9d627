using System.Xml.Serialization;

namespace SyveNor
{
	/// <summary>
	/// What the search input box edits: text, a byte sequence (Hex) or a binary pattern.
	/// </summary>
	public enum HexOrTextViewMode
	{
		Text,
		Hex,
		BinaryPattern,
		[XmlIgnore] BinarySequence = Hex
	}
}
