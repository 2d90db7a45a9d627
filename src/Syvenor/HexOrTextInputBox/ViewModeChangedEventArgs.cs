/*
 * Carries a SyveNor.HexOrTextViewMode value for an event; only the constructor sets it, and
 * handlers read it through a getter with no setter.
 */
using System;
using System.Windows.Forms;


namespace Syvenor.HexOrTextInputBox
{
    public class ViewModeChangedEventArgs : EventArgs
    {
        private SyveNor.HexOrTextViewMode m_ViewMode;
        public ViewModeChangedEventArgs(SyveNor.HexOrTextViewMode ViewMode)
        {
            m_ViewMode = ViewMode;
        }

        public SyveNor.HexOrTextViewMode ViewMode
        {
            get { return m_ViewMode; }
        }
    }
}
