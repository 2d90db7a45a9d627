namespace SyveNor.WinForms
{
    partial class VirtualPictureBoxScrollable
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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// 
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualPictureBoxScrollable));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.panelCorner = new System.Windows.Forms.Panel();
			this.virtualPictureBox = new SyveNor.WinForms.VirtualPictureBoxNew();
			this.vScrollBar = new SyveNor.WinForms.ScrollBarEnhanced();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.hScrollBar);
			this.panelBottom.Controls.Add(this.panelCorner);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 130);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(150, 20);
			this.panelBottom.TabIndex = 2;
			// 
			// hScrollBar
			// 
			this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.hScrollBar.Location = new System.Drawing.Point(0, 0);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(130, 20);
			this.hScrollBar.TabIndex = 0;
			this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
			// 
			// panelCorner
			// 
			this.panelCorner.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelCorner.Location = new System.Drawing.Point(130, 0);
			this.panelCorner.Name = "panelCorner";
			this.panelCorner.Size = new System.Drawing.Size(20, 20);
			this.panelCorner.TabIndex = 1;
			// 
			// virtualPictureBox
			// 
			this.virtualPictureBox.CheckboardBackground = true;
			this.virtualPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.virtualPictureBox.GlobalCurrentLocation = System.Drawing.PointL.Empty;
			this.virtualPictureBox.Location = new System.Drawing.Point(0, 0);
			this.virtualPictureBox.MousePointerVisibility = ((SyveNor.WinForms.MousePointerVisibility)((SyveNor.WinForms.MousePointerVisibility.CurrentLocation | SyveNor.WinForms.MousePointerVisibility.HotLocation)));
			this.virtualPictureBox.Name = "virtualPictureBox";
			this.virtualPictureBox.Size = new System.Drawing.Size(133, 130);
			this.virtualPictureBox.TabIndex = 3;
			this.virtualPictureBox.TileSize = new System.Drawing.Size(125, 30);
			this.virtualPictureBox.ViewPoint = System.Drawing.PointL.Empty;
			this.virtualPictureBox.VirtualSize = System.Drawing.SizeL.Empty;
			this.virtualPictureBox.ZoomFactor = 1;
			// 
			// vScrollBar
			// 
			this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScrollBar.InitialDelay = 400;
			this.vScrollBar.LargeChange = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.vScrollBar.Location = new System.Drawing.Point(133, 0);
			this.vScrollBar.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.vScrollBar.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.RepeatRate = 62;
			this.vScrollBar.Size = new System.Drawing.Size(17, 130);
			this.vScrollBar.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.vScrollBar.TabIndex = 4;
			this.vScrollBar.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.vScrollBar.Scroll += new System.EventHandler<SyveNor.WinForms.EnhancedScrollEventArgs>(this.vScrollBar_Scroll);
			// 
			// VirtualPictureBoxScrollable
			// 
			this.Controls.Add(this.virtualPictureBox);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.panelBottom);
			this.Name = "VirtualPictureBoxScrollable";
			this.Load += new System.EventHandler(this.VirtualPictureBoxScrollable_Load);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.Panel panelCorner;
        private VirtualPictureBoxNew virtualPictureBox;
        private ScrollBarEnhanced vScrollBar;
    }
}
