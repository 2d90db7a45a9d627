/*
 * Declares an enum of four values, numbered 0 to 3.
 */
namespace SyveNor
{
	public enum UintFormat
	{
		/// <summary>
		/// Zero, so a new or unset UintFormat is Normal.
		/// </summary>
		Normal,
		CommasFotThousands,
		UInt32,
		UInt32BE
	}
}
