/*
 * Tests mapping structures onto file bytes. First the main window is opened on a small file, and
 * RECT, GUID and FILETIME from the shipped definitions are bound through the Edit menu at three
 * caret positions. Then it checks the field values, the Mapped Structures tabs, the caret jumps
 * when a tab or field is chosen, and unbinding from the window's context menu. A second test
 * drives StructureMapper directly on a test folder: a file with invalid source adds no
 * definitions, nested structure fields get their own offsets, and binding past the end throws and
 * adds no location.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Common_Globalization;
using FarsiLibrary.Win;
using SyveNor;
using SyveNor.Utilities;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// Structures bound onto the bytes of a file: through the main window (Edit ▸ Map Structure at
    /// Caret and the Mapped Structures window) with the 013 definitions, and the mapper's rules
    /// with definitions of a test folder.
    /// </summary>
    public class MappedStructuresTests
    {
        private static T Find<T>(Control parent) where T : Control
        {
            // This is a depth-first search that returns the first control of type T, or null.
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static string TempFile(Action<byte[]> fill)
        {
            // Each test file is 0x80 = 128 bytes, zero everywhere the fill action doesn't write.
            byte[] data = new byte[0x80];
            fill(data);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, data);
            return file;
        }

        private static void Put(byte[] data, int address, params int[] values)
        {
            // Each int is written as four bytes in BitConverter's byte order, one after another
            // from the given address.
            for (int i = 0; i < values.Length; i++)
                BitConverter.GetBytes(values[i]).CopyTo(data, address + 4 * i);
        }

        [Fact]
        public void BindRectGuidAndFiletimeAtTheCaretReadJumpAndUnbind()
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            Guid guid = new Guid("12345678-9abc-def0-1122-334455667788");
            // 10, 20, -300 and 400000 go at 0x10 for RECT, the GUID's ToByteArray bytes go at
            // 0x30, and two 32-bit words go at 0x50 for FILETIME.
            string file = TempFile(d => { Put(d, 0x10, 10, 20, -300, 400000); guid.ToByteArray().CopyTo(d, 0x30); Put(d, 0x50, unchecked((int)0x89ABCDEF), 0x01D9F00D); });
            // As the start does: the shipped definitions go into the MapDefinitions folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapDefinitionsBackup", "structures.cs"), Path.Combine(Utils.getStoragePath(WorkPath.MapDefinitions), "structures.cs"), true);
            FormMain form = new FormMain(null, null, false);
            try
            {
                form.Show();
                form.OpenFile(file, 0);
                TestSetup.WaitForHistogram(form);
                ToolStripMenuItem map = form.editToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == "Map Structure at Caret");
                foreach (var at in new[] { Tuple.Create(0x10L, "RECT"), Tuple.Create(0x30L, "GUID"), Tuple.Create(0x50L, "FILETIME") })
                {
                    // Each structure binds at the caret, so the caret is moved before its menu
                    // item is clicked.
                    form.HexView.GoTo(at.Item1);
                    form.editToolStripMenuItem.ShowDropDown();
                    map.ShowDropDown();
                    map.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == at.Item2).PerformClick();
                    form.editToolStripMenuItem.HideDropDown();
                }

                // The group key is the definition file's name without extension: structures.cs
                // gives "structures", as pair.cs gives "pair" below.
                var structures = StructureMapper.Instance.MappedStructures["structures"];
                BoundLocation rect = structures.Single(s => s.Name == "RECT").BoundLocations.Single();
                Assert.Equal(0x10, rect.BoundAddress);
                // Each entry is name:offset:size:value, with offsets 0, 4, 8 and 12 from the bound
                // address. The fields are read as int, so -300 keeps its sign.
                Assert.Equal(new[] { "Left:0:4:10", "Top:4:4:20", "Right:8:4:-300", "Bottom:12:4:400000" }, rect.Properties.Select(p => p.Name + ":" + p.Offset + ":" + p.Size + ":" + p.Value));
                Assert.All(rect.Properties, p => Assert.IsType<int>(p.Value));
                PropertyInfoWithValues guidString = structures.Single(s => s.Name == "GUID").BoundLocations.Single().Properties.Single();
                Assert.Equal("GuidString", guidString.Name);
                Assert.Equal(guid.ToString(), guidString.Value);
                var filetime = structures.Single(s => s.Name == "FILETIME").BoundLocations.Single().Properties;
                // FILETIME's two words are read as uint, so 0x89ABCDEF stays positive.
                Assert.Equal(new object[] { 0x89ABCDEFu, 0x01D9F00Du }, filetime.Select(p => p.Value));
                Assert.Equal(new long[] { 0, 4 }, filetime.Select(p => p.Offset));

                // One tab per bound structure, in the order of the definitions; the last one bound is selected.
                UserControlMappedStructuresCtl window = Find<UserControlMappedStructuresCtl>(form);
                FATabStrip strip = Find<FATabStrip>(window);
                // Titles give the address in hex and decimal, for example 0x50 = 80. Tabs follow
                // the order of the definitions, RECT, FILETIME, GUID, not the binding order, RECT,
                // GUID, FILETIME.
                Assert.Equal(new[] { "RECT: 10Hex/16Dec", "FILETIME: 50Hex/80Dec", "GUID: 30Hex/48Dec" }, strip.Items.Select(t => t.Title));
                Assert.Equal("FILETIME: 50Hex/80Dec", strip.SelectedItem.Title);

                // Choosing the RECT tab, then its Right field, moves the caret there.
                strip.SelectedItem = strip.Items[0];
                // Choosing a tab moves the caret to the structure's address. Choosing row 2, Right
                // at offset 8, moves it to 0x10 + 8 = 0x18.
                Assert.Equal(0x10, form.HexView.CaretAddress);
                TreeListView fields = Find<TreeListView>(strip.Items[0]);
                fields.Items[2].Selected = true;
                Assert.Equal(0x18, form.HexView.CaretAddress);
                // Column 5 shows each value as 32-bit hex: 10 is 0000000A, -300 in two's
                // complement is FFFFFED4, and 400000 is 00061A80.
                Assert.Equal(new[] { "0000000A", "00000014", "FFFFFED4", "00061A80" }, fields.Items.Cast<ListViewItem>().Select(i => ((OLVColumn)fields.Columns[5]).GetValue(((OLVListItem)i).RowObject)));

                // Unbind from the window's menu: RECT is bound nowhere any more.
                window.ContextMenuStrip.Show(window, System.Drawing.Point.Empty);
                // The first item names the selected tab's structure and address.
                Assert.Equal("Unbind RECT: 10Hex/16Dec", window.ContextMenuStrip.Items[0].Text);
                window.ContextMenuStrip.Items[0].PerformClick();
                Assert.Empty(structures.Single(s => s.Name == "RECT").BoundLocations);
                Assert.Single(structures.Single(s => s.Name == "FILETIME").BoundLocations);
                Assert.Equal(new[] { "FILETIME: 50Hex/80Dec", "GUID: 30Hex/48Dec" }, strip.Items.Select(t => t.Title));
            }
            finally
            {
                // The file is closed and the form disposed before the temp file is deleted.
                TestSetup.WaitForHistogram(form);
                form.HexView.CloseFile();
                form.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void DefinitionsThatFailSkipNestedStructuresLieInOrderAndNothingBindsPastTheEnd()
        {
            // A new GUID in the folder name keeps each run's definitions apart.
            string folder = Path.Combine(Path.GetTempPath(), "MapDefinitions." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "broken.cs"), "class X { int }");
            // XY fills X and Y from eight bytes at its own address. PAIR reads only Tag itself,
            // while A and B are nested XY fields.
            File.WriteAllText(Path.Combine(folder, "pair.cs"),
                "using System;\n" +
                "class XY { public int X; public int Y; public void Reserved_PopulateWithData(Func<long, long, byte[]> c) { byte[] d = c(0, 8); X = BitConverter.ToInt32(d, 0); Y = BitConverter.ToInt32(d, 4); } }\n" +
                "class PAIR { public byte Tag; public XY A; public XY B; public void Reserved_PopulateWithData(Func<long, long, byte[]> c) { Tag = c(0, 1)[0]; } }\n");
            // Byte 7 at 0x20 is Tag. The ints 1, 2, 3 and 4 from 0x21 fall in A (1, 2) and B (3,
            // 4).
            string file = TempFile(d => { d[0x20] = 7; Put(d, 0x21, 1, 2, 3, 4); });
            IntervalDataBlocksWithHistory data = new IntervalDataBlocksWithHistory();
            try
            {
                Assert.True(data.LoadFromFile(file, 1, -1, null, true));
                VeryGenericStream stream = new VeryGenericStream(data, file);
                StructureMapper mapper = new StructureMapper();
                mapper.LoadDefinitions(folder);
                // broken.cs adds no key, so only "pair" is loaded.
                Assert.Equal(new[] { "pair" }, mapper.MappedStructures.Keys);

                MappedStructure pair = mapper.MappedStructures["pair"].Single(s => s.Name == "PAIR");
                var fields = pair.Bind(0x20, stream).Properties;
                // Tag is at 0 with size 1. A starts at 1 and B at 9, which is 1 plus the eight
                // bytes of XY. Nested fields report size 0 and HasChildren.
                Assert.Equal(new[] { "Tag:0:1:False", "A:1:0:True", "B:9:0:True" }, fields.Select(p => p.Name + ":" + p.Offset + ":" + p.Size + ":" + p.HasChildren));
                Assert.Equal((byte)7, fields[0].Value);
                // B's X and Y sit at offsets 9 and 13 from PAIR. They read the third and fourth
                // ints, from 0x29 and 0x2D.
                Assert.Equal(new[] { "X:9:4:3", "Y:13:4:4" }, fields[2].Children.Select(p => p.Name + ":" + p.Offset + ":" + p.Size + ":" + p.Value));

                // 17 bytes from 0x70 reach past the 0x80 bytes of the file.
                Assert.Throws<EndOfStreamException>(() => pair.Bind(0x70, stream));
                // The failed bind adds nothing: only the binding at 0x20 remains.
                Assert.Single(pair.BoundLocations);
            }
            finally
            {
                data.Close();
                File.Delete(file);
                Directory.Delete(folder, true);
            }
        }
    }
}
