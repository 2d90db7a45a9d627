/*
 * Holds a byte value paired with a display color and description text.
 */
namespace HexViewer
{
	public class ColorMapItem
	{
		public byte Value;
		public System.Drawing.Color Color;
		public string Description;

		public ColorMapItem()
		{
		}
	}
}
