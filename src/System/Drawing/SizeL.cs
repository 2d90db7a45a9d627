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
    ///     Stores an ordered pair of 64-bit integers, typically the width and height of a rectangle.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ComVisible(true)]
    public struct SizeL
    {
        /// <summary>
        /// This equals default(SizeL), the (0,0) size, for which IsEmpty is true.
        /// </summary>
        public static readonly SizeL Empty = new SizeL();

        private long m_width;
        private long m_height;

        /// <summary>
        ///     Indicates whether this SizeL has width and height of 0.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Empty only when both dimensions are zero. A size of (0,5) is not empty, even
                // though it covers no area.
                return m_width == 0 && m_height == 0;
            }
        }

        /// <summary>
        ///     The width coordinate of this SizeL.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        /// <summary>
        ///     The height coordinate of this SizeL.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public long Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the SizeL class from the specified dimensions.
        ///     </para>
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public SizeL(long width, long height)
        {
            m_width = width;
            m_height = height;
        }
        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the SizeL class from the specified Point
        ///         .
        ///     </para>
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public SizeL(Point pt)
        {
            m_width = pt.X;
            m_height = pt.Y;
        }
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public SizeL(PointL pt)
        {
            m_width = pt.X;
            m_height = pt.Y;
        }
        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the SizeL class from a packed integers.
        ///     </para>
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public SizeL(long dw)
        {
            // The low 16 bits become Width, and Width is never negative. For example, 0x0005_0004
            // gives Width=4.
            m_width = unchecked(dw & 0xffff);
            // Bits 16 to 31 become Height, kept between 0 and 0xffff. For example, 0x0005_0004
            // gives Height=5. Bits above 31 are dropped.
            int intvalue = unchecked((int)((dw & 0xffff0000) >> 16));
            m_height = intvalue;
        }

        /// <summary>
        ///     <para>
        ///         Performs vector addition of two SizeL objects.
        ///     </para>
        /// </summary>
        public static SizeL Add(SizeL sz1, SizeL sz2)
        {
            // The sum is unchecked and wraps past long.MaxValue.
            return new SizeL(sz1.Width + sz2.Width, sz1.Height + sz2.Height);
        }
        /// <summary>
        ///     <para>
        ///         Performs vector addition of a SizeL and a Point.
        ///     </para>
        /// </summary>
        public static SizeL Add(SizeL sz1, Point pt)
        {
            // The X and Y of a Point are added to Width and Height.
            return new SizeL(sz1.Width + pt.X, sz1.Height + pt.Y);
        }
        /// <summary>
        ///     <para>
        ///         Performs vector addition of a SizeL and a PointL.
        ///     </para>
        /// </summary>
        public static SizeL Add(SizeL sz1, PointL pt)
        {
            return new SizeL(sz1.Width + pt.X, sz1.Height + pt.Y);
        }

        /// <summary>
        /// This changes the value in place, so a call on a copy, such as a property getter result,
        /// has no effect.
        /// </summary>
        public void Add(PointL pt)
        {
            Width += pt.X;
            Height += pt.Y;
        }

        /// <summary>
        ///     <para>
        ///         Multplies integer values
        ///         sz1.Width * and sz1.Height *  by a integer factor.
        ///     </para>
        /// </summary>
        public static SizeL Multiply(SizeL sz1, int factor)
        {
            // The int factor is widened to long, and overflow wraps silently.
            return new SizeL(sz1.Width * factor, sz1.Height * factor);
        }

        /// <summary>
        ///     <para>
        ///         Multiplies Width * sz2.Width and Height * sz2.Height</para>
        /// </summary>
        public static SizeL Multiply(SizeL sz1, Size sz2)
        {
            // Each axis is multiplied by its own component, so (3,4) times (2,5) gives (6,20).
            return new SizeL(sz1.Width * sz2.Width, sz1.Height * sz2.Height);
        }


        /// <summary>
        ///     <para>
        ///         Converts the specified SizeF
        ///         to a SizeL
        ///         by rounding the values of the SizeF
        ///         up to
        ///         the next integer.
        ///     </para>
        /// </summary>
        public static SizeL Ceiling(SizeF value)
        {
            // Rounding goes toward positive infinity, so (1.1,-1.9) gives (2,-1). NaN or an
            // out-of-range value gives an unspecified long.
            return new SizeL((long)Math.Ceiling(value.Width), (long)Math.Ceiling(value.Height));
        }



        /// <summary>
        ///     <para>
        ///         Converts the specified PointF to a SizeL by rounding the values of the SizeL to the 
        ///         next higher integer values.
        ///     </para>
        /// </summary>
        public static SizeL Ceiling(PointF value)
        {
            // A PointF's X and Y are treated as width and height.
            return new SizeL((long)Math.Ceiling(value.X), (long)Math.Ceiling(value.Y));
        }

        /// <summary>
        ///     <para>Tests whether obj is a SizeL
        ///         with the same dimensions as this SizeL.
        ///     </para>
        /// </summary>
        public override bool Equals(object obj)
        {
            // Only a boxed SizeL matches. A Size with equal dimensions returns false.
            if (!(obj is SizeL))
                return false;

            SizeL comp = (SizeL)obj;

            return comp.Width == Width &&
                   comp.Height == Height;

        }


        /// <summary>
        ///     Returns a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // The local variable holds Width despite its name. XOR makes (a,b) and (b,a) collide,
            // and any square size hash to 0.
            long height = Width;
            return height.GetHashCode() ^ Height.GetHashCode();
        }

        /// <summary>
        ///     <para>
        ///         Offsets the width and height of this SizeL by dx and dy,
        ///         respectively.
        ///     </para>
        /// </summary>
        public void Offset(long dx, long dy)
        {
            // Each dimension is shifted by its own amount, with unchecked addition.
            Width += dx;
            Height += dy;
        }

        /// <summary>
        ///     <para>
        ///         Offsets the width and height of this SizeL by the X and Y of PointL</para>
        /// </summary>
        public void Offset(PointL p)
        {
            // The point's X is added to Width, and its Y to Height.
            Offset(p.X, p.Y);
        }


        /// <summary>
        ///     <para>Performs vector addition of two SizeL objects.</para>
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public static SizeL operator +(SizeL sz1, SizeL sz2)
        {
            return SizeL.Add(sz1, sz2);
        }

        /// <summary>
        ///     <para>
        ///         Performs vector addition of a SizeL and a Point.
        ///     </para>
        /// </summary>
        public static SizeL operator +(SizeL sz1, Point pt)
        {
            return SizeL.Add(sz1, pt);
        }
        /// <summary>
        /// The point's X and Y are added to Width and Height.
        /// </summary>
        public static SizeL operator +(SizeL sz1, PointL pt)
        {
            return SizeL.Add(sz1, pt);
        }

        /// <summary>
        ///     <para>
        ///         Multplies the width and height of SizeL by an integer factor.</para>
        /// </summary>
        public static SizeL operator *(SizeL sz1, int factor)
        {
            return SizeL.Multiply(sz1, factor);
        }

        /// <summary>
        ///     <para>
        ///         Multiplies the 
        ///         width and height of SizeL by sz2.Width and sz2.Height</para>
        /// </summary>
        public static SizeL operator *(SizeL sz1, Size sz2)
        {
            return SizeL.Multiply(sz1, sz2);
        }


        /// <summary>
        ///     <para>
        ///         Divides the width and height of SizeL by the width and height of Size</para>
        /// </summary>
        public static SizeL operator /(SizeL sz1, Size sz2)
        {
            // Integer division toward zero. A zero Width or Height in sz2 throws
            // DivideByZeroException.
            return new SizeL(sz1.Width / sz2.Width, sz1.Height / sz2.Height);
        }

        /// <summary>
        ///     <para>
        ///         Tests whether two SizeL objects have equal width and height.</para>
        /// </summary>
        public static bool operator ==(SizeL left, SizeL right)
        {
            // Compares each component, in step with Equals(object) and GetHashCode.
            return left.Width == right.Width && left.Height == right.Height;
        }

        /// <summary>
        ///     <para>
        ///         Converts the specified SizeL to a PointF.</para>
        /// </summary>
        public static implicit operator PointF(SizeL p)
        {
            // Converting long to float loses precision above 16777216, and this happens
            // implicitly.
            return new PointF(p.Width, p.Height);
        }
        /// <summary>
        /// The widening from int to long is lossless, which is why this conversion can be implicit.
        /// </summary>
        public static implicit operator SizeL(Size p)
        {
            return new SizeL(p.Width, p.Height);
        }

        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        public static bool operator !=(SizeL sz1, SizeL sz2)
        {
            return !(sz1 == sz2);
        }

        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline this type of method across NGen image boundaries")]
        public static SizeL operator -(SizeL sz1, SizeL sz2)
        {
            return SizeL.Subtract(sz1, sz2);
        }
        public static SizeL operator -(SizeL sz1, Size sz2)
        {
            return SizeL.Subtract(sz1, sz2);
        }
        /// <summary>
        /// The same amount comes off both dimensions, so (10,20) minus 3 gives (7,17). The result
        /// can go negative.
        /// </summary>
        public static SizeL operator -(SizeL sz1, int toSubtract)
        {
            return new SizeL(sz1.Width - toSubtract, sz1.Height - toSubtract);
        }
        public static SizeL operator -(SizeL sz1, PointL sz2)
        {
            return SizeL.Subtract(sz1, sz2);
        }

        /// <summary>
        ///     <para>
        ///         Converts the specified PointF to a SizeL by rounding the values of the PointF to the 
        ///         nearest integer values.
        ///     </para>
        /// </summary>
        public static SizeL Round(PointF value)
        {
            // Math.Round uses banker's rounding, so 0.5 gives 0 and 1.5 gives 2.
            return new SizeL((long)Math.Round(value.X), (long)Math.Round(value.Y));
        }

        /// <summary>
        ///     <para>
        ///         Converts the specified SizeF to a SizeL by rounding the values of the 
        ///         SizeF to the nearest integer.
        ///     </para>
        /// </summary>
        public static SizeL Round(SizeF value)
        {
            // Rounding ties go to the even value, as in Round(PointF).
            return new SizeL((long)Math.Round(value.Width), (long)Math.Round(value.Height));
        }

        /// <summary>
        ///     <para>
        ///         Subtracts width and height of one SizeL from those of another.</para>
        /// </summary>
        public static SizeL Subtract(SizeL sz1, SizeL sz2)
        {
            return new SizeL(sz1.Width - sz2.Width, sz1.Height - sz2.Height);
        }

        /// <summary>
        ///     <para>
        ///         Subtracts width and height of a Size from those of a SizeL.</para>
        /// </summary>
        public static SizeL Subtract(SizeL sz1, Size sz2)
        {
            return new SizeL(sz1.Width - sz2.Width, sz1.Height - sz2.Height);
        }
        /// <summary>
        ///     <para>
        ///         Subtracts X and Y of a PointL from the width and height of a SizeL.</para>
        /// </summary>
        public static SizeL Subtract(SizeL sz1, PointL sz2)
        {
            // The point's X comes off Width, and its Y off Height.
            return new SizeL(sz1.Width - sz2.X, sz1.Height - sz2.Y);
        }
        /// <summary>
        ///     <para>
        ///         Creates a human-readable string that represents this SizeL.
        ///     </para>
        /// </summary>
        public override string ToString()
        {
            // The text uses the current culture, unlike SizeLConverter, which writes a
            // separator-based form.
            return "{Width=" + Width.ToString(CultureInfo.CurrentCulture) + ",Height=" + Height.ToString(CultureInfo.CurrentCulture) + "}";
        }

        /// <summary>
        ///     <para>
        ///         Creates a SizeL from a SizeF value.</para>
        /// </summary>
        public static SizeL Truncate(SizeF value)
        {
            // The fraction is cut toward zero, so (2.9,-2.9) gives (2,-2).
            return new SizeL((long)(value.Width), (long)(value.Height));
        }

        /// <summary>
        /// This is explicit, the reverse of PointL's explicit conversion to SizeL.
        /// </summary>
        public static explicit operator PointL(SizeL size)
        {
            return new PointL(size.Width, size.Height);
        }
    }
}
