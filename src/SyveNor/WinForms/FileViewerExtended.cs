/*
 * Wraps a FileViewer with a property grid of viewer settings, a two-row list describing the
 * selected and hot positions, a decimal/hexadecimal selector and a status strip. At construction
 * the settings in HexViewer.Settings.Instance are read into a ViewerProperties object shown in the
 * grid. Grid edits are pushed to both the settings and the viewer, and setting changes raised by
 * the viewer are written back into the grid object and the settings. Location events from the
 * viewer fill the two position slots and set a dirty flag, which a 30 ms timer checks before
 * rebuilding the list. Assigning FileName or FileStream shows or hides the child controls, and
 * while the viewer is hidden OnPaint draws a centred message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using HexViewer;
using SyveNor;

namespace SyveNor.WinForms
{
  public partial class FileViewerExtended : UserControl
  {
    /// <summary>
    /// Raised from fileViewer1_CurrentLocationChanged with the new selected address, and only when
    /// the selected location changes.
    /// </summary>
    public event EventHandler<GenericEventArg<long>> AddressChanged;
    /// <summary>
    /// Raised after a viewer setting changes, whether it was edited in the property grid or raised
    /// by the viewer itself.
    /// </summary>
    public event EventHandler<EventArgs> PropertyValueChaged;
    /// <summary>
    /// Message ids used in ProcessCmdKey so that only key-down messages, including those with Alt
    /// held, trigger shortcuts.
    /// </summary>
    private const int WM_KEYDOWN = 0x0100;
    private const int WM_SYSKEYDOWN = 0x0104;

    /// <summary>
    /// Slot 0 describes the selected location and slot 1 the hot location, and each is one row of
    /// objectListViewSelectionInfo.
    /// </summary>
    PositionDataItem[] dataItems = new PositionDataItem[2];

    /// <summary>
    /// InitializeComponent must run first, because refresHPropertiesFromSettings writes into
    /// propertyGrid1, olvColumnValue and fileViewer1. The viewer's change events are subscribed
    /// only after the initial values are applied, so those first assignments never reach the
    /// write-back handlers.
    /// </summary>
    public FileViewerExtended()
    {
      InitializeComponent();
      this.ShowStatusBar = true;
      var props = this.refresHPropertiesFromSettings();
      this.fileViewer1.PixelsPerLine = props.Width;
      this.fileViewer1.ZoomFactor = (int)props.Zoom;
      this.fileViewer1.BytesPerPixel = props.Density;
      this.fileViewer1.VisualizerMode = props.Mode;
      this.fileViewer1.ZoomChanged += new EventHandler<EventArgs>(fileViewer1_ZoomChanged);
      this.fileViewer1.ImageWidthChanged += new EventHandler<EventArgs>(fileViewer1_ImageWidthChanged);
      this.fileViewer1.DensityChanged += new EventHandler<EventArgs>(fileViewer1_DensityChanged);
      this.fileViewer1.VisualizerModeChanged += new EventHandler<EventArgs>(fileViewer1_VisualizerModeChanged);
      this.fileViewer1.ColorMapChanged += new EventHandler<EventArgs>(fileViewer1_ColorMapChanged);
      this.fileViewer1.PropertyGridVisiblityChanged += new EventHandler<EventArgs>(fileViewer1_PropertyGridVisiblityChanged);

      // When the stored mode is Decimal, checking that button raises
      // radioButtonDecimal_CheckedChanged, which stores the same mode back into the settings and
      // reloads the list.
      if (HexViewer.Settings.Instance.VisualizerAddressViewMode == AddressViewMode.Decimal)
      {
        radioButtonDecimal.Checked = true;
      }
      else
      {
        radioButtonHexadecimal.Checked = true;
      }
      this.ApplyLanguage();
      // The aspect getters below read the settings each time a row is rendered, so a change of
      // number base shows up on the next SetObjects.
      this.objectListViewSelectionInfo.SetObjects(this.dataItems);

      this.olvColumnName.AspectGetter = (x) =>
      {
        return ((PositionDataItem)x).Name;
      };

      // A negative Column marks a slot with no valid position, as set by Cleanup or by an event
      // whose position is off the image. When one pixel covers several bytes, a byte range is
      // shown. For example, hexadecimal address 0x100 with density 4 gives "100 - 103", and
      // decimal 1000 with density 4 gives "1,000 - 1,003" under a comma-grouping culture.
      this.olvColumnAddress.AspectGetter = (x) =>
      {
        var pd = (PositionDataItem)x;
        if (pd.Column >= 0)
        {
          int density = (int)HexViewer.Settings.Instance.VisualizerDensity;
          if (density == 1)
          {
            if (HexViewer.Settings.Instance.VisualizerAddressViewMode == AddressViewMode.Hexadecimal)
            {
              // "X2" pads to at least two hex digits, so address 5 shows as "05", while larger
              // values are never truncated.
              return pd.Address.ToString("X2");
            }
            else
            {
              // The "###,##0" pattern groups digits and always keeps at least one, so 0 shows as
              // "0" and 12345 as "12,345" under a comma-grouping culture.
              return pd.Address.ToString("###,##0");
            }
          }
          else
          {
            if (HexViewer.Settings.Instance.VisualizerAddressViewMode == AddressViewMode.Hexadecimal)
            {
              return string.Format("{0:X2} - {1:X2}", pd.Address, pd.Address + density - 1);
            }
            else
            {
              return string.Format("{0:###,##0} - {1:###,##0}", pd.Address, pd.Address + density - 1);
            }
          }
        }
        else
        {
          return "N/A";
        }
      };

      // The Color cell holds no text, because objectListViewSelectionInfo_FormatCell paints its
      // background instead.
      this.olvColumnColor.AspectGetter = (x) =>
      {
        if (((PositionDataItem)x).Column>= 0)
        {
          return "";
        }
        else
        {
          return "N/A";
        }
      };

      this.olvColumnRow.AspectGetter = (x) =>
      {
        PositionDataItem pd = (PositionDataItem)x;
        if (pd.Column >= 0)
        {
          if (HexViewer.Settings.Instance.VisualizerAddressViewMode == AddressViewMode.Hexadecimal)
          {
            return pd.Row.ToString("X2");
          }
          else
          {
            return pd.Row.ToString("###,##0");
          }
        }
        else
        {
          return "N/A";
        }
      };

      this.olvColumnColumn.AspectGetter = (x) =>
      {
        PositionDataItem pd = (PositionDataItem)x;
        if (pd.Column >= 0)
        {
          if (HexViewer.Settings.Instance.VisualizerAddressViewMode == AddressViewMode.Hexadecimal)
          {
            return pd.Column.ToString("X2");
          }
          else
          {
            return pd.Column.ToString("###,##0");
          }
        }
        else
        {
          return "N/A";
        }
      };

      this.olvColumnValue.AspectGetter = (x) =>
      {
        PositionDataItem pd = (PositionDataItem)x;
        if (pd.Column >= 0)
        {
          if (HexViewer.Settings.Instance.VisualizerAddressViewMode == AddressViewMode.Hexadecimal)
          {
            return pd.Value.ToString("X2");
          }
          else
          {
            return pd.Value.ToString("###,##0");
          }
        }
        else
        {
          return "N/A";
        }
      };

      // Indexes the active colour map's descriptions by the byte value, so the index lies in
      // 0..255.
      this.olvColumnComment.AspectGetter = (x) =>
      {
        PositionDataItem pd = (PositionDataItem)x;
        if (pd.Column >= 0)
        {
          var cm = HexViewer.Settings.Instance.ActiveVisualizerColorMap();
          return cm.ColorDescriptions[(int)pd.Value];
        }
        else
        {
          return "N/A";
        }
      };
    }

    private void fileViewer1_PropertyGridVisiblityChanged(object sender, EventArgs e)
    {
      this.propertyGrid1.Visible = this.fileViewer1.PropertyGridVisible;
    }

    /// <summary>
    /// Rewrites the grid object and reassigns SelectedObject so the grid re-reads it, then makes
    /// the chosen map active in the settings. The viewer receives the colours of the map whose name
    /// matches; if no name matches its ColorMap is left unchanged, and if several match the last
    /// one wins. Unlike the other viewer handlers, this one does not raise PropertyValueChaged.
    /// </summary>
    private void fileViewer1_ColorMapChanged(object sender, EventArgs e)
    {
      ViewerProperties props = (ViewerProperties)this.propertyGrid1.SelectedObject;
      props.ColorMap = this.fileViewer1.ColorMapName;
      this.propertyGrid1.SelectedObject = props;
      HexViewer.Settings.Instance.VisualizerSetActiveMap(fileViewer1.ColorMapName);
      List<HexViewer.VisualizerColorMap> maps = HexViewer.Settings.Instance.VisualizerColorMaps;
      foreach (var cm in maps)
      {
        if (cm.Name == fileViewer1.ColorMapName)
        {
          fileViewer1.ColorMap = cm.Colors;
        }
      }
    }

    private void fileViewer1_VisualizerModeChanged(object sender, EventArgs e)
    {
      ViewerProperties props = (ViewerProperties)this.propertyGrid1.SelectedObject;
      props.Mode = this.fileViewer1.VisualizerMode;
      this.propertyGrid1.SelectedObject = props;
      HexViewer.Settings.Instance.VisualizerDisplayMode = props.Mode;
      if (PropertyValueChaged != null)
      {
        this.PropertyValueChaged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Mirrors the viewer's bytes-per-pixel into the grid and the settings, and switches the Value
    /// column header between "Value" for density 1 and "Average Value" otherwise.
    /// </summary>
    private void fileViewer1_DensityChanged(object sender, EventArgs e)
    {
      ViewerProperties props = (ViewerProperties)this.propertyGrid1.SelectedObject;
      props.Density = fileViewer1.BytesPerPixel;
      this.propertyGrid1.SelectedObject = props;
      HexViewer.Settings.Instance.VisualizerDensity = (ushort)props.Density;
      if (HexViewer.Settings.Instance.VisualizerDensity == 1)
      {
        this.olvColumnValue.Text = "Value";
      }
      else
      {
        this.olvColumnValue.Text = "Average Value";
      }
      if (PropertyValueChaged != null)
      {
        this.PropertyValueChaged(this, EventArgs.Empty);
      }
    }

    private void fileViewer1_ImageWidthChanged(object sender, EventArgs e)
    {
      ViewerProperties props = (ViewerProperties)this.propertyGrid1.SelectedObject;
      props.Width = fileViewer1.PixelsPerLine;
      this.propertyGrid1.SelectedObject = props;
      HexViewer.Settings.Instance.VisualizerBytesPerLine = (ushort)props.Width;
      if (PropertyValueChaged != null)
      {
        this.PropertyValueChaged(this, EventArgs.Empty);
      }
    }

    private void fileViewer1_ZoomChanged(object sender, EventArgs e)
    {
      ViewerProperties props = (ViewerProperties)this.propertyGrid1.SelectedObject;
      props.Zoom = (ZoomFactorEnum)fileViewer1.ZoomFactor;
      this.propertyGrid1.SelectedObject = props;
      HexViewer.Settings.Instance.VisualizerZoomFactor = (ushort)props.Zoom;
      if (PropertyValueChaged != null)
      {
        this.PropertyValueChaged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The translated "Selected" text is compared again in objectListViewSelectionInfo_FormatCell
    /// to tell the two rows apart, so both places must use the same key. The dirty flag makes the
    /// next timer tick show the new names.
    /// </summary>
    public void ApplyLanguage()
    {
      this.dataItems[0].Name = Common_Globalization.CommonGlobalization.Instance.
        Translate("<!--Visualizer-->Selected");
      this.dataItems[1].Name = Common_Globalization.CommonGlobalization.Instance.
        Translate("<!--Visualizer-->Hot");
      this.m_DisplayDataChanged = true;
    }

    /// <summary>
    /// Setting both Columns to -1 makes any later render of the slots show "N/A". The list is
    /// emptied and hidden along with the viewer, grid and number-base selector.
    /// </summary>
    public void Cleanup()
    {
      this.fileViewer1.Clear();
      this.dataItems[0].Column = -1;
      this.dataItems[1].Column = -1;
      this.objectListViewSelectionInfo.SetObjects(null);
      this.objectListViewSelectionInfo.Visible = false;
      this.fileViewer1.FileName = null;
      this.fileViewer1.FileStream = null;
      this.fileViewer1.Visible = false;
      this.propertyGrid1.Visible = false;
      this.objectListViewSelectionInfo.Visible = false;
      this.groupBox1.Visible = false;
      this.toolStripStatusLabelName.Text = "";
      this.toolStripStatusLabelSize.Text = "";
     }

    /// <summary>
    /// After the viewer receives the name, whether its FileStream is non-null decides whether the
    /// child controls are shown. If anything throws, the viewer is reset, everything is hidden and
    /// the status text is restored before the exception is rethrown.
    /// </summary>
    public string FileName
    {
      get
      {
        return this.fileViewer1.FileName;
      }
      set
      {
        try
        {
          this.fileViewer1.FileName = value;

          propertyGrid1.Visible = (this.fileViewer1.FileStream != null);
          objectListViewSelectionInfo.Visible = propertyGrid1.Visible;
          fileViewer1.Visible = propertyGrid1.Visible;
          groupBox1.Visible = propertyGrid1.Visible;
          if (string.IsNullOrEmpty(value))
          {
            this.toolStripStatusLabelName.Text = "No file is open";
            this.toolStripStatusLabelSize.Text = "";

          }
          else
          {
            this.toolStripStatusLabelName.Text = "File Name: " + Path.GetFileName(value);
            // Prints the stream length twice from the same argument. For example, 4096 bytes shows
            // as "4,096 Dec/1000 Hex".
            this.toolStripStatusLabelSize.Text = string.Format("| Size: {0:###,##0} Dec/{0:X2} Hex", this.fileViewer1.FileStream.Length);
          }
        }
        catch (Exception ex)
        {
          this.fileViewer1.FileName = null ;
          this.fileViewer1.FileStream = null;
          this.fileViewer1.Clear();
          fileViewer1.Visible = false;
          propertyGrid1.Visible = false;
          objectListViewSelectionInfo.Visible = false;
          groupBox1.Visible = false;
          this.toolStripStatusLabelName.Text = "No File is open";
          this.toolStripStatusLabelSize.Text = "";

          throw ex;
        }
      }
    }

    /// <summary>
    /// loadInProgress is true while the viewer takes the stream, which selects the "Loading..."
    /// text in OnPaint, and it is cleared before the setter returns. Controls are visible exactly
    /// when the value is non-null.
    /// </summary>
    public Stream FileStream
    {
      get
      {
        return this.fileViewer1.FileStream;
      }
      set
      {
        this.loadInProgress = true;
        this.Invalidate();
        this.fileViewer1.FileStream = value;
        this.propertyGrid1.Visible = (value != null);
        objectListViewSelectionInfo.Visible = (value != null);
        this.fileViewer1.Visible = propertyGrid1.Visible;
        this.groupBox1.Visible = (value != null);
        this.toolStripStatusLabelName.Text = "";
        if (value != null)
        {
          this.toolStripStatusLabelSize.Text = string.Format("| Size: {0:###,##0} Dec/{0:X2} Hex", this.fileViewer1.FileStream.Length);
        }
        this.fileViewer1.Visible = this.propertyGrid1.Visible;
        this.loadInProgress = false;
      }
    }

    public FileViewer FileViewer
    {
      get
      {
        return this.fileViewer1;
      }
    }

    public long ActiveAddress
    {
      get { return this.fileViewer1.CurrentAddress; }
      set { this.fileViewer1.CurrentAddress = value; }
    }

    [DefaultValue(true)]
    public bool ShowStatusBar
    {
      get
      {
        return this.statusStrip1.Visible;
      }
      set
      {
        this.statusStrip1.Visible = value;
      }
    }
    /// <summary>
    /// Ctrl+G opens the viewer's go-to dialog, and the key is still passed to the base
    /// implementation rather than being reported as handled.
    /// </summary>
    protected override bool ProcessCmdKey(
         ref Message msg,
         Keys keyData
     )
    {
      if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
      {
        if (keyData == (Keys.Control | Keys.G))
        {
          this.fileViewer1.ShowGoToDialog();
        }
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    private bool loadInProgress = false;
    /// <summary>
    /// When the viewer is hidden, the message is centred in the client area. For example, text
    /// 80×13 in a 289×368 control is drawn at x = 104.5 and y = 177.5.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      if (!this.fileViewer1.Visible)
      {
        string txt;
        if (this.loadInProgress)
        {
          txt = "Loading...";
        }
        else
        {
          txt = "No file is open.";
        }
        var sz = e.Graphics.MeasureString(txt, this.Font);
        float x, y;
        x = (this.ClientSize.Width - sz.Width) / 2f;
        y = (this.ClientSize.Height - sz.Height) / 2f;
        e.Graphics.DrawString(txt, this.Font, System.Drawing.SystemBrushes.WindowText,
          x, y);
      }
      base.OnPaint(e);
    }

    public void ColorMapChanged()
    {
      ViewerProperties props = this.refresHPropertiesFromSettings();
    }

    /// <summary>
    /// Builds a fresh ViewerProperties from the settings, puts it in the grid, and returns it for
    /// the caller to apply to the viewer. A stored width of 0 falls back to Pixels_256. The colour
    /// map names are copied in settings order into both the viewer and the grid's list of choices.
    /// </summary>
    private ViewerProperties refresHPropertiesFromSettings()
    {
      ViewerProperties props = new ViewerProperties();
      props.Width = (PixelsPerLineEnum)HexViewer.Settings.Instance.VisualizerBytesPerLine;
      if ((int)props.Width == 0) { props.Width = PixelsPerLineEnum.Pixels_256; }
      props.Zoom = (ZoomFactorEnum)HexViewer.Settings.Instance.VisualizerZoomFactor;
      props.Density = (BytesPerPixel)HexViewer.Settings.Instance.VisualizerDensity;
      props.Mode = HexViewer.Settings.Instance.VisualizerDisplayMode;
      if (HexViewer.Settings.Instance.VisualizerDensity == 1)
      {
        this.olvColumnValue.Text = "Value";
      }
      else
      {
        this.olvColumnValue.Text = "Average Value";
      }
      var maps = HexViewer.Settings.Instance.VisualizerColorMaps;
      var cmaps = new string[maps.Count];
      for (int i = 0; i < HexViewer.Settings.Instance.VisualizerColorMaps.Count; i++)
      {
        cmaps[i] = HexViewer.Settings.Instance.VisualizerColorMaps[i].Name;
      }
      this.fileViewer1.ColorMaps = cmaps;
      props.AvailableColorMapValues = cmaps;
      props.ColorMap = HexViewer.Settings.Instance.ActiveVisualizerColorMap().Name;
      this.propertyGrid1.SelectedObject = props;
      return props;
    }

    public void ShutDown()
    {
      this.fileViewer1.ShutDown();
    }

    /// <summary>
    /// Switches on the property descriptor's name rather than the displayed label. Each case writes
    /// the new value to the settings and then to the viewer. The (ushort)(int) casts first unbox
    /// the boxed value to int before narrowing it.
    /// </summary>
    private void propertyGrid1_PropertyValueChanged(object s,
      PropertyValueChangedEventArgs e)
    {
      string name = e.ChangedItem.Label;
      object value = e.ChangedItem.Value;
      object old = e.OldValue;

      string propName = e.ChangedItem.PropertyDescriptor.Name;
      switch (propName)
      {
        case "Density":
          HexViewer.Settings.Instance.VisualizerDensity = (ushort)(int)e.ChangedItem.Value;
          fileViewer1.BytesPerPixel = (BytesPerPixel)e.ChangedItem.Value;
          if (HexViewer.Settings.Instance.VisualizerDensity == 1)
          {
            this.olvColumnValue.Text = "Value";
          }
          else
          {
            this.olvColumnValue.Text = "Average Value";
          }
          break;
        // If no map has the chosen name, the viewer keeps its current colours, although the
        // settings have already been told to activate that name.
        case "ColorMap":
          string mapName = (string)e.ChangedItem.Value;
          HexViewer.Settings.Instance.VisualizerSetActiveMap(mapName);
          List<HexViewer.VisualizerColorMap> maps = HexViewer.Settings.Instance.VisualizerColorMaps;
          foreach (var cmap in maps)
          {
            if (cmap.Name == mapName)
            {
              fileViewer1.ColorMap = cmap.Colors;
            }
          }
          break;
        case "Width":
          HexViewer.Settings.Instance.VisualizerBytesPerLine = (ushort)(int)e.ChangedItem.Value;
          fileViewer1.PixelsPerLine = (PixelsPerLineEnum)e.ChangedItem.Value;
          break;
        case "Zoom":
          HexViewer.Settings.Instance.VisualizerZoomFactor = (ushort)(int)e.ChangedItem.Value;
          fileViewer1.ZoomFactor = (int)e.ChangedItem.Value;
          break;
        // The viewer is cleared and refreshed so the image is drawn again in the new layout.
        case "Mode":
          HexViewer.Settings.Instance.VisualizerDisplayMode = (HexViewer.VisualizerDisplayMode)e.ChangedItem.Value;
          fileViewer1.VisualizerMode = (HexViewer.VisualizerDisplayMode)e.ChangedItem.Value;
          fileViewer1.Clear();
          fileViewer1.Refresh();
          break;
      }

      if (PropertyValueChaged != null)
      {
        this.PropertyValueChaged(this, EventArgs.Empty);
      }
    }

    private void fileViewer1_LocationChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Forwards the address to AddressChanged subscribers, then fills slot 0. Its colour comes from
    /// the active map in the settings, indexed by the byte value, whereas the hot slot takes the
    /// colour from the event. A negative X or Y marks the slot as out of range.
    /// </summary>
    private void fileViewer1_CurrentLocationChanged(object sender, LocationChangedEventArgs e)
    {
      if (this.AddressChanged != null)
      {
        GenericEventArg<long> ev = new GenericEventArg<long>(e.Address, "Address");
        this.AddressChanged(this, ev);
      }

      var tmp = this.fileViewer1.GlobalCurrentLocation;
      this.dataItems[0].Address = e.Address;
      this.dataItems[0].Value = (byte)e.Value;
      this.dataItems[0].Color = HexViewer.Settings.Instance.ActiveVisualizerColorMap().Colors[e.Value];
      this.dataItems[0].Column = e.Position.X;
      this.dataItems[0].Row = e.Position.Y;
      this.dataItems[0].OutOfRange = e.Position.Y < 0 || e.Position.X < 0;
      this.m_DisplayDataChanged = true;
    }

    /// <summary>
    /// Runs on every change of the hot location. It only stores data and sets the dirty flag,
    /// leaving the list rebuild to the timer.
    /// </summary>
    private void fileViewer1_HotLocationChanged(object sender, LocationChangedEventArgs e)
    {
      this.dataItems[1].Address = e.Address;
      this.dataItems[1].Value = (byte)e.Value;
      this.dataItems[1].Color = e.Color;
      this.dataItems[1].Row = e.Position.Y;
      this.dataItems[1].Column = e.Position.X;
      this.dataItems[1].OutOfRange = e.Position.Y < 0 || e.Position.X < 0;
      this.m_DisplayDataChanged = true;
    }

    /// <summary>
    /// Set by the location and language handlers and cleared by timer1_Tick, so bursts of events
    /// cause at most one list rebuild per 30 ms tick.
    /// </summary>
    private bool m_DisplayDataChanged = false;
    private void timer1_Tick(object sender, EventArgs e)
    {
      if (this.m_DisplayDataChanged)
      {
        this.m_DisplayDataChanged = false;
        this.objectListViewSelectionInfo.SetObjects(dataItems);
      }
    }

    /// <summary>
    /// Only the Color column is painted. The row is recognised as the selected one by comparing its
    /// Name with the translated "Selected" text, and any other row gets the hot colour. Rows
    /// without a valid position keep the item's own background.
    /// </summary>
    private void objectListViewSelectionInfo_FormatCell(object sender, BrightIdeasSoftware.FormatCellEventArgs e)
    {
      BrightIdeasSoftware.OLVListItem item = e.Item;
      if (e.Column == this.olvColumnColor)
      {
        var data = (PositionDataItem)item.RowObject;
        if (data.Column >= 0)
        {
          if (data.Name == Common_Globalization.CommonGlobalization.Instance.
        Translate("<!--Visualizer-->Selected"))
          {
            e.SubItem.BackColor = this.dataItems[0].Color;
          }
          else
          {
            e.SubItem.BackColor = this.dataItems[1].Color;
          }

        }
        else
        {
          e.SubItem.BackColor = e.Item.BackColor;
        }
      }
    }

    private void hexadecimalToolStripMenuItem_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Both radio buttons are wired here, so a switch runs this twice. Each run reads
    /// radioButtonDecimal.Checked, so the stored mode ends up consistent, and the list is reloaded
    /// at once rather than through the dirty flag.
    /// </summary>
    private void radioButtonDecimal_CheckedChanged(object sender, EventArgs e)
    {
      if (radioButtonDecimal.Checked)
      {
        HexViewer.Settings.Instance.VisualizerAddressViewMode = SyveNor.AddressViewMode.Decimal;
      }
      else
      {
        HexViewer.Settings.Instance.VisualizerAddressViewMode = SyveNor.AddressViewMode.Hexadecimal;
      }
      this.objectListViewSelectionInfo.SetObjects(dataItems);
    }

    /// <summary>
    /// Places the two radio buttons side by side, directly after the auto-sized label, whenever the
    /// panel is resized.
    /// </summary>
    private void groupBox1_Resize(object sender, EventArgs e)
    {
      radioButtonDecimal.Left = labelDisplayNumbersAs.Left + labelDisplayNumbersAs.Width;
      radioButtonHexadecimal.Left = radioButtonDecimal.Left + radioButtonDecimal.Width;
    }

    /// <summary>
    /// The viewer is visible only while a stream is loaded and this control is itself visible.
    /// </summary>
    private void FileViewerExtended_VisibleChanged(object sender, EventArgs e)
    {
      this.fileViewer1.Visible = this.fileViewer1.FileStream != null && this.Visible;
    }
  }
}
