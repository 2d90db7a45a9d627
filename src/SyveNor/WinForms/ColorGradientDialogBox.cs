/*
 * A modal dialog for choosing a range of byte values (0 to FF, shown in hex) and a colour for each
 * end, and for building the blended colours between them. The constructor builds the controls and
 * wires their events. Clicking a swatch opens a colour picker, and the StartValueColor and
 * EndValueColor setters then repaint that swatch and the preview. Changing either number repaints
 * the preview. The preview reads GradientMap each time it paints, so it reflects the two colour
 * fields and both numbers as they are at that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveNor.WinForms
{
	/// <summary>
	/// Picks a range of byte values and the colours of its two ends; GradientMap holds the colours
	/// that run evenly from StartValueColor to EndValueColor, one per value of the range.
	/// </summary>
	public class ColorGradientDialogBox : Form
	{
		private NumericUpDown numericStartValue;
		private NumericUpDown numericEndValue;
		private Panel panelStartColor;
		private Panel panelEndColor;
		private Panel panelPreview;
		/// <summary>
		/// Until the caller sets colours, the gradient runs from black to white.
		/// </summary>
		private Color m_StartValueColor = Color.Black;
		private Color m_EndValueColor = Color.White;

		public ColorGradientDialogBox()
		{
			Text = "Color Gradient";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(300, 150);

			// NumericUpDown starts with a Minimum of 0, so together with Maximum 255 both values
			// stay within one byte.
			numericStartValue = new NumericUpDown { Location = new Point(90, 12), Width = 60, Maximum = 255, Hexadecimal = true };
			numericEndValue = new NumericUpDown { Location = new Point(90, 40), Width = 60, Maximum = 255, Hexadecimal = true };
			panelStartColor = new Panel { Location = new Point(160, 12), Size = new Size(128, 21), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
			panelEndColor = new Panel { Location = new Point(160, 40), Size = new Size(128, 21), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
			panelPreview = new Panel { Location = new Point(12, 72), Size = new Size(276, 28), BorderStyle = BorderStyle.FixedSingle };
			Button buttonOK = new Button { Text = "&OK", Location = new Point(132, 115), DialogResult = DialogResult.OK };
			Button buttonCancel = new Button { Text = "&Cancel", Location = new Point(213, 115), DialogResult = DialogResult.Cancel };
			Controls.AddRange(new Control[] {
				new Label { Text = "Start value:", Location = new Point(12, 15), AutoSize = true },
				new Label { Text = "End value:", Location = new Point(12, 43), AutoSize = true },
				numericStartValue, numericEndValue, panelStartColor, panelEndColor, panelPreview, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;

			// The swatches are painted, not given as BackColor, which refuses translucent colours.
			panelStartColor.Paint += (s, e) => PaintSwatch(e.Graphics, panelStartColor, m_StartValueColor);
			panelEndColor.Paint += (s, e) => PaintSwatch(e.Graphics, panelEndColor, m_EndValueColor);
			// PickColor returns the old colour on cancel, so a cancelled pick only repaints the
			// swatch and preview.
			panelStartColor.Click += (s, e) => StartValueColor = PickColor(m_StartValueColor);
			panelEndColor.Click += (s, e) => EndValueColor = PickColor(m_EndValueColor);
			panelPreview.Paint += panelPreview_Paint;
			numericStartValue.ValueChanged += (s, e) => panelPreview.Invalidate();
			numericEndValue.ValueChanged += (s, e) => panelPreview.Invalidate();
		}

		public int StartValue
		{
			get { return (int)numericStartValue.Value; }
			// NumericUpDown rejects values outside 0 to 255 by throwing, so callers must stay
			// within a byte.
			set { numericStartValue.Value = value; }
		}

		public int EndValue
		{
			get { return (int)numericEndValue.Value; }
			set { numericEndValue.Value = value; }
		}

		public Color StartValueColor
		{
			get { return m_StartValueColor; }
			set { m_StartValueColor = value; panelStartColor.Invalidate(); panelPreview.Invalidate(); }
		}

		public Color EndValueColor
		{
			get { return m_EndValueColor; }
			set { m_EndValueColor = value; panelEndColor.Invalidate(); panelPreview.Invalidate(); }
		}

		/// <summary>
		/// EndValue - StartValue + 1 colours: the first is StartValueColor, the last EndValueColor,
		/// and each channel (alpha too) steps evenly between them. Empty when EndValue is below
		/// StartValue.
		/// </summary>
		public Color[] GradientMap
		{
			get
			{
				// For example, StartValue 0x10 and EndValue 0x13 give 4 colours; an EndValue below
				// StartValue makes the sum negative, which Math.Max turns into 0.
				int count = Math.Max(0, EndValue - StartValue + 1);
				Color[] map = new Color[count];
				for (int i = 0; i < count; i++)
				{
					// With 4 colours, t runs 0, 1/3, 2/3 and 1. A single colour takes t = 0, which
					// gives StartValueColor and avoids dividing by zero.
					double t = count == 1 ? 0 : (double)i / (count - 1);
					map[i] = Color.FromArgb(Blend(m_StartValueColor.A, m_EndValueColor.A, t), Blend(m_StartValueColor.R, m_EndValueColor.R, t),
						Blend(m_StartValueColor.G, m_EndValueColor.G, t), Blend(m_StartValueColor.B, m_EndValueColor.B, t));
				}
				return map;
			}
		}

		private static int Blend(byte from, byte to, double t)
		{
			// For example, from 0 to 255 at t = 1/3 gives 85. Because t stays within 0 to 1, the
			// result stays within 0 to 255 and is valid for Color.FromArgb.
			return (int)Math.Round(from + (to - from) * t);
		}

		private Color PickColor(Color color)
		{
			using (ColorDialog dlg = new ColorDialog { Color = color, FullOpen = true })
			{
				// On cancel the colour passed in is returned unchanged.
				return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Color : color;
			}
		}

		private static void PaintSwatch(Graphics g, Panel panel, Color color)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.FillRectangle(brush, panel.ClientRectangle);
			}
			// The colour's HTML name is written on the swatch, in white on dark colours and black
			// on light ones, so it stays readable.
			g.DrawString(ColorTranslator.ToHtml(color), panel.Font, color.GetBrightness() < 0.5f ? Brushes.White : Brushes.Black, 2, 3);
		}

		private void panelPreview_Paint(object sender, PaintEventArgs e)
		{
			Color[] map = GradientMap;
			Rectangle r = panelPreview.ClientRectangle;
			for (int i = 0; i < map.Length; i++)
			{
				using (SolidBrush brush = new SolidBrush(map[i]))
				{
					// Integer division spreads the colours over the width. With 276 pixels and 4
					// colours the strips start at 0, 69, 138 and 207. The extra pixel of width
					// overlaps the next strip so rounding leaves no gaps. An empty map paints
					// nothing.
					int x = r.Width * i / map.Length;
					e.Graphics.FillRectangle(brush, x, 0, r.Width * (i + 1) / map.Length - x + 1, r.Height);
				}
			}
		}
	}
}
