/*
 * Builds a docking theme from a theme instance created through reflection. It copies that theme's
 * window factories into Extender and swaps in PlainFactory for pane captions and tab strips, so
 * every pane the dock panel creates afterwards gets the plain versions. Both plain controls size
 * themselves in MeasureHeight, paint with system colours and repaint on OnRefreshChanges. In the
 * strip, GetTabBounds is the single tab layout that HitTest, GetOutline and OnPaint all reuse.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The docking theme of the main window. DockPanelSuite 3.1.1 ships its default theme as an
	/// internal class and throws on showing a DockContent without a theme, so this one takes the
	/// default theme's window factories and a colour palette that keeps the system colours. The
	/// default theme's captions and tab strips have no height, so panes get a plain caption (title
	/// and close button) and tab strip drawn in system colours.
	/// </summary>
	class DockPanelTheme : ThemeBase
	{
		/// <summary>
		/// Initialize sets nothing, so the palette keeps whatever values its own constructor gives
		/// it.
		/// </summary>
		class SystemColorsPaletteFactory : IPaletteFactory
		{
			public void Initialize(DockPanelColorPalette palette)
			{
			}
		}

		public DockPanelTheme()
		{
			// Passing true lets CreateInstance reach a non-public constructor; if the type name is
			// not found, GetType returns null and CreateInstance throws.
			ThemeBase defaultTheme = (ThemeBase)Activator.CreateInstance(typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true);
			DockPanelExtender from = defaultTheme.Extender;
			Extender.AutoHideStripFactory = from.AutoHideStripFactory;
			Extender.AutoHideWindowFactory = from.AutoHideWindowFactory;
			Extender.WindowSplitterControlFactory = from.WindowSplitterControlFactory;
			Extender.DockWindowFactory = from.DockWindowFactory;
			Extender.DockPaneSplitterControlFactory = from.DockPaneSplitterControlFactory;
			// One PlainFactory class serves both the caption and the strip factory interfaces.
			Extender.DockPaneCaptionFactory = new PlainFactory();
			Extender.DockPaneStripFactory = new PlainFactory();
			Extender.DockIndicatorFactory = from.DockIndicatorFactory;
			Extender.DockOutlineFactory = from.DockOutlineFactory;
			Extender.PaneIndicatorFactory = from.PaneIndicatorFactory;
			Extender.PanelIndicatorFactory = from.PanelIndicatorFactory;
			ColorPalette = new DockPanelColorPalette(new SystemColorsPaletteFactory());
		}

		class PlainFactory : DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory
		{
			public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
			{
				return new PlainDockPaneCaption(pane);
			}

			public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
			{
				return new PlainDockPaneStrip(pane);
			}
		}

		class PlainDockPaneCaption : DockPaneCaptionBase
		{
			public PlainDockPaneCaption(DockPane pane) : base(pane)
			{
				SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			}

			private Rectangle CloseButtonBounds
			{
				// A square as tall as the caption at its right edge; for a 200 by 19 caption it
				// spans x 181 to 199.
				get { return new Rectangle(ClientSize.Width - ClientSize.Height, 0, ClientSize.Height, ClientSize.Height); }
			}

			protected override int MeasureHeight()
			{
				// Font height plus 6 pixels of margin, in which the text is centred vertically.
				return Font.Height + 6;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				bool active = DockPane.IsActivated;
				using (Brush back = new SolidBrush(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption))
				{
					e.Graphics.FillRectangle(back, ClientRectangle);
				}
				Color fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
				// The title starts 4 pixels in and ends where the close square begins, so
				// EndEllipsis trims long titles before the close mark.
				Rectangle text = new Rectangle(4, 0, ClientSize.Width - ClientSize.Height - 4, ClientSize.Height);
				TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				TextRenderer.DrawText(e.Graphics, "\u00D7", Font, CloseButtonBounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				// A left click inside the close square closes the active content and is not passed
				// on to the base handler.
				if (e.Button == MouseButtons.Left && CloseButtonBounds.Contains(e.Location))
				{
					DockPane.CloseActiveContent();
					return;
				}
				base.OnMouseUp(e);
			}

			protected override void OnRefreshChanges()
			{
				Invalidate();
			}
		}

		class PlainDockPaneStrip : DockPaneStripBase
		{
			public PlainDockPaneStrip(DockPane pane) : base(pane)
			{
				SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			}

			protected override int MeasureHeight()
			{
				// A tool window pane with a single window needs no tabs; its caption names it.
				return Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1 ? 0 : Font.Height + 8;
			}

			/// <summary>
			/// Tabs run left to right, each as wide as its measured text plus 16 pixels, and widths
			/// are summed from the first tab on every call. A null TabText is measured as empty,
			/// and a tab not in Tabs gets Rectangle.Empty.
			/// </summary>
			protected override Rectangle GetTabBounds(Tab tab)
			{
				int x = 0;
				foreach (Tab t in Tabs)
				{
					int width = TextRenderer.MeasureText(t.Content.DockHandler.TabText ?? "", Font).Width + 16;
					if (t == tab)
					{
						return new Rectangle(x, 0, width, ClientSize.Height);
					}
					x += width;
				}
				return Rectangle.Empty;
			}

			protected override int HitTest(Point point)
			{
				// Returns the index of the first tab containing the point, or -1 when the point is
				// over no tab.
				for (int i = 0; i < Tabs.Count; i++)
				{
					if (GetTabBounds(Tabs[i]).Contains(point))
					{
						return i;
					}
				}
				return -1;
			}

			protected override void EnsureTabVisible(IDockContent content)
			{
				// Tabs are never scrolled, so a repaint is all that is needed.
				Invalidate();
			}

			public override GraphicsPath GetOutline(int index)
			{
				GraphicsPath path = new GraphicsPath();
				// The outline is wanted in screen coordinates, hence RectangleToScreen.
				path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
				return path;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
				foreach (Tab tab in Tabs)
				{
					Rectangle bounds = GetTabBounds(tab);
					bool active = tab.Content == DockPane.ActiveContent;
					// The active tab is filled with the window colour, the others with the lighter
					// control colour.
					e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, bounds);
					// Width and height minus one keep the border inside bounds, because
					// DrawRectangle draws one pixel past the given size.
					e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
					TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
				}
			}

			protected override void OnRefreshChanges()
			{
				Invalidate();
			}
		}
	}
}
