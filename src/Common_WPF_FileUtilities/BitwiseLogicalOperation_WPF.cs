using System.Windows.Controls;

namespace Common_WPF_FileUtilities
{
    /// <summary>
    /// Logical_Shift is the only member that pairs with ShiftDirection.
    /// </summary>
    public enum BitwiseLogicalOperations
    {
        AND, NAND, OR, NOR, XOR, XNOR, NOT, Logical_Shift
    }

    public enum ShiftDirection
    {
        Left, Right
    }
}
