using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveNor.WinForms
{
	/// <summary>
	/// Provides data for <see cref="VirtualPictureBox.CurrentPointChanging"/> events.
	/// </summary>
	public class LocationChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="LocationChangingEventArgs"/>.
		/// </summary>
		public LocationChangingEventArgs(PointL oldLocation, PointL newLocation, PointL globalLocation)
		{
			// OldLocation is set only here or by a subclass, while NewLocation and GlobalLocation
			// stay publicly settable, so event handlers can replace the new point but not the old
			// one.
			OldLocation = oldLocation;
			NewLocation = newLocation;
			GlobalLocation = globalLocation;
		}

		/// <summary>
		/// Creates an instance of the <see cref="LocationChangingEventArgs"/>.
		/// </summary>
		public LocationChangingEventArgs(Point oldLocation, Point newLocation, PointL globalLocation)
		{
			// Point coordinates are copied field by field into PointL, so both constructors expose
			// the same property types; the global location already arrives as PointL and is stored
			// unchanged.
			OldLocation = new PointL(oldLocation.X, oldLocation.Y);
			NewLocation = new PointL(newLocation.X, newLocation.Y);
			GlobalLocation = globalLocation;
		}

		/// <summary>
		/// Gets the old value of the <see cref="VirtualPictureBox.CurrentPoint"/> property.
		/// </summary>
		public PointL OldLocation { get; protected set; }

		/// <summary>
		/// Gets or sets the new value of the <see cref="VirtualPictureBox.CurrentPoint"/> property.
		/// </summary>
		public PointL NewLocation { get; set; }

		/// <summary>
		/// Gets or sets the new global value of the <see cref="VirtualPictureBox.CurrentPoint"/> property.
		/// </summary>
		public PointL GlobalLocation { get; set; }
	}
}
