using System;
using System.Windows.Forms;

namespace SyveNor
{
	/// <summary>
	/// Raised by NumericEditBox when a key asks to leave the box (arrows at its ends, Tab, Enter,
	/// Up, Down, Escape, or typing past the last position). A handler sets CancelFlag to stay.
	/// </summary>
	public class ExitAttemptEventArgs : EventArgs
	{
		public ExitAttemptEventArgs(Keys keyPressed, char character, ulong initialValue, ulong maxAllowedValue, bool cancel)
		{
			KeyPressed = keyPressed;
			Character = character;
			InitialValue = initialValue;
			MaxAllowedValue = maxAllowedValue;
			CancelFlag = cancel;
		}

		public Keys KeyPressed { get; private set; }

		public char Character { get; private set; }

		/// <summary>
		/// The value the box would hold after the key, for decimal and octal boxes; 0 otherwise.
		/// </summary>
		[CLSCompliant(false)]
		public ulong InitialValue { get; private set; }

		[CLSCompliant(false)]
		public ulong MaxAllowedValue { get; private set; }

		public bool CancelFlag { get; set; }
	}
}
