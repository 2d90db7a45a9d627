/*
 * Records a control tree's default texts in the shared CommonGlobalization instance and later
 * writes translated texts back by control Name. Saving walks every child control and each tool
 * strip's items, passing a dotted prefix that starts with this control's Name; applying reads the
 * messages fetched for that Name plus a dot.
 */
using System;
using System.Windows.Forms;
using Common_Globalization;
using System.Collections.Generic;


namespace SyveNor
{
    public class MultilanguageControl : UserControl
    {
        public void SaveDefaultTextMessages()
        {
            SaveDefaultTextMessages(this, this.Name);
        }

        /// <summary>
        /// Nested controls all keep the caller's Prefix; only tool strip items get longer ones.
        /// </summary>
        private void SaveDefaultTextMessages(Control ParentCt, String Prefix)
        {
            if (ParentCt is ToolStrip)
            {
                SaveMenuItemsTexts((ToolStrip)ParentCt, Prefix);
            }

            CommonGlobalization.Instance.addDefaultMessage(ParentCt, Prefix);
            if (ParentCt.HasChildren)
            {
                foreach (Control ct in ParentCt.Controls)
                {
                    CommonGlobalization.Instance.addDefaultMessage(ct, Prefix);
                    SaveDefaultTextMessages(ct, Prefix);
                }
            }
        }

        /// <summary>
        /// Items get Prefix plus the strip name, e.g. "Main.menu" for strip "menu" in "Main"; items
        /// other than menu items and buttons are skipped.
        /// </summary>
        private void SaveMenuItemsTexts(ToolStrip ts, String Prefix)
        {
            foreach (ToolStripItem ctem in ts.Items)
            {
                if (ctem is ToolStripMenuItem)
                {
                    ToolStripMenuItem mnuctn = (ToolStripMenuItem)ctem;
                    CommonGlobalization.Instance.addDefaultMessage(mnuctn, Prefix + "." +ts.Name);
                    SaveMenuItemsTexts(mnuctn, Prefix + "." + ts.Name);
                }
                else if (ctem is ToolStripButton)
                {
                    ToolStripButton mnuctn = (ToolStripButton)ctem;
                    CommonGlobalization.Instance.addDefaultMessage(mnuctn, Prefix + "." + ts.Name);
                }
            }
        }

        /// <summary>
        /// Only the first drop-down level shares its parent's prefix, and deeper levels add their
        /// parent's name: under "Main.menu", File's child Open gets "Main.menu" and Open's child
        /// Recent gets "Main.menu.Open".
        /// </summary>
        private void SaveMenuItemsTexts(ToolStripMenuItem ts, String Prefix)
        {
            foreach (ToolStripItem ctem in ts.DropDownItems)
            {
                if (ctem is ToolStripMenuItem)
                {
                    ToolStripMenuItem mnuctn = (ToolStripMenuItem)ctem;
                    CommonGlobalization.Instance.addDefaultMessage(mnuctn, Prefix);
                    SaveMenuItemsTexts(mnuctn, Prefix + "." + mnuctn.Name);
                }
            }
        }
        /// <summary>
        /// Lookup uses the bare control Name as key; tool strip items are not in Controls, so their
        /// text is not set here.
        /// </summary>
        private void ApplyControlsTextMessages(Control ctParent, Dictionary<String, String> allBaseMessages)
        {
            if (allBaseMessages.ContainsKey(ctParent.Name))
            {
                ctParent.Text = allBaseMessages[ctParent.Name];
            }
            foreach (Control ct in ctParent.Controls)
            {
                ApplyControlsTextMessages(ct, allBaseMessages);
            }
        }

        public void ApplyControlsTextMessages()
        {

            Dictionary <String,String> allMessages = CommonGlobalization.Instance.Messages(this.Name + ".");
            ApplyControlsTextMessages(this, allMessages);
        }
    }
}
