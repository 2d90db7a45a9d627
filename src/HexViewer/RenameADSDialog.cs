/*
 * Dialog that asks for a new stream name, with captions translated at construction. When OK is
 * pressed, the name is trimmed and checked for emptiness and for characters that are invalid in a
 * file name. A failed check shows a message and sets DialogResult to None, so the dialog stays
 * open and the user can edit the name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Common_Globalization;

namespace HexViewer
{
    public partial class RenameADSDialog : Form
    {
        /// <summary>
        /// Translation must run after InitializeComponent, because that call creates the controls
        /// and sets their designer texts.
        /// </summary>
        public RenameADSDialog()
        {            
            InitializeComponent();
            buttonOK.Text = CommonGlobalization.Instance.Translate("&OK");
            buttonCancel.Text = CommonGlobalization.Instance.Translate( "&Cancel");
            this.Text = CommonGlobalization.Instance.Translate("<!--AdsFunctions-->Rename ADS");
            labelStreamName.Text = CommonGlobalization.Instance.Translate("<!--AdsFunctions-->Stream Name:");
        }

        /// <summary>
        /// The text is trimmed both when read and when written, so callers never see leading or
        /// trailing spaces, and the setter requires a non-null value.
        /// </summary>
        public string StreamName
        {
            get
            {
                return textBoxName.Text.Trim();
            }
            set
            {
                textBoxName.Text = value.Trim();
            }
        }

        /// <summary>
        /// Handles buttonOK, whose DialogResult of OK would otherwise close the form as soon as
        /// this handler returns.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Writing the trimmed text back makes the box show exactly what StreamName will
            // return.
            StreamName = textBoxName.Text.Trim();
            if (StreamName == "")
            {
                MessageBox.Show(CommonGlobalization.Instance.Translate("<!--AdsFunctions-->Please provide non empty stream name."), CommonGlobalization.Instance.Translate("<!--AdsFunctions-->Please correct the value!"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.None;
                return;
            }
            // Only the first invalid character found is reported, and the loop then breaks, so one
            // message appears per click.
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char x in invalidChars)
            {
                if(StreamName.Contains(x.ToString()))
                {
                    string caption1 = CommonGlobalization.Instance.Translate("<!--AdsFunctions-->Stream name contains invalid characters.");
                    string caption2 = String.Format(CommonGlobalization.Instance.Translate("<!--AdsFunctions-->The following character can not be used as a part of the name: '{0}'"), x);
                    string caption3 = CommonGlobalization.Instance.Translate("<!--AdsFunctions-->Please correct the value!");
                    MessageBox.Show(caption1 + "\n\n" + caption2, caption3,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.DialogResult = DialogResult.None;
                    break;
                }
            }
        }
    }
}
