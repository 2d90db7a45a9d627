namespace HexViewer
{
    partial class DataInspector_Dockable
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataInspector_Dockable));
            this.dataInspector1 = new HexViewer.DataInspector();
            this.SuspendLayout();
            // 
            // dataInspector1
            // 
            this.dataInspector1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataInspector1.Location = new System.Drawing.Point(0, 0);
            this.dataInspector1.Name = "dataInspector1";
            this.dataInspector1.ShowItemsInGrey = true;
            this.dataInspector1.Size = new System.Drawing.Size(553, 357);
            this.dataInspector1.TabIndex = 0;
            this.dataInspector1.Value = null;
            // 
            // DataInspector_Dockable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(553, 357);
            this.Controls.Add(this.dataInspector1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DataInspector_Dockable";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataInspector_Dockable_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private DataInspector dataInspector1;
    }
}
