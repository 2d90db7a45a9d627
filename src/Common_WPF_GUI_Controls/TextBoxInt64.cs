/*
 * A TextBox holds a long Value as a dependency property that coercion keeps within [Minimum,
 * Maximum], and shows it with comma grouping. Typed input is limited to digits. OnTextChanged then
 * strips commas, parses and clamps the text, writes it back formatted, moves the caret past any
 * new commas and finally sets Value. The Value changed callback raises ValueChanged and writes the
 * formatted text again. The Minimum and Maximum callbacks move Value and each other so that
 * Minimum <= Value <= Maximum holds after either bound changes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common_WPF_GUI_Controls {
	public class TextBoxInt64 : TextBox {
		static TextBoxInt64() {
			ValueProperty = DependencyProperty.Register("Value", typeof(long), typeof(TextBoxInt64),
				new PropertyMetadata(0L, ValuePropertyChangedCallback, ValueCoerceValueCallback));
			MinimumProperty = DependencyProperty.Register("Minimum", typeof(long), typeof(TextBoxInt64),
				new PropertyMetadata(0L, MinimumProperyChangeCallback));
			MaximumProperty = DependencyProperty.Register("Maximum", typeof(long), typeof(TextBoxInt64),
				new PropertyMetadata(long.MaxValue, MaximumPropertyChangedCallBack));
		}

		public TextBoxInt64() {
			this.Minimum = 0;
			this.Maximum = long.MaxValue;
		}

		public event EventHandler<EventArgs> ValueChanged = delegate { };
		public event EventHandler<EventArgs> MinimumChanged = delegate { };
		public event EventHandler<EventArgs> MaximumChanged = delegate { };

		#region Properties.
		public static readonly DependencyProperty ValueProperty;
		public long Value {
			get {
				return (long)GetValue(ValueProperty);
			}
			set {
				this.SetValue(ValueProperty, value);
			}
		}

		/// <summary>
		/// Clamps every assigned Value, e.g. 250 with Minimum 0 and Maximum 100 is stored as 100.
		/// </summary>
		private static object ValueCoerceValueCallback(DependencyObject d, object baseValue) {
			TextBoxInt64 textBox = (TextBoxInt64)d;
			long newValue = (long)baseValue;

			if (newValue < textBox.Minimum) {
				newValue = textBox.Minimum;
			}

			if (newValue > textBox.Maximum) {
				newValue = textBox.Maximum;
			}

			return newValue;
		}

		private static void ValuePropertyChangedCallback(DependencyObject d,
														 DependencyPropertyChangedEventArgs e) {
			TextBoxInt64 texBox = (TextBoxInt64)d;
			// ValueChanged is raised before Text is rewritten, so handlers still see the old text.
			texBox.ValueChanged(texBox, EventArgs.Empty);
			// The text is rewritten with digit grouping, e.g. 1234567 becomes "1,234,567".
			texBox.Text = string.Format(CultureInfo.InvariantCulture, "{0:###,##0}", e.NewValue);
		}

		public static readonly DependencyProperty MinimumProperty;
		public long Minimum {
			get {
				return (long)GetValue(MinimumProperty);
			}
			set {
				this.SetValue(MinimumProperty, value);
			}
		}

		private static void MinimumProperyChangeCallback(DependencyObject d,
														 DependencyPropertyChangedEventArgs e) {
			TextBoxInt64 textbox = (TextBoxInt64)d;
			textbox.Minimum = (long)e.NewValue;

			// Raising Minimum pulls Value up and, if needed, Maximum too, which keeps the bounds
			// ordered.
			if (textbox.Value < textbox.Minimum) {
				textbox.Value = textbox.Minimum;
			}

			if (textbox.Maximum < textbox.Minimum) {
				textbox.Maximum = textbox.Minimum;
			}
		}

		public static readonly DependencyProperty MaximumProperty;
		public long Maximum {
			get {
				return (long)GetValue(MaximumProperty);
			}
			set {
				this.SetValue(MaximumProperty, value);
			}
		}

		private static void MaximumPropertyChangedCallBack(DependencyObject d,
														   DependencyPropertyChangedEventArgs e) {
			TextBoxInt64 textbox = (TextBoxInt64)d;
			textbox.Maximum = (long)e.NewValue;

			// Lowering Maximum pulls Value down and, if needed, Minimum too.
			if (textbox.Value > textbox.Maximum) {
				textbox.Value = textbox.Maximum;
			}

			if (textbox.Maximum < textbox.Minimum) {
				textbox.Minimum = textbox.Maximum;
			}
		}
		#endregion // Properties.

		#region Common methods.
		protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
			// Input is blocked unless its text occurs in "0123456789", which rejects signs,
			// letters and separators.
			if ("0123456789".IndexOf(e.Text.ToUpper()) == -1) {
				e.Handled = true;
			}

			base.OnPreviewTextInput(e);
		}

		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			string textToParse = this.Text;

			// The displayed text holds grouping commas, which must go before the base-10 parse.
			int indexComma = textToParse.IndexOf(',');
			while (indexComma != -1) {
				textToParse = textToParse.Remove(indexComma, 1);
				indexComma = textToParse.IndexOf(',');
			}

			this.Value = Convert.ToInt64(textToParse, 10);
			if (this.Value > this.Maximum) {
				this.Value = this.Maximum;
			}
			if (this.Value < this.Minimum) {
				this.Value = this.Minimum;
			}

			this.Text = string.Format(CultureInfo.InvariantCulture, "{0:###,##0}", this.Value);
			base.OnPreviewLostKeyboardFocus(e);
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e) {
			// When deleting would leave at most one character, the text becomes "0" instead of
			// empty.
			if (this.Text.Length - this.SelectionLength <= 1) {
				if ((e.Key == Key.Delete) || (e.Key == Key.Back)) {
					this.Text = "0";
					e.Handled = true;
				}
			}

			long key;
			long.TryParse(this.Text, out key);

			// Other keys are blocked once at least three characters stay unselected and the parsed
			// text exceeds Maximum; Delete, Backspace and the arrows still work.
			if ((this.Text.Length - this.SelectionLength) >= 3 &&
				(key > this.Maximum) &&
				(e.Key != Key.Delete) &&
				(e.Key != Key.Back) &&
				(e.Key != Key.Left &&
				e.Key != Key.Right)) {
				e.Handled = true;
			}

			base.OnPreviewKeyDown(e);
		}
		#endregion // Common methods.

		#region Text formatting
		protected override void OnTextChanged(TextChangedEventArgs e) {
			string input = this.Text;
			int inputStart = this.SelectionStart;
			// input commas at the beginning of the text will reduce the position
			// we have to subtract this amount
			int minus_pos = CharCounterBefore(input, ',', inputStart);

			// strip commas
			input = StripCommas(input);
			// can't parse empty string
			if (input.Length == 0) {
				input = "0";
			}

			// parse string or set to minimum
			long value = Minimum;
			// Text that is not a number becomes Minimum, and digits beyond long's range become
			// Maximum.
			try {
				value = long.Parse(input);
			}
			catch (FormatException) {
				value = this.Minimum;
			}
			catch (OverflowException) {
				value = this.Maximum;
			}
			catch (Exception) {
				// whatever, we take 'minimum' value
			}

			if (value > this.Maximum) {
				value = Maximum;
			}

			if (value < Minimum) {
				value = Minimum;
			}

			// convert back to a string and add any commas
			input = string.Format(CultureInfo.InvariantCulture, "{0:###,##0}", value);

			// count commas after insert
			int plus_pos = CharCounterBefore(input, ',', inputStart);


			this.Text = input;

			// adjust input start by the difference in commas
			this.SelectionStart = inputStart + plus_pos - minus_pos;

			// Selecting a lone "0" lets the next digit replace it.
			if (this.Text == "0") {
				this.SelectionLength = 1;
			}
			// Value is set last; its callback writes the same formatted text again.
			this.Value = value;
			base.OnTextChanged(e);
		}

		// return number of specific character before
		// character at given idx
		private int CharCounterBefore(string text, char countedChar, int idx) {
			// Counts the occurrences of the character at indices below idx.
			int result = 0;

			for (int i = text.IndexOf(countedChar);
				 i != -1 && i < idx;
				 i = text.IndexOf(countedChar, i + 1)) {
				result++;
			}

			return result;
		}

		// return argument string but without commas
		private string StripCommas(string text) {
			// The index is not advanced, because after Remove the next character shifts into
			// position i.
			for (int i = text.IndexOf(','); i != -1; i = text.IndexOf(',', i)) {
				text = text.Remove(i, 1);
			}

			return text;
		}
		#endregion // Text formatting
	}
}
