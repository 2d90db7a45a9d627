/*
 * Event arguments holding one string, set once in the constructor and read-only for handlers
 * afterward.
 */
using System;

namespace SyveNor
{
	public class ParseForClipboardEventArgs : System.EventArgs
	{
		private string m_TextToParse;

		public ParseForClipboardEventArgs( string TextToParse )
		{
			this.m_TextToParse = TextToParse;
		}

		public string TextToParse
		{
			get { return m_TextToParse; }
		}
	}
}
