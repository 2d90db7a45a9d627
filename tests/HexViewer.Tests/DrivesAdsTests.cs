/*
 * Drives the main window against a disk image written to a temporary file. The test lays out MBR
 * partition entries, opens the image, shows the disk map and reads each row as its columns format
 * it, then clicks a cell to move the caret. A second image without the boot signature checks the
 * fallback row. Further tests check GetUNCPath on a plain drive root and the accept button of
 * RenameADSDialog, with a timer closing the message boxes the dialog raises. Each test gets its
 * own FormMain and file, which Dispose releases.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Common_Globalization;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// The disk map as the main window feeds it from the partition table of the open disk (here
    /// an image made by the test, read through the engine), and the naming of a new alternate
    /// data stream in RenameADSDialog. Drive lists and NTFS streams need Windows and are not run.
    /// </summary>
    [Collection("Settings.Instance")]
    public class DrivesAdsTests : IDisposable
    {
        /// <summary>
        /// A new empty temp file for each test; OpenImage overwrites it and Dispose deletes it.
        /// </summary>
        private readonly string m_File = Path.GetTempFileName();
        private readonly FormMain m_Form;

        public DrivesAdsTests()
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            m_Form = new FormMain(null, null, false);
            m_Form.Show();
        }

        public void Dispose()
        {
            // The file is closed before the form is disposed, and the file is deleted only after
            // that.
            TestSetup.WaitForHistogram(m_Form);
            m_Form.HexView.CloseFile();
            m_Form.Dispose();
            File.Delete(m_File);
        }

        /// <summary>
        /// Depth-first search: each child is tested, then its whole subtree, before the next
        /// sibling is tried. The first match in that order is returned, or null when the tree holds
        /// none.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Opens the image and shows its map; each row as Name, Start, End, Length, info.</summary>
        private TreeListView OpenImage(byte[] image)
        {
            File.WriteAllBytes(m_File, image);
            m_Form.OpenFile(m_File, 0);
            TestSetup.WaitForHistogram(m_Form);
            m_Form.ShowDiskMap(m_File);
            return Find<TreeListView>(m_Form.dockPanel.Contents.OfType<MapOfEntireDisk_Dockable>().Single());
        }

        private static string[][] Rows(TreeListView list)
        {
            // One string array per list row in column order, built from each column's own
            // formatting of the row's model object, so the decimal/hex switch shows in the values.
            return Enumerable.Range(0, list.Items.Count).Select(r => list.Columns.Cast<OLVColumn>().Select(c => c.GetStringValue(list.GetModelObject(r))).ToArray()).ToArray();
        }

        private static void SetEntry(byte[] mbr, int slot, byte status, byte type, uint startSector, uint sectors)
        {
            // MBR partition entries are 16 bytes each, starting at offset 446: status at +0, type
            // at +4, first sector at +8 and sector count at +12. BitConverter writes the numbers
            // in the machine's byte order, which is little-endian on x86 and x64.
            int o = 446 + slot * 16;
            mbr[o] = status;
            mbr[o + 4] = type;
            BitConverter.GetBytes(startSector).CopyTo(mbr, o + 8);
            BitConverter.GetBytes(sectors).CopyTo(mbr, o + 12);
        }

        [Fact]
        public void ThePartitionTableGivesTheMapAndAnAddressLinkMovesTheCaret()
        {
            // The image is 1 MiB (0x100000 bytes). Partition 1 starts at 1024*512 = 0x80000 and
            // spans 768 sectors = 0x60000 bytes, ending at 0xDFFFF. Partition 2 starts at 64*512 =
            // 0x8000 and spans 0x40000 bytes, ending at 0x47FFF.
            byte[] image = new byte[0x100000];
            SetEntry(image, 0, 0x00, 0x07, 1024, 768);
            SetEntry(image, 1, 0x80, 0x83, 64, 512);
            // 0x55 0xAA at offsets 510 and 511 is the MBR signature; without it the table is
            // ignored, as the next test shows.
            image[510] = 0x55;
            image[511] = 0xAA;
            TreeListView list = OpenImage(image);

            // Rows are sorted by start address rather than by table slot, so slot 2 is listed
            // before slot 1, with Unused rows filling each gap. Status 0x80 adds "bootable".
            Assert.Equal(new[]
            {
                new[] { "Entire Disk", "00", "FFFFF", "100000", "" },
                new[] { "MBR Record", "00", "1FF", "200", "" },
                new[] { "Unused#1", "200", "7FFF", "7E00", "" },
                new[] { "Partition#2", "8000", "47FFF", "40000", "Partition type 0x83, bootable" },
                new[] { "Unused#2", "48000", "7FFFF", "38000", "" },
                new[] { "Partition#1", "80000", "DFFFF", "60000", "Partition type 0x07" },
                new[] { "Unused#3", "E0000", "FFFFF", "20000", "" },
            }, Rows(list));

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes digit grouping to commas for the decimal view. The
            // thread's own culture is restored even when the assertion fails.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                list.Parent.Controls.Find("radioButtonDecimal", true).Cast<RadioButton>().Single().Checked = true;
                // 0x80000 = 524,288, 0xDFFFF = 917,503 and 0x60000 = 393,216.
                Assert.Equal(new[] { "Partition#1", "524,288", "917,503", "393,216", "Partition type 0x07" }, Rows(list)[5]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Pending messages are processed before the cell bounds are read.
            Application.DoEvents();
            System.Drawing.Rectangle cell = list.Items[5].SubItems[2].Bounds;
            // OnMouseClick is protected, so it is invoked by reflection with a click in the middle
            // of Partition#1's End cell. That puts the caret on the address shown in the cell.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0) });
            Assert.Equal(0xDFFFF, m_Form.HexView.CaretAddress);
        }

        [Fact]
        public void WithoutTheSignatureOnlyTheEntireDiskIsListed()
        {
            // The table entry is filled in, but bytes 510–511 stay zero, so only the whole
            // 0x1000-byte image is listed.
            byte[] image = new byte[4096];
            SetEntry(image, 0, 0x80, 0x07, 1, 4);
            TreeListView list = OpenImage(image);

            Assert.Equal(new[] { new[] { "Entire Disk", "00", "FFF", "1000", "No partition table" } }, Rows(list));
        }

        [Fact]
        public void ADriveRootThatIsNoMappedDriveComesBackUnchanged()
        {
            // A drive root that no mapping covers is returned as given.
            Assert.Equal(@"C:\", SyveNor.ServerFileHelper.GetUNCPath(@"C:\"));
        }

        [Fact]
        public void TheStreamNameIsTrimmedAndEmptyOrInvalidNamesAreRefused()
        {
            using (RenameADSDialog dlg = new RenameADSDialog())
            {
                dlg.Show();
                Button ok = dlg.AcceptButton as Button;
                int messages = 0;
                // A refused name raises a message box that would wait for the user. A 50 ms timer
                // closes any open form whose type name contains MessageBox and counts it.
                System.Windows.Forms.Timer closeMessage = new System.Windows.Forms.Timer { Interval = 50 };
                closeMessage.Tick += (s, e) =>
                {
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                    if (message != null)
                    {
                        messages++;
                        message.Close();
                    }
                };
                closeMessage.Start();
                // A name of spaces only and a name containing a slash are both refused, leaving
                // DialogResult at None so the dialog stays open.
                foreach (string refused in new[] { "   ", "a/b" })
                {
                    dlg.StreamName = refused;
                    ok.PerformClick();
                    Assert.Equal(DialogResult.None, dlg.DialogResult);
                }
                dlg.StreamName = "  notes ";
                ok.PerformClick();
                closeMessage.Dispose();

                // Two messages, one per refused name; the accepted name raised none, and it is
                // stored trimmed.
                Assert.Equal(2, messages);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("notes", dlg.StreamName);
            }
        }
    }
}
