/*
 * Two byte orders; LittleEndian comes first, so it is the default value.
 */
namespace SyveNor
{
    public enum Endianess
    {
        LittleEndian,
        BigEndian
    };
}
