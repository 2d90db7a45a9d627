using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace System.Drawing
{
    /// <summary>
    /// Stores an ordered pair of 64-bit integers, typically the X and Y coordinates of a point.
    ///     Mirrors much of Point.
    /// </summary>
    [Serializable()]
    [ComVisible(true)]
    [TypeConverter(typeof(PointLConverter))]
    public struct PointL
    {
        /// <summary>
        /// This equals default(PointL), so it holds (0,0) and its IsEmpty is true.
        /// </summary>
        public static readonly PointL Empty = new PointL();

        private long m_x;
        private long m_y;

        /// <summary>
        ///     <para>
        ///         Indicates whether this point is empty.
        ///     </para>
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // A point at the origin counts as empty. There is no separate "unset" state, so a
                // real (0,0) cannot be told apart from Empty.
                return m_x == 0 && m_y == 0;
            }
        }

        /// <summary>
        ///     The x-coordinate of this point.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public long X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }

        /// <summary>
        ///     The y-coordinate of this point.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public long Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the PointL class with the specified coordinates.
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public PointL(long x, long y)
        {
            m_x = x;
            m_y = y;
        }
        /// <summary>
        ///     Initializes a new instance of the PointL class from a Size
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public PointL(Size sz)
        {
            m_x = sz.Width;
            m_y = sz.Height;
        }
        /// <summary>
        ///     Initializes a new instance of the PointL class from a SizeL
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public PointL(SizeL sz)
        {
            m_x = sz.Width;
            m_y = sz.Height;
        }
        
        /// <summary>
        ///     Initializes a new instance of the PointL class with packed coordinates.
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public PointL(long dw)
        {
            // The low 16 bits become X. X is never negative, because the mask drops the sign. For
            // example, 0x0003_0002 gives X=2.
            m_x = unchecked((long)(dw & 0xffff));
            // Bits 16 to 31 are shifted down to become Y, and nothing above bit 31 is used. For
            // example, 0x0003_0002 gives Y=3. The int cast keeps the value between 0 and 0xffff.
            int intvalue = unchecked((int)(unchecked((long)(dw & 0xffff0000)) >> 16));
            m_y = intvalue;
        }

        /// <summary>
        ///     Translates a PointL by another PointL.
        /// </summary>
        public static PointL Add(PointL pt1, PointL pt2)
        {
            // Addition is unchecked, so a sum past long.MaxValue wraps around to a negative value.
            return new PointL(pt1.X + pt2.X, pt1.Y + pt2.Y);
        }
        public static PointL Add(PointL pt1, Point pt2)
        {
            return new PointL(pt1.X + pt2.X, pt1.Y + pt2.Y);
        }

        /// <summary>
        ///     Translates a PointL by a given Size.
        /// </summary>
        public static PointL Add(PointL pt, SizeL sz)
        {
            return new PointL(pt.X + sz.Width, pt.Y + sz.Height);
        }
        public static PointL Add(PointL pt, Size sz)
        {
            return new PointL(pt.X + sz.Width, pt.Y + sz.Height);
        }

        /// <summary>
        /// This changes the value in place. On a copy, such as a property getter result or a
        /// readonly field, the change is lost.
        /// </summary>
        public void Add(PointL pt)
        {
            X += pt.X;
            Y += pt.Y;
        }

        /// <summary>
        ///     <para>
        ///     Converts the specified PointL to a PointF.
        ///     </para>
        /// </summary>
        public static implicit operator PointF(PointL p)
        {
            // Converting long to float keeps only about 24 significant bits. Coordinates above
            // 16777216 can therefore lose their low digits.
            return new PointF(p.X, p.Y);
        }

        /// <summary>
        ///     Converts the specified Point to a PointL.
        /// </summary>
        public static implicit operator PointL(Point p)
        {
            return new PointL(p.X, p.Y);
        }

        /// <summary>
        ///     Converts the specified PointF to a PointL by rounding the values of the PointL to the 
        ///     next higher integer values.
        /// </summary>
        public static PointL Ceiling(PointF value)
        {
            // Rounding goes toward positive infinity, so (1.2,-1.8) gives (2,-1). A value outside
            // the long range, or NaN, gives an unspecified result.
            return new PointL((long)Math.Ceiling(value.X), (long)Math.Ceiling(value.Y));
        }

        /// <summary>
        ///     Creates a PointL from a PointF value.
        /// </summary>
        public static PointL Truncate(PointF value)
        {
            // The cast drops the fraction toward zero, so (1.8,-1.8) gives (1,-1).
            return new PointL((long)(value.X), (long)(value.Y));
        }

        /// <summary>
        ///     Converts the specified PointF to a PointL by rounding the values of the PointL to the
        ///     nearest integer.
        /// </summary>
        public static PointL Round(PointF value)
        {
            // Math.Round uses banker's rounding, so 2.5 gives 2 and 3.5 gives 4.
            return new PointL((long)Math.Round(value.X), (long)Math.Round(value.Y));
        }

        /// <summary>
        ///     Converts the specified PointL to a SizeL. Only an explicit conversion can be performed.
        /// </summary>
        public static explicit operator SizeL(PointL pt)
        {
            return new SizeL(pt.X, pt.Y);
        }

        /// <summary>
        ///     Translates a PointL by the negation of a given Size.
        /// </summary>
        public static PointL Subtract(PointL pt, SizeL sz)
        {
            return new PointL(pt.X - sz.Width, pt.Y - sz.Height);
        }
        public static PointL Subtract(PointL pt, Size sz)
        {
            return new PointL(pt.X - sz.Width, pt.Y - sz.Height);
        }
        public static PointL Subtract(PointL pt, Point sz)
        {
            return new PointL(pt.X - sz.X, pt.Y - sz.Y);
        }
        public static PointL Subtract(PointL pt, PointL sz)
        {
            return new PointL(pt.X - sz.X, pt.Y - sz.Y);
        }

        public static PointL operator -(PointL pt, SizeL sz)
        {
            return PointL.Subtract(pt, sz);
        }
        public static PointL operator-(PointL pt, Size sz)
        {
            return PointL.Subtract(pt, sz);
        }

        public static PointL operator -(PointL pt1,Point pt2)
        {
            return PointL.Subtract(pt1, pt2);
        }
        public static PointL operator -(PointL pt1, PointL pt2)
        {
            return PointL.Subtract(pt1, pt2);
        }

        /// <summary>
        ///     Gets the hash code for this PointL.
        /// </summary>
        public override int GetHashCode()
        {
            // The two hashes are combined with XOR, so (a,b) and (b,a) hash the same, and every
            // point with X equal to Y hashes to 0.
            return m_x.GetHashCode() ^ m_y.GetHashCode();
        }

        /// <summary>
        ///     Translates a PointL by another PointL.
        /// </summary>
        public static PointL operator +(PointL pt1, PointL pt2)
        {
            return PointL.Add(pt1, pt2);
        }
        public static PointL operator +(PointL pt1, Point pt2)
        {
            return PointL.Add(pt1, pt2);
        }
        /// <summary>
        ///     Translates a PointL by a given Size.
        /// </summary>
        public static PointL operator +(PointL pt, SizeL sz)
        {
            return PointL.Add(pt, sz);
        }
        public static PointL operator +(PointL pt, Size sz)
        {
            return PointL.Add(pt, sz);
        }
        /// <summary>
        ///     Offsets the location of this PointL by a specified amount. The X and Y values
        ///     of the new PointL are the result of adding the specified values to
        ///     the current X and Y values.
        /// </summary>
        public void Offset(long dx, long dy)
        {
            // This goes through the property setters. Like Add(PointL), it changes only this copy.
            X = X + dx;
            Y = Y + dy;
        }

        /// <summary>
        ///     Offsets the location of this PointL by a specified amount. The X and Y values
        ///     of the new PointL are the result of adding the specified values to
        ///     the current X and Y values.
        /// </summary>
        public void Offset(PointL p)
        {
            Offset(p.X, p.Y);
        }
        
        
        /// <summary>
        /// Equality compares each component. It agrees with Equals(object) and with the coordinates
        /// hashed by GetHashCode.
        /// </summary>
        public static bool operator ==(PointL left, PointL right)
        {
            return left.X == right.X && left.Y == right.Y;
        }
        public static bool operator !=(PointL left, PointL right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Each axis is taken separately, so the result may match neither input. For example,
        /// Min((1,5),(3,2)) gives (1,2).
        /// </summary>
        public static PointL Min(PointL pt1, PointL pt2)
        {
            long x = Math.Min(pt1.X, pt2.X);
            long y = Math.Min(pt1.Y, pt2.Y);

            return new PointL(x, y);
        }
        public static PointL Min(Point pt1, PointL pt2)
        {
            long x = Math.Min(pt1.X, pt2.X);
            long y = Math.Min(pt1.Y, pt2.Y);

            return new PointL(x, y);
        }
        /// <summary>
        /// A SizeL's Width and Height are treated here as X and Y.
        /// </summary>
        public static PointL Min(SizeL pt1, PointL pt2)
        {
            long x = Math.Min(pt1.Width, pt2.X);
            long y = Math.Min(pt1.Height, pt2.Y);

            return new PointL(x, y);
        }
        public static PointL Min(Point pt1, SizeL pt2)
        {
            long x = Math.Min(pt1.X, pt2.Width);
            long y = Math.Min(pt1.Y, pt2.Height);

            return new PointL(x, y);
        }

        public static PointL Max(PointL pt1, PointL pt2)
        {
            long x = Math.Max(pt1.X, pt2.X);
            long y = Math.Max(pt1.Y, pt2.Y);

            return new PointL(x, y);
        }

        /// <summary>
        /// True only when both axes are strictly greater. This is a partial order, so for (1,5) and
        /// (3,2) both &gt; and &lt; are false. Also, !(a &gt; b) does not imply a &lt;= b.
        /// </summary>
        public static bool operator >(PointL pt1, PointL pt2)
        {
            return (pt1.X > pt2.X && pt1.Y > pt2.Y);
        }
        public static bool operator <(PointL pt1, PointL pt2)
        {
            return (pt1.X < pt2.X && pt1.Y < pt2.Y);
        }
        #region Multiply
        public static PointL Multiply(PointL pt, int factor)
        {
            // The int factor is widened to long, and the product wraps silently on overflow.
            return new PointL(pt.X * factor, pt.Y * factor);
        }
        public static PointL Multiply(PointL pt, decimal factor)
        {
            // The product is worked out in decimal, then cut toward zero. For example, (10,-10)
            // times 0.25m gives (2,-2). A result outside the long range throws OverflowException.
            return new PointL((long)((decimal)pt.X * factor), (long)((decimal)pt.Y * factor));
        }
        public static PointL Multiply(PointL pt, Size sz)
        {
            return new PointL(pt.X * sz.Width, pt.Y * sz.Height);
        }
        #endregion

        public static PointL Divide(PointL pt, int factor)
        {
            // Division is integer division toward zero, and a factor of 0 throws
            // DivideByZeroException.
            return new PointL(pt.X / factor, pt.Y / factor);
        }
        public static PointL Divide(PointL pt, Size sz)
        {
            // Each axis is divided by its own Size component. A Width or Height of zero throws.
            return new PointL(pt.X / sz.Width, pt.Y / sz.Height);
        }

        /// <summary>
        ///     Multiplies PointL.X and PointL.Y by factor.
        /// </summary>

        public static PointL operator *(PointL pt, int factor)
        {
            return PointL.Multiply(pt, factor);
        }
        public static PointL operator *(PointL pt, decimal factor)
        {
            return PointL.Multiply(pt, factor);
        }
        public static PointL operator *(PointL pt, Size sz)
        {
            return PointL.Multiply(pt, sz);
        }

        public static PointL operator *(int factor, PointL pt)
        {
            return PointL.Multiply(pt, factor);
        }



        public static PointL operator /(PointL pt, int factor)
        {
            return PointL.Divide(pt, factor);
        }

        public static PointL operator /(PointL pt, Size sz)
        {
            return PointL.Divide(pt, sz);
        }

        /// <summary>
        ///     Converts this PointL to a human readable string.
        /// </summary>
        /// <returns>A string that represents this PointL.</returns>
        public override string ToString()
        {
            // The text is formatted with the current culture, not the culture of the caller.
            // PointLConverter uses a different, separator-based format.
            return "{X=" + X.ToString(CultureInfo.CurrentCulture) + ",Y=" + Y.ToString(CultureInfo.CurrentCulture) +"}";
        }
        /// <summary>
        ///     Compares two PointL objects. The result specifies whether the values
        ///     of the X and Y properties of the two PointL objects are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Only a boxed PointL matches. A Point with the same coordinates is not equal here,
            // even though it converts to PointL implicitly.
            if (!(obj is PointL))
                return false;

            PointL comp = (PointL)obj;

            return comp.X == X &&
                   comp.Y == Y;

        }

    }
}
