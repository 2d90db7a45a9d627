//A transparent label, e.g. to put text on top of a progress bar.

using System.Windows.Forms;

namespace SyveNor
{
    class TransparentLabelV2 : Label
     {
           public TransparentLabelV2()
         {
               // Double buffering would paint an opaque buffer over whatever lies behind the
               // label.
               this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, false);
           }
           protected override CreateParams CreateParams
         {
               get
               {
                       var cp = base.CreateParams;
                       // 0x20 is WS_EX_TRANSPARENT, so controls underneath are painted first and
                       // show through.
                       cp.ExStyle |= 0x20;
                       return cp;
               }
         }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //Do not let it draw its own background
        }

      

    }
}
