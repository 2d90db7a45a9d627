namespace HexViewer
{
    partial class MapOfEntireDisk_Dockable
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapOfEntireDisk_Dockable));
            this.MapOfEntireDisk = new MapOfEntireDisk();
            this.SuspendLayout();
            // 
            // MapOfEntireDisk
            // 
            this.MapOfEntireDisk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MapOfEntireDisk.Location = new System.Drawing.Point(0, 0);
            this.MapOfEntireDisk.Name = "MapOfEntireDisk";
            this.MapOfEntireDisk.Size = new System.Drawing.Size(580, 145);
            this.MapOfEntireDisk.TabIndex = 0;
            // 
            // MapOfEntireDisk_Dockable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 145);
            this.Controls.Add(this.MapOfEntireDisk);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MapOfEntireDisk_Dockable";
            this.ShowIcon = false;
            this.Text = "Physical Disk Map";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MapOfEntireDisk_Dockable_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private MapOfEntireDisk MapOfEntireDisk;
    }
}
