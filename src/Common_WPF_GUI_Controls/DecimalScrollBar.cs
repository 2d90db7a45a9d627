/*
 * Presents a WPF scroll bar whose range, steps and position are decimal dependency properties,
 * each mirrored into the inherited double properties of RangeBase so the standard thumb still
 * works. Decimal change callbacks write the double copies, and the OnValueChanged override turns
 * thumb movement back into the decimal Value. A shared flag blocks that reverse path while the
 * forward one writes, and the bound callbacks keep Minimum, Maximum and Value ordered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Common_WPF_GUI_Controls
{
	public class DecimalScrollBar : ScrollBar
	{
		/// <summary>
		/// These static fields hide the same-named RangeBase fields, so the inherited double
		/// properties must be named as RangeBase.LargeChangeProperty and so on.
		/// </summary>
		public static readonly DependencyProperty LargeChangeProperty;

		public static readonly DependencyProperty MaximumProperty;

		public static readonly DependencyProperty MinimumProperty;

		public static readonly DependencyProperty SmallChangeProperty;

		public static readonly DependencyProperty ValueProperty;

		static DecimalScrollBar()
		{
			LargeChangeProperty = DependencyProperty.Register("LargeChange", typeof(decimal),
				typeof(DecimalScrollBar), new PropertyMetadata(10m, LargeChangeChanged));

			MaximumProperty = DependencyProperty.Register("Maximum", typeof(decimal),
				typeof(DecimalScrollBar), new PropertyMetadata(100m, MaximumChanged));

			MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal),
				typeof(DecimalScrollBar), new PropertyMetadata(0m, MinimumChanged));

			SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof(decimal),
				typeof(DecimalScrollBar), new PropertyMetadata(0m, SmallChangeChanged));

			ValueProperty = DependencyProperty.Register("Value", typeof(decimal),
				typeof(DecimalScrollBar), new PropertyMetadata(0m, ValuePropertyChanged, CoerceDecimalValue));
		}

		public decimal LargeChange
		{
			get
			{
				return (decimal)GetValue(LargeChangeProperty);
			}

			set
			{
				SetValue(LargeChangeProperty, value);
				SetValue(RangeBase.LargeChangeProperty, (Double)value);
			}
		}

		private static void LargeChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DecimalScrollBar)d).SetValue(RangeBase.LargeChangeProperty, (Double)(decimal)e.NewValue);
		}

		public decimal Maximum
		{
			get
			{
				return (decimal)GetValue(MaximumProperty);
			}

			set
			{
				SetValue(MaximumProperty, value);
				SetValue(RangeBase.MaximumProperty, (Double)value);
			}
		}

		private static void MaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var scrollbar = (DecimalScrollBar)d;
			var newValue = (decimal)e.NewValue;

			// Example: with Minimum 0, Maximum 100 and Value 80, setting Maximum to 50 leaves
			// Minimum alone and clamps Value to 50; nothing here re-runs the Value coercion, so
			// these assignments do it.
			if (scrollbar.Minimum > newValue)
			{
				scrollbar.Minimum = newValue;
			}

			if (scrollbar.Value > newValue)
			{
				scrollbar.Value = newValue;
			}

			// The base copy is written after the clamps, as the setter does, so the base control
			// does not pull Value down through a double first.
			scrollbar.SetValue(RangeBase.MaximumProperty, (Double)newValue);
		}

		public decimal Minimum
		{
			get
			{
				return (decimal)GetValue(MinimumProperty);
			}

			set
			{
				SetValue(MinimumProperty, value);
			}
		}

		private static void MinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var scrollbar = (DecimalScrollBar)d;
			var newValue = (decimal)e.NewValue;

			// The base minimum is updated here in the change callback, as is the base maximum in
			// MaximumChanged.
			scrollbar.SetValue(RangeBase.MinimumProperty, (Double)newValue);

			// Raising Minimum above Maximum drags Maximum up; its callback then finds Minimum
			// equal and changes nothing more before Value is clamped below.
			if (scrollbar.Maximum < newValue)
			{
				scrollbar.Maximum = newValue;
			}

			if (scrollbar.Value < newValue)
			{
				scrollbar.Value = newValue;
			}
		}

		public decimal SmallChange
		{
			get
			{
				return (decimal)GetValue(SmallChangeProperty);
			}

			set
			{
				SetValue(SmallChangeProperty, value);
				SetValue(RangeBase.SmallChangeProperty, (Double)value);
			}
		}

		private static void SmallChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DecimalScrollBar)d).SetValue(RangeBase.SmallChangeProperty, (Double)(decimal)e.NewValue);
		}

		public decimal Value
		{
			get
			{
				return (decimal)GetValue(ValueProperty);
			}

			set
			{
				// The coercion callback clamps again, which covers bindings, styles and direct
				// SetValue calls that skip this setter.
				if (value < Minimum)
				{
					value = Minimum;
				}

				if (value > Maximum)
				{
					value = Maximum;
				}
				SetValue(ValueProperty, value);
			}
		}

		private static object CoerceDecimalValue(DependencyObject d, object baseValue)
		{
			var scrollbar = (DecimalScrollBar)d;
			var value = (decimal)baseValue;
			if (value < scrollbar.Minimum)
			{
				value = scrollbar.Minimum;
			}

			if (value > scrollbar.Maximum)
			{
				value = scrollbar.Maximum;
			}
			return value;
		}

		private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var scrollbar = (DecimalScrollBar)d;
			var value = (decimal)e.NewValue;
			// The base copy is written only when its double differs, so an update that came from
			// the thumb through OnValueChanged is not pushed back to the base control.
			var v = (Double)scrollbar.GetValue(RangeBase.ValueProperty);
			var nv = (double)value;
			if (v != nv)
			{
				// Clearing the flag keeps OnValueChanged from casting the double back into Value,
				// which could replace the exact decimal with a rounded one.
				scrollbar.m_CallValueChangeEvent = false;
				scrollbar.SetValue(RangeBase.ValueProperty, nv);
				scrollbar.m_CallValueChangeEvent = true;
			}
			// Raised for each decimal change, whether from code or the thumb; the empty default
			// handler on the event lets it be invoked without a null check.
			scrollbar.ValueChanged(scrollbar, new RoutedPropertyChangedEventArgs<decimal>((decimal)e.OldValue, value));
		}
		private bool m_CallValueChangeEvent = true;
		protected override void OnValueChanged(double oldValue, double newValue)
		{
			base.OnValueChanged(oldValue, newValue);
			if (m_CallValueChangeEvent)
			{
				Value = (decimal)newValue;
			}
		}
		public event EventHandler<RoutedPropertyChangedEventArgs<decimal>> ValueChanged = delegate { };
	}
}
