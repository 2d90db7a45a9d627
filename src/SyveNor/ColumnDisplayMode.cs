namespace SyveNor
{
	/// <summary>
	/// What a hex view column shows: the mode, the group size in bytes and the byte order.
	/// </summary>
	public class ColumnDisplayMode
	{
		public HexViewerDataDispalyMode Mode { get; set; }
		public int SizeInBytes { get; set; }
		public Endianness Endianness { get; set; }
	}
}
