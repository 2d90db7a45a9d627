/*
 * A value type that groups a named byte value with its address, colour, row, column and an
 * out-of-range flag.
 */
using System.Drawing;

namespace SyveNor.WinForms
{
    struct PositionDataItem
    {
        public bool OutOfRange { get; set; }
        public string Name { get; set; }
        public long Address { get; set; }
        public byte Value { get; set; }
        public Color Color { get; set; }
        public long Row { get; set; }
        public long Column { get; set; }
    }
}
