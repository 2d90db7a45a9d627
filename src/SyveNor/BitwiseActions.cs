/*
 * Lists operand byte widths and bitwise operations, each numbered from zero.
 */
namespace SyveNor {

  public enum LengthInBytes { One = 0, Two, Four, Eight }

  internal enum BitwseActions { AND = 0, OR, XOR, NOT, SHIFT_LEFT, SHIFT_RIGHT, ROTATE_LEFT, ROTATE_RIGHT }
}
