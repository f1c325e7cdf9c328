/*
 * Declares the service contract for browsing, editing and deleting albums, images and their
 * thumbnails, with image data returned as byte arrays.
 */
using System;

namespace Bellarix.Silverlight.PhotoBrowser.Server
{
    public interface IPhotoBrowserService
    {
        ThumbnailInfo[] GetThumbnailsArray(string albumID, int startIndex, int count);

        ThumbnailInfo GetThumbnailForImage(string id);

        void DeleteImage(string id);

        byte[] GetThumbnailImage(string id);

        byte[] GetImage(string id);

        ColorInfo GetBaseColorForImage(string id);

        void UpdateImageData(string id, string title, string description);

        ImageSlotInfo GetImageSlot(string albumID, string fileName);

        /// <summary>
        /// Uploads span several calls: GetImageSlot is called first, then chunks are sent against
        /// the slot's Guid, and the final call is flagged by lastChunk and carries the title and
        /// description.
        /// </summary>
        void AppendImageChunk(Guid imageSlotID, byte[] chunk, bool lastChunk, string title, string description);

        void AbortImageSlot(Guid id);

        AlbumInfo GetAlbumInfo(string albumID);

        void SetAlbumProperties(string id, string title, string description);

        void SetImageToAlbumThumbnail(string id);

        byte[] GetAlbumThumbnail(string id);

        void DeleteAlbum(string id);
    }
}
