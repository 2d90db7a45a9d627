/*
 * Lets the user pick a source file, a destination file and a direction, then runs a Base64 encode
 * or decode of that file on a background thread through Base64FileEncoder. The worker reports back
 * through ProgressFnc, which stores the byte count, percentage and status under lockObj and tells
 * the worker to stop once the user has confirmed a cancel. On the GUI thread, timer1 reads the
 * same fields under the same lock to draw progress and an estimated time left. When the status
 * leaves NotInitialised, the timer restores the idle UI. The Close button cancels while an
 * operation runs and otherwise raises PArentCloseRequest.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Common_Globalization;
using HexViewer;

namespace SyveNor
{
  public partial class Base64DialogCtl : UserControl
  {
    /// <summary>
    /// Destination of the last started operation, opened by the link label; it is cleared when an
    /// operation fails or is cancelled.
    /// </summary>
    private string              m_DstFile = "";
    private long                m_ReadbytesProggress;
    private double              m_PercentDonePrgress;
    private Base64Operation     m_Operation;
    /// <summary>
    /// Set to NotInitialised just before each operation starts; any other value seen by timer1_Tick
    /// counts as completion.
    /// </summary>
    private ThreadProgressIndicator m_ProgressIndicator = ThreadProgressIndicator.Success;
    private object              lockObj = new Object();
    private DateTime            operationStartTime;
    /// <summary>
    /// Set on the GUI thread after the user confirms, and read by ProgressFnc on the worker's next
    /// progress report.
    /// </summary>
    private bool                m_CancellRequest;

    /// <summary>
    /// Raised by the Close button only while no operation is running, which is signalled by
    /// buttonOK being enabled.
    /// </summary>
    public event EventHandler PArentCloseRequest;

    public Base64DialogCtl()
    {
      InitializeComponent();
      // Runs after InitializeComponent so the translated texts replace the designer's fixed
      // English ones.
      ApplyLanguage();
    }

    private void radioButtonEncoding_CheckedChanged(object sender, EventArgs e)
    {
      // Both radio buttons share this handler, so one switch fires it twice, once for each button;
      // each call reads radioButtonEncoding, so both calls set the same mode.
      if (radioButtonEncoding.Checked)
      {
        m_Operation = Base64Operation.encoding;
      }
      else
      {
        m_Operation = Base64Operation.decoding;
      }
      // Relabels the file captions, the link text and buttonOK to match the new mode.
      ApplyLanguage();
    }

    private void buttonSelectSourceFile_Click(object sender, EventArgs e)
    {
      DialogResult ret = openFileDialog1.ShowDialog();

      if (ret == DialogResult.OK)
      {
        textBoxSrcFile.Text = openFileDialog1.FileName;
      }
    }

    private void buttonSelectDstFile_Click(object sender, EventArgs e)
    {
      DialogResult ret = saveFileDialog1.ShowDialog();

      if (ret == DialogResult.OK)
      {
        textBoxDstFile.Text = saveFileDialog1.FileName;
      }
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      string srcFile = textBoxSrcFile.Text.Trim();
      string dstFile = textBoxDstFile.Text.Trim();

      #region Check source file 
      if (srcFile == "")
      {
        string msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Source file cannot be empty. Please populate");
        string cpt = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
        MessageBox.Show(msg, cpt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        textBoxSrcFile.Focus();
        return;
      }

      if (!File.Exists(srcFile))
      {
        string msg = String.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Specified source file '{0}' does not exist"), srcFile);
        string cpt = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
        MessageBox.Show(msg, cpt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        textBoxSrcFile.Focus();
        return;
      }
      #endregion
      #region Check Destination file 
      if (dstFile == "")
      {
        string msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file cannot be empty. Please populate");
        string cpt = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
        MessageBox.Show(msg, cpt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        textBoxDstFile.Focus();
        return;
      }


      // A bare name such as "out.txt" yields an empty directory, which Directory.Exists rejects,
      // so a full path is required.
      string dstDir = Path.GetDirectoryName(dstFile);
      if (!Directory.Exists(dstDir))
      {
        string msg = String.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination directory '{0}' does not exist"), dstDir);
        string cpt = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
        MessageBox.Show(msg, cpt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        textBoxDstFile.Focus();
        return;
      }

      string dstFileName = Path.GetFileName(dstFile);

      // Only the file-name part is checked here; the directory part was already checked by the
      // Directory.Exists test above.
      if (dstFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
      {
        string msg = String.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Destinationfile name '{0}' contains invalid characters."), dstFileName);
        string cpt = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
        MessageBox.Show(msg, cpt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        textBoxDstFile.Focus();
        return;
      }
      // This is an exact string comparison of the trimmed texts.
      if (srcFile == dstFile)
      {
        string msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file name cannot be identical to source file name");
        string cpt = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
        MessageBox.Show(msg, cpt, MessageBoxButtons.OK, MessageBoxIcon.Information);
        textBoxDstFile.Focus();
        return;
      }
      #endregion
      // Kept so the link label can open the result after the timer reports success.
      m_DstFile = dstFile;

      Base64FileEncoder encoder = new Base64FileEncoder();

      #region perape for work
      // Shared progress state is reset before the timer starts, so the first tick shows neither
      // the previous run's numbers nor its completion.
      this.m_CancellRequest = false;
      this.m_ReadbytesProggress = 0;
      this.m_PercentDonePrgress = 0;
      // A disabled buttonOK is the running flag that buttonCancel_Click tests, and the timer
      // re-enables it on completion.
      buttonOK.Enabled = false;
      toolStripProgressBar1.Value = 0;
      toolStripStatusLabel1.Visible = true;
      toolStripProgressBar1.Visible = true;
      buttonCancel.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->&Cancel");
      timer1.Enabled = true;
      this.Cursor = Cursors.AppStarting;
      // The timer keeps polling while this stays NotInitialised; only a status reported by
      // ProgressFnc ends the run.
      this.m_ProgressIndicator = ThreadProgressIndicator.NotInitialised;
      operationStartTime = DateTime.Now;
      #endregion

      // Passed to the encoder as its reporting period, and equal to timer1's 120 ms interval.
      int refreshOffsetMs = 120;
      if (m_Operation == Base64Operation.encoding)
        encoder.AsyncEncode(srcFile, dstFile, new Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest>(ProgressFnc), refreshOffsetMs);
      else
        encoder.AsyncDecode(srcFile, dstFile, new Func<long, double, ThreadProgressIndicator, ThreadStatusChageRequest>(ProgressFnc), refreshOffsetMs);
    }

    /// <summary>
    /// This function is called periodically from backgorund thread while executing long operation. 
    /// In this case it updates m_ReadbytesProggress and m_PercentDonePrgress variables
    /// </summary>
    /// <param name="readBytes"></param>
    /// <param name="PercentDone"></param>
    /// <returns></returns>
    private ThreadStatusChageRequest ProgressFnc(long readBytes, double PercentDone, ThreadProgressIndicator progressStatus)
    {
      // The three fields are written together under the lock, so timer1_Tick never sees a new
      // percentage alongside an old status.
      lock (lockObj)
      { // PercentDone, m_ReadbytesProggresssEncoded,m_Status are shared with GUI thrad that calls timer1_Tick. lock is nedeed
        this.m_ReadbytesProggress = readBytes;
        this.m_PercentDonePrgress = PercentDone;
        this.m_ProgressIndicator = progressStatus;
      }

      // Cancellation is only a request returned from the callback; the encoder decides when to
      // stop and reports Cancelled in a later call.
      if (m_CancellRequest)
      {
        return ThreadStatusChageRequest.StopWork;
      }
      else
      {
        return ThreadStatusChageRequest.Continue;
      }
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      lock (lockObj)
      { // PercentDone, m_ReadbytesProggresssEncoded,m_Status are shared with backrgound thread that calls ProgressFnc. lock is nedeed
        // The cast truncates, so 42.7 percent shows as 42 on the bar, whose range is the default 0
        // to 100.
        this.toolStripProgressBar1.Value = (int)this.m_PercentDonePrgress;
        this.toolStripProgressBar1.ToolTipText = this.m_PercentDonePrgress.ToString();

        DateTime now = DateTime.Now;
        TimeSpan span = now.Subtract(operationStartTime);
        double ts = span.TotalSeconds;

        // Estimated seconds left, scaled from elapsed time: 10 s elapsed at 25 percent gives 10 ×
        // (100/25 − 1) = 30 s. At 0 percent the double division gives infinity instead of
        // throwing.
        double eta = ts * (100 / this.m_PercentDonePrgress - 1);

        toolStripStatusLabel1.Text = String.Format("{0:00.0}% done; Processed {1:###,##0} bytes; Time Left: {2:0} s",
          this.m_PercentDonePrgress, this.m_ReadbytesProggress, eta);

        // The remaining steps run once, because timer1 is disabled at the end of this block.
        if (this.m_ProgressIndicator != ThreadProgressIndicator.NotInitialised)
        { // encodinig/decoding operation completed or is cancelled.
          if (m_ProgressIndicator == ThreadProgressIndicator.Success)
            linkLabelOpenFile.Visible = true;
          else
          {
            // Cleared so the link cannot open the output of a failed or cancelled run.
            m_DstFile = "";
            linkLabelOpenFile.Visible = false;
          }

          this.buttonOK.Enabled = true;
          this.toolStripProgressBar1.Value = 0;

          if (this.m_ProgressIndicator == ThreadProgressIndicator.Cancelled)
            toolStripStatusLabel1.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Last action cancelled by user.");
          else if (this.m_ProgressIndicator == ThreadProgressIndicator.Success)
          {
            double elapsed = DateTime.Now.Subtract(operationStartTime).TotalSeconds;
            // Splits whole seconds into minutes and seconds: 135.8 s becomes 135, then 2 min 15
            // sec.
            int sec = (int)elapsed % 60;
            int min = (int)elapsed / 60;
            if (min > 0)
              toolStripStatusLabel1.Text = String.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation completed sucessully. It took {0:###,##0} min {1:###,##0} sec"), min, sec);
            else
              toolStripStatusLabel1.Text = String.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation completed sucessully. It took {0:###,##0} sec"), sec);
          }
          else
            toolStripStatusLabel1.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Error Occured");

          this.toolStripStatusLabel1.Visible = true;
          this.toolStripProgressBar1.Visible = false;
          this.buttonCancel.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->&Close");
          this.Cursor = Cursors.Default;
          timer1.Enabled = false;
        }
      }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // An operation is running, so this button acts as Cancel and, after a Yes, only sets the
      // flag.
      if (!buttonOK.Enabled)
      { // cancel request
        String msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Are you sure you want to cancel this operation?");
        if (MessageBox.Show(msg, CommonGlobalization.Instance.Translate("<!--FileUtils-->Please Confirm"),
              MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
        {
          // The UI is not reset here; timer1_Tick does that when the worker reports Cancelled.
          this.m_CancellRequest = true;
        }
      }
      else if (PArentCloseRequest != null)
      {
        PArentCloseRequest(this, new EventArgs());
      }
    }

    /// <summary>
    /// Public, so the host can call it again to retranslate; the texts depend on m_Operation.
    /// </summary>
    public void ApplyLanguage()
    {
      this.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Base64 File Encode/Decode");
      groupBoxOperation.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation");
      radioButtonEncoding.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Base64 Encoding");
      radioButtonDecoding.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Base64 Decoding");
      if (m_Operation == Base64Operation.encoding)
      {
        labelSrcFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->File to encode:");
        labeldstFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Encoded file name:");
        linkLabelOpenFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Click to open last encoded file");
        buttonOK.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Encode");
      }
      else
      {
        labelSrcFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->File to decode:");
        labeldstFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Decoded file name:");
        linkLabelOpenFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Click to open last decoded file");
        buttonOK.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Decode");
      }

    }

    private void linkLabelOpenFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Opens the destination of the last successful run; the link is only shown after success.
      Utils.OpenWith(m_DstFile);
    }

    /// <summary>
    /// Shared by both text boxes: it accepts only file-list drags and shows a copy cursor for them.
    /// </summary>
    private void textBoxDstFile_DragEnter(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        e.Effect = DragDropEffects.Copy;
      }
      else
        e.Effect = DragDropEffects.None;
    }

    private void textBoxDstFile_DragDrop(object sender, DragEventArgs e)
    {
      // The cast holds because this handler is wired only to the two text boxes.
      TextBox box = (TextBox)sender;
      string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
      // Any count other than one is rejected, including an empty list.
      if (files.Length != 1)
      {
        MessageBox.Show("You dragged multiple items. You can drop only one file into text box.", "Please drag and drop single file", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // Only an existing file is accepted; a directory or a missing path gets its own message
      // below.
      if (File.Exists(files[0]))
      {
        box.Text = files[0];
        return;
      }

        if (Directory.Exists(files[0]))
        {
          MessageBox.Show("You dragged directory. You can drop only file into text box.", "Please drag and drop single file", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        MessageBox.Show("File does not exist", "Please drag and drop single file", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

    }
  }
