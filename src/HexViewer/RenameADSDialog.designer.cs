using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace HexViewer
{
    partial class RenameADSDialog : Form
    {
        private IContainer components;
        private Label labelStreamName;
        private TextBox textBoxName;
        private Button buttonOK;
        private Button buttonCancel;
        private ContextMenuStrip contextMenuStripADSFunctions;
        private ToolStripMenuItem aaaToolStripMenuItem;
        private ToolStripMenuItem aaadToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem bbToolStripMenuItem;
        private ToolStripMenuItem nnnnToolStripMenuItem;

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
            this.components = new Container();
            this.labelStreamName = new Label();
            this.textBoxName = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.contextMenuStripADSFunctions = new ContextMenuStrip(this.components);
            this.aaaToolStripMenuItem = new ToolStripMenuItem();
            this.aaadToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.bbToolStripMenuItem = new ToolStripMenuItem();
            this.nnnnToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripADSFunctions.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            base.SuspendLayout();
            this.labelStreamName.AutoSize = true;
            this.labelStreamName.Location = new Point(0x18, 9);
            this.labelStreamName.Name = "labelStreamName";
            this.labelStreamName.Size = new Size(0x4a, 13);
            this.labelStreamName.TabIndex = 0;
            this.labelStreamName.Text = "Stream Name:";
            this.textBoxName.Location = new Point(0x1b, 0x19);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(0x137, 20);
            this.textBoxName.TabIndex = 1;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(170, 60);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(0x4b, 0x17);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.button1_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(0x107, 60);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(0x4b, 0x17);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.contextMenuStripADSFunctions.Items.AddRange(new ToolStripItem[] { this.aaaToolStripMenuItem, this.aaadToolStripMenuItem });
            this.contextMenuStripADSFunctions.Name = "contextMenuStrip1";
            this.contextMenuStripADSFunctions.Size = new Size(100, 0x30);
            this.aaaToolStripMenuItem.Name = "aaaToolStripMenuItem";
            this.aaaToolStripMenuItem.Size = new Size(0x63, 0x16);
            this.aaaToolStripMenuItem.Text = "aaa";
            this.aaadToolStripMenuItem.Name = "aaadToolStripMenuItem";
            this.aaadToolStripMenuItem.Size = new Size(0x63, 0x16);
            this.aaadToolStripMenuItem.Text = "aaad";
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] { this.bbToolStripMenuItem, this.nnnnToolStripMenuItem });
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(0x67, 0x30);
            this.bbToolStripMenuItem.Name = "bbToolStripMenuItem";
            this.bbToolStripMenuItem.Size = new Size(0x66, 0x16);
            this.bbToolStripMenuItem.Text = "bb";
            this.nnnnToolStripMenuItem.Name = "nnnnToolStripMenuItem";
            this.nnnnToolStripMenuItem.Size = new Size(0x66, 0x16);
            this.nnnnToolStripMenuItem.Text = "nnnn";
            base.AcceptButton = this.buttonOK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(350, 0x5e);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.textBoxName);
            base.Controls.Add(this.labelStreamName);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "RenameADSDialog";
            this.Text = "Rename ADS ";
            this.contextMenuStripADSFunctions.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
