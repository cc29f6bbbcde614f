/*
 * Runs the icon generator on a separate STA thread, then reads the written file back as an icon
 * container: a six-byte header, seven sixteen-byte directory entries, then PNG images stored one
 * after another. Each entry's dimensions and offset are checked against a running offset, and each
 * PNG is decoded and probed for an opaque centre and a transparent corner. Any failure on the
 * worker thread is carried back and rethrown on the test thread.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PDF_Master_Pro;
using Xunit;

namespace PDF_Merge_Master_Pro.Tests
{
    public class IconGeneratorTests
    {
        [Fact]
        public void GeneratePdfMergeIcon_WritesSevenPngSizesEachHoldingTheWholeDrawing()
        {
            // WPF drawing needs an STA thread, as the program's own UI thread is.
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    CheckGeneratedIcon();
                }
                catch (Exception e)
                {
                    // The exception is stored rather than left to escape, because an unhandled
                    // exception on a worker thread ends the process instead of failing the test.
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                // Capture keeps the original stack trace when rethrowing.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private static void CheckGeneratedIcon()
        {
            string path = Path.GetTempFileName();
            try
            {
                IconGenerator.GeneratePdfMergeIcon(path);
                byte[] file = File.ReadAllBytes(path);
                var reader = new BinaryReader(new MemoryStream(file));

                Assert.Equal(0, reader.ReadInt16());  // Reserved
                Assert.Equal(1, reader.ReadInt16());  // Type (1 = icon)
                Assert.Equal(7, reader.ReadInt16());  // Count

                // The first image follows the header and all entries, at 6 + 7 * 16 = 118.
                int expectedOffset = 6 + 7 * 16;
                foreach (int size in new[] { 16, 24, 32, 48, 64, 128, 256 })
                {
                    // A byte cannot hold 256, so the format writes 0 for that size.
                    Assert.Equal(size == 256 ? 0 : size, reader.ReadByte());  // Width
                    Assert.Equal(size == 256 ? 0 : size, reader.ReadByte());  // Height
                    reader.ReadBytes(6);  // Palette, reserved, planes, bits per pixel
                    int length = reader.ReadInt32();
                    Assert.Equal(expectedOffset, reader.ReadInt32());

                    var decoder = new PngBitmapDecoder(new MemoryStream(file, expectedOffset, length),
                        BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    // Converting to Bgra32 puts alpha at a fixed index whatever pixel format the
                    // PNG was saved in.
                    var image = new FormatConvertedBitmap(decoder.Frames[0], PixelFormats.Bgra32, null, 0);
                    Assert.Equal(size, image.PixelWidth);
                    Assert.True(Alpha(image, size / 2, size / 2) == 255, $"the {size} px image's centre is not opaque");
                    Assert.True(Alpha(image, 0, 0) == 0, $"the {size} px image's top-left corner is not transparent");

                    expectedOffset += length;
                }
                // The last image must end exactly at the end of the file.
                Assert.Equal(file.Length, expectedOffset);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static byte Alpha(BitmapSource image, int x, int y)
        {
            var pixel = new byte[4];
            // A stride of 4 is one row holding a single Bgra32 pixel.
            image.CopyPixels(new Int32Rect(x, y, 1, 1), pixel, 4, 0);
            return pixel[3];  // Bgra32: alpha is the fourth byte
        }
    }
}
