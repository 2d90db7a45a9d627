namespace SyveNor.WinForms
{
	/// <summary>
	/// Defines how the original location is determined from the scaled down rendering.
	/// </summary>
	public enum LocationApproximation
	{
		/// <summary>
		/// Indicates that the pixel location is approximated as the closest pixel at the top 
		/// of range in the original image.
		/// </summary>
		NearTop,

		/// <summary>
		/// Indicates that the pixel location is approximated as the closest pixel at the bottom 
		/// of range in the original image.
		/// </summary>
		NearBottom,

		/// <summary>
		/// Indicates that the pixel location is approximated as the closest pixel at the left 
		/// edge of range in the original image.
		/// </summary>
		NearLeftEdge,

		/// <summary>
		/// Indicates that the pixel location is approximated as the closest pixel at the right 
		/// edge of range in the original image.
		/// </summary>
		NearRightEdge,

		/// <summary>
		/// Indicates that the pixel location is approximated as the closest pixel at the 
		/// center of range in the original image.
		/// </summary>
		NearCenter,

		/// <summary>
		/// No location approximation. The pixel location is the same as the position clicked on 
		/// the control.
		/// </summary>
		None,
	}
}
