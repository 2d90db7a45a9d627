/*
 * Draws a histogram of a long array as a bitmap of vertical bars, one per array entry, and reports
 * the bar under the mouse. Setting Data discards the cached normalized arrays, and the next
 * OnPaint rebuilds them (plain, cumulative and logarithmic). OnPaint then renders through the
 * Image getter, which picks one of the four arrays from Cumulative and UseLogarithmicScale.
 * OnMouseMove maps the pointer to a bar index, raises ChartMouseMove, shows a tooltip and stores
 * the index in PrevBar so the next render outlines that bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveNor
{
    public partial class Chart : UserControl
    {
        public Chart()
        {
            InitializeComponent();

            // Fills the chart with 256 random counts from 0 to 999 so it shows bars before any
            // real data is assigned.
            long[] data = new long[256];
            System.Random r = new System.Random();

            for (int i = 0; i < 256; i++)
                data[i] = r.Next(1000);

            this.Data = data;
            this.DoubleBuffered = true;
            this.Cumulative = false;
            // Runs the LogFactor setter, which sets m_EffectiveLogFactor; the field initializer
            // alone leaves that factor at zero.
            this.LogFactor = 10;
        }

        public event EventHandler<ChartMouseMoveEventArgs> ChartMouseMove;

        bool m_Cumulative;
        [DefaultValue(false)]
        public bool Cumulative
        {
            get { return m_Cumulative; }
            set
            {
                m_Cumulative = value;
                Invalidate();
            }
        }

        bool m_UseLogarithmicScale = false;
        [DefaultValue(false)]
        public bool UseLogarithmicScale
        {
            get { return m_UseLogarithmicScale; }
            set
            {
                m_UseLogarithmicScale = value;
                Invalidate();
            }
        }

        int m_LogFactor = 10;
        [DefaultValue(10)]
        public int LogFactor
        {
            get { return m_LogFactor; }
            set
            {
                m_LogFactor = value;
                // The curve strength grows with the sixth power: a LogFactor of 10 gives 1 and 20
                // gives 64. Each log value is log(1 + k*v) / log(1 + k), which maps 0 to 0 and 1
                // to 1; with k = 1 a bar at 0.8 becomes ln 1.8 / ln 2, about 0.85.
                m_EffectiveLogFactor = (float)Math.Pow(m_LogFactor, 6) /  1000000.0f;

                // Only the log arrays are rebuilt here, from the cached linear ones; if those do
                // not exist yet, OnPaint later builds everything with the new factor.
                if (m_NormalizedData != null)
                {
                    float denom = (float)System.Math.Log(1 + m_EffectiveLogFactor);
                    for (int i = 0; i < m_NormalizedData.Length; i++)
                    {
                        m_NormalizedDataLog[i] = (float)(System.Math.Log(1 + m_EffectiveLogFactor * m_NormalizedData[i]) / denom);
                        m_NormalizedCummulativeDataLog[i] = (float)(System.Math.Log(1 + m_EffectiveLogFactor * m_NormalizedCummulativeData[i]) / denom);
                    }
                    Invalidate();
                }
            }
        }

        float m_EffectiveLogFactor;
        
        long[] m_Data;
        /// <summary>
        /// Cache built by OnPaint holding bar heights from 0 to 0.8, relative to the largest count.
        /// </summary>
        float[] m_NormalizedData = null;
        /// <summary>
        /// Running totals divided by the grand total, so the last entry is 1 whenever the total is
        /// non-zero.
        /// </summary>
        float[] m_NormalizedCummulativeData = null;
        float[] m_NormalizedDataLog = null;
        float[] m_NormalizedCummulativeDataLog = null;
        /// <summary>
        /// Sum of all counts, used to turn counts into probabilities and cumulative fractions back
        /// into counts.
        /// </summary>
        long m_TotalCount = 0;
        float barWidth;
        long m_MaxValue;

        [DefaultValue(false)]
        public bool WaitIndicator { get; set; }

        public long[] Data
        {
            get { return m_Data; }
            set
            {
                m_Data = value;
                // Clearing the cache makes the next OnPaint recompute all normalized arrays for
                // the new data.
                m_NormalizedData = null;
                Invalidate();
            }
        }

        /// <summary>
        /// Index of the bar last under the mouse, or -1 before any move; Image outlines this bar.
        /// </summary>
        int PrevBar = -1;

        [DefaultValue(true)]
        public bool ShowToolTip { get; set; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The normalized values do not depend on size, so a redraw alone rescales the bars.
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Keeping X inside the client width keeps the computed bar index below Data.Length.
            if (e.X < 0 || e.X > ClientSize.Width - 1)
                return;

            // Until a paint has built the cache there is no total or cumulative array to report
            // from.
            if (m_NormalizedData == null)
                return;

            // For example, with a width of 512 and 256 entries, X = 300 maps to bar 150.
            int bar = (int)((float)e.X / this.ClientSize.Width * m_Data.Length);

            // The event, tooltip and redraw happen only when the pointer enters a different bar.
            if (bar != PrevBar)
            {
                long value = Data[bar];
                float probability = (float)Data[bar] / m_TotalCount;

                if (ChartMouseMove != null)
                {
                    // The cumulative count is recovered as the stored fraction times the total,
                    // truncated to int.
                    ChartMouseMoveEventArgs args = new ChartMouseMoveEventArgs(bar, value, 
                        (int)(m_NormalizedCummulativeData[bar] * m_TotalCount), probability);
                    ChartMouseMove(this, args);
                }

                if (ShowToolTip)
                {
                    toolTip1.ToolTipTitle = "Value = " + bar.ToString();
                    string text = string.Format("Frequencies = {0:###,##0}\nProbability = {1:0.000000}", value, probability);
                    // The tooltip disappears after 2000 milliseconds.
                    toolTip1.Show(text, this, 2000);
                }
                PrevBar = bar;
                // Redraws so the orange outline moves to the new bar.
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Data != null)
            {
                if (m_NormalizedData == null)
                {
                    m_TotalCount = 0;
                    m_NormalizedCummulativeData = new float[Data.Length];
                    m_NormalizedData = new float[Data.Length];
                    m_NormalizedDataLog = new float[Data.Length];
                    m_NormalizedCummulativeDataLog = new float[Data.Length];
                    m_MaxValue = 0;

                    // One pass builds running totals in the cumulative array and finds the largest
                    // count.
                    for (int i = 0; i < Data.Length; i++)
                    {
                        m_TotalCount += Data[i];
                        m_NormalizedCummulativeData[i] = m_TotalCount;
                        if (Data[i] > m_MaxValue)
                            m_MaxValue = Data[i];
                    }
                    float denom = (float)System.Math.Log(1 + m_EffectiveLogFactor);
                    for (int i = 0; i < m_NormalizedData.Length; i++)
                    {
                        // Scaling by 0.8 leaves the top fifth of the height free above the tallest
                        // bar; all-zero data gives flat zero bars.
                        m_NormalizedData[i] = m_MaxValue == 0 ? 0f : 0.8f * Data[i] / m_MaxValue;
                        m_NormalizedDataLog[i] = (float)(System.Math.Log(1 + m_EffectiveLogFactor * m_NormalizedData[i]) / denom);
                        // With a zero total this division is skipped, and the running totals, all
                        // zero, stay as they are.
                        if (m_TotalCount != 0)
                            m_NormalizedCummulativeData[i] /= m_TotalCount;
                        m_NormalizedCummulativeDataLog[i] = (float)(System.Math.Log(1 + m_EffectiveLogFactor * m_NormalizedCummulativeData[i]) / denom);
                    }
                }
                // The getter returns a new bitmap on each call, so it is disposed once drawn.
                using (Image chartImage = Image)
                    e.Graphics.DrawImage(chartImage, 0, 0);
            }
            else
            {
                if (WaitIndicator)
                {
                    string msg = "Processing...";
                    SizeF s = e.Graphics.MeasureString(msg, this.Font);
                    // Half of the leftover space on each axis centers the text in the control.
                    SizeF ms = this.Size - s;
                    e.Graphics.DrawString(msg, this.Font, Brushes.Black, new PointF(ms.Width / 2, ms.Height / 2));
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Renders a new client-sized bitmap from the normalized arrays that OnPaint builds, so a
        /// paint must have run since Data was last set; the caller owns and disposes the bitmap.
        /// </summary>
        public Image Image
        {
            get
            {
                float[] y;
                if (UseLogarithmicScale)
                {
                    if (Cumulative)
                        y = m_NormalizedCummulativeDataLog;
                    else
                        y = m_NormalizedDataLog;
                }
                else
                {
                    if (Cumulative)
                        y = m_NormalizedCummulativeData;
                    else
                        y = m_NormalizedData;
                }
                Bitmap bitmap = new Bitmap(ClientSize.Width, this.ClientSize.Height);
                // Bars share the width evenly and may be fractional; 512 pixels over 256 entries
                // gives 2 each.
                barWidth = (float)this.ClientSize.Width / m_Data.Length;
                float x = 0;
                float prevX = -1;
                float prevY = -1;
                float prevW = -1;
                float prevH = -1;

                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    using (Brush backgroundBrush = new SolidBrush(BackColor))
                        g.FillRectangle(backgroundBrush, this.ClientRectangle);

                    for (int i = 0; i < m_Data.Length; i++)
                    {
                        // Color follows height: y = 1 gives pure yellow (255, 255, 0), y = 0.8
                        // gives (204, 204, 0), and y = 0 gives black.
                        int intensity = (int)((1.0f - y[i]) * 255); 
                        
                        using (Brush brush = new SolidBrush(Color.FromArgb(255 - intensity, 255 - intensity, 0)))
                            g.FillRectangle(brush, x, Height * (1 - y[i]), barWidth, Height * y[i]);

                        // Remembers the hovered bar's rectangle so its outline can be drawn after
                        // all bars, on top of its neighbors.
                        if (i == PrevBar)
                        {
                            prevX = x;
                            prevY = Height * (1 - y[i]);
                            prevW = barWidth;
                            prevH = Height * y[i];
                        }
                        x += barWidth;
                    }

                    // A gray guide line across the middle of the chart.
                    g.DrawLine(Pens.LightGray, 0, ClientSize.Height / 2f, ClientSize.Width, ClientSize.Height / 2f);
                    g.DrawRectangle(Pens.Orange, prevX, prevY, prevW, prevH);
                }
                
                return bitmap;
            }
        }

    }

    /// <summary>
    /// Carries the hovered bar's index (as Value), its count, the cumulative count up to and
    /// including it, and its share of the total.
    /// </summary>
    public class ChartMouseMoveEventArgs : EventArgs
    {
        public ChartMouseMoveEventArgs(int value, long frequencies, long cumulativeFrequencies, float probability)
        {
            Value = value;
            Frequencies = frequencies;
            Probability = probability;
            CumulativeFrequencies = cumulativeFrequencies;
        }

        /// <summary>
        /// Setters are protected, so only the constructor or a derived class can change these
        /// values.
        /// </summary>
        public int Value { get; protected set; }

        public long Frequencies { get; protected set; }

        public long CumulativeFrequencies { get; protected set; }

        public float Probability { get; protected set; }

    }
}
