/*
 * Extends a vertical scroll bar to a 64-bit range. When Maximum exceeds the native int limit, the
 * bar switches to scaled mode. In that mode the first and last 100 positions map one-to-one, and
 * the span between them is scaled linearly onto the native range. The Value setter maps the 64-bit
 * value to a native thumb position and records it. OnScroll turns the native movement back into a
 * 64-bit delta, applies it and re-syncs the thumb before raising Scroll.
 */
using System;
using System.Windows.Forms;

namespace SyveNor 
{
    public class VScollBarExt : VScrollBar
    {
        /// <summary>
        /// Largest native Maximum used; any larger Maximum switches the bar to scaled mode.
        /// </summary>
        private const int MAX_SCROLLBAR_VALUE = 2147483646;
        /// <summary>
        /// Width of the unscaled band at each end of the range, in both native and 64-bit units, so
        /// the scaled middle spans MAX_SCROLLBAR_VALUE - 200 native units.
        /// </summary>
        private const int MARGIN = 100;
        private const int MIN_VALUE = 0;
        private bool m_ScaledMode;

        private int m_DesiredLargeChange = 10;

        public VScollBarExt()
        {
            InitializeComponent();
            LargeChange = m_DesiredLargeChange;
        }

        /// <summary>
        /// Hides the native LargeChange: it reads and writes only the desired step, which OnScroll
        /// later copies or scales into base.LargeChange.
        /// </summary>
        new public int LargeChange
        {
            get
            {
                return m_DesiredLargeChange;
            }
            set
            {
                m_DesiredLargeChange = value;
            }
        }

        public long m_MaxValue;
        new public long Maximum
        {
            get
            {
                return m_MaxValue;
            }
            set
            {
                m_MaxValue = value;
                // Scaled mode is decided here, so Maximum must be set before Value for Value to
                // map correctly.
                m_ScaledMode = value > MAX_SCROLLBAR_VALUE;
                if (value > MAX_SCROLLBAR_VALUE)
                {
                    base.Maximum = MAX_SCROLLBAR_VALUE;
                }
                else
                {
                    base.Maximum = (int)value;
                }
            }
        }

        public long m_MinValue;

        public long m_Value;
        // Native position last written by the setter: Mono moves the thumb before OnScroll on a
        // drag and leaves se.OldValue at -1, so the old position is taken from here.
        private int m_NativeValue;
        public long Value
        {
            set
            {
                m_Value = value;
                if (m_ScaledMode)
                {
                    if (value < MARGIN)
                    {
                        base.Value = (int)value;
                    }
                    else if (value < Maximum - MARGIN)
                    {
                        // Example: Maximum 4294967292 and value 2147483646 give 2147483446 *
                        // 2147483546 / 4294967092 + 100 = 1073741823, the native midpoint. Using
                        // decimal keeps the product from overflowing long when Maximum is large.
                        base.Value = (int)(((decimal)(MAX_SCROLLBAR_VALUE - 200) * (decimal)(value - MARGIN) / (decimal)(Maximum - 200) + MARGIN));
                    }
                    else
                    {
                        // The top band keeps the distance to the end unchanged, so a value equal
                        // to Maximum lands on 2147483646.
                        base.Value = (int)Math.Min(value - Maximum + MAX_SCROLLBAR_VALUE, MAX_SCROLLBAR_VALUE);
                    }
                }
                else
                {
                    base.Value = (int)value;
                }
                m_NativeValue = base.Value;
            }

            get
            {
                return m_Value;
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            int lc = LargeChange;

            int OldValue = m_NativeValue;
            int ScrollChange = (se.NewValue - OldValue);

            if (m_ScaledMode)
            {
                // In the scaled middle the native page step shrinks by the scale factor, so one
                // page still moves about m_DesiredLargeChange in 64-bit units. For example, 10 and
                // Maximum 4294967292 give 10 * 2147483646 / 4294967292 = 5. In the end bands the
                // step is unscaled.
                if ((se.NewValue >= MARGIN) && (se.NewValue <= 2147483646 - MARGIN))
                {
                    int NewLargeChange = (int)((decimal)m_DesiredLargeChange * (decimal)MAX_SCROLLBAR_VALUE / (decimal)Maximum);
                    if (NewLargeChange > 1)
                    {
                        base.LargeChange = NewLargeChange;
                    }
                    else
                    {
                        base.LargeChange = 1;
                    }
                }
                else
                {
                    base.LargeChange = m_DesiredLargeChange;
                }

                // Converts the native movement into a 64-bit delta band by band, instead of
                // mapping the new position directly.
                m_Value += ScrollBarRangeToLong(OldValue, se.NewValue);
            }
            else
            {
                base.LargeChange = m_DesiredLargeChange;
                m_Value += ScrollChange;
            }

            // Reassigning re-maps the thumb and refreshes m_NativeValue for the next scroll.
            Value = m_Value;

            // Raised last, so Scroll handlers read the updated 64-bit Value.
            base.OnScroll(se);
        }

        /// <summary>
        /// Inverse of the Value setter's mapping, from native position to 64-bit value, using the
        /// same three bands.
        /// </summary>
        private long ScrollBarValueToLong(int ScrollValue)
        {
            if (ScrollValue < MARGIN)
            {
                return ScrollValue;
            }
            else if (ScrollValue < 2147483646 - MARGIN)
            {
                return (long)((decimal)(Maximum - 200) * ((decimal)ScrollValue - (decimal)MARGIN) / (decimal)(2147483646 - MARGIN - MARGIN) + (decimal)MARGIN);
            }
            else
            {
                return ScrollValue + m_MaxValue - 2147483646;
            }
        }

        /// <summary>
        /// Returns the signed 64-bit distance between two native positions. It orders them, maps
        /// each band's part separately, sums the parts and restores the sign at the end; equal
        /// positions yield 0.
        /// </summary>
        private long ScrollBarRangeToLong(int Val1, int Val2)
        {
            bool Reverse;
            int Temp;

            // Val1 represents OldValue
            // Val2 represents NewValue

            if (Val2 > Val1)
            {
                Reverse = false;
            }
            else
            {
                Reverse = true;
                Temp = Val1;
                Val1 = Val2;
                Val2 = Temp;
            }

            long ResultValue = 0;

            if (Val1 < MARGIN)
            {
                int Limit = (int)(Math.Min(MARGIN, Val2));
                // In the bottom band offsets map one-to-one, so the covered width itself is
                // passed.
                ResultValue = ResultValue + ScrollBarValueToLong(Limit - Val1);
                Val1 = MARGIN;
            }

            if ((Val1 < 2147483646 - MARGIN) && (Val1 < Val2))
            {
                int Limit = (int)Math.Min(2147483646 - MARGIN, Val2);
                ResultValue = ResultValue + ScrollBarValueToLong(Limit) - ScrollBarValueToLong(Val1);
                Val1 = 2147483646 - MARGIN;
            }

            if (Val1 < Val2)
            {
                ResultValue = ResultValue + ScrollBarValueToLong(Val2) - ScrollBarValueToLong(Val1);
            }

            if (Reverse)
            {
                return -ResultValue;
            }
            else
            {
                return ResultValue;
            }
        }

        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// release the native control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
