using System;
using System.Windows.Forms;

namespace SyveNor.WinForms
{
    /// <summary>
    /// Data of ScrollBarEnhanced.Scroll: the value before and after the scroll.
    /// </summary>
    public class EnhancedScrollEventArgs : EventArgs
    {
        public EnhancedScrollEventArgs(decimal oldValue, decimal newValue, ScrollEventType type)
        {
            OldValue = oldValue;
            NewValue = newValue;
            Type = type;
        }

        public decimal OldValue { get; private set; }
        public decimal NewValue { get; private set; }
        public ScrollEventType Type { get; private set; }
    }

    /// <summary>
    /// A vertical scroll bar with a decimal range, for images taller than an int can count. Value
    /// runs from Minimum to Maximum (both reachable); a range wider than the native bar's is
    /// scaled down onto it.
    /// </summary>
    public class ScrollBarEnhanced : Control
    {
        public event EventHandler<EnhancedScrollEventArgs> Scroll;

        private const int NativeRange = int.MaxValue / 4;
        private readonly VScrollBar m_Bar = new VScrollBar { Dock = DockStyle.Fill };
        private decimal m_Value, m_Minimum, m_Maximum = 100, m_SmallChange = 1, m_LargeChange = 10;
        private decimal m_Scale = 1;

        public ScrollBarEnhanced()
        {
            Width = SystemInformation.VerticalScrollBarWidth;
            Controls.Add(m_Bar);
            m_Bar.Scroll += Bar_Scroll;
        }

        public decimal Value
        {
            get { return m_Value; }
            set { m_Value = Math.Min(Math.Max(value, m_Minimum), Math.Max(m_Minimum, m_Maximum)); UpdateBar(); }
        }

        public decimal Minimum
        {
            get { return m_Minimum; }
            set { m_Minimum = value; Value = m_Value; }
        }

        public decimal Maximum
        {
            get { return m_Maximum; }
            set { m_Maximum = value; Value = m_Value; }
        }

        public decimal SmallChange
        {
            get { return m_SmallChange; }
            set { m_SmallChange = value; UpdateBar(); }
        }

        public decimal LargeChange
        {
            get { return m_LargeChange; }
            set { m_LargeChange = value; UpdateBar(); }
        }

        /// <summary>
        /// Delay and rate (ms) of the arrows' auto-repeat; the native bar keeps the system's.
        /// </summary>
        public int InitialDelay { get; set; }

        public int RepeatRate { get; set; }

        private void UpdateBar()
        {
            decimal range = Math.Max(0, m_Maximum - m_Minimum);
            m_Scale = Math.Max(1, decimal.Ceiling(range / NativeRange));
            int large = (int)Math.Max(1, Math.Min(decimal.Floor(m_LargeChange / m_Scale), NativeRange));
            m_Bar.Minimum = 0;
            m_Bar.Value = 0;
            m_Bar.Maximum = (int)decimal.Floor(range / m_Scale) + large - 1;
            m_Bar.LargeChange = large;
            m_Bar.SmallChange = (int)Math.Max(1, Math.Min(decimal.Floor(m_SmallChange / m_Scale), large));
            m_Bar.Value = (int)decimal.Floor((m_Value - m_Minimum) / m_Scale);
        }

        private void Bar_Scroll(object sender, ScrollEventArgs e)
        {
            decimal oldValue = m_Value;
            m_Value = Math.Min(m_Minimum + e.NewValue * m_Scale, Math.Max(m_Minimum, m_Maximum));
            Scroll?.Invoke(this, new EnhancedScrollEventArgs(oldValue, m_Value, e.Type));
        }
    }
}
