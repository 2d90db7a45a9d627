using System;

namespace SyveNor.WinForms
{
	/// <summary>
	/// Defines which locations on the image are marked with mouse pointers.
	/// </summary>
	[Flags]
	public enum MousePointerVisibility
	{
		/// <summary>
		/// No mouse pointers are shown.
		/// </summary>
		None = 0,
		/// <summary>
		/// Show position under the mouse pointer.
		/// </summary>
		HotLocation = 1,
		/// <summary>
		/// Show the chosen location.
		/// </summary>
		CurrentLocation = 2,
	}
}
