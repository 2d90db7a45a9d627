using System;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// Two text boxes for a range [LowValue, HighValue] within [Minimum, Maximum], shown in base
    /// Radix. LowValue never exceeds HighValue. A value that is typed takes effect when its box
    /// loses focus; text that does not parse is replaced by the previous value.
    /// </summary>
    public partial class RangeInputInt64 : UserControl
    {
        private long m_Minimum = 0;
        private long m_Maximum = long.MaxValue;
        private long m_LowValue = 0;
        private long m_HighValue = long.MaxValue;
        private int m_Radix = 10;
        private bool m_PadLeft = false;
        private Type m_NumericType = typeof(Int64);

        public RangeInputInt64()
        {
            InitializeComponent();
            ShowValues();
        }

        /// <summary>
        /// Event is fired when the LowValue of the control has changed.
        /// </summary>
        public event EventHandler<EventArgs> LowValueChaged = delegate { };

        /// <summary>
        /// Event is fired when the HighValue of the control has changed.
        /// </summary>
        public event EventHandler<EventArgs> HighValueChaged = delegate { };

        public string LowValueHeader
        {
            get { return lowValueHeader.Text; }
            set { lowValueHeader.Text = value; }
        }

        public string HighValueHeader
        {
            get { return highValueHeader.Text; }
            set { highValueHeader.Text = value; }
        }

        public long Minimum
        {
            get { return m_Minimum; }
            set
            {
                m_Minimum = value;
                m_Maximum = Math.Max(m_Maximum, value);
                SetRange(m_LowValue, m_HighValue);
            }
        }

        public long Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                m_Minimum = Math.Min(m_Minimum, value);
                SetRange(m_LowValue, m_HighValue);
            }
        }

        /// <summary>
        /// Lower end of the range; setting it above HighValue raises HighValue to it.
        /// </summary>
        public long LowValue
        {
            get { return m_LowValue; }
            set { SetRange(value, Math.Max(value, m_HighValue)); }
        }

        /// <summary>
        /// Upper end of the range; setting it below LowValue lowers LowValue to it.
        /// </summary>
        public long HighValue
        {
            get { return m_HighValue; }
            set { SetRange(Math.Min(value, m_LowValue), value); }
        }

        /// <summary>
        /// Integer type of the values; with PadLeft the values are padded to the width of this
        /// type's largest value.
        /// </summary>
        public Type NumericType
        {
            get { return m_NumericType; }
            set { m_NumericType = value; ShowValues(); }
        }

        public bool PadLeft
        {
            get { return m_PadLeft; }
            set { m_PadLeft = value; ShowValues(); }
        }

        /// <summary>
        /// When set, a typed digit replaces the digit after the caret instead of being inserted.
        /// </summary>
        public bool OvertypeMode { get; set; }

        /// <summary>
        /// Base in which the values are shown and typed, 2 to 16.
        /// </summary>
        public int Radix
        {
            get { return m_Radix; }
            set { m_Radix = value; ShowValues(); }
        }

        private void SetRange(long low, long high)
        {
            high = Math.Max(m_Minimum, Math.Min(m_Maximum, high));
            low = Math.Max(m_Minimum, Math.Min(high, low));
            bool lowChanged = low != m_LowValue;
            bool highChanged = high != m_HighValue;
            m_LowValue = low;
            m_HighValue = high;
            ShowValues();
            if (lowChanged)
            {
                LowValueChaged(this, EventArgs.Empty);
            }
            if (highChanged)
            {
                HighValueChaged(this, EventArgs.Empty);
            }
        }

        private void ShowValues()
        {
            lowValueTextBox.Text = Format(m_LowValue);
            highValueTextBox.Text = Format(m_HighValue);
        }

        private string Format(long value)
        {
            if (m_PadLeft && value >= 0 && value <= IntegerBaseConverter.MaxValue(m_NumericType))
            {
                return IntegerBaseConverter.GetPaddedValue(value, m_Radix, m_NumericType);
            }
            return value < 0 ? "-" + IntegerBaseConverter.Convert(-(BigInteger)value, m_Radix) : IntegerBaseConverter.Convert(value, m_Radix);
        }

        private bool TryParse(string text, out long value)
        {
            BigInteger parsed;
            value = 0;
            text = text.Trim();
            bool negative = text.StartsWith("-");
            if (!IntegerBaseConverter.TryParse(negative ? text.Substring(1) : text, m_Radix, out parsed, IntegerBaseConverter.DefaultDigitsSet, false) || text.Length == 0)
            {
                return false;
            }
            if (negative)
            {
                parsed = -parsed;
            }
            value = (long)BigInteger.Max(long.MinValue, BigInteger.Min(long.MaxValue, parsed));
            return true;
        }

        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = (TextBox)sender;
            BigInteger digit;
            if (e.Text != "-" && !IntegerBaseConverter.TryParse(e.Text, m_Radix, out digit, IntegerBaseConverter.DefaultDigitsSet, false))
            {
                e.Handled = true;
            }
            else if (OvertypeMode && textBox.SelectionLength == 0 && textBox.CaretIndex < textBox.Text.Length)
            {
                textBox.SelectionLength = 1;
            }
        }

        private void lowValueTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            long value;
            if (TryParse(lowValueTextBox.Text, out value))
            {
                LowValue = value;
            }
            ShowValues();
        }

        private void highValueTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            long value;
            if (TryParse(highValueTextBox.Text, out value))
            {
                HighValue = value;
            }
            ShowValues();
        }
    }
}
