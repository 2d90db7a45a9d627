/*
 * Builds one PNG from several images, either by drawing them edge to edge with WPF or by copying
 * PNG rows from several files in turn, and converts between GDI+ and WPF bitmaps. The Bitmap
 * overload converts each input with ToWpfBitmap and passes the result to the BitmapSource
 * overload. The file-path overload repeats that drawing code for images decoded from disk. The
 * row-copying overload streams rows with Pngcs, runs most of its work on the thread pool, and
 * reports progress through OnProgress.
 */
using Hjg.Pngcs;
using Chunks = Hjg.Pngcs.Chunks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyveNor.PNGImageMerge
{
    public static class PNGImageMerge
    {
        /// <summary>
        /// Raised only by the row-copying overload, with a null sender and a whole-number
        /// percentage.
        /// </summary>
        public static event EventHandler<ProgressChangedEventArgs> OnProgress;

        /// <summary>
        /// Converts each GDI+ bitmap to a frozen WPF BitmapSource, then hands the array to the
        /// BitmapSource overload.
        /// </summary>
        public async static Task<string> MergeImages(Bitmap[] images, string outputImageFileName, Orientation orientation)
        {
            var bitmaps = new System.Windows.Media.Imaging.BitmapSource[images.Length];
            for (int i = 0; i < images.Length; i++)
            {
                bitmaps[i] = ToWpfBitmap(images[i]);
            }
            var r = await MergeImages(bitmaps, outputImageFileName, orientation);
            return r;
        }

        /// <summary>
        /// Contains no await, so all drawing and file writing runs on the caller's thread before
        /// the returned task completes.
        /// </summary>
        public async static Task<string> MergeImages(System.Windows.Media.Imaging.BitmapSource[] images, string outputImageFileName, Orientation orientation)
        {
            var frames = new System.Windows.Media.Imaging.BitmapFrame[images.Length];
            for (int i = 0; i < images.Length; i++)
            {
                frames[i] = System.Windows.Media.Imaging.BitmapFrame.Create(images[i]);
            }
            // Every cell takes the first image's pixel size, and DrawImage stretches each image to
            // fill its cell. For example, three images with the first at 100x50 and a horizontal
            // orientation give a 300x50 output, with image i placed at x = 100 * i.
            int width = frames[0].PixelWidth;
            int height = frames[0].PixelHeight;

            var visual = new System.Windows.Media.DrawingVisual();
            // The drawing is committed when the using block closes the context, and only then does
            // Render pick it up.
            using (var drawingContext = visual.RenderOpen())
            {
                for (int i = 0; i < frames.Length; i++)
                {
                    if (orientation == Orientation.Horizontal)
                    {
                        drawingContext.DrawImage(frames[i], new System.Windows.Rect(width * i, 0, width, height));
                    }
                    else
                    {
                        drawingContext.DrawImage(frames[i], new System.Windows.Rect(0, height * i, width, height));
                    }
                }
            }

            System.Windows.Media.Imaging.RenderTargetBitmap bmp;
            if (orientation == Orientation.Horizontal)
            {
                // At 96 DPI one device-independent unit is one pixel, so the cell rectangles drawn
                // above line up with output pixels.
                bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(width * frames.Length, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }
            else
            {
                bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height * frames.Length, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }

            bmp.Render(visual);
            System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp));

            // File.Create overwrites any existing file at this path.
            using (Stream stm = File.Create(outputImageFileName))
            {
                encoder.Save(stm);
            }
            return outputImageFileName;
        }

        /// <summary>
        /// Each entry is parsed as a Uri, so it must be an absolute path or URI.
        /// </summary>
        public static void MergeImages(string[] images, string outputImageFileName, Orientation orientation)
        {

            var frames = new System.Windows.Media.Imaging.BitmapFrame[images.Length];
            for (int i = 0; i < images.Length; i++)
            {

                // OnLoad decodes the whole image now rather than on first use. Only the first
                // frame of each file is used.
                frames[i] = System.Windows.Media.Imaging.BitmapDecoder.Create(new Uri(images[i]),
                                            System.Windows.Media.Imaging.BitmapCreateOptions.None,
                                            System.Windows.Media.Imaging.BitmapCacheOption.OnLoad).Frames.First();
            }
            int width = frames[0].PixelWidth;
            int height = frames[0].PixelHeight;

            var visual = new System.Windows.Media.DrawingVisual();
            using (var drawingContext = visual.RenderOpen())
            {
                for (int i = 0; i < frames.Length; i++)
                {
                    if (orientation == Orientation.Horizontal)
                    {
                        drawingContext.DrawImage(frames[i], new System.Windows.Rect(width * i, 0, width, height));
                    }
                    else
                    {
                        drawingContext.DrawImage(frames[i], new System.Windows.Rect(0, height * i, width, height));
                    }
                }
            }

            System.Windows.Media.Imaging.RenderTargetBitmap bmp;
            if (orientation == Orientation.Horizontal)
            {
                bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(width * frames.Length, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }
            else
            {
                bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height * frames.Length, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            }

            bmp.Render(visual);
            System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp));

            using (Stream stm = File.Create(outputImageFileName))
            {
                encoder.Save(stm);
            }

        }

        /// <summary>
        /// Writes an image whose width and pixel format come from the first source and whose height
        /// is exactly rows. Rows are copied from the sources in list order, and any beyond rows are
        /// read but dropped. Returns an empty string if cancelled, and returns the output name
        /// without writing anything if sources is empty.
        /// </summary>
        public async static Task<string> MergeImages(List<string> sources, int rows, string outputImageFileName, System.Threading.CancellationTokenSource ct)
        {
            System.Threading.CancellationToken token = ct.Token;
            if (sources.Count > 0)
            {
                if (OnProgress != null)
                {
                    OnProgress(null, new ProgressChangedEventArgs(0, "Saving (Pass #2)..."));
                }
                PngReader pngr = FileHelper.CreatePngReader(sources[0]);
                // The header copies the first file's format and replaces only the row count.
                ImageInfo i2 = new ImageInfo(pngr.ImgInfo.Cols, rows, pngr.ImgInfo.BitDepth, pngr.ImgInfo.Alpha, pngr.ImgInfo.Greyscale, pngr.ImgInfo.Indexed);
                Stream outputStream = FileHelper.OpenFileForWriting(outputImageFileName, true);
                PngWriter pngw = new PngWriter(outputStream, i2, outputImageFileName);
                // Copies the first file's ancillary chunks that are safe to copy, ahead of the
                // pixel data.
                pngw.CopyChunksFirst(pngr, Chunks.ChunkCopyBehaviour.COPY_ALL_SAFE);
                // The output row index is shared by this loop and the background lambda. For
                // example, with rows = 250 and three 100-row sources, the first file fills rows
                // 0-99 and the second 100-199. The third fills 200-249 and drops its last 50 rows.
                int currentRow = 0;
                // The first source is read on the calling thread, and here currentRow always
                // equals row.
                for (int row = 0; row < pngr.ImgInfo.Rows; row++)
                {
                    ImageLine l1 = pngr.ReadRow(currentRow);
                    if (row < rows)
                    {
                        pngw.WriteRow(l1, currentRow);
                    }
                    currentRow += 1;
                }

                // Cancellation is checked once per remaining file, after its reader is opened, so
                // a file already being copied always finishes.
                await Task.Run(() =>
                {

                    for (int i = 1; i < sources.Count; i++)
                    {
                        if (OnProgress != null)
                        {
                            // Progress is i * 100 / Count in integer arithmetic. With 4 sources
                            // this reports 25, 50 and 75, so it never reaches 100.
                            OnProgress(null, new ProgressChangedEventArgs((int)(i * 100 / sources.Count), "Saving (Pass #2)..."));
                        }
                        PngReader pngrN = FileHelper.CreatePngReader(sources[i]);
                        if (token.IsCancellationRequested)
                        {
                            pngrN.End();
                            return;
                        }

                        for (int row = 0; row < pngrN.ImgInfo.Rows; row++)
                        {
                            ImageLine l1 = pngrN.ReadRow(row);
                            if (currentRow < rows)
                            {
                                pngw.WriteRow(l1, currentRow);
                            }
                            currentRow += 1;

                        }
                        pngrN.End();

                    }
                }, token);
                // On cancellation the first reader and the output stream are closed without ending
                // the writer.
                if (token.IsCancellationRequested)
                {
                    pngr.End();
                    outputStream.Close();
                    return "";
                }
                // Trailing chunks of the first file are written after the pixel data. Ending the
                // writer then completes the PNG.
                pngw.CopyChunksLast(pngr, Chunks.ChunkCopyBehaviour.COPY_ALL);
                pngr.End();
                pngw.End();
            }

            return outputImageFileName;
        }

        /// <summary>
        /// Encodes the source as BMP in memory and decodes it with GDI+. GDI+ needs the stream for
        /// the bitmap's lifetime, so the result is copied into a new Bitmap before the stream is
        /// disposed.
        /// </summary>
        public static System.Drawing.Bitmap ToWinFormsBitmap(this System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            using (var outStream = new MemoryStream())
            {
                System.Windows.Media.Imaging.BitmapEncoder enc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                using (var bitmap = new Bitmap(outStream))
                {
                    return new Bitmap(bitmap);
                }
            }
        }

        public static System.Windows.Media.Imaging.BitmapSource ToWpfBitmap(this System.Drawing.Bitmap bitmap)
        {
            using (var memoryStrean = new MemoryStream())
            {
                // Saving leaves the stream at its end, so it is rewound before decoding.
                bitmap.Save(memoryStrean, System.Drawing.Imaging.ImageFormat.Bmp);
                memoryStrean.Position = 0;

                var bitmapimage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapimage.BeginInit();
                // OnLoad makes EndInit read the whole stream, so the image stays valid after the
                // stream is disposed. Freeze makes it read-only and usable from other threads.
                bitmapimage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapimage.StreamSource = memoryStrean;
                bitmapimage.EndInit();
                bitmapimage.Freeze();

                return bitmapimage;

            }
        }
    }
}
