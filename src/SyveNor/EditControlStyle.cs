/*
 * Seven display styles: four number bases, then three text encodings; Hex is the default value.
 */
using System;

namespace SyveNor
{
    public enum EditControlStyle
    {
        Hex,
        Decimal,
        Binary,
        Octal,
        ASCII,
        UTF16,
        UTF32
    };
}
