/*
 * Wraps the disk map control in a dockable window. Adding entries, clearing, applying changes and
 * switching language are passed straight to the inner control, and its go-to requests are
 * re-raised with this window as sender. Closing the window only hides it unless
 * Controller.ForcedClosing is set, so the same instance and its entries stay available.
 */
using System;

namespace HexViewer
{
    public partial class MapOfEntireDisk_Dockable : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        public event EventHandler<EventArgsLong> GoToRequested;


        public MapOfEntireDisk_Dockable()
        {
            InitializeComponent();
            this.MapOfEntireDisk.GoToRequested += mapOfEntireDisk_GoToRequested;
        }

        public TreeNode<DiskMapEntry> AddEntry(TreeNode<DiskMapEntry> Parent, string Name, UInt64 StartAddress, UInt64 Length, string AddtlInfo)
        {
            return this.MapOfEntireDisk.AddEntry(Parent, Name, StartAddress, Length, AddtlInfo);
        }

        public void Clear()
        {
            this.MapOfEntireDisk.Clear();
        }

        public void ApplyChanges()
        {
            this.MapOfEntireDisk.ApplyChanges();
        }




        private void mapOfEntireDisk_GoToRequested(object sender, EventArgsLong e)
        {
            if (GoToRequested != null)
                GoToRequested(this, e);
        }

        private void MapOfEntireDisk_Dockable_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!Controller.ForcedClosing)
            {
                this.Hide();
                // Cancelling the close keeps the window from being disposed, so it can be shown
                // again; only a forced closing lets it really close.
                e.Cancel = true;
            }
        }

        public void ApplyLanguage()
        {
            this.MapOfEntireDisk.ApplyLanguage();
        }
    }
}
