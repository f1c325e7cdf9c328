/*
 * Tests the SOAP web service through SiteClient.Soap: uploads by slot and chunks, paging and
 * reading of thumbnails, album thumbnails and the download page, edits and deletions, refusal of
 * edits to clients not in edit mode, and aborting a slot. MakeImage and Upload are public because
 * HostTests builds its albums and upload files with them. Each test creates its own album, so
 * tests can share the running site.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace Bellarix.Silverlight.PhotoBrowser.Tests
{
    [Collection("site")]
    public class WebServiceTests
    {
        /// <summary>
        /// The service's XML namespace; every request element and every result child is qualified
        /// with it.
        /// </summary>
        private static readonly XNamespace ns = "http://tempuri.org/";

        /// <summary>
        /// A picture of random colours (so it doesn't compress) in the given format.
        /// </summary>
        public static byte[] MakeImage(int width, int height, ImageFormat format)
        {
            // Seeding with the width makes a given size give repeatable bytes; random colours keep
            // the encoded file near its raw size, which tests rely on to force several chunks.
            Random random = new Random(width);
            Bitmap bitmap = new Bitmap(width, height);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    bitmap.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, format);
            // ToArray copies the encoded bytes whatever the stream's position after Save.
            return stream.ToArray();
        }

        /// <summary>
        /// Uploads as the client does: a slot, then 32 KB chunks, title and description with the last.
        /// </summary>
        public static string Upload(SiteClient site, string albumID, string fileName, byte[] image, string title, string description)
        {
            // The slot answer carries both the slot ID used for the chunks and the ID the image
            // will have, which is returned once the last chunk is sent.
            XElement slot = site.Soap("GetImageSlot", "albumID", albumID, "fileName", fileName);
            string slotID = (string)slot.Element(ns + "ImageSlotID");
            for (int offset = 0; ; offset += 32768)
            {
                byte[] chunk = image.Skip(offset).Take(32768).ToArray();
                // Worked example: 70,000 bytes go as chunks at offsets 0, 32768 and 65536, the
                // last being 4,464 bytes; an image of exactly 32,768 bytes is one chunk, and an
                // empty image one empty chunk, both marked last.
                bool last = offset + 32768 >= image.Length;
                site.Soap("AppendImageChunk", "imageSlotID", slotID, "chunk", chunk, "lastChunk", last, "title", last ? title : "", "description", last ? description : "");
                if (last)
                    return (string)slot.Element(ns + "ImageID");
            }
        }

        private static string[] Titles(SiteClient site, string albumID, int startIndex, int count)
        {
            // Asks for count thumbnails from startIndex and keeps just their titles, in the order
            // returned.
            return site.Soap("GetThumbnailsArray", "albumID", albumID, "startIndex", startIndex, "count", count)
                .Elements(ns + "ThumbnailInfo").Select(t => (string)t.Element(ns + "Title")).ToArray();
        }

        [Fact]
        public void UploadedPhotosAreBrowsedPagedAndDownloaded()
        {
            SiteClient site = new SiteClient();
            site.EnterEditMode();
            string album = site.CreateAlbum("Holiday");
            byte[] jpeg = MakeImage(120, 90, ImageFormat.Jpeg);
            byte[] png = MakeImage(200, 150, ImageFormat.Png);
            // More than 65,536 bytes, so the PNG needs three or more chunks.
            Assert.True(png.Length > 65536);

            string first = Upload(site, album, "beach.jpg", jpeg, "Beach", "Sand");
            string second = Upload(site, album, "hill.png", png, "Hill", "Grass");

            XElement[] thumbnails = site.Soap("GetThumbnailsArray", "albumID", album, "startIndex", 0, "count", 10).Elements(ns + "ThumbnailInfo").ToArray();
            // Thumbnails come back in upload order.
            Assert.Equal(new[] { first, second }, thumbnails.Select(t => (string)t.Element(ns + "ID")));
            Assert.Equal(new[] { "Beach", "Hill" }, thumbnails.Select(t => (string)t.Element(ns + "Title")));
            Assert.Equal(new[] { "Sand", "Grass" }, thumbnails.Select(t => (string)t.Element(ns + "Description")));
            Assert.Equal(new[] { "image/jpeg", "image/png" }, thumbnails.Select(t => (string)t.Element(ns + "ContentType")));
            // The base colour's alpha is asserted as 255; its other channels depend on the image
            // and are not checked.
            Assert.Equal("255", (string)thumbnails[0].Element(ns + "BaseColor").Element(ns + "Alpha"));
            // Paging: startIndex 1 with count 1 skips Beach and returns Hill alone.
            Assert.Equal(new[] { "Hill" }, Titles(site, album, 1, 1));

            // GetImage returns the stored bytes unchanged, base64 in the SOAP result.
            Assert.Equal(png, Convert.FromBase64String((string)site.Soap("GetImage", "id", second)));
            using (Image thumbnail = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)site.Soap("GetThumbnailImage", "id", first)))))
                Assert.Equal(100, thumbnail.Height);

            // The album's first photo became its thumbnail.
            Assert.Equal("true", (string)site.Soap("GetAlbumInfo", "albumID", album).Element(ns + "HasThumbnail"));
            // The same 64x64 album thumbnail is served as JPEG by AlbumThumbnail.aspx, byte for
            // byte.
            byte[] albumThumbnail = Convert.FromBase64String((string)site.Soap("GetAlbumThumbnail", "id", album));
            using (Image thumbnail = Image.FromStream(new MemoryStream(albumThumbnail)))
                Assert.Equal(new Size(64, 64), thumbnail.Size);
            var page = site.Get("AlbumThumbnail.aspx?ID=" + album);
            Assert.Equal("image/jpeg", page.Content.Headers.ContentType.MediaType);
            Assert.Equal(albumThumbnail, page.Content.ReadAsByteArrayAsync().Result);

            var download = site.Get("DownloadPhoto.aspx?ID=" + second);
            // The download page names the attachment with the original upload file name.
            Assert.Equal("attachment; filename=\"hill.png\"", string.Join(";", download.Content.Headers.GetValues("Content-Disposition")));
            Assert.Equal(png, download.Content.ReadAsByteArrayAsync().Result);
        }

        [Fact]
        public void EditMethodsChangeWhatIsRead()
        {
            SiteClient site = new SiteClient();
            site.EnterEditMode();
            string album = site.CreateAlbum("Garden");
            string first = Upload(site, album, "a.png", MakeImage(40, 30, ImageFormat.Png), "A", "");
            string second = Upload(site, album, "b.png", MakeImage(30, 40, ImageFormat.Png), "B", "");
            // Kept to compare after SetImageToAlbumThumbnail: the album's first photo is its
            // thumbnail until then.
            byte[] firstAlbumThumbnail = Convert.FromBase64String((string)site.Soap("GetAlbumThumbnail", "id", album));

            site.Soap("UpdateImageData", "id", first, "title", "Roses", "description", "Red");
            XElement info = site.Soap("GetThumbnailForImage", "id", first);
            Assert.Equal("Roses", (string)info.Element(ns + "Title"));
            Assert.Equal("Red", (string)info.Element(ns + "Description"));

            site.Soap("SetAlbumProperties", "id", album, "title", "Park", "description", "Trees");
            XElement albumInfo = site.Soap("GetAlbumInfo", "albumID", album);
            Assert.Equal("Park", (string)albumInfo.Element(ns + "Title"));
            Assert.Equal("Trees", (string)albumInfo.Element(ns + "Description"));

            site.Soap("SetImageToAlbumThumbnail", "id", second);
            Assert.NotEqual(firstAlbumThumbnail, Convert.FromBase64String((string)site.Soap("GetAlbumThumbnail", "id", album)));

            site.Soap("DeleteImage", "id", first);
            Assert.Equal(new[] { "B" }, Titles(site, album, 0, 10));

            site.Soap("DeleteAlbum", "id", album);
            // After deletion the service answers with no result element, which Soap returns as
            // null rather than a fault.
            Assert.Null(site.Soap("GetAlbumInfo", "albumID", album));
            Assert.Empty(Titles(site, album, 0, 10));
            // Deleting the album also makes its photos unreachable, so the second photo's download
            // is 404.
            Assert.Equal(HttpStatusCode.NotFound, site.Get("DownloadPhoto.aspx?ID=" + second).StatusCode);
        }

        [Fact]
        public void OutsideEditModeEditsAndTheLastChunkAreRefused()
        {
            // The editor builds the album and photo; the visitor is a fresh client with no
            // edit-mode cookie.
            SiteClient editor = new SiteClient();
            editor.EnterEditMode();
            string album = editor.CreateAlbum("Private");
            string photo = Upload(editor, album, "p.png", MakeImage(20, 20, ImageFormat.Png), "P", "");

            SiteClient visitor = new SiteClient();
            Action[] edits =
            {
                () => visitor.Soap("UpdateImageData", "id", photo, "title", "x", "description", "x"),
                () => visitor.Soap("SetAlbumProperties", "id", album, "title", "x", "description", "x"),
                () => visitor.Soap("SetImageToAlbumThumbnail", "id", photo),
                () => visitor.Soap("DeleteImage", "id", photo),
                () => visitor.Soap("DeleteAlbum", "id", album),
                () => Upload(visitor, album, "q.png", MakeImage(20, 20, ImageFormat.Png), "Q", ""),
            };
            // Each edit, upload included, must fail with an access-denied fault; the 20x20 image
            // goes in a single chunk, which is also its last.
            foreach (Action edit in edits)
                Assert.Contains("Access was denied", Assert.Throws<SoapFault>(edit).Message);
            // Reading stays open to the visitor, and nothing the visitor tried changed the album.
            Assert.Equal(new[] { "P" }, Titles(visitor, album, 0, 10));
        }

        [Fact]
        public void AnAbortedUploadStoresNothing()
        {
            SiteClient site = new SiteClient();
            site.EnterEditMode();
            string album = site.CreateAlbum("Aborted");
            XElement slot = site.Soap("GetImageSlot", "albumID", album, "fileName", "x.png");
            string slotID = (string)slot.Element(ns + "ImageSlotID");
            // A non-last chunk leaves the slot pending before it is aborted.
            site.Soap("AppendImageChunk", "imageSlotID", slotID, "chunk", new byte[100], "lastChunk", false, "title", "", "description", "");

            site.Soap("AbortImageSlot", "id", slotID);

            Assert.Empty(Titles(site, album, 0, 10));
            // The aborted slot no longer accepts chunks, even a last one.
            Assert.Throws<SoapFault>(() => site.Soap("AppendImageChunk", "imageSlotID", slotID, "chunk", new byte[1], "lastChunk", true, "title", "", "description", ""));
            // No photo was stored, so the album got no thumbnail.
            Assert.Equal("false", (string)site.Soap("GetAlbumInfo", "albumID", album).Element(ns + "HasThumbnail"));
        }
    }
}
