/*
 * A WPF control that lets the user tick CRC-16 variants and then shows one computed value per
 * variant. CheckedTypes turns the ticked checkboxes into a set of CRC16Type values by matching
 * each box's Content text against the label constants. SetResults fills the eight result fields
 * from a dictionary keyed by the same CRC16Type values.
 */
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Common_Extensions;

namespace HexViewer
{
	/// <summary>
	/// Interaction logic for CRC_SelectCrcTypeControl.xaml
	/// </summary>
	public partial class CRC_SelectCrcTypeControl : UserControl
	{
		public CRC_SelectCrcTypeControl()
		{
			InitializeComponent();
		}



		/// <summary>
		/// Only direct visual children of mainGrid are scanned, so a checkbox nested inside another
		/// panel is missed. A box counts only when IsChecked is true, not null or false, and its
		/// Content text must match a label exactly; unmatched labels are skipped. The set drops
		/// duplicates, and nothing ticked gives an empty set.
		/// </summary>
		public HashSet<CRC16Type> CheckedTypes
		{
			get
			{
				var checkedTypes = new HashSet<CRC16Type>();
				var count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(mainGrid);
				for (int i = 0; i < count; i++)
				{
					var child = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(mainGrid, i);
					if (child is CheckBox)
					{
						var cb = child as CheckBox;
						if (cb.IsChecked == true)
						{
							switch (cb.Content.ToString())
							{
								case Crc16Ansi_Default_Label:
									checkedTypes.Add(CRC16Type.ANSI);
									break;

								case Crc16Modbus_Default_Label:
									checkedTypes.Add(CRC16Type.MODBUS);
									break;

								case Crc16CCITT_XMODEM_Default_Label:
									checkedTypes.Add(CRC16Type.CCITT_XMODEM);
									break;

								case Crc16CCITT_1D0F_Default_Label:
									checkedTypes.Add(CRC16Type.CCITT_1D0F);
									break;

								case Crc16CCITT_FFFF_Default_Label:
									checkedTypes.Add(CRC16Type.CCITT_FFFF);
									break;

								case Crc16CCITT_Kermit_Default_Label:
									checkedTypes.Add(CRC16Type.KERMIT);
									break;

								case Crc16Sick_Default_Label:
									checkedTypes.Add(CRC16Type.SICK);
									break;

								case Crc16Dnp_Default_Label:
									checkedTypes.Add(CRC16Type.DNP);
									break;
							}
						}
					}
				}

				return checkedTypes;
			}
		}


		/// <summary>
		/// These labels must equal the checkboxes' Content text character for character for
		/// CheckedTypes to map them.
		/// </summary>
		const string Default_NA = "N/A";
		const string Crc16Ansi_Default_Label = "ANSI";
		const string Crc16Modbus_Default_Label = "MODBUS";
		const string Crc16CCITT_XMODEM_Default_Label = "CCITT XMODEM";
		const string Crc16CCITT_1D0F_Default_Label = "CCITT 1D0F";
		const string Crc16CCITT_FFFF_Default_Label = "CCITT FFFF";
		const string Crc16CCITT_Kermit_Default_Label = "KERMIT";
		const string Crc16Sick_Default_Label = "SICK";
		const string Crc16Dnp_Default_Label = "DNP";

		/// <summary>
		/// Sets all eight result fields to "N/A".
		/// </summary>
		public void ResetValues()
		{
			Crc16Ansi.Text = Default_NA;
			Crc16CCITT_1D0F.Text = Default_NA;
			Crc16CCITT_FFFF.Text = Default_NA;
			Crc16CCITT_XModem.Text = Crc16Dnp.Text = Crc16CCITT_Kermit.Text = Crc16Modbus.Text = Crc16Sick.Text = Default_NA;
		}

		public void SetResults(Dictionary<CRC16Type, uint> results)
		{
			// Resetting first makes any type missing from results show "N/A" rather than a stale
			// earlier value.
			ResetValues();

			foreach (CRC16Type crcType in results.Keys.ToList())
			{
				// Only the low 16 bits are shown, and X4 pads to four hex digits: 0x1ABCD displays
				// as "ABCD", and 0x1F as "001F".
				var crcResult = results[crcType] & 0xffff;
				switch (crcType)
				{
					case CRC16Type.ANSI:
						Crc16Ansi.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.MODBUS:
						Crc16Modbus.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.CCITT_XMODEM:
						Crc16CCITT_XModem.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.KERMIT:
						Crc16CCITT_Kermit.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.CCITT_1D0F:
						Crc16CCITT_1D0F.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.CCITT_FFFF:
						Crc16CCITT_FFFF.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.SICK:
						Crc16Sick.Text = crcResult.ToString("X4");
						break;

					case CRC16Type.DNP:
						Crc16Dnp.Text = crcResult.ToString("X4");
						break;
				}

			}
		}
	}
}
