/*
 * Checks ImageResizer on a synthetic 800x600 picture: a zero side is derived from the aspect, each
 * ResizeMode fits the target differently, an uncropped canvas pads with BackgroundColor, and the
 * output keeps JPEG or PNG while other formats come out as PNG.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Bellarix.Silverlight.PhotoBrowser.Server;
using Xunit;

namespace Bellarix.Silverlight.PhotoBrowser.Tests
{
    public class ImageResizerTests
    {
        // An 800x600 picture, blue with red bands 50 px wide at its left and right edges, saved
        // and read back in the given format.
        private static Bitmap MakeImage(ImageFormat format)
        {
            Bitmap bitmap = new Bitmap(800, 600);
            using (Graphics gfx = Graphics.FromImage(bitmap))
            {
                gfx.Clear(Color.Blue);
                gfx.FillRectangle(Brushes.Red, 0, 0, 50, 600);
                gfx.FillRectangle(Brushes.Red, 750, 0, 50, 600);
            }
            // The stream is left open because an image read by Image.FromStream needs its stream
            // for as long as it lives; the round trip gives the bitmap the RawFormat of the chosen
            // format.
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, format);
            stream.Position = 0;
            return (Bitmap)Image.FromStream(stream);
        }

        [Fact]
        public void ThumbnailOfAPhotoKeepsItsAspectAndFormat()
        {
            ImageResizer resizer = new ImageResizer(MakeImage(ImageFormat.Jpeg));

            // A zero side is derived from the 4:3 source: 200 wide gives 200*600/800 = 150 high,
            // and 300 high gives 300*800/600 = 400 wide.
            Bitmap byWidth = resizer.ResizeTo(new Size(200, 0));
            Bitmap byHeight = resizer.ResizeTo(new Size(0, 300));

            Assert.Equal(new Size(200, 150), byWidth.Size);
            Assert.Equal(new Size(400, 300), byHeight.Size);
            Assert.Equal(ImageFormat.Jpeg.Guid, byWidth.RawFormat.Guid);
        }

        [Fact]
        public void ModesFitTheTargetTheirOwnWay()
        {
            ImageResizer resizer = new ImageResizer(MakeImage(ImageFormat.Png));

            resizer.ResizeMode = ResizeMode.Fill;
            Assert.Equal(new Size(100, 100), resizer.ResizeTo(new Size(100, 100)).Size);

            resizer.ResizeMode = ResizeMode.Uniform;
            // Uniform fits inside the box, so the wider side limits: the 100/800 scale turns 600
            // into 75.
            Assert.Equal(new Size(100, 75), resizer.ResizeTo(new Size(100, 100)).Size);

            // UniformToFill trims the overflowing sides of the source: the red edge bands are cut.
            resizer.ResizeMode = ResizeMode.UniformToFill;
            // Scaling by height takes 600 to 64 and 800 to about 85, so columns overflow; both
            // edge pixels are blue only if at least 50 source columns go from each side.
            Bitmap filled = resizer.ResizeTo(new Size(64, 64));
            Assert.Equal(new Size(64, 64), filled.Size);
            Assert.True(filled.GetPixel(0, 32).B > 200 && filled.GetPixel(0, 32).R < 50);
            Assert.True(filled.GetPixel(63, 32).B > 200 && filled.GetPixel(63, 32).R < 50);
        }

        [Fact]
        public void UncroppedCanvasKeepsTheTargetSizeWithBarsOfTheBackground()
        {
            ImageResizer resizer = new ImageResizer(MakeImage(ImageFormat.Png));
            resizer.ResizeMode = ResizeMode.Uniform;
            resizer.CroppedCanvas = false;
            resizer.BackgroundColor = Color.Lime;

            Bitmap result = resizer.ResizeTo(new Size(100, 100));

            Assert.Equal(new Size(100, 100), result.Size);
            // The 100x75 picture leaves 25 rows of background; row 2 being Lime shows the picture
            // does not start at the top.
            Assert.Equal(Color.Lime.ToArgb(), result.GetPixel(50, 2).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(50, 50).ToArgb());
        }

        [Fact]
        public void OtherFormatsAreSavedAsPngAndTheZeroSizeIsRefused()
        {
            ImageResizer resizer = new ImageResizer(MakeImage(ImageFormat.Bmp));

            Assert.Equal(ImageFormat.Png.Guid, resizer.ResizeTo(new Size(80, 60)).RawFormat.Guid);
            // Size.Empty has no side to derive the other from.
            Assert.Throws<InvalidOperationException>(() => resizer.ResizeTo(Size.Empty));
        }
    }
}
