namespace SyveNor
{
	public partial class NumericEditBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				// Mono's ContextMenuStrip(IContainer) does not join components, and a bitwise
				// editor left to the finalizer ends the program there.
				contextMenuStripForNumerics.Dispose();
				contextMenuStripForText.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStripForNumerics = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemNegate = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemReverseBytes = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemReverseBits = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemReverseChages = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripForText = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemReverseChanges = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripForNumerics.SuspendLayout();
			this.contextMenuStripForText.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStripForNumerics
			// 
			this.contextMenuStripForNumerics.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripSeparator1,
			this.toolStripMenuItemNegate,
			this.toolStripMenuItemReverseBytes,
			this.toolStripMenuItemReverseBits,
			this.toolStripSeparator2,
			this.toolStripMenuItemReverseChages});
			this.contextMenuStripForNumerics.Name = "contextMenuStrip1";
			this.contextMenuStripForNumerics.ShowCheckMargin = true;
			this.contextMenuStripForNumerics.ShowImageMargin = false;
			this.contextMenuStripForNumerics.Size = new System.Drawing.Size(255, 104);
			this.contextMenuStripForNumerics.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStrip1_Closing);
			this.contextMenuStripForNumerics.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			this.contextMenuStripForNumerics.MouseEnter += new System.EventHandler(this.contextMenuStrip1_MouseEnter);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(251, 6);
			// 
			// toolStripMenuItemNegate
			// 
			this.toolStripMenuItemNegate.Name = "toolStripMenuItemNegate";
			this.toolStripMenuItemNegate.Size = new System.Drawing.Size(254, 22);
			this.toolStripMenuItemNegate.Text = "Negate";
			// 
			// toolStripMenuItemReverseBytes
			// 
			this.toolStripMenuItemReverseBytes.Name = "toolStripMenuItemReverseBytes";
			this.toolStripMenuItemReverseBytes.Size = new System.Drawing.Size(254, 22);
			this.toolStripMenuItemReverseBytes.Text = "Reverese Byte Order";
			// 
			// toolStripMenuItemReverseBits
			// 
			this.toolStripMenuItemReverseBits.Name = "toolStripMenuItemReverseBits";
			this.toolStripMenuItemReverseBits.Size = new System.Drawing.Size(254, 22);
			this.toolStripMenuItemReverseBits.Text = "Reverse Bit Order";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(251, 6);
			// 
			// toolStripMenuItemReverseChages
			// 
			this.toolStripMenuItemReverseChages.Name = "toolStripMenuItemReverseChages";
			this.toolStripMenuItemReverseChages.Size = new System.Drawing.Size(254, 22);
			this.toolStripMenuItemReverseChages.Text = "Reverse Changes to Original Value";
			// 
			// contextMenuStripForText
			// 
			this.contextMenuStripForText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemReverseChanges});
			this.contextMenuStripForText.Name = "contextMenuStripForText";
			this.contextMenuStripForText.Size = new System.Drawing.Size(255, 26);
			// 
			// toolStripMenuItemReverseChanges
			// 
			this.toolStripMenuItemReverseChanges.Name = "toolStripMenuItemReverseChanges";
			this.toolStripMenuItemReverseChanges.Size = new System.Drawing.Size(254, 22);
			this.toolStripMenuItemReverseChanges.Text = "Reverse Changes to Original Value";
			this.contextMenuStripForNumerics.ResumeLayout(false);
			this.contextMenuStripForText.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.ContextMenuStrip contextMenuStripForNumerics;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReverseBytes;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReverseBits;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReverseChages;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNegate;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripForText;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReverseChanges;
	}
}
