using System;
using System.Numerics;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// Text box for a whole decimal number kept within [Minimum, Maximum]. The Up and Down keys do
    /// not move the caret; they raise ExitAttempt so the owner can step the value.
    /// </summary>
    public class NumericEditBox : TextBox
    {
        private BigInteger m_Value;
        private BigInteger m_Minimum = 0;
        private BigInteger m_Maximum = long.MaxValue;

        public NumericEditBox()
        {
            Text = m_Value.ToString();
        }

        /// <summary>
        /// Occurs when Value changes, whether typed or set from code.
        /// </summary>
        public event EventHandler ValueChanged = delegate { };

        /// <summary>
        /// Occurs when Up or Down is pressed.
        /// </summary>
        public event KeyEventHandler ExitAttempt = delegate { };

        public BigInteger Minimum
        {
            get { return m_Minimum; }
            set
            {
                m_Minimum = value;
                if (m_Maximum < value)
                {
                    m_Maximum = value;
                }
                Value = m_Value;
            }
        }

        public BigInteger Maximum
        {
            get { return m_Maximum; }
            set
            {
                m_Maximum = value;
                if (m_Minimum > value)
                {
                    m_Minimum = value;
                }
                Value = m_Value;
            }
        }

        public BigInteger Value
        {
            get { return m_Value; }
            set
            {
                value = BigInteger.Max(m_Minimum, BigInteger.Min(m_Maximum, value));
                if (Text != value.ToString())
                {
                    Text = value.ToString();
                }
                if (value != m_Value)
                {
                    m_Value = value;
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            foreach (var ch in e.Text)
            {
                if (!char.IsDigit(ch))
                {
                    e.Handled = true;
                }
            }
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                ExitAttempt(this, e);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Typed digits take effect at once when they are within range; anything else waits for
        /// the box to lose focus.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            BigInteger typed;
            if (BigInteger.TryParse(Text, out typed) && typed >= m_Minimum && typed <= m_Maximum && typed != m_Value)
            {
                m_Value = typed;
                ValueChanged(this, EventArgs.Empty);
            }
            base.OnTextChanged(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            BigInteger typed;
            Value = BigInteger.TryParse(Text, out typed) ? typed : m_Value;
            Text = m_Value.ToString();
            base.OnLostKeyboardFocus(e);
        }
    }
}
