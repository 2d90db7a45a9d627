using System;
using System.Drawing;

namespace SyveNor.WinForms
{
    /// <summary>
    /// Where a marker sits across the width of an enhanced scroll bar.
    /// </summary>
    public enum ScrollBarBookmarkAlignment
    {
        MiddleLeft
    }

    /// <summary>
    /// The shape a marker is drawn with.
    /// </summary>
    public enum ScrollbarBookmarkShape
    {
        Rectangle
    }

    /// <summary>
    /// A named marker on an enhanced scroll bar at the scroll position Value (for the bookmarks,
    /// the line of the bookmark's start address).
    /// </summary>
    public abstract class ScrollBarBookmark
    {
        protected ScrollBarBookmark(string name, decimal value, ScrollBarBookmarkAlignment alignment, object tag)
        {
            Name = name;
            Value = value;
            Alignment = alignment;
            Tag = tag;
        }

        public string Name { get; set; }

        public decimal Value { get; set; }

        public ScrollBarBookmarkAlignment Alignment { get; set; }

        public object Tag { get; set; }
    }

    /// <summary>
    /// A marker drawn as a plain shape of the given size and colour.
    /// </summary>
    public class BasicShapeScrollBarBookmark : ScrollBarBookmark
    {
        public BasicShapeScrollBarBookmark(string name, long value, ScrollBarBookmarkAlignment alignment, ushort width, ushort height,
            ScrollbarBookmarkShape shape, Color color, bool isFilled, bool stretchToScrollBarWidth, object tag)
            : base(name, value, alignment, tag)
        {
            Width = width;
            Height = height;
            Shape = shape;
            Color = color;
            IsFilled = isFilled;
            StretchToScrollBarWidth = stretchToScrollBarWidth;
        }

        public ushort Width { get; set; }

        public ushort Height { get; set; }

        public ScrollbarBookmarkShape Shape { get; set; }

        public Color Color { get; set; }

        public bool IsFilled { get; set; }

        public bool StretchToScrollBarWidth { get; set; }
    }
}
