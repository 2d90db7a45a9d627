using System.Windows.Forms;
using System.Windows.Interop;
using Common_Globalization;

namespace HexViewer
{
	/// <summary>
	/// Tools menu entries of the data tools: CRC-16, S-record decoding, Base64 and file encryption.
	/// Each opens its WPF dialog modally, owned by the main window.
	/// </summary>
	public partial class FormMain
	{
		private void InitializeDataTools()
		{
			CommonGlobalization cg = Controller.CG;
			toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem(cg.Translate("&CRC-16..."), Properties.Resources.CRC16, (s, e) => ShowDataToolDialog(new CRC_WPF())),
				new ToolStripMenuItem(cg.Translate("&S-Record (S19) Decoder..."), null, (s, e) => ShowDataToolDialog(new WPF_S19Decoder())),
				new ToolStripMenuItem(cg.Translate("&Base64 Encode/Decode..."), Properties.Resources.Base64, (s, e) => ShowDataToolDialog(new Base64EncodeDecode_WPF())),
				new ToolStripMenuItem(cg.Translate("&Encrypt/Decrypt File..."), Properties.Resources.Lock32, (s, e) => ShowDataToolDialog(new EncryptDecryptFile_WPF())) });
		}

		/// <summary>
		/// The dialogs start at CenterOwner, which needs the main window as their owner.
		/// </summary>
		private void ShowDataToolDialog(System.Windows.Window window)
		{
			new WindowInteropHelper(window).Owner = Handle;
			window.ShowDialog();
		}
	}
}
