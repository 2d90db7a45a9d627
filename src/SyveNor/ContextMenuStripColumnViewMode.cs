/*
 * Builds a context menu for one hex-viewer column that picks a display mode, a byte width for the
 * modes that have one, and an endianness. The selection lives in the menu's check marks. Value
 * reads those marks back into a ColumnDisplayMode and caches the result until a click, Next or the
 * setter sets m_isDirty. Width sub-item clicks go through tsmi_Click and top-level clicks through
 * ContextMenuStripColumnViewMode_ItemClicked, and both raise ChangeColumnDisplayMode. Item
 * positions are cast to and from the enum values, so Items, mainMenuItems and both enums must keep
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Common_Globalization;

namespace SyveNor
{
	public class ContextMenuStripColumnViewMode : ContextMenuStrip
	{
		/// <summary>
		/// One menu per column index. Instance accepts only 0 and 1; any other index throws from
		/// the array access.
		/// </summary>
		private static ContextMenuStripColumnViewMode[] m_instance = new ContextMenuStripColumnViewMode[2];
		/// <summary>
		/// Only the first call for an idx creates the menu, so later calls ignore both display-mode
		/// arguments. The constructor applies the first mode for idx 0 and the second mode for any
		/// other idx.
		/// </summary>
		public static ContextMenuStripColumnViewMode Instance(int idx, ColumnDisplayMode firstColumnDisplaymode, ColumnDisplayMode secondColumnDisplayMode)
		{
			if (m_instance[idx] == null) {
				m_instance[idx] = new ContextMenuStripColumnViewMode(idx, firstColumnDisplaymode, secondColumnDisplayMode);
			}

			return m_instance[idx];
		}

		public delegate void ChangeColumnDisplayModeHandler(object sender, ChangeColumnDisplayModeEventArgs data);
		[Description("Fired every time status of control changes.")]
		public event ChangeColumnDisplayModeHandler ChangeColumnDisplayMode;

		/// <summary>
		/// Plain captions that run parallel to Items, with a "-" placeholder for the separator, so
		/// Items[i] and mainMenuItems[i] share an index. Opening appends a width to the shown text,
		/// and UncheckEverything and Next restore the plain caption from here.
		/// </summary>
		List<string> mainMenuItems = new List<string>();
		/// <summary>
		/// Starts true, so the first Value read scans the items.
		/// </summary>
		bool m_isDirty = true;
		ColumnDisplayMode m_CashedColumnDisplayMode;

		#region Public Functions

		/// <summary>
		/// The event data comes from Value at raise time. Callers set m_isDirty first, so
		/// subscribers see the state after the change.
		/// </summary>
		protected void OnChangeColumnDisplayMode()
		{
			if (ChangeColumnDisplayMode != null) {
				ChangeColumnDisplayModeEventArgs cloArgs = new ChangeColumnDisplayModeEventArgs(Value);
				ChangeColumnDisplayMode(this, cloArgs);
			}
		}

		private ContextMenuStripColumnViewMode(int column, ColumnDisplayMode firstColumnDisplayMode, ColumnDisplayMode secondColumnDisplayMode)
		{
			// InitializeComponent hooks ItemClicked. The captions are added in the same order the
			// items are built below, because both are indexed by casting HexViewerDataDispalyMode
			// and Endianness values.
			this.InitializeComponent();

			//ItemsMainMenu
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("<!-DataView-->Hexadecimal"));
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("Binary"));
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer"));
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("Octal"));
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("Text (ASCII))"));
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("<!-DataView-->Text (Unicode)"));
			mainMenuItems.Add("-");
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("<!-DataView-->Little Endian"));
			mainMenuItems.Add(CommonGlobalization.Instance.Translate("<!-DataView-->Big Endian"));

			// Hex
			this.Opening += ContextMenuStripColumnViewMode_Opening;
			// Hexadecimal and Unsigned Integer get 1, 2 and 4 byte sub-items. The drop-down's Tag
			// points back to its parent so tsmi_Click can check the parent too.
			ToolStripMenuItem tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)HexViewerDataDispalyMode.Hexadecimal];
			Items.Add(tsmi);
			tsmi.DropDown = ContextMenuForByteLen(3);
			tsmi.DropDown.Tag = tsmi;

			//Binary
			tsmi = new ToolStripMenuItem();
			// Binary and the two text modes get no width sub-items; Value assigns their widths
			// directly.
			tsmi.Text = mainMenuItems[(int)HexViewerDataDispalyMode.Binary];
			Items.Add(tsmi);

			// Unsigned Integer
			tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)HexViewerDataDispalyMode.UnsignedInteger];
			Items.Add(tsmi);
			tsmi.DropDown = ContextMenuForByteLen(3);
			tsmi.DropDown.Tag = tsmi;

			//Octal
			tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)HexViewerDataDispalyMode.Octal];
			Items.Add(tsmi);
			// Octal gets only the 1 and 2 byte widths.
			tsmi.DropDown = ContextMenuForByteLen(2);
			tsmi.DropDown.Tag = tsmi;

			//Text (ASCII))
			tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)HexViewerDataDispalyMode.TextAscii];
			Items.Add(tsmi);

			//Text (Unicode)
			tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)HexViewerDataDispalyMode.TextUnicode];
			Items.Add(tsmi);

			//Separator
			ToolStripSeparator tss = new ToolStripSeparator();
			Items.Add(tss);

			//Endian: Little Endian, Big Endian
			tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)Endianness.Little];
			Items.Add(tsmi);
			tsmi.Checked = true;
			// ItemClicked uses this Endianness Tag to tell endianness clicks from mode clicks.
			tsmi.Tag = Endianness.Little;

			//Endian: Big Endian
			tsmi = new ToolStripMenuItem();
			tsmi.Text = mainMenuItems[(int)Endianness.Big];
			Items.Add(tsmi);
			tsmi.Checked = false;
			tsmi.Tag = Endianness.Big;

			// Setting Value checks the mode, width and endianness items for the chosen column,
			// which can move the default check off Little.
			if (column == 0) {
				Value = firstColumnDisplayMode;
			} else {
				Value = secondColumnDisplayMode;
			}

		}

		/// <summary>
		/// Re-translates the top-level captions and stores them in mainMenuItems, so Opening, Next
		/// and UncheckEverything show the new language. Any width suffix on a parent caption
		/// disappears until the next Opening.
		/// </summary>
		public void ApplyLanguage()
		{
			Items[(int)HexViewerDataDispalyMode.Hexadecimal].Text = CommonGlobalization.Instance.Translate("Hexadecimal");
			mainMenuItems[(int)HexViewerDataDispalyMode.Hexadecimal] = Items[(int)HexViewerDataDispalyMode.Hexadecimal].Text;

			Items[(int)HexViewerDataDispalyMode.Binary].Text = CommonGlobalization.Instance.Translate("Binary");
			mainMenuItems[(int)HexViewerDataDispalyMode.Binary] = Items[(int)HexViewerDataDispalyMode.Binary].Text;

			Items[(int)HexViewerDataDispalyMode.UnsignedInteger].Text = CommonGlobalization.Instance.Translate("<!-DataView-->Unsigned Integer");
			mainMenuItems[(int)HexViewerDataDispalyMode.UnsignedInteger] = Items[(int)HexViewerDataDispalyMode.UnsignedInteger].Text;

			Items[(int)HexViewerDataDispalyMode.Octal].Text = CommonGlobalization.Instance.Translate("Octal");
			mainMenuItems[(int)HexViewerDataDispalyMode.Octal] = Items[(int)HexViewerDataDispalyMode.Octal].Text;

			Items[(int)HexViewerDataDispalyMode.TextAscii].Text = CommonGlobalization.Instance.Translate("Text (ASCII)");
			mainMenuItems[(int)HexViewerDataDispalyMode.TextAscii] = Items[(int)HexViewerDataDispalyMode.TextAscii].Text;

			Items[(int)HexViewerDataDispalyMode.TextUnicode].Text = CommonGlobalization.Instance.Translate("<!-DataView-->Text (Unicode)");
			mainMenuItems[(int)HexViewerDataDispalyMode.TextUnicode] = Items[(int)HexViewerDataDispalyMode.TextUnicode].Text;

			Items[(int)Endianness.Little].Text = CommonGlobalization.Instance.Translate("<!-DataView-->Little Endian");
			mainMenuItems[(int)Endianness.Little] = Items[(int)Endianness.Little].Text;

			Items[(int)Endianness.Big].Text = CommonGlobalization.Instance.Translate("<!-DataView-->Big Endian");
			mainMenuItems[(int)Endianness.Big] = Items[(int)Endianness.Big].Text;

			// Hex
			ToolStripMenuItem tsmi = (ToolStripMenuItem)Items[(int)HexViewerDataDispalyMode.Hexadecimal];
			TranslateDropDownByteCount(tsmi);

			// Binary
			tsmi = (ToolStripMenuItem)Items[(int)HexViewerDataDispalyMode.Binary];
			TranslateDropDownByteCount(tsmi);

			// Uns Int
			tsmi = (ToolStripMenuItem)Items[(int)HexViewerDataDispalyMode.UnsignedInteger];
			TranslateDropDownByteCount(tsmi);

			// Octal
			tsmi = (ToolStripMenuItem)Items[(int)HexViewerDataDispalyMode.Octal];
			TranslateDropDownByteCount(tsmi);


		}

		/// <summary>
		/// Relabels width sub-items by position, using the same labels ContextMenuForByteLen gives
		/// them. An item with no sub-items loops zero times.
		/// </summary>
		private void TranslateDropDownByteCount(ToolStripMenuItem tsmi)
		{
			if (tsmi.DropDown != null) {
				for (int ix = 0; ix < tsmi.DropDownItems.Count; ix++) {
					switch (ix) {
						case 0:
							tsmi.DropDownItems[0].Text = CommonGlobalization.Instance.Translate("1 Byte");
							break;

						case 1:
							tsmi.DropDownItems[1].Text = CommonGlobalization.Instance.Translate("2 Bytes");
							break;

						case 2:
							tsmi.DropDownItems[2].Text = CommonGlobalization.Instance.Translate("4 Bytes");
							break;
					}
				}
			}
		}

		public ColumnDisplayMode Value
		{
			get
			{
				// Returns the cached result until a click, Next or the setter marks it dirty.
				if (!m_isDirty) {
					return m_CashedColumnDisplayMode;
				}
				// The first checked top-level item decides the mode. Mode items come before the
				// separator and the endianness items, so a checked mode is found first. i counts
				// every item, including the separator, so it equals the position that is cast to
				// the mode.
				ColumnDisplayMode p_ColumnDisplayMode = new ColumnDisplayMode();

				int i = 0;
				foreach (object tsmiObj in this.Items) {
					if (tsmiObj is ToolStripMenuItem) {
						ToolStripMenuItem tsmi = (ToolStripMenuItem)tsmiObj;
						if (tsmi.Checked) {
							p_ColumnDisplayMode.Mode = (HexViewerDataDispalyMode)i;
							switch (p_ColumnDisplayMode.Mode) {
								case HexViewerDataDispalyMode.Hexadecimal:
								case HexViewerDataDispalyMode.UnsignedInteger:
								case HexViewerDataDispalyMode.Octal:
									if (tsmi.DropDown != null && tsmi.DropDown is ContextMenuStrip) {
										ContextMenuStrip cms = (ContextMenuStrip)tsmi.DropDown;
										for (int x = 0; x < cms.Items.Count; x++) {
											if (cms.Items[x] is ToolStripMenuItem) {
												ToolStripMenuItem tsmiSub = (ToolStripMenuItem)cms.Items[x];
												if (tsmiSub.Checked) {
													// The width is 2 to the power of the checked
													// sub-item's position: position 0 gives 1 byte, 1
													// gives 2 and 2 gives 4. If no sub-item is checked,
													// SizeInBytes keeps its default.
													p_ColumnDisplayMode.SizeInBytes = (int)Math.Pow(2, x);
													break;
												}
											}
										}
									} else {
										// These three modes always get a ContextMenuStrip
										// drop-down from ContextMenuForByteLen, so any other case
										// throws.
										throw new Exception("Hex and integer have to have dropdown with size");
									}
									break;

								case HexViewerDataDispalyMode.Binary:
								case HexViewerDataDispalyMode.TextAscii:
									p_ColumnDisplayMode.SizeInBytes = 1;
									break;

								case HexViewerDataDispalyMode.TextUnicode:
									p_ColumnDisplayMode.SizeInBytes = 2;
									break;
							}

							break;
						}
					}
					i++;
				}

				if (((ToolStripMenuItem)this.Items[(int)Endianness.Little]).Checked) {
					p_ColumnDisplayMode.Endianness = Endianness.Little;
				} else if (((ToolStripMenuItem)this.Items[(int)Endianness.Big]).Checked) {
					p_ColumnDisplayMode.Endianness = Endianness.Big;
				} else {
					// If neither endianness item is checked, falls back to Little, re-checks it so
					// the menu matches, and logs a fatal entry.
					p_ColumnDisplayMode.Endianness = Endianness.Little;
					((ToolStripMenuItem)this.Items[(int)Endianness.Little]).Checked = true;
					LogServices.Log.LogThis("Exception: invalid Endian Value", LogServices.eloglevel.FatalError);
				}
				m_CashedColumnDisplayMode = p_ColumnDisplayMode;
				m_isDirty = false;
				return p_ColumnDisplayMode;
			}

			set
			{
				m_isDirty = true;
				int idx = (int)value.Mode;
				//uncheck all
				if (idx >= 0 && idx < this.Items.Count) {
					// UncheckEverything leaves the endianness items alone; they are reset
					// separately below.
					UncheckEverything();
					if (this.Items[idx] is ToolStripMenuItem) {
						((ToolStripMenuItem)this.Items[idx]).Checked = true;
					}
					ToolStripDropDown tsdd = ((ToolStripMenuItem)this.Items[idx]).DropDown;
					if (tsdd is ContextMenuStrip) {
						ContextMenuStrip cms = (ContextMenuStrip)tsdd;
						if (cms != null && cms.Items.Count > 0) {
							// The position is the base-2 log cut to an int, then clamped to the
							// sub-item range. For example, 4 bytes gives 2 and checks "4 Bytes".
							// On Octal, which has only two sub-items, 4 bytes clamps to 1 and
							// checks "2 Bytes". A value of 3 bytes gives 1.58, which is cut to 1.
							int ix2 = (int)Math.Log(value.SizeInBytes, 2);
							//keep it between 0 and size
							ix2 = Math.Min(cms.Items.Count - 1, Math.Max(0, ix2));
							if (cms.Items[ix2] is ToolStripMenuItem) {
								((ToolStripMenuItem)cms.Items[ix2]).Checked = true;
							}
						}
					}

					// Clears both endianness items, then checks the one at the position of
					// value.Endianness.
					idx = (int)Endianness.Big;
					if (this.Items.Count > idx) {
						((ToolStripMenuItem)this.Items[idx]).Checked = false;
					}
					idx = (int)Endianness.Little;
					if (this.Items.Count > idx) {
						((ToolStripMenuItem)this.Items[idx]).Checked = false;
					}
					idx = (int)value.Endianness;
					if (this.Items.Count > idx) {
						((ToolStripMenuItem)this.Items[idx]).Checked = true;
					}
				}
			}
		}

		/// <summary>
		/// Steps through the checked mode's widths, then moves to the next mode at its first width,
		/// and returns the new Value without raising the event. For example, Hexadecimal 2 Bytes
		/// becomes 4 Bytes, and 4 Bytes becomes Binary. Endianness does not change.
		/// </summary>
		public ColumnDisplayMode Next()
		{
			m_isDirty = true;
			//find selected menu item
			for (int i = 0; i < this.Items.Count; i++) {
				if (this.Items[i] is ToolStripMenuItem) {
					ToolStripMenuItem tsmi = (ToolStripMenuItem)this.Items[i];
					if (tsmi.Checked) {
						//Subitem
						if (tsmi.DropDown != null && tsmi.DropDown.Items.Count > 0) {
							// Stops one before the last sub-item so subitem + 1 stays in range. A
							// checked last sub-item falls through to the mode change.
							for (int subitem = 0; subitem < tsmi.DropDown.Items.Count - 1; subitem++) {
								if (tsmi.DropDown.Items[subitem] is ToolStripMenuItem) {
									ToolStripMenuItem ssubi = (ToolStripMenuItem)tsmi.DropDown.Items[subitem];
									if (ssubi.Checked) {
										ssubi.Checked = false;
										((ToolStripMenuItem)tsmi.DropDown.Items[subitem + 1]).Checked = true;
										return this.Value;
									}
								}
							}

							//last subitem
							((ToolStripMenuItem)tsmi.DropDown.Items[tsmi.DropDown.Items.Count - 1]).Checked = false;
						}

						((ToolStripMenuItem)this.Items[i]).Checked = false;
						((ToolStripMenuItem)this.Items[i]).Text = mainMenuItems[i];
						int ix = i + 1;

						// Enum.GetValues returns values sorted, so Last is the largest mode value.
						// Stepping past it wraps to the first item.
						int enumMax = (int)Enum.GetValues(typeof(HexViewerDataDispalyMode)).Cast<HexViewerDataDispalyMode>().Last();
						if (ix > enumMax) {
							ix = 0;
						}
						ToolStripMenuItem item = (ToolStripMenuItem)this.Items[ix];

						item.Checked = true;
						//Subitem
						if (item.DropDown != null && item.DropDown.Items.Count > 0) {
							((ToolStripMenuItem)item.DropDown.Items[0]).Checked = true;
						}
						return this.Value;
					}
				}
			}
			//can't find anything
			return this.Value;
		}

		/// <summary>
		/// Creates the given number of width sub-items, labelled by 2 to the power of their
		/// position: 3 gives 1, 2 and 4 bytes. Each sub-item is wired to tsmi_Click. Widths are
		/// read back from the position, not from the label.
		/// </summary>
		private ContextMenuStrip ContextMenuForByteLen(int items)
		{
			ContextMenuStrip cm = new ContextMenuStrip();
			for (int i = 0; i < items; i++) {
				string s;
				if (i == 0) {
					s = "1 Byte";
				} else {
					s = Math.Pow(2.0d, i).ToString() + " Bytes";
				}

				s = CommonGlobalization.Instance.Translate(s);
				var item = new ToolStripMenuItem(s);
				item.Click += tsmi_Click;
				cm.Items.Add(item);
			}
			return cm;
		}

		/// <summary>
		/// Before the menu shows, appends the checked width to each parent caption, for example
		/// "Octal (2 Bytes)". Each caption is built from mainMenuItems, so repeated openings do not
		/// stack suffixes.
		/// </summary>
		private void ContextMenuStripColumnViewMode_Opening(object sender, CancelEventArgs e)
		{
			int i = 0; //item index
			//each item
			foreach (object o in this.Items) {
				if (o is ToolStripMenuItem) {
					ToolStripMenuItem tsmi = (ToolStripMenuItem)o;
					//if parent item has submenu
					if (tsmi.DropDown != null && tsmi.DropDown is ContextMenuStrip) {
						ContextMenuStrip cms = (ContextMenuStrip)tsmi.DropDown;
						//each  submenu
						int j = 0; //subitem index
						foreach (ToolStripItem subitem in cms.Items) {
							if (subitem is ToolStripMenuItem && ((ToolStripMenuItem)subitem).Checked) {
								tsmi.Text = mainMenuItems[i] + " (" + subitem.Text + ")";
								break;
							}
							j++;
						}
					}
					i++;
				}
			}
		}

		/// <summary>
		/// Describes the selection, for example "Unsigned Integer (4 Bytes) - Big Endian".
		/// Endianness is added only for widths above one byte, so Binary reads just "Binary". An
		/// empty result means no item is checked.
		/// </summary>
		public string CurrentCaption
		{
			get
			{
				string endian = "";
				if (this.Value.SizeInBytes > 1) {
					if (((ToolStripMenuItem)this.Items[(int)Endianness.Little]).Checked) {
						endian = " - Little Endian";
					} else if (((ToolStripMenuItem)this.Items[(int)Endianness.Big]).Checked) {
						endian = " - Big Endian";
					}
				}

				int i = 0; //item index
				//each item
				foreach (object o in this.Items) {
					if (o is ToolStripMenuItem) {
						ToolStripMenuItem tsmi = (ToolStripMenuItem)o;
						if (tsmi.Checked) {
							//if parent item has submenu
							if (tsmi.DropDown != null && tsmi.DropDown is ContextMenuStrip && tsmi.DropDown.Items.Count > 0) {
								//each  submenu
								int j = 0; //subitem index
								foreach (ToolStripItem subitem in tsmi.DropDown.Items) {
									if (subitem is ToolStripMenuItem && ((ToolStripMenuItem)subitem).Checked) {
										return mainMenuItems[i] + " (" + subitem.Text + ")" + endian;
									}
									j++;
								}
							} else {
								return mainMenuItems[i] + endian;
							}
						}
					}
					i++;
				}
				return "";
			}
		}

		/// <summary>
		/// Handles width clicks. Clears every mode and width check, checks the clicked width, finds
		/// the parent through its drop-down's Tag and checks it, then raises the event.
		/// </summary>
		void tsmi_Click(object sender, EventArgs e)
		{
			m_isDirty = true;
			UncheckEverything();
			//them menu item
			ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
			ToolStrip ts = tsmi.Owner;
			//mark it as checked
			tsmi.Checked = true;
			//mark parent menu item as checked as well
			if (ts.Tag is ToolStripMenuItem) {
				((ToolStripMenuItem)ts.Tag).Checked = true;
			}

			OnChangeColumnDisplayMode();
		}

		/// <summary>
		/// Resets every item before the Little endianness item, which covers the modes and the
		/// separator slot, and restores each plain caption.
		/// </summary>
		private void UncheckEverything()
		{
			//main menu, except endianness
			for (int i = 0; i < this.Items.Count; i++) {
				if (i >= (int)Endianness.Little) {
					break;
				}
				if (this.Items[i] is ToolStripMenuItem) {
					ToolStripMenuItem tsmi = (ToolStripMenuItem)this.Items[i];
					//main menu
					tsmi.Text = mainMenuItems[i];
					tsmi.Checked = false;
					if (tsmi.DropDown != null && tsmi.DropDown is ContextMenuStrip) {
						ContextMenuStrip cms = (ContextMenuStrip)tsmi.DropDown;
						foreach (object subItemObject in cms.Items) {
							if (subItemObject is ToolStripMenuItem) {
								((ToolStripMenuItem)subItemObject).Checked = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// An endianness click moves the check to the clicked side. A mode without width sub-items
		/// replaces the mode selection. Modes that have sub-items do nothing here, because their
		/// widths are chosen through tsmi_Click.
		/// </summary>
		private void ContextMenuStripColumnViewMode_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			m_isDirty = true;
			if (e.ClickedItem.Tag is Endianness) {
				((ToolStripMenuItem)this.Items[(int)Endianness.Big]).Checked = false;
				((ToolStripMenuItem)this.Items[(int)Endianness.Little]).Checked = false;
				((ToolStripMenuItem)e.ClickedItem).Checked = true;
				OnChangeColumnDisplayMode();
			}

			if (e.ClickedItem is ToolStripMenuItem) {
				ToolStripMenuItem tsmi = (ToolStripMenuItem)e.ClickedItem;
				if (tsmi.DropDown == null || tsmi.DropDown.Items.Count == 0) {
					// Endianness items have no sub-items either, so they also reach this block;
					// skipping UncheckEverything keeps the current mode.
					if (!(tsmi.Tag is Endianness)) {
						UncheckEverything();
					}
					((ToolStripMenuItem)e.ClickedItem).Checked = true;
					OnChangeColumnDisplayMode();
				}
			}
		}

		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}// Dispose

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ContextMenuStripColumnViewMode
            // 
            this.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ContextMenuStripColumnViewMode_ItemClicked);
            this.ResumeLayout(false);

		}// InitializeComponent
		#endregion

	}

	/// <summary>
	/// Carries the Value snapshot taken when ChangeColumnDisplayMode is raised.
	/// </summary>
	public class ChangeColumnDisplayModeEventArgs : EventArgs
	{

		#region Public Functions
        private ColumnDisplayMode m_ColumnDisplayMode;
        public ColumnDisplayMode ColumnDisplayMode
        {
            get
            {
                return m_ColumnDisplayMode;
            }
            set
            {
                m_ColumnDisplayMode = value;
            }
        }

        public ChangeColumnDisplayModeEventArgs(ColumnDisplayMode ColumnDisplayMode)
		{
			m_ColumnDisplayMode = ColumnDisplayMode;
		}

		#endregion
	}

}
