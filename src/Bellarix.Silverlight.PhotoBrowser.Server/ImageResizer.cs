/*
 * Scales a GDI+ bitmap to a requested size and returns a new bitmap. The source bitmap is fixed
 * when the resizer is created. ResizeMode, CroppedCanvas and BackgroundColor are read again on
 * each ResizeTo call, so set them before calling it. ResizeTo works out a destination rectangle, a
 * source rectangle and a canvas size. It then draws the source into the canvas and re-encodes the
 * result through a memory stream.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    /// <summary>
    /// Fill stretches to the target; Uniform fits inside it keeping the aspect ratio; UniformToFill
    /// covers it keeping the aspect ratio and crops the overhang.
    /// </summary>
    public enum ResizeMode { Fill, Uniform, UniformToFill }

    public class ImageResizer
    {
        private Bitmap sourceBitmap;
        private Color backgroundColor;

        /// <summary>
        /// The enum default makes Fill the mode until the property is set.
        /// </summary>
        private ResizeMode resizeMode;
        /// <summary>
        /// When true, the canvas shrinks to the drawn size, so Uniform gives no bands; when false,
        /// the canvas keeps the target size and the image is centred on BackgroundColor.
        /// </summary>
        private bool croppedCanvas = true;

        public ImageResizer(Bitmap sourceBitmap)
        {
            if (sourceBitmap == null) throw new ArgumentNullException("The image cannot be null");
            this.sourceBitmap = sourceBitmap;
        }

        public Bitmap SourceBitmap
        {
            get
            {
                return sourceBitmap;
            }
        }

        public Size SourceSize
        {
            get
            {
                if (SourceBitmap == null) return Size.Empty;
                return new Size(SourceBitmap.Width, SourceBitmap.Height);
            }
        }

        public bool CroppedCanvas
        {
            get { return croppedCanvas; }
            set { croppedCanvas = value; }
        }

        public Bitmap ResizeTo(Size targetSize)
        {
            // Only both dimensions zero is rejected; a single zero dimension means scaling from
            // the other side while keeping the aspect ratio.
            if (targetSize == Size.Empty) throw new InvalidOperationException("The zero size is not supported");

            Size resizedSize = new Size(targetSize.Width, targetSize.Height);
            Point copyFromPoint = new Point(0, 0);
            Point targetToPoint = new Point(0, 0);
            Size copyFromSize = new Size(SourceSize.Width, SourceSize.Height);

            Size targetBitmapSize = resizedSize;

            if (targetSize.Height == 0)
            {
                resizedSize.Width = targetSize.Width;
                // E.g. source 400x200 with target 100x0 gives a width of 100 and a height of
                // floor(200*0.25)=50.
                resizedSize.Height = (int)Math.Floor(SourceSize.Height * ((double)targetSize.Width / SourceSize.Width));
                targetBitmapSize = resizedSize;
            }
            else if (targetSize.Width == 0)
            {
                resizedSize.Width = (int)Math.Floor(SourceSize.Width * ((double)targetSize.Height / SourceSize.Height));
                resizedSize.Height = targetSize.Height;
                targetBitmapSize = resizedSize;
            }
            else
            {
                targetBitmapSize = targetSize;

                double ratio = (double)SourceSize.Width / SourceSize.Height;
                double targetRatio = (double)targetSize.Width / targetSize.Height;

                switch (resizeMode)
                {
                    case ResizeMode.Fill:
                        // Resize whole picture to a new size - shifting/growing the aspect ration
                        resizedSize.Width = targetSize.Width;
                        resizedSize.Height = targetSize.Height;
                        break;
                    case ResizeMode.Uniform:
                        // When the source is relatively narrower than the target, height binds and
                        // the image is centred horizontally.
                        if (ratio < targetRatio)
                        {
                            resizedSize.Height = targetSize.Height;
                            resizedSize.Width = (int)Math.Floor((double)targetSize.Height / SourceSize.Height * SourceSize.Width);

                            targetToPoint.X = (targetBitmapSize.Width - resizedSize.Width) / 2;
                            targetToPoint.Y = 0;
                        }
                        else
                        {
                            // E.g. source 400x200 (ratio 2) into 100x100 (ratio 1) comes here: the
                            // result is 100x50 at offset Y=(100-50)/2=25.
                            resizedSize.Width = targetSize.Width;
                            resizedSize.Height = (int)Math.Floor((double)targetSize.Width / SourceSize.Width * SourceSize.Height);

                            targetToPoint.Y = (targetBitmapSize.Height - resizedSize.Height) / 2;
                            targetToPoint.X = 0;
                        }
                        break;
                    case ResizeMode.UniformToFill:
                        if (ratio > targetRatio)
                        {
                            resizedSize.Height = targetSize.Height;
                            resizedSize.Width = (int)Math.Floor((double)targetSize.Height / SourceSize.Height * SourceSize.Width);

                            // E.g. source 400x200 into 100x100 scales to 200x100, leaving 50
                            // scaled pixels of overhang per side. That is 50*(400/200)=100 source
                            // pixels, so the source rectangle runs from x 100 to 300 at full
                            // height.
                            double overhangWidth = (((double)resizedSize.Width - targetSize.Width) / 2);
                            copyFromPoint.X = (int)Math.Floor(overhangWidth * ((double)SourceSize.Width / resizedSize.Width));
                            copyFromPoint.Y = 0;
                            // Trimming the same amount from both sides keeps the crop centred;
                            // this rectangle is measured in source pixels.
                            copyFromSize.Width = SourceSize.Width - copyFromPoint.X * 2;
                        }
                        else
                        {
                            resizedSize.Width = targetSize.Width;
                            resizedSize.Height = (int)Math.Floor((double)targetSize.Width / SourceSize.Width * SourceSize.Height);

                            double overhangHeight = (((double)resizedSize.Height - targetSize.Height) / 2);
                            copyFromPoint.Y = (int)Math.Floor(overhangHeight * ((double)SourceSize.Height / resizedSize.Height));
                            copyFromPoint.X = 0;
                            copyFromSize.Height = SourceSize.Height - copyFromPoint.Y * 2;
                        }
                        // The cropped source region is drawn over the whole target, so the
                        // destination is exactly the target size.
                        resizedSize = targetSize;
                        break;
                }
            }

            // This also drops the Uniform centring offset, so the drawn image starts at the canvas
            // corner.
            if (CroppedCanvas)
            {
                targetBitmapSize = resizedSize;
                targetToPoint = new Point(0, 0);
            }

            using Bitmap targetBitmap = new Bitmap(targetBitmapSize.Width, targetBitmapSize.Height);
            using Graphics gfx = Graphics.FromImage(targetBitmap);
            // The background shows only where the drawn rectangle does not cover the canvas, which
            // happens in Uniform with CroppedCanvas false.
            gfx.Clear(BackgroundColor);
            gfx.DrawImage(SourceBitmap, new Rectangle(targetToPoint, resizedSize), new Rectangle(copyFromPoint, copyFromSize), GraphicsUnit.Pixel);

            MemoryStream stream = new MemoryStream();
            // JPEG, GIF or PNG sources keep their format; any other raw format is saved as PNG.
            ImageFormat format = SourceBitmap.RawFormat;
            if (format.Guid != ImageFormat.Jpeg.Guid
                && format.Guid != ImageFormat.Gif.Guid
                && format.Guid != ImageFormat.Png.Guid) format = ImageFormat.Png;
            targetBitmap.Save(stream, format);
            stream.Position = 0;

            // Decoding from the stream yields a bitmap that outlives targetBitmap, which is
            // disposed on return. GDI+ needs the stream open for the image's lifetime, so the
            // MemoryStream is left undisposed.
            return (Bitmap)Bitmap.FromStream(stream);
        }

        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        public ResizeMode ResizeMode
        {
            get
            {
                return resizeMode;
            }
            set
            {
                resizeMode = value;
            }
        }
    }
}
