using System.Windows.Controls;

namespace Common_WPF_FileUtilities
{
    /// <summary>
    /// LOGICAL_SHIFT is the only member that pairs with ShiftDirection.
    /// </summary>
    public enum BitwiseLogicalOperations
    {
        AND, NAND, OR, NOR, XOR, XNOR, NOT, LOGICAL_SHIFT
    }

    public enum ShiftDirection
    {
        Left, Right
    }
}
