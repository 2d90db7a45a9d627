using System;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The docking theme of the main window. DockPanelSuite 3.1.1 ships its default theme as an
	/// internal class and throws on showing a DockContent without a theme, so this one takes the
	/// default theme's window factories and a colour palette that keeps the system colours.
	/// </summary>
	class DockPanelTheme : ThemeBase
	{
		class SystemColorsPaletteFactory : IPaletteFactory
		{
			public void Initialize(DockPanelColorPalette palette)
			{
			}
		}

		public DockPanelTheme()
		{
			ThemeBase defaultTheme = (ThemeBase)Activator.CreateInstance(typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true);
			DockPanelExtender from = defaultTheme.Extender;
			Extender.AutoHideStripFactory = from.AutoHideStripFactory;
			Extender.AutoHideWindowFactory = from.AutoHideWindowFactory;
			Extender.WindowSplitterControlFactory = from.WindowSplitterControlFactory;
			Extender.DockWindowFactory = from.DockWindowFactory;
			Extender.DockPaneSplitterControlFactory = from.DockPaneSplitterControlFactory;
			Extender.DockPaneCaptionFactory = from.DockPaneCaptionFactory;
			Extender.DockPaneStripFactory = from.DockPaneStripFactory;
			Extender.DockIndicatorFactory = from.DockIndicatorFactory;
			Extender.DockOutlineFactory = from.DockOutlineFactory;
			Extender.PaneIndicatorFactory = from.PaneIndicatorFactory;
			Extender.PanelIndicatorFactory = from.PanelIndicatorFactory;
			ColorPalette = new DockPanelColorPalette(new SystemColorsPaletteFactory());
		}
	}
}
