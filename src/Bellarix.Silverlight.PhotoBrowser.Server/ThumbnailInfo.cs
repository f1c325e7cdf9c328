/*
 * Describes one photo for display: its ID, content type, edit flag, title, description and base
 * color.
 */
namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    public class ThumbnailInfo
    {
        public string ID { get; set; }

        public string ContentType { get; set; }

        public bool CanEdit { get; set; }

        public string Description { get; set; }

        public string Title { get; set; }

        public ColorInfo BaseColor { get; set; }
    }
}
