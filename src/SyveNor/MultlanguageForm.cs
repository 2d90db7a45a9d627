/*
 * Gives a form the same two passes as MultilanguageControl. The first saves the default texts of
 * the form, its nested controls and its tool strip items into the shared CommonGlobalization
 * instance. The second sets each control's Text from the messages fetched under the form's Name
 * plus a dot. Both passes start from this.Name, so changing the Name between them changes which
 * messages are found.
 */
using System;
using System.Windows.Forms;
using Common_Globalization;
using System.Collections.Generic;

namespace SyveNor
{
    public class MultlanguageForm : Form
    {
        public void SaveDefaultTextMessages()
        {
            SaveDefaultTextMessages(this, this.Name);
        }

        /// <summary>
        /// A ToolStrip has its items handled first and is then registered like any other control;
        /// descendants receive Prefix unchanged.
        /// </summary>
        private void SaveDefaultTextMessages( Control ParentCt, String Prefix)
        {
            if (ParentCt is ToolStrip)
            {
                SaveMenuItemsTexts((ToolStrip) ParentCt, Prefix);
            }

            CommonGlobalization.Instance.addDefaultMessage(ParentCt, Prefix);
            if (ParentCt.HasChildren)
            {
                foreach (Control ct in ParentCt.Controls)
                {
                    CommonGlobalization.Instance.addDefaultMessage(ct,Prefix);
                    SaveDefaultTextMessages(ct, Prefix);
                }
            }
        }

        /// <summary>
        /// Menu items and buttons are registered under Prefix plus the strip name; only menu items
        /// are descended into.
        /// </summary>
        private void SaveMenuItemsTexts(ToolStrip ts, String Prefix)
        {
            foreach (ToolStripItem ctem in ts.Items)
            {
                if (ctem is ToolStripMenuItem)
                {
                    ToolStripMenuItem mnuctn = (ToolStripMenuItem)ctem;
                    CommonGlobalization.Instance.addDefaultMessage(mnuctn, Prefix+"."+ts.Name);
                    SaveMenuItemsTexts(mnuctn, Prefix + "."+ts.Name);
                }
                else if (ctem is ToolStripButton)
                {
                    ToolStripButton mnuctn = (ToolStripButton)ctem;
                    CommonGlobalization.Instance.addDefaultMessage(mnuctn, Prefix + "." + ts.Name);
                }
            }
        }

        /// <summary>
        /// Non-menu drop-down items are skipped. The prefix grows by one item name per level below
        /// the first, e.g. "F.menu" then "F.menu.Open".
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
        /// Controls whose Name has no key keep their current Text, and recursion still visits their
        /// children.
        /// </summary>
        private void ApplyControlsTextMessages(Control ctParent,  Dictionary <String,String> allBaseMessages)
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
        public void ApplyLanguageAuto()
        {
            Dictionary<String, String> allMessages = CommonGlobalization.Instance.Messages(this.Name + ".");
            ApplyControlsTextMessages(this, allMessages);
        }
    }
}
