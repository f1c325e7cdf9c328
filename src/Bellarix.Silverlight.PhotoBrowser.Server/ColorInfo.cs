/*
 * A color held as four separate bytes: alpha, red, green and blue.
 */
namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    public class ColorInfo
    {
        public byte Alpha { get; set; }

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }
    }
}
