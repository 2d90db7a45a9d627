/*
 * Asks the user how to close an edited file and reports the choice through DialogResult: OK means
 * save first, Ignore means discard the changes, Abort means cancel the close. Enter selects save
 * and Escape selects cancel.
 */
using System.Windows.Forms;
using Common_Globalization;

namespace HexViewer;
public class FileWasEditedDlg : Form
{
    private System.ComponentModel.IContainer components;
    private Panel panel1;
    private Button buttonCancel;
    private Button buttonCloseAndIgnoreModifications;
    private Button buttonSaveBeforeClosing;
    private Label labelMsg;

    public FileWasEditedDlg()
    {
        // Must run before the translations below, because it creates the controls and sets the
        // untranslated texts that they overwrite.
        InitializeComponent();

        Text = CommonGlobalization.Instance.Translate("File Was Edited");
        labelMsg.Text = CommonGlobalization.Instance.Translate(
            "File was edited. Please select appropriate action before closing the file.");
        buttonCancel.Text = CommonGlobalization.Instance.Translate("&Cancel");
        buttonSaveBeforeClosing.Text = CommonGlobalization.Instance.Translate(
            "Save Changes Before Closing...");
        buttonCloseAndIgnoreModifications.Text = CommonGlobalization.Instance.Translate(
            "Close and Ignore Modifications");
    }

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
        panel1 = new Panel();
        buttonSaveBeforeClosing = new Button();
        buttonCloseAndIgnoreModifications = new Button();
        buttonCancel = new Button();
        labelMsg = new Label();
        panel1.SuspendLayout();
        SuspendLayout();
        panel1.Controls.Add(buttonCancel);
        panel1.Controls.Add(buttonCloseAndIgnoreModifications);
        panel1.Controls.Add(buttonSaveBeforeClosing);
        panel1.Dock = DockStyle.Bottom;
        panel1.Location = new System.Drawing.Point(0, 62);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(633, 47);
        panel1.TabIndex = 0;
        buttonSaveBeforeClosing.DialogResult = DialogResult.OK;
        buttonSaveBeforeClosing.Location = new System.Drawing.Point(14, 12);
        buttonSaveBeforeClosing.Name = "buttonSaveBeforeClosing";
        buttonSaveBeforeClosing.Size = new System.Drawing.Size(220, 23);
        buttonSaveBeforeClosing.TabIndex = 0;
        buttonSaveBeforeClosing.Text = "Save Changes Before Closing...";
        buttonSaveBeforeClosing.UseVisualStyleBackColor = true;
        buttonCloseAndIgnoreModifications.DialogResult = DialogResult.Ignore;
        buttonCloseAndIgnoreModifications.Location = new System.Drawing.Point(249, 12);
        buttonCloseAndIgnoreModifications.Name = "buttonCloseAndIgnoreModifications";
        buttonCloseAndIgnoreModifications.Size = new System.Drawing.Size(220, 23);
        buttonCloseAndIgnoreModifications.TabIndex = 1;
        buttonCloseAndIgnoreModifications.Text = "Close and Ignore Modifications ";
        buttonCloseAndIgnoreModifications.UseVisualStyleBackColor = true;
        buttonCancel.DialogResult = DialogResult.Abort;
        buttonCancel.Location = new System.Drawing.Point(516, 12);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new System.Drawing.Size(105, 23);
        buttonCancel.TabIndex = 2;
        buttonCancel.Text = "&Cancel";
        buttonCancel.UseVisualStyleBackColor = true;
        labelMsg.AutoSize = true;
        labelMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F,
            System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        labelMsg.Location = new System.Drawing.Point(21, 25);
        labelMsg.Name = "labelMsg";
        labelMsg.Size = new System.Drawing.Size(392, 15);
        labelMsg.TabIndex = 1;
        labelMsg.Text = "File was edited. Please select appropriate action before closing the file.";
        AcceptButton = buttonSaveBeforeClosing;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = buttonCancel;
        ClientSize = new System.Drawing.Size(633, 109);
        Controls.Add(labelMsg);
        Controls.Add(panel1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FileWasEditedDlg";
        StartPosition = FormStartPosition.CenterParent;
        Text = "File Was Edited";
        panel1.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
