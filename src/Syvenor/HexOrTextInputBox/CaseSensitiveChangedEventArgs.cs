/*
 * Carries a case-sensitivity flag for an event; the constructor stores it and the property, which
 * has no setter, returns it to handlers.
 */
using System;
using System.Windows.Forms;


namespace Syvenor.HexOrTextInputBox
{
    public class CaseSensitiveChangedEventArgs : EventArgs
    {
        private bool m_CaseSensitive;

        public CaseSensitiveChangedEventArgs(bool CaseSensitive)
        {
            m_CaseSensitive = CaseSensitive;
        }

        public bool CaseSensitive
        {
            get
            {
                return m_CaseSensitive;
            }
        }
    }
}
