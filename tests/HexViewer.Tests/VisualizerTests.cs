/*
 * Checks the file visualizer, which draws each byte, or the average of a group of bytes, as one
 * coloured pixel, either in rows of 32 or along a Hilbert curve. The colour map gives every value
 * its own colour, so a pixel's colour names the byte under it. The tests check that the caret
 * address and the clicked pixel map to each other and that rendered tiles and saved images carry
 * the expected colours. They also check that resizing keeps the caret and that the tiled image
 * store serves zoomed tiles on request. Where work runs on another thread, the tests poll at most
 * 400 times, 50 ms apart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyveNor.WinForms;
using Xunit;

namespace HexViewer.Tests
{
    public class VisualizerTests
    {
        /// <summary> A map that tells the byte from its colour: value v is (v, 255 - v, v / 2) </summary>
        static Color[] Map()
        {
            // Green falls as red rises, so no two values share a colour.
            var map = new Color[256];
            for (int v = 0; v < 256; v++)
                map[v] = Color.FromArgb(255, v, 255 - v, v / 2);
            return map;
        }

        static byte[] Data(int length)
        {
            var data = new byte[length];
            // The cast keeps the low 8 bits: for i = 300, 2100 + 1 = 2101, which becomes 53.
            for (int i = 0; i < length; i++)
                data[i] = (byte)(i * 7 + i / 256);
            return data;
        }

        static FileViewer Viewer(byte[] data, VisualizerDisplayMode mode, BytesPerPixel density = BytesPerPixel.Bytes_1)
        {
            // 32 pixels per line and one byte per pixel by default, so in linear mode byte n lies
            // at column n % 32 of row n / 32.
            var viewer = new FileViewer { PixelsPerLine = PixelsPerLineEnum.Pixels_32, BytesPerPixel = density, VisualizerMode = mode, ColorMap = Map() };
            viewer.FileStream = new MemoryStream(data);
            return viewer;
        }

        [Theory]
        [InlineData(VisualizerDisplayMode.Linear)]
        [InlineData(VisualizerDisplayMode.Hilbert)]
        public void KnownByteShowsAtItsPixelAndAClickThereGivesItsAddress(VisualizerDisplayMode mode)
        {
            byte[] data = Data(3000);
            FileViewer viewer = Viewer(data, mode);
            LocationChangedEventArgs shown = null;
            // The handler keeps only the latest event, so each assertion reads the location
            // reported by the step just before it.
            viewer.CurrentLocationChanged += (s, e) => shown = e;

            viewer.CurrentAddress = 1234;   // the hex view's caret
            PointL pixel = shown.Position;
            // In linear mode, 1234 % 32 = 18 and 1234 / 32 = 38, giving (18, 38). On the curve,
            // 1234 = 1024 + 210, which is why the second block's row offset of 32 is added.
            if (mode == VisualizerDisplayMode.Linear)
                Assert.Equal(new PointL(1234 % 32, 1234 / 32), pixel);
            else
                Assert.Equal(new PointL(10, 32 + 6), pixel);   // point 210 of the curve in the second 32 x 32 block
            Assert.Equal(data[1234], shown.Value);
            Assert.Equal(Map()[data[1234]], shown.Color);

            // At zoom 2, a tile of 32 x 64 image pixels covers the first 2048 bytes in either
            // mode, and these include byte 1234.
            using (Bitmap tile = viewer.RenderTile(new PointL(0, 0), new Size(32, 64), 2, CancellationToken.None))
            {
                // At zoom 2 each data pixel is a 2 x 2 block, so x * 2 + 1, y * 2 + 1 lands inside
                // the caret pixel's block.
                Assert.Equal(Map()[data[1234]].ToArgb(), tile.GetPixel((int)pixel.X * 2 + 1, (int)pixel.Y * 2 + 1).ToArgb());
            }

            viewer.GlobalCurrentLocation = new PointL(5, 3);   // a click
            Assert.Equal(viewer.CurrentAddress, shown.Address);
            // PixelOf turns the reported address back into the clicked pixel, closing the round
            // trip.
            Assert.Equal(new PointL(5, 3), viewer.PixelOf(shown.Address));
        }

        [Fact]
        public void PixelsAverageTheirBytesAndTheEndOfTheDataStopsTheImage()
        {
            byte[] data = { 10, 20, 30, 41, 200, 100 };
            // Four bytes per pixel: the 6 bytes make two pixels, one full and one holding two
            // bytes, on a single row 32 wide.
            FileViewer viewer = Viewer(data, VisualizerDisplayMode.Linear, BytesPerPixel.Bytes_4);
            LocationChangedEventArgs shown = null;
            viewer.CurrentLocationChanged += (s, e) => shown = e;

            Assert.Equal(new SizeL(32, 1), viewer.VirtualSize);
            viewer.CurrentAddress = 2;
            // Address 2 lies in the first pixel, whose value is (10 + 20 + 30 + 41) / 4 = 101 / 4
            // = 25, with the remainder dropped.
            Assert.Equal(25, shown.Value);
            Assert.Equal(2, shown.Address);   // within its pixel the caret's own address stays
            viewer.GlobalCurrentLocation = new PointL(20, 0);   // past the data: the last pixel
            Assert.Equal(new PointL(1, 0), shown.Position);
            // The last pixel starts at address 4 and holds (200 + 100) / 2 = 150.
            Assert.Equal(4, shown.Address);
            Assert.Equal(150, shown.Value);   // a short last pixel averages what there is

            using (Bitmap tile = viewer.RenderTile(new PointL(0, 0), new Size(32, 1), 1, CancellationToken.None))
            {
                Assert.Equal(Map()[25].ToArgb(), tile.GetPixel(0, 0).ToArgb());
                Assert.Equal(0, tile.GetPixel(2, 0).A);   // no data: transparent
            }
        }

        [Fact]
        public void ResizingTheVisualizerKeepsTheCaret()
        {
            // 40000 bytes give 1250 rows of 32, far more than a 300-pixel-high view shows.
            FileViewer viewer = Viewer(Data(40000), VisualizerDisplayMode.Linear);
            using (var form = new Form())
            {
                viewer.Size = new Size(100, 300);
                form.Controls.Add(viewer);
                form.Show();
                viewer.CurrentAddress = 38403;   // pixel 3 of row 1200, near the end
                viewer.Height += 200;            // the view is pulled back from the image's end
                // 1200 * 32 + 3 = 38403, so neither the address nor its pixel may move when the
                // view scrolls back.
                Assert.Equal(38403, viewer.CurrentAddress);
                Assert.Equal(new PointL(3, 1200), viewer.GlobalCurrentLocation);
            }
        }

        [Fact]
        public void HilbertCurveIndexAndPointRoundTrip()
        {
            // Each of the 4096 indexes of a 64 x 64 curve must map to a point and back to the same
            // index when every point holds data.
            for (int d = 0; d < 64 * 64; d++)
            {
                int x = 0, y = 0;
                Hilbert.d2xy(64, d, ref x, ref y);
                // The last argument is the number of points that hold data; the 100 below makes
                // (63, 0) a point past them.
                Assert.Equal(d, Hilbert.xy2d(64, x, y, 64 * 64));
            }
            // A point past the data falls back to one within it.
            Assert.True(Hilbert.xy2d(64, 63, 0, 100) < 100);
        }

        [Fact]
        public void SavedImageIsTheMergedStripsOfTheWholeImage()
        {
            byte[] data = Data(40000);   // 1250 rows of 32: three strips
            FileViewer viewer = Viewer(data, VisualizerDisplayMode.Linear);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            string visible = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                // Off the test thread: the viewer made it a WinForms thread, whose posts nothing pumps here.
                Task.Run(() => viewer.SaveImage(file, PointL.Empty, viewer.VirtualSize, 1)).GetAwaiter().GetResult();
                // The file covers the whole virtual size at zoom 1, so its size is exactly 32 x
                // 1250 pixels.
                using (var image = new Bitmap(file))
                {
                    Assert.Equal(new Size(32, 1250), image.Size);
                    // Pixel (9, 1000) is byte 1000 * 32 + 9 = 32009, and (31, 1249) is the last
                    // byte, 39999; checking both reaches past the first strip.
                    Assert.Equal(Map()[data[1000 * 32 + 9]].ToArgb(), image.GetPixel(9, 1000).ToArgb());
                    Assert.Equal(Map()[data[39999]].ToArgb(), image.GetPixel(31, 1249).ToArgb());
                }

                // Save Image As, the dialog's preset choice: the part the picture area shows, without the scroll bars.
                using (var form = new Form())
                using (var answer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    // Zoom 2 in a 60 x 120 view, with the caret moved to row 1000, so the visible
                    // part lies deep in the image.
                    viewer.ZoomFactor = 2;
                    viewer.Size = new Size(60, 120);
                    form.Controls.Add(viewer);
                    form.Show();
                    viewer.GlobalCurrentLocation = new PointL(3, 1000);
                    Form answered = null;
                    answer.Tick += (s, e) =>
                    {
                        // Each tick answers the newest open form that is neither the test form nor
                        // the one already answered, so the file dialog and any dialog after it are
                        // each accepted once.
                        Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f != answered);
                        if (dlg == null)
                            return;
                        answered = dlg;
                        // When the active control is a combo box, taken as the file dialog's name
                        // field, the target path is typed into it; other dialogs are accepted as
                        // they are.
                        if (dlg.ActiveControl is ComboBox name)   // the file dialog's file name
                            name.Text = visible;
                        dlg.AcceptButton.PerformClick();
                    };
                    answer.Start();
                    // Mono posts the save's continuations to the thread that first made a WinForms
                    // context, which nothing pumps here: with no context (and none installed by the
                    // dialogs) they run on the pool instead.
                    SynchronizationContext context = SynchronizationContext.Current;
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    SynchronizationContext.SetSynchronizationContext(null);
                    viewer.SaveImage();
                    // The context and auto-install are put back right after SaveImage, so later
                    // Windows Forms code on this thread gets its usual context.
                    SynchronizationContext.SetSynchronizationContext(context);
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                    answer.Stop();
                    // The viewer shows the wait cursor while it saves, so polling the cursor
                    // waits, at most 20 seconds, for the file to be written.
                    for (int i = 0; i < 400 && viewer.Cursor == Cursors.WaitCursor; i++)
                        Thread.Sleep(50);
                    Size shown = viewer.Controls["virtualPictureBox"].ClientSize;
                    PointL top = viewer.ViewPoint;
                    using (var image = new Bitmap(visible))
                    {
                        // At zoom 2 the size is the client size rounded down to even, so a width
                        // of 59 would give 58.
                        Assert.Equal(new Size(shown.Width / 2 * 2, shown.Height / 2 * 2), image.Size);
                        // Pixel (1, 1) lies inside the 2 x 2 block of the data pixel at ViewPoint,
                        // which is byte top.Y * 32 + top.X.
                        Assert.Equal(Map()[data[top.Y * 32 + top.X]].ToArgb(), image.GetPixel(1, 1).ToArgb());
                    }
                }
            }
            finally
            {
                File.Delete(file);
                File.Delete(visible);
            }
        }

        [Fact]
        public void ImageSectionCoversTheClipWithZoomedTilesAndServesRequests()
        {
            // An image of 1000 x 1000 pixels in tiles of 100 x 50 at zoom 2; the handler answers
            // every request with a blank bitmap at zoomed tile size.
            var image = new VirtualImage(new SizeL(1000, 1000), new Size(100, 50), 2);
            image.ImageTileRequest += (s, e) => e.Image = new Bitmap(e.Size.Width * e.ZoomFactor, e.Size.Height * e.ZoomFactor);

            Point position;
            // A 300 x 100 screen clip at zoom 2 spans 150 x 50 image pixels, starting at (150,
            // 60).
            Image[,] section = image.GetImageSection(new PointL(150, 60), new Rectangle(0, 0, 300, 100), 2, out position);
            Assert.Equal(new Point(-100, -20), position);   // tile (1,1) begins 50 and 10 image pixels before the view
            Assert.Equal(2, section.GetLength(0));   // rows 50..149 of image: tiles 1 and 2
            Assert.Equal(2, section.GetLength(1));   // columns 150..299: tiles 1 and 2
            // A 1 x 1 placeholder stands for a tile that was requested but not yet made; the loop
            // asks again with a tiny clip until the real tile arrives.
            Assert.Equal(new Size(1, 1), section[0, 0].Size);   // asked for, not made yet
            for (int i = 0; i < 400 && section[0, 0].Size.Width == 1; i++)
            {
                Thread.Sleep(50);
                section = image.GetImageSection(new PointL(150, 60), new Rectangle(0, 0, 2, 2), 2, out position);
            }
            // The handler made the tile 100 * 2 by 50 * 2.
            Assert.Equal(new Size(200, 100), section[0, 0].Size);
            // ShutDown ends the image's tile work before the test returns.
            image.ShutDown();
        }

        [Fact]
        public void PropertyGridShowsEnumDescriptionsAndReadsThemBack()
        {
            // The converter on ViewerProperties.Zoom turns ZoomFactorEnum values into their
            // description text and parses that text back.
            TypeConverter converter = TypeDescriptor.GetProperties(typeof(ViewerProperties))["Zoom"].Converter;
            Assert.Equal("4 Screen Pixels", converter.ConvertToString(ZoomFactorEnum.z4));
            Assert.Equal(ZoomFactorEnum.z8, converter.ConvertFromString("8 Screen Pixels"));
        }
    }
}
