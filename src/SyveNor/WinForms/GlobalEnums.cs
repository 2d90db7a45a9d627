using System;
using System.ComponentModel;

namespace SyveNor.WinForms
{
	/// <summary>
	/// Represents settings related to pixel usage and display mode in imaging control.
	/// </summary>
	public enum BytesPerPixel
	{
		/// <summary>
		/// Each member's numeric value is the byte count itself, so a cast to int gives bytes per
		/// pixel directly; the Description text is only the display label.
		/// </summary>
		[Description("1 Byte per Logical Pixel")]
		Bytes_1 = 1,

		[Description("2 Bytes per Logical Pixel")]
		Bytes_2 = 2,

		[Description("4 Bytes per Logical Pixel")]
		Bytes_4 = 4,

		[Description("8 Bytes per Logical Pixel")]
		Bytes_8 = 8,

		[Description("16 Bytes per Logical Pixel")]
		Bytes_16 = 16,

		[Description("32 Bytes per Logical Pixel")]
		Bytes_32 = 32,

		[Description("64 Bytes per Logical Pixel")]
		Bytes_64 = 64,

		[Description("128 Bytes per Logical Pixel")]
		Bytes_128 = 128,

		[Description("256 Bytes per Logical Pixel")]
		Bytes_256 = 256,

		[Description("512 Bytes per Logical Pixel")]
		Bytes_512 = 512,

		/// <summary>
		/// Values are powers of two from 1 to 1024.
		/// </summary>
		[Description("1024 Bytes per Logical Pixel")]
		Bytes_1024 = 1024
	}

	/// <summary>
	/// The number of logical pixels per line.
	/// </summary>
	public enum PixelsPerLineEnum
	{
		/// <summary>
		/// Each value is the pixel count per line. Bytes per line follow as this times
		/// BytesPerPixel, e.g. 256 pixels at 4 bytes gives 1024 bytes.
		/// </summary>
		[Description("32 Logical Pixels")]
		Pixels_32 = 32,

		[Description("64 Logical Pixels")]
		Pixels_64 = 64,

		[Description("128 Logical Pixels")]
		Pixels_128 = 128,

		[Description("256 Logical Pixels")]
		Pixels_256 = 256,

		[Description("512 Logical Pixels")]
		Pixels_512 = 512,

		[Description("1024 Logical Pixels")]
		Pixels_1024 = 1024
    }


	/// <summary>
	/// Represents options of how the current view can be saved in an image file.
	/// </summary>
	public enum SaveImageDialogResult
	{
		/// <summary>
		/// The entire image that is currently visible on the screen.
		/// </summary>
		SaveVisiblePart,

		/// <summary>
		/// The entire image regardless of the current zoom and location.
		/// </summary>
		SaveEntireImage,

		/// <summary>
		/// A user defined section.
		/// </summary>
		SaveSection,

		/// <summary>
		/// The operation was cancelled by the user.
		/// </summary>
		Cancel
    }


	/// <summary>
	/// Represents options for setting image zoom-in/out.
	/// </summary>
	public enum ZoomFactorEnum
	{
		/// <summary>
		/// The value is how many screen pixels one logical pixel spans per side; z4 draws each
		/// logical pixel as a 4 by 4 block.
		/// </summary>
		[Description("1 Screen Pixel")]
		z1 = 1,

		[Description("2 Screen Pixels")]
		z2 = 2,

		[Description("4 Screen Pixels")]
		z4 = 4,

		[Description("8 Screen Pixels")]
		z8 = 8
	}

}
