/*
 * Two enums with no behavior: three view modes and four text encodings.
 */
namespace Syvenor.HexOrTextInputBox {
    public enum HexOrTextViewMode { 
        Text, 
        Hex,
        BinaryPattern
    }

    public enum TextEncoding { 
        ASCII,
        Unicode,
        BigEndianUnicode,
        UTF8
    }
}
