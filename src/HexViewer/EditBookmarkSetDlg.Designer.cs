namespace HexViewer
{
    partial class EditBookmarkSetDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditBookmarkSetDlg));
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelAssociation = new System.Windows.Forms.Label();
            this.labelAssocatedObject = new System.Windows.Forms.Label();
            this.comboBoxAssociationType = new System.Windows.Forms.ComboBox();
            this.labelNote = new System.Windows.Forms.Label();
            this.textBoxExpalanation = new System.Windows.Forms.TextBox();
            this.textBoxName = new SyveNor.PromptTextBox();
            this.textBoxDescription = new SyveNor.PromptTextBox();
            this.textBoxAssociatedObject = new SyveNor.PromptTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 197);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(385, 40);
            this.panel1.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(300, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(182, 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(23, 20);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(38, 13);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name:";
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(23, 50);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(63, 13);
            this.labelDescription.TabIndex = 3;
            this.labelDescription.Text = "Description:";
            // 
            // labelAssociation
            // 
            this.labelAssociation.AutoSize = true;
            this.labelAssociation.Location = new System.Drawing.Point(23, 80);
            this.labelAssociation.Name = "labelAssociation";
            this.labelAssociation.Size = new System.Drawing.Size(64, 13);
            this.labelAssociation.TabIndex = 5;
            this.labelAssociation.Text = "Association:";
            // 
            // labelAssocatedObject
            // 
            this.labelAssocatedObject.AutoSize = true;
            this.labelAssocatedObject.Location = new System.Drawing.Point(23, 110);
            this.labelAssocatedObject.Name = "labelAssocatedObject";
            this.labelAssocatedObject.Size = new System.Drawing.Size(132, 13);
            this.labelAssocatedObject.TabIndex = 7;
            this.labelAssocatedObject.Text = "Associated File/Extension:";
            // 
            // comboBoxAssociationType
            // 
            this.comboBoxAssociationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAssociationType.FormattingEnabled = true;
            this.comboBoxAssociationType.Location = new System.Drawing.Point(157, 75);
            this.comboBoxAssociationType.Name = "comboBoxAssociationType";
            this.comboBoxAssociationType.Size = new System.Drawing.Size(218, 21);
            this.comboBoxAssociationType.TabIndex = 6;
            this.comboBoxAssociationType.SelectedIndexChanged += new System.EventHandler(this.comboBoxAssociationType_SelectedIndexChanged);
            // 
            // labelNote
            // 
            this.labelNote.AutoSize = true;
            this.labelNote.Location = new System.Drawing.Point(25, 135);
            this.labelNote.Name = "labelNote";
            this.labelNote.Size = new System.Drawing.Size(33, 13);
            this.labelNote.TabIndex = 10;
            this.labelNote.Text = "Note:";
            // 
            // textBoxExpalanation
            // 
            this.textBoxExpalanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxExpalanation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxExpalanation.Location = new System.Drawing.Point(28, 153);
            this.textBoxExpalanation.Multiline = true;
            this.textBoxExpalanation.Name = "textBoxExpalanation";
            this.textBoxExpalanation.ReadOnly = true;
            this.textBoxExpalanation.Size = new System.Drawing.Size(348, 38);
            this.textBoxExpalanation.TabIndex = 9;
            // 
            // textBoxName
            // 
            this.textBoxName.FocusSelect = true;
            this.textBoxName.Location = new System.Drawing.Point(156, 13);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.PromptFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxName.PromptForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxName.PromptText = "<Enter Bookmark Set Name>";
            this.textBoxName.Size = new System.Drawing.Size(219, 20);
            this.textBoxName.TabIndex = 11;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.FocusSelect = true;
            this.textBoxDescription.Location = new System.Drawing.Point(157, 43);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.PromptFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDescription.PromptForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxDescription.PromptText = "<Enter Description (optional)>";
            this.textBoxDescription.Size = new System.Drawing.Size(219, 20);
            this.textBoxDescription.TabIndex = 12;
            // 
            // textBoxAssociatedObject
            // 
            this.textBoxAssociatedObject.FocusSelect = true;
            this.textBoxAssociatedObject.Location = new System.Drawing.Point(157, 107);
            this.textBoxAssociatedObject.Name = "textBoxAssociatedObject";
            this.textBoxAssociatedObject.PromptFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxAssociatedObject.PromptForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxAssociatedObject.PromptText = "";
            this.textBoxAssociatedObject.Size = new System.Drawing.Size(219, 20);
            this.textBoxAssociatedObject.TabIndex = 13;
            // 
            // EditBookmarkSetDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(385, 237);
            this.Controls.Add(this.textBoxAssociatedObject);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelNote);
            this.Controls.Add(this.textBoxExpalanation);
            this.Controls.Add(this.comboBoxAssociationType);
            this.Controls.Add(this.labelAssocatedObject);
            this.Controls.Add(this.labelAssociation);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditBookmarkSetDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Bookmark Set";
            this.Load += new System.EventHandler(this.EditBookmarkSetDlg_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelAssociation;
        private System.Windows.Forms.Label labelAssocatedObject;
        private System.Windows.Forms.ComboBox comboBoxAssociationType;
        private System.Windows.Forms.Label labelNote;
        private System.Windows.Forms.TextBox textBoxExpalanation;
        private SyveNor.PromptTextBox textBoxName;
        private SyveNor.PromptTextBox textBoxDescription;
        private SyveNor.PromptTextBox textBoxAssociatedObject;

    }
}
