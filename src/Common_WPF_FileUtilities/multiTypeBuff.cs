/*
 * Holds three private arrays of unsigned bytes, 16-bit and 32-bit values.
 */
using System;
using System.Windows.Controls;

namespace Common_WPF_FileUtilities
{
    public struct multiTypeBuff
    {
        private byte[] ByteBuff;
        private UInt16[] UInt16Buff;
        private UInt32[] UInt32Buff;
    }
}
