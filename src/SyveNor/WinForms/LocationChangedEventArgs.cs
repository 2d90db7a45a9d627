using System;
using System.Drawing;



namespace SyveNor.WinForms
{
	/// <summary>
	/// Represents event arguments for the <see cref="VirtualFileViewerX.LocationChanged">VirtualFileViewerX.LocationChanged</see>
	/// event.
	/// </summary>
	public class LocationChangedEventArgs : EventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="LocationChangedEventArgs">LocationChangedEventArgs</see> class.
		/// </summary>
		/// <param name="address">Zero-based location (address) of the caret in the file</param>
		/// <param name="addressRange">Size (in bits) of a group of bits that need to be highlighted; 0 - no highlights</param>
		/// <param name="value">Numeric value of the selection (caret)</param>
		/// <param name="color">Color of the selection (caret)</param>
		/// <param name="position">Position of the caret in the grid cells (zero-based; x - column, y - row)</param>
		public LocationChangedEventArgs(long address, int addressRange, int value, Color color, PointL position)
		{
			// The constructor stores each argument as given, with no range checks; a negative
			// address or range passes through unchanged, so handlers must validate if they rely on
			// limits.
			this.Address = address;
			// Zero means no highlight, so handlers should test for it before treating the range as
			// a bit count.
			this.AddressRange = addressRange;
			this.Value = value;
			this.Color = color;
			// PointL is kept alongside the address because the grid cell cannot be rebuilt from
			// the address alone without the viewer's layout.
			this.Position = position;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the address of the caret.
		/// </summary>
		public long Address { get; protected set; }

		/// <summary>
		/// Gets the size (in bits) of the selection around the caret.
		/// </summary>
		public int AddressRange { get; protected set; }

		/// <summary>
		/// Gets the numeric value of the selection.
		/// </summary>
		public int Value { get; protected set; }

		/// <summary>
		/// Gets the color of the caret or selection.
		/// </summary>
		public Color Color { get; protected set; }

		/// <summary>
		/// Gets the position of the caret in the the grid cells (zero-based; x - column, y - row).
		/// </summary>
		public PointL Position { get; protected set; }

		#endregion
	}
}
