namespace HexViewer
{
    partial class UserControlMappedStructuresCtl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelDescription = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.unbindToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // labelDescription
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.Location = new System.Drawing.Point(0, 408);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(450, 42);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unbindToolStripMenuItem,
            this.editColorToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // unbindToolStripMenuItem
            this.unbindToolStripMenuItem.Name = "unbindToolStripMenuItem";
            this.unbindToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.unbindToolStripMenuItem.Text = "Unbind";
            this.unbindToolStripMenuItem.Click += new System.EventHandler(this.unbindToolStripMenuItem_Click);
            // editColorToolStripMenuItem
            this.editColorToolStripMenuItem.Name = "editColorToolStripMenuItem";
            this.editColorToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.editColorToolStripMenuItem.Text = "Edit Color...";
            this.editColorToolStripMenuItem.Visible = false;
            // UserControlMappedStructuresCtl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.labelDescription);
            this.Name = "UserControlMappedStructuresCtl";
            this.Size = new System.Drawing.Size(450, 450);
            this.Load += new System.EventHandler(this.UserControlMappedStructuresCtl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UserControlMappedStructuresCtl_Paint);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem unbindToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editColorToolStripMenuItem;
    }
}
