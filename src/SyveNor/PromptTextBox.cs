/*
 * Shows prompt text in its own font and colour while the box is empty and unfocused, and can
 * select existing text on entry. WndProc sets m_DrawPrompt from focus messages. After native
 * painting, it draws the prompt unless UserPaint is on, in which case OnPaint draws it. Prompt
 * setters invalidate the control to force a repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveNor {
  public class PromptTextBox : TextBox {

    private bool m_FocusSelect = true;
    /// <summary>
    /// Cleared on focus gain and set on focus loss, so a focused box never shows the prompt.
    /// </summary>
    private bool m_DrawPrompt = true;
    private String m_PromptText = string.Empty;
    private Color m_PromptForeColor = SystemColors.GrayText;
    private Font m_PromptFont;
    const int WM_SETFOCUS = 7;
    const int WM_KILLFOCUS = 8;
    const int WM_ERASEBKGND = 14;
    const int WM_PAINT = 15;
    private IContainer components = null;

    public PromptTextBox() : base() {
      // Copies the current Font once; later Font changes leave the prompt font unchanged.
      PromptFont = this.Font;
      InitializeComponent();
    }

    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Category("Appearance")]
    [Description("Prompt text or empty box")]
    public String PromptText {
      get { return (m_PromptText); }
      // Trimmed, so " Name " becomes "Name"; a null value throws in Trim.
      set { m_PromptText = value.Trim(); Invalidate(); }
    }

    [Browsable(true)]
    [Description("Prompt color or empty box")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Category("Appearance")]
    public Color PromptForeColor {
      get { return (m_PromptForeColor); }
      set { m_PromptForeColor = value; Invalidate(); }
    }

    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Automatically select the text when box receives focus")]
    [Category("Behavior")]
    [Browsable(true)]
    public Font PromptFont {
      get { return m_PromptFont; }
      set { m_PromptFont = value; Invalidate(); }
    }

    public Boolean FocusSelect {
      get { return (m_FocusSelect); }
      set { m_FocusSelect = value; }
    }

    protected override void OnEnter(EventArgs e) {
      // Selects all only when text exists and FocusSelect is true.
      if (Text.Length > 0 && FocusSelect)
        SelectAll();
      base.OnEnter(e);
    }

    protected override void OnTextAlignChanged(EventArgs e) {
      base.OnTextAlignChanged(e);
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      if (m_DrawPrompt && Text.Length == 0) {
        DrawTextPrompt(e.Graphics);
      }//if m_DrawPrompt 
    }

    protected override void WndProc(ref Message m) {
      switch (m.Msg) {
        case WM_SETFOCUS:
          m_DrawPrompt = false;
          break;
        case WM_KILLFOCUS:
          m_DrawPrompt = true;
          break;
      } //switch m.Msg
      base.WndProc(ref m);

      // Runs after base.WndProc so the prompt lands over the native painting; skipped under
      // UserPaint, where OnPaint draws it.
      if (m.Msg == WM_PAINT &&
          m_DrawPrompt &&
          Text.Length == 0 &&
          !GetStyle(ControlStyles.UserPaint)) {
        DrawTextPrompt();
      } //if
    } //WndProc

    protected virtual void DrawTextPrompt() {
      // The Graphics from CreateGraphics is disposed when drawing ends.
      using (Graphics g = CreateGraphics()) {
        DrawTextPrompt(g);
      }//using g
    }

    protected virtual void DrawTextPrompt(Graphics g) {
      TextFormatFlags flags =
          TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
      Rectangle r = ClientRectangle;

      // Left shifts the rectangle one pixel right and one down; Center and Right shift it one
      // pixel down only.
      switch (TextAlign) {
        case HorizontalAlignment.Center:
          flags = flags | TextFormatFlags.HorizontalCenter;
          r.Offset(0, 1);
          break;

        case HorizontalAlignment.Left:
          flags = flags;
          r.Offset(1, 1);
          break;

        case HorizontalAlignment.Right:
          flags = flags | TextFormatFlags.Right;
          r.Offset(0, 1);
          break;
      }
      // BackColor fills behind the text, and EndEllipsis cuts a prompt wider than the box.
      TextRenderer.DrawText(g, m_PromptText, m_PromptFont, r,
          m_PromptForeColor, BackColor, flags);
    }

    protected override void Dispose(bool disposing) {
      // components comes from InitializeComponent and is released only when disposing is true.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
    }
  }
}
