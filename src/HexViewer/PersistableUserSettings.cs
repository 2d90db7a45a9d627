/*
 * Holds the user's display and search choices as plain get/set properties: search case
 * sensitivity, text encoding, display modes for the two data columns, address view mode and
 * display font. Setters store values without validation and raise no notification.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using SyveNor;

namespace HexViewer
{
    public class PersistableUserSettings
    {
        private bool m_CaseSensitiveSearch;
        private TextEncoding m_Encoding;
        private ColumnDisplayMode m_FirstDataColDispMode;
        private ColumnDisplayMode m_SecondDataColDispMode;
        private AddressViewMode m_AddressViewMode;
        private Font m_DisplayFont;

        public Font DisplayFont
        {
            get { return m_DisplayFont; }
            set { m_DisplayFont = value; }
        }
        public AddressViewMode AddressViewMode
        {
            get { return m_AddressViewMode; }
            set { m_AddressViewMode = value; }
        }
        /// <summary>
        /// First and second refer to the two data columns, and each can use its own display mode.
        /// </summary>
        public ColumnDisplayMode SecondDataColDispMode
        {
            get { return m_SecondDataColDispMode; }
            set { m_SecondDataColDispMode = value; }
        }
        public ColumnDisplayMode FirstDataColDispMode
        {
            get { return m_FirstDataColDispMode; }
            set { m_FirstDataColDispMode = value; }
        }
        public TextEncoding Encoding
        {
            get { return m_Encoding; }
            set { m_Encoding = value; }
        }

        /// <summary>
        /// Only search case sensitivity and encoding are set here, so DisplayFont stays null and
        /// the three mode properties keep their enum default until they are assigned.
        /// </summary>
        public PersistableUserSettings(bool caseSensitiveSearch, TextEncoding encoding)
        {
            CaseSensitiveSearch = caseSensitiveSearch;
            Encoding = encoding;
        }

        public bool CaseSensitiveSearch
        {
            get { return m_CaseSensitiveSearch; }
            set { m_CaseSensitiveSearch = value; }
        }
    }
}
