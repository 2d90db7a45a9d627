namespace HexViewer
{
    partial class VisualizerNew_Dockable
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
            this.fileViewerExtended1 = new SyveNor.WinForms.FileViewerExtended();
            this.SuspendLayout();
            // fileViewerExtended1
            this.fileViewerExtended1.ActiveAddress = ((long)(0));
            this.fileViewerExtended1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileViewerExtended1.FileName = null;
            this.fileViewerExtended1.FileStream = null;
            this.fileViewerExtended1.Location = new System.Drawing.Point(0, 0);
            this.fileViewerExtended1.Name = "fileViewerExtended1";
            this.fileViewerExtended1.Size = new System.Drawing.Size(284, 404);
            this.fileViewerExtended1.TabIndex = 0;
            // VisualizerNew_Dockable
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 404);
            this.Controls.Add(this.fileViewerExtended1);
            this.Name = "VisualizerNew_Dockable";
            this.Text = "Visualizer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Visualizer_Dockable_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.Visualizer_Dockable_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VisualizerNew_Dockable_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.VisualizerNew_Dockable_KeyPress);
            this.ResumeLayout(false);
        }

        private SyveNor.WinForms.FileViewerExtended fileViewerExtended1;
    }
}
