/*
 * Event data that bundles the colors and font styles a redraw needs, grouped by selection state
 * and by whether text was inserted, overwritten or left unchanged, plus the case for hex letters.
 * All fields are public and writable, so handlers can read or change them after construction.
 */
using System;
using System.Drawing;

namespace HexViewer
{
	public class RedrawEventArgs : EventArgs
	{
		public Color ActiveSelection;
		public Color InactiveSelection;
		public bool UseUpperCaseForHex;
		public Color InsertedTextColor;
		public FontStyle InsertedTextFontStyle;
		public Color OverwrittenTextColor;
		public FontStyle OverwrittenFontStyle;
		public Color UnchangedTextColor;
		public FontStyle UnchangedFontStyle;

		/// <summary>
		/// Copies each argument into the field of the same role, in parameter order.
		/// </summary>
		public RedrawEventArgs(Color activeSelection, Color inactiveSelection, bool useUpperCaseForHex,
			Color insertedTextColor, FontStyle insertedTextFontStyle,
			Color overwrittenTextColor, FontStyle overwrittenFontStyle,
			Color unchangedTextColor, FontStyle unchangedFontStyle)
		{
			ActiveSelection = activeSelection;
			InactiveSelection = inactiveSelection;
			UseUpperCaseForHex = useUpperCaseForHex;
			InsertedTextColor = insertedTextColor;
			InsertedTextFontStyle = insertedTextFontStyle;
			OverwrittenTextColor = overwrittenTextColor;
			OverwrittenFontStyle = overwrittenFontStyle;
			UnchangedTextColor = unchangedTextColor;
			UnchangedFontStyle = unchangedFontStyle;
		}
	}
}
