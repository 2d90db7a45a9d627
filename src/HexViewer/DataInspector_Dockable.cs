/*
 * Dockable WinForms panel wrapping a DataInspector control. Its caption shows the translated title
 * plus the current address in hex and decimal. Value passes bytes through to the inner control,
 * and Active greys the items out when set to false. Closing only hides the panel unless
 * Controller.ForcedClosing is set, so the same instance can be shown again.
 */
using System;
using System.Windows.Forms;

namespace HexViewer
{
    public partial class DataInspector_Dockable : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// -1 means no address, and the caption then shows only the translated title.
        /// </summary>
        private long m_Address = -1;

        public DataInspector_Dockable()
        {
            InitializeComponent();

            this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Data Inspector");
        }

        /// <summary>
        /// Saves the bytes, lets the inner control re-translate itself, assigns the bytes back, and
        /// rebuilds the caption in the same way as Address.
        /// </summary>
        public void ApplyLanguage()
        {
            Byte[] bytes = dataInspector1.Value;
            dataInspector1.ApplyLanguage();
            dataInspector1.Value = bytes;

            if (m_Address != -1)
            {
                // For address 255 the suffix is " (FFHex/255Dec)"; the same argument is formatted
                // twice.
                this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Data Inspector") +
                                    string.Format(" ({0:X2}Hex/{0:N0}Dec)", m_Address);
            }
            else {
                this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Data Inspector");
            }
        }

        public long Address {
            set {
                m_Address = value;
                if (m_Address != -1)
                {
                    this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Data Inspector") + 
                                        string.Format(" ({0:X2}Hex/{0:N0}Dec)", m_Address);
                }
                else
                {
                    this.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Data Inspector");
                }
            }
        }

        public Byte[] Value {
            get {
                return dataInspector1.Value;
            }
            set {
                // Assigning data un-greys the items; Active(false) greys them again.
                dataInspector1.ShowItemsInGrey = false;
                dataInspector1.Value = value;
            }
        }

        public bool Active {
            set {
                // false replaces the data with a single zero byte before greying the items.
                if (value == false)
                    dataInspector1.Value = new Byte[1];
                dataInspector1.ShowItemsInGrey = !value;
            }
        }

        private void DataInspector_Dockable_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The panel is hidden and the close is cancelled, so the same instance stays alive for
            // reuse.
            if (!Controller.ForcedClosing)
            {
                this.Hide();
                e.Cancel = true;
            }
        }
    }
}
