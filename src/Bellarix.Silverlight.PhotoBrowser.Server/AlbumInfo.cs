/*
 * Album record: string ID, title, description, and flags for editing rights and for an existing
 * thumbnail.
 */
namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    public class AlbumInfo
    {
        public string ID { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool CanEdit { get; set; }

        public bool HasThumbnail { get; set; }
    }
}
