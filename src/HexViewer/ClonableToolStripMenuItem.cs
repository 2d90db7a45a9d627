/*
 * Clones a menu item by building a fresh instance and copying its event handlers and a fixed set
 * of appearance, behavior and layout properties onto it. Clone returns the copy as a plain
 * ToolStripMenuItem, so the same command can appear in a second menu without moving the original
 * item out of its owner.
 */
using System.Windows.Forms;

namespace HexViewer
{
    public class ClonableToolStripMenuItem : ToolStripMenuItem
    {
        public ClonableToolStripMenuItem() : base() { }

        /// <summary>
        /// Only the properties assigned below are carried over, and image and font objects are
        /// shared by reference with the original.
        /// </summary>
        public ToolStripMenuItem Clone()
        {
            // A new item with no owner, so it can be added to another strip while this item stays
            // where it is.
            ClonableToolStripMenuItem obj = new ClonableToolStripMenuItem();

            // First enumerate the Events property of this instance
            // and copy each event handler delegate to the new control's
            // Events property.
            obj.Events.AddHandlers(this.Events);

            // Now copy the various properties.
            obj.AccessibleName = this.AccessibleName;
            obj.AccessibleRole = this.AccessibleRole;
            obj.Alignment = this.Alignment;
            obj.AllowDrop = this.AllowDrop;
            obj.Anchor = this.Anchor;
            obj.AutoSize = this.AutoSize;
            obj.AutoToolTip = this.AutoToolTip;
            obj.BackColor = this.BackColor;
            obj.BackgroundImage = this.BackgroundImage;
            obj.BackgroundImageLayout = this.BackgroundImageLayout;
            obj.Checked = this.Checked;
            obj.CheckOnClick = this.CheckOnClick;
            obj.CheckState = this.CheckState;
            obj.DisplayStyle = this.DisplayStyle;
            obj.Dock = this.Dock;
            obj.DoubleClickEnabled = this.DoubleClickEnabled;
            obj.Enabled = this.Enabled;
            obj.Font = this.Font;
            obj.ForeColor = this.ForeColor;
            obj.Image = this.Image;
            obj.ImageAlign = this.ImageAlign;
            obj.ImageScaling = this.ImageScaling;
            obj.ImageTransparentColor = this.ImageTransparentColor;
            obj.Margin = this.Margin;
            obj.MergeAction = this.MergeAction;
            obj.MergeIndex = this.MergeIndex;
            obj.Name = this.Name;
            obj.Overflow = this.Overflow;
            obj.Padding = this.Padding;
            obj.RightToLeft = this.RightToLeft;
            obj.ShortcutKeys = this.ShortcutKeys;
            obj.ShowShortcutKeys = this.ShowShortcutKeys;
            obj.Tag = this.Tag;
            obj.Text = this.Text;
            obj.TextAlign = this.TextAlign;
            obj.TextDirection = this.TextDirection;
            obj.TextImageRelation = this.TextImageRelation;
            obj.ToolTipText = this.ToolTipText;
            // Available decides whether the copy is shown and laid out by its future owner.
            obj.Available = this.Available;

            // Copy the Size only when it is not computed automatically.
            if (!this.AutoSize)
            {
                // AutoSize was already copied above, so when it is true the owner computes the
                // size and a copied Size would not hold.
                obj.Size = this.Size;
            }

            return obj;
        }
    }
}
