/*
 * The three split layouts: horizontal, vertical, or no split.
 */
namespace HexViewer
{
    public enum SplitWindowStyle
    {
        Horizontal, Vertical, None
    }
}
