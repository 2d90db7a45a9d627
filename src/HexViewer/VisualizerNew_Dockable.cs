/*
 * Dockable window hosting a FileViewerExtended; it forwards the viewer's address changes through
 * AddressChanged and turns Ctrl+G into GoToRequested. Stream, active address, color map changes,
 * cleanup and shutdown are passed straight to the viewer, and the title shows the viewer's virtual
 * size. Closing only hides the window unless Controller.ForcedClosing is set, in which case the
 * viewer is shut down.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using SyveNor;
using SyveNor.WinForms;

namespace HexViewer
{
    public partial class VisualizerNew_Dockable : DockContent
    {
        public event EventHandler<GenericEventArg<long>> AddressChanged;
        public event EventHandler<EventArgs> GoToRequested;

        public VisualizerNew_Dockable()
        {
            InitializeComponent();
            Cleanup();

            // KeyPreview lets the form receive Ctrl+G even while the viewer has focus.
            KeyPreview = true;
            fileViewerExtended1.AddressChanged += new EventHandler<GenericEventArg<long>>(fileViewerExtended1_AddressChanged);
            fileViewerExtended1.PropertyValueChaged += new EventHandler<EventArgs>(FileViewerExtended1_PropertyValueChaged); ;
            Text = "Visualizer";
        }

        private void FileViewerExtended1_PropertyValueChaged(object sender, EventArgs e)
        {
            // The title carries the virtual size with separators, e.g. a width of 1024 and a
            // height of 300 give Visualizer 1,024 x 300.
            Text = String.Format("Visualizer {0:###,##0} x {1:###,##0}",fileViewerExtended1.FileViewer.VirtualSize.Width, fileViewerExtended1.FileViewer.VirtualSize.Height);
        }

        void fileViewerExtended1_AddressChanged(object sender, SyveNor.GenericEventArg<long> e)
        {
            if (AddressChanged != null)
            {
                AddressChanged(this, e);
            }
        }

        public void ApplyLanguage()
        {
        }
        public void Cleanup()
        {
            Text = "Visualizer";
            fileViewerExtended1.Cleanup();
        }
        public void ColorMapChaged()
        {
            fileViewerExtended1.ColorMapChanged();
        }
        public long ActiveAddress
        {
            get
            {
                return fileViewerExtended1.ActiveAddress;
            }
            set
            {
                fileViewerExtended1.ActiveAddress = value;
            }
        }

        public System.IO.Stream FileStream
        {
            get
            {
                return fileViewerExtended1.FileStream;
            }
            set
            {
                // The stream is assigned before the title is built, so the size is read after the
                // viewer has the new stream.
                fileViewerExtended1.FileStream = value;
                Text = String.Format("Visualizer {0:###,##0} x {1:###,##0}", fileViewerExtended1.FileViewer.VirtualSize.Width, fileViewerExtended1.FileViewer.VirtualSize.Height); 
            }

        }

        public void ShutDown()
        {
            fileViewerExtended1.ShutDown();
        }

        private void Visualizer_Dockable_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps the window and its viewer alive, so it can be shown again
            // later.
            if (!Controller.ForcedClosing)
            {
                Hide();
                e.Cancel = true;
            }
            else
            {
                ShutDown();
            }
        }

        private void Visualizer_Dockable_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void VisualizerNew_Dockable_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void VisualizerNew_Dockable_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must be exactly Control, so Ctrl+Shift+G is ignored.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.G)
            {
                if (GoToRequested != null)
                {
                    GoToRequested(this, EventArgs.Empty);
                }
            }
        }
    }
}
