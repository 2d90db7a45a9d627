using System;

namespace SyveNor
{
    /// <summary>
    /// Contains a 32-bit signed integers that specify the upper-left and lower-right corners of a rectangle.
    /// </summary>
    [System.ComponentModel.Description("RECT structure mapping")]
    public class RECT
    {
        /// <summary>
        /// Specifies the x-coordinate of the upper-left corner of the rectangle.
        /// </summary>
        [System.ComponentModel.Description("Left (Int32)")]
        public int Left;
        /// <summary>
        /// Specifies the y-coordinate of the upper-left corner of the rectangle.
        /// </summary>
        [System.ComponentModel.Description("Top (Int32)")]
        public int Top;
        /// <summary>
        /// Specifies the x-coordinate of the lower-right corner of the rectangle.
        /// </summary>
        [System.ComponentModel.Description("Right (Int32)")]
        public int Right;
        /// <summary>
        /// Specifies the y-coordinate of the lower-right corner of the rectangle.
        /// </summary>
        [System.ComponentModel.Description("Bottom (Int32)")]
        public int Bottom;
        //Do not rename this function. In recursive method calls this function will be called to get current structure data.
        public void Reserved_PopulateWithData(Func<long, long, byte[]> callback)
        {
            // Four Int32 fields sit at offsets 0, 4, 8 and 12. BitConverter uses the machine's
            // byte order, which is little-endian on x86/x64 Windows. An array shorter than 16
            // bytes makes these reads throw.
            byte[] data = callback(0, 16);
            Left = BitConverter.ToInt32(data, 0);
            Top = BitConverter.ToInt32(data, 4);
            Right = BitConverter.ToInt32(data, 8);
            Bottom = BitConverter.ToInt32(data, 12);
        }
    }

    /// <summary>
    /// Defines the x and y coordinates of a point.
    /// </summary>
    [System.ComponentModel.Description("POINT structure mapping")]
    class POINT
    {
        /// <summary>
        /// Specifies the x-coordinate of the point.
        /// </summary>
        [System.ComponentModel.Description("X (Int32)")]
        public int X;
        /// <summary>
        /// Specifies the y-coordinate of the point.
        /// </summary>
        [System.ComponentModel.Description("Y (Int32)")]
        public int Y;

        //Do not rename this function. In recursive method calls this function will be called to get current structure data.
        public void Reserved_PopulateWithData(Func<long, long, byte[]> callback)
        {
            // X is at offset 0 and Y at offset 4. Fewer than 8 bytes makes the reads throw.
            byte[] data = callback(0, 8);
            X = BitConverter.ToInt32(data, 0);
            Y = BitConverter.ToInt32(data, 4);
        }
    }

    /// <summary>
    /// Contains a 64-bit value representing the number of 100-nanosecond intervals since January 1, 1601 (UTC).
    /// </summary>
    [System.ComponentModel.Description("Contains a 64-bit value representing the number of 100-nanosecond intervals since January 1, 1601 (UTC).")]
    public struct FILETIME
    {
        /// <summary>
        /// The low-order part of the file time.
        /// </summary>
        [System.ComponentModel.Description("The low-order part of the file time.")]
        public uint DateTimeLow;
        /// <summary>
        /// The high-order part of the file time.
        /// </summary>
        [System.ComponentModel.Description("The high-order part of the file time.")]
        public uint DateTimeHigh;

        //Do not rename this function. In recursive method calls this function will be called to get current structure data.
        public void Reserved_PopulateWithData(Func<long, long, byte[]> callback)
        {
            // The low half comes first. The full 64-bit time is ((ulong)DateTimeHigh << 32) |
            // DateTimeLow, so High 1 and Low 0 give 4294967296 intervals.
            byte[] data = callback(0, 8);
            DateTimeLow = BitConverter.ToUInt32(data, 0);
            DateTimeHigh = BitConverter.ToUInt32(data, 4);
        }
    }

    struct GUID
    {
        [System.ComponentModel.Description("Specifies the guid bianry data")]
        byte[] data;
        /// <summary>
        /// GUID String
        /// </summary>
        [System.ComponentModel.Description("GUID String")]
        public string GuidString
        {
            get
            {
                // Guid(byte[]) needs exactly 16 bytes and throws if data is null, so this works
                // only after population. The first three groups are read little-endian: bytes 00
                // through 0f give "03020100-0504-0706-0809-0a0b0c0d0e0f".
                return new System.Guid(data).ToString();
            }
        }
        //Do not rename this function. In recursive method calls this function will be called to get current structure data.
        public void Reserved_PopulateWithData(Func<long, long, byte[]> callback)
        {
            // The array is kept as returned. Its length is checked only when GuidString is read.
            data = callback(0, 16);
        }
    }

    /// <summary>
    /// Maps 8 bytes to C# Double
    /// </summary>
    [System.ComponentModel.Description("Maps 8 bytes to C# Double")]
    class DOUBLE
    {
        /// <summary>
        /// This starts as eight zero bytes, so Value reads 0.0 before population instead of
        /// throwing.
        /// </summary>
        byte[] data = new byte[8];
        public double Value
        {
            get
            {
                // This throws if the callback supplied fewer than 8 bytes.
                return BitConverter.ToDouble(data, 0);
            }
        }
        //Do not rename this function. In recursive method calls this function will be called to get current structure data.
        public void Reserved_PopulateWithData(Func<long, long, byte[]> callback)
        {
            data = callback(0, 8);
        }
    }
}
