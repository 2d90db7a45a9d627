/*
 * Adds integer scaling for Point and Size: division by an int or per axis by a Size, and
 * multiplication likewise.
 */
using System.Drawing;

namespace SyveNor.WinForms
{
    public static class PointExtensions
    {
        public static Point Divide(this Point pt, int factor)
        {
            // Integer division truncates toward zero, so (7, -7) divided by 2 gives (3, -3); a
            // zero divisor throws DivideByZeroException.
            return new Point(pt.X / factor, pt.Y / factor);
        }
        public static Point Divide(this Point pt, Size sz)
        {
            return new Point(pt.X / sz.Width, pt.Y / sz.Height);
        }
        public static Size Divide(this Size pt, int factor)
        {
            return new Size(pt.Width / factor, pt.Height / factor);
        }
        public static Point Multiply(this Point pt, int factor)
        {
            return new Point(pt.X * factor, pt.Y * factor);
        }
        public static Point Multiply(this Point pt, Size sz)
        {
            return new Point(pt.X * sz.Width, pt.Y * sz.Height);
        }
    }
}
