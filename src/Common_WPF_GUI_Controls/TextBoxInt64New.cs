using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common_WPF_GUI_Controls {
	public class TextBoxInt64New : TextBox {
		public TextBoxInt64New() {
			this.TextAlignment = TextAlignment.Right;
		}

		#region Public members

		#region Events

		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxInt64New));
		/// <summary>
		/// Raised when the value of this instance changes. 
		/// </summary>
		public event RoutedEventHandler ValueChanged {
			add {
				this.AddHandler(ValueChangedEvent, value);
			}
			remove {
				this.RemoveHandler(ValueChangedEvent, value);
			}
		}

		public delegate void ValueChangingRoutedEventHandler(object sender, ValueChangingRoutedEventArgs e);
		public static readonly RoutedEvent ValueChangingEvent = EventManager.RegisterRoutedEvent("ValueChanging", RoutingStrategy.Bubble, typeof(ValueChangingRoutedEventHandler), typeof(TextBoxInt64New));
		/// <summary>
		/// Raised when the value of this instance is about to change. The event args have the current value and a value that the
		/// caller can change to a new value for the value. </summary>
		public event ValueChangingRoutedEventHandler ValueChanging {
			add {
				this.AddHandler(ValueChangingEvent, value);
			}
			remove {
				this.RemoveHandler(ValueChangingEvent, value);
			}
		}
		#endregion //Events

		#region Public Properties

		/// <summary>
		/// Dependency property for the maximum value.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(long), typeof(TextBoxInt64New), new PropertyMetadata(long.MaxValue));
		/// <summary>
		/// Gets or sets the maximum value, inclusive. This is a dependency property.
		/// </summary>
		public long Maximum {
			get {
				return (long)this.GetValue(MaximumProperty);
			}

			set {
				this.SetValue(MaximumProperty, value);
			}
		}

		/// <summary>
		/// Dependency property for the minimum value.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(long), typeof(TextBoxInt64New), new PropertyMetadata(0L));
		/// <summary>
		/// Gets or sets the minimum value, inclusive. This is a dependency property.
		/// </summary>
		public long Minimum {
			get {
				return (long)this.GetValue(MinimumProperty);
			}

			set {
				this.SetValue(MinimumProperty, value);
			}
		}

		/// <summary>
		/// Dependency property for the value.
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(long),
				typeof(TextBoxInt64New), new PropertyMetadata(100L));
		/// <summary>
		/// Gets or sets the value of this instance. This is a dependency property.
		/// </summary>
		public long Value {
			get {
				return (long)this.GetValue(ValueProperty);
			}

			set {
				if (value != this.Value) {
					ValueChangingRoutedEventArgs args = new ValueChangingRoutedEventArgs(ValueChangingEvent, this.Value, value);
					this.RaiseEvent(args);
					// A ValueChanging handler can cancel the change by marking the event handled.
					if (args.Handled) {
						return;
					}

					value = args.NewValue;
				}

				// Values outside [Minimum, Maximum] throw, including a NewValue substituted by a
				// ValueChanging handler.
				if (value < this.Minimum || value > this.Maximum) {
					throw new ArgumentOutOfRangeException(string.Format("Value {0} is out of range; Minimum={1}, Maximum={2}",
						value.ToString("N0"), this.Minimum.ToString("N0"), this.Maximum.ToString("N0")));
				}

				if (value != this.Value) {
					this.SetValue(ValueProperty, value);
					this.RefreshValueDisplay();
					RoutedEventArgs args = new RoutedEventArgs(ValueChangedEvent);
					this.RaiseEvent(args);
				}
			}
		}

		#endregion //Public Properties

		#endregion //Public members

		#region Private Methods

		private void RefreshValueDisplay() {
			// The caret is kept at the same distance from the end because regrouping changes the
			// text length in front of it.
			int distFromEnd = this.Text.Length - this.SelectionStart;
			this.Text = this.Value.ToString("N0");
			this.SelectionStart = Math.Max(0, this.Text.Length - distFromEnd);
		}

		#endregion //Private Methods

		#region Base Class Overrides

		//  keep a bool flag for avoiding recursive recalculations
		private bool m_TextChageInProgress = false;

		//  overriden for parsing the entered text into the value
		protected override void OnTextChanged(TextChangedEventArgs e) {
			// Rewriting Text inside RefreshValueDisplay fires this handler again; the flag stops
			// that recursion.
			if (this.m_TextChageInProgress) {
				return;
			}

			this.m_TextChageInProgress = true;

			//  filter out group separators (this implementation uses NumberGroupSeparator)
			string numberFormatSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
			string s = this.Text;
			s = s.Replace(numberFormatSep, "");
			if (s == "") {
				s = "0";
			}
			try {
				// Text that parses but is out of range is discarded, and the display reverts to
				// the current value.
				long l = long.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
				if (l >= this.Minimum && l <= this.Maximum) {
					this.Value = l;
				}
				this.RefreshValueDisplay();
			}
			catch {
				this.RefreshValueDisplay();
			}

			base.OnTextChanged(e);
			this.m_TextChageInProgress = false;
		}

		//  overriden for rejecting non-digit key-strokes
		protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
			if ("0123456789".IndexOf(e.Text) == -1) {
				e.Handled = true;
				return;
			}
			base.OnPreviewTextInput(e);
		}
		#endregion //Base Class Overrides
	}

	/// <summary>
	/// Carries the current and proposed values; handlers may replace NewValue before it is applied.
	/// </summary>
	public class ValueChangingRoutedEventArgs : RoutedEventArgs {
		public long NewValue { get; set; }
		public long OldValue { get; set; }

		public ValueChangingRoutedEventArgs(RoutedEvent routedEvent, long oldValue, long newValue)
			: base(routedEvent) {
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
	}
}
