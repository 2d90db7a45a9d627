/*
 * Carries a SyveNor.TextEncoding value for an event; only the constructor sets it, and handlers
 * read it through a getter with no setter.
 */
using System;
using System.Text;
using System.Windows.Forms;


namespace Syvenor.HexOrTextInputBox
{
    public class EncodingChangedEventArgs : EventArgs
    {

        private SyveNor.TextEncoding m_Encoding;
        public EncodingChangedEventArgs(SyveNor.TextEncoding Encoding)
        {
            m_Encoding = Encoding;
        }

        public SyveNor.TextEncoding Encoding
        {
            get { return m_Encoding; }
        }
    }
}
