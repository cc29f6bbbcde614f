using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PDF_Master_Pro
{
    /// <summary>
    /// Draws the merge icon in a 64-by-64 unit space and writes it as a multi-size icon file.
    /// </summary>
    public static class IconGenerator
    {
        // Generate PDF Merge Icon
        public static void GeneratePdfMergeIcon(string outputPath)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // Background - red circle with gradient
                var bgBrush = new LinearGradientBrush(
                    Color.FromRgb(220, 53, 69),
                    Color.FromRgb(199, 28, 43),
                    new Point(0, 0),
                    new Point(1, 1));

                // Radius 30 around the centre (32, 32) leaves a 2-unit margin on every side of the
                // 64-unit square.
                drawingContext.DrawEllipse(bgBrush, null, new Point(32, 32), 30, 30);

                // Draw PDF page
                var pageBrush = new SolidColorBrush(Colors.White);
                var pagePen = new Pen(new SolidColorBrush(Color.FromRgb(200, 200, 200)), 1);

                // Left page
                drawingContext.PushTransform(new RotateTransform(-15, 22, 28));
                drawingContext.DrawRectangle(pageBrush, pagePen, new Rect(12, 18, 20, 26));
                drawingContext.DrawLine(new Pen(Brushes.Gray, 1), new Point(15, 24), new Point(28, 24));
                drawingContext.DrawLine(new Pen(Brushes.LightGray, 1), new Point(15, 28), new Point(26, 28));
                drawingContext.DrawLine(new Pen(Brushes.LightGray, 1), new Point(15, 32), new Point(24, 32));
                drawingContext.DrawLine(new Pen(Brushes.LightGray, 1), new Point(15, 36), new Point(26, 36));
                // Pop must follow each Push so the rotation stays on this page only.
                drawingContext.Pop();

                // Right page
                drawingContext.PushTransform(new RotateTransform(15, 42, 36));
                drawingContext.DrawRectangle(pageBrush, pagePen, new Rect(30, 24, 20, 26));
                drawingContext.DrawLine(new Pen(Brushes.Gray, 1), new Point(33, 30), new Point(46, 30));
                drawingContext.DrawLine(new Pen(Brushes.LightGray, 1), new Point(33, 34), new Point(44, 34));
                drawingContext.DrawLine(new Pen(Brushes.LightGray, 1), new Point(33, 38), new Point(42, 38));
                drawingContext.DrawLine(new Pen(Brushes.LightGray, 1), new Point(33, 42), new Point(44, 42));
                drawingContext.Pop();

                // Small white rectangle in the center, drawn first so the plus sign stays on top of it
                drawingContext.DrawRectangle(pageBrush, new Pen(Brushes.White, 1), new Rect(28, 28, 8, 10));

                // Plus sign for merge
                var plusPen = new Pen(new SolidColorBrush(Color.FromRgb(220, 53, 69)), 3);
                // The plus is centred on (32, 32), where the two tilted pages overlap.
                drawingContext.DrawLine(plusPen, new Point(28, 32), new Point(36, 32));
                drawingContext.DrawLine(plusPen, new Point(32, 28), new Point(32, 36));
            }

            // Render the icon at various sizes
            int[] sizes = { 16, 24, 32, 48, 64, 128, 256 };
            RenderTargetBitmap[] bitmaps = new RenderTargetBitmap[sizes.Length];

            for (int i = 0; i < sizes.Length; i++)
            {
                int size = sizes[i];
                // At 96 DPI one drawing unit maps to one pixel, so the visual is scaled by
                // size / 64 for each size to hold the whole 64-unit drawing.
                drawingVisual.Transform = new ScaleTransform(size / 64.0, size / 64.0);
                var bitmap = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(drawingVisual);
                bitmaps[i] = bitmap;
            }

            // Create ICO file
            CreateIcoFile(outputPath, bitmaps, sizes);
        }

        // Create ICO file from bitmaps
        private static void CreateIcoFile(string path, BitmapSource[] bitmaps, int[] sizes)
        {
            // FileMode.Create overwrites an existing file at this path.
            using (var fileStream = new FileStream(path, FileMode.Create))
            using (var writer = new BinaryWriter(fileStream))
            {
                // ICO header
                writer.Write((short)0);      // Reserved
                writer.Write((short)1);      // Type (1 = icon)
                // The count is stored as a 16-bit value, so there must be fewer than 32768 images.
                writer.Write((short)bitmaps.Length);  // Count

                // Calculate offsets and sizes
                int headerSize = 6 + (bitmaps.Length * 16);
                int currentOffset = headerSize;

                for (int i = 0; i < bitmaps.Length; i++)
                {
                    // Offsets must be known before any image bytes are written, which is why this
                    // pass encodes each image only to learn its length.
                    int size = sizes[i];

                    // Convert BitmapSource to byte array
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmaps[i]));

                    byte[] imageData;
                    using (var memoryStream = new MemoryStream())
                    {
                        encoder.Save(memoryStream);
                        imageData = memoryStream.ToArray();
                    }

                    // Directory entry
                    writer.Write((byte)(size == 256 ? 0 : size));  // Width
                    writer.Write((byte)(size == 256 ? 0 : size));  // Height
                    writer.Write((byte)0);    // Color palette
                    writer.Write((byte)0);    // Reserved
                    writer.Write((short)1);   // Color planes
                    // Stored images are PNG, so these fields describe the decoded 32-bit image
                    // rather than the stored bytes.
                    writer.Write((short)32);  // Bits per pixel
                    writer.Write(imageData.Length);  // Image size
                    writer.Write(currentOffset);    // Offset

                    currentOffset += imageData.Length;
                }

                // Write image data
                for (int i = 0; i < bitmaps.Length; i++)
                {
                    // Convert BitmapSource to byte array
                    // This pass encodes again and must produce exactly the byte counts written
                    // into the directory, or the stored offsets will point into the wrong data.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmaps[i]));

                    using (var memoryStream = new MemoryStream())
                    {
                        encoder.Save(memoryStream);
                        byte[] imageData = memoryStream.ToArray();
                        writer.Write(imageData);
                    }
                }
            }
        }

        // Get the path to the default icon
        public static string GetDefaultIconPath()
        {
            // Resolves against the application's base directory, not the current working
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.ico");
        }
    }
}
