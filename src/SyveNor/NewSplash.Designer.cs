using SyveNor;

namespace SyveNor
{
  partial class NewSplash
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSplash));
        this.labelProductName = new SyveNor.TransparentLabelV2();
        this.labelVersion = new SyveNor.TransparentLabelV2();
        this.labelRegistrationInfo = new SyveNor.TransparentLabelV2();
        this.transparentLabelProgress = new SyveNor.TransparentLabelV2();
        this.labelCopyright = new SyveNor.TransparentLabelV2();
        this.SuspendLayout();
        // 
        // labelProductName
        // 
        this.labelProductName.AutoSize = true;
        this.labelProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelProductName.ForeColor = System.Drawing.Color.Black;
        this.labelProductName.Location = new System.Drawing.Point(201, 13);
        this.labelProductName.Name = "labelProductName";
        this.labelProductName.Size = new System.Drawing.Size(182, 24);
        this.labelProductName.TabIndex = 10;
        this.labelProductName.Text = "transparentLabelV21";
        // 
        // labelVersion
        // 
        this.labelVersion.AutoSize = true;
        this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelVersion.ForeColor = System.Drawing.Color.Black;
        this.labelVersion.Location = new System.Drawing.Point(241, 59);
        this.labelVersion.Name = "labelVersion";
        this.labelVersion.Size = new System.Drawing.Size(142, 18);
        this.labelVersion.TabIndex = 11;
        this.labelVersion.Text = "transparentLabelV21";
        // 
        // labelRegistrationInfo
        // 
        this.labelRegistrationInfo.AutoSize = true;
        this.labelRegistrationInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelRegistrationInfo.Location = new System.Drawing.Point(241, 105);
        this.labelRegistrationInfo.Name = "labelRegistrationInfo";
        this.labelRegistrationInfo.Size = new System.Drawing.Size(142, 18);
        this.labelRegistrationInfo.TabIndex = 12;
        this.labelRegistrationInfo.Text = "transparentLabelV21";
        // 
        // transparentLabelProgress
        // 
        this.transparentLabelProgress.AutoSize = true;
        this.transparentLabelProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.transparentLabelProgress.Location = new System.Drawing.Point(241, 137);
        this.transparentLabelProgress.Name = "transparentLabelProgress";
        this.transparentLabelProgress.Size = new System.Drawing.Size(0, 15);
        this.transparentLabelProgress.TabIndex = 14;
        // 
        // labelCopyright
        // 
        this.labelCopyright.AutoSize = true;
        this.labelCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labelCopyright.Location = new System.Drawing.Point(116, 178);
        this.labelCopyright.Name = "labelCopyright";
        this.labelCopyright.Size = new System.Drawing.Size(142, 18);
        this.labelCopyright.TabIndex = 13;
        this.labelCopyright.Text = "transparentLabelV21";
        // 
        // NewSplash
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.BackColor = System.Drawing.SystemColors.ControlLight;
        this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
        this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.ClientSize = new System.Drawing.Size(411, 205);
        this.Controls.Add(this.labelProductName);
        this.Controls.Add(this.labelVersion);
        this.Controls.Add(this.labelRegistrationInfo);
        this.Controls.Add(this.transparentLabelProgress);
        this.Controls.Add(this.labelCopyright);
        this.DoubleBuffered = true;
        this.Name = "NewSplash";
        this.Opacity = 0D;
        this.ShowInTaskbar = false;
        this.Text = "Splash";
        this.Load += new System.EventHandler(this.NewSplash_Load);
        this.Click += new System.EventHandler(this.panelGraphics_DoubleClick);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.panelGraphics_Paint);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
  }
}
