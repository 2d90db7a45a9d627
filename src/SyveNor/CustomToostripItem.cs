/*
 * Hosts a BitwiseOperation control as a context-menu item and passes EditStyle and Length through
 * to it. It relays the control's ExitControl event with the same arguments. While a mouse button
 * is held on the item, moving the pointer drags the parent menu.
 */
#region using

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#endregion

namespace SyveNor
{

    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ContextMenuStrip)]
    class CustomToostripItem : ToolStripControlHost
    {
        /// <summary>
        /// True while no button is held. OnMouseDown clears it and records the press point in mX
        /// and mY.
        /// </summary>
        private bool IsMouseUp = true;
        private int mX;
        private int mY;

        public CustomToostripItem()
            : base(new BitwiseOperation())
        {
            ((BitwiseOperation)Control).ExitControl += new BitwiseOperation.ExitEventHandler(CustomToostripItem_ExitControl);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            IsMouseUp = false;
            mX = e.X;
            mY = e.Y;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            IsMouseUp = true;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Moves the parent by the pointer's offset from the press point. For example, a press at X
        /// 10 followed by a move to X 15 shifts Left by 5. This assumes Parent is a
        /// ContextMenuStrip.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs mea)
        {
            if (IsMouseUp)
                return;
            ((ContextMenuStrip)Parent).Left = ((ContextMenuStrip)Parent).Left + mea.X - mX;
            ((ContextMenuStrip)Parent).Top = ((ContextMenuStrip)Parent).Top + mea.Y - mY;
            base.OnMouseMove(mea);
        }

        private void CustomToostripItem_ExitControl(Byte[] bytes, Boolean CancelButtonPressed)
        {
            OnExitControl(bytes, CancelButtonPressed);
        }

        #region event ExitControl Event

        public delegate void ExitEventHandler(Byte[] bytes, Boolean CancelButtonPressed);

        /// <summary>
        /// ExitControl Event
        /// </summary>
        public event ExitEventHandler ExitControl;

        /// <summary>
        /// Fires ExitControl
        /// </summary>
        protected virtual Boolean OnExitControl(Byte[] bytes, Boolean CancelButtonPressed)
        {
            // Returns true whether or not anything subscribed.
            if (ExitControl != null)
                ExitControl(bytes, CancelButtonPressed);
            return true;
        }
        #endregion

        #region properties
        /// <summary>
        /// Write-only; each value goes straight to the hosted control.
        /// </summary>
        public HexViewerDataDispalyMode EditStyle
        {
            set
            {
                ((BitwiseOperation)Control).EditStyle = value;
            }
        }

        public LengthInBytes Length
        {
            set
            {
                ((BitwiseOperation)Control).Length = value;
            }
        }
        #endregion
    }
}
