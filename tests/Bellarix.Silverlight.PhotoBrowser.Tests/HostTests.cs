/*
 * Drives the client end to end: each test builds state through a SiteClient, then RunHost runs the
 * SilverlightHost stub under mono on a page URL, hands it the client's cookies and any files to
 * choose, and returns everything the host printed. Assertions then look for the host's report
 * lines, such as tile counts, upload panel states and message boxes.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace Bellarix.Silverlight.PhotoBrowser.Tests
{
    /// <summary>
    /// The client started from its XAP in the page that hosts it, by the host example, as the
    /// README runs it.
    /// </summary>
    [Collection("site")]
    public class HostTests
    {
        /// <summary>
        /// Blocks until the host exits and returns its whole standard output; the host shares the
        /// site's session only through the cookie file written here.
        /// </summary>
        private static string RunHost(string pageUrl, SiteClient site, params string[] files)
        {
            string jar = Path.GetTempFileName();
            // One tab-separated cookies.txt line per site cookie (domain, subdomain flag, path,
            // secure flag, expiry, name, value): an editor's cookies let the host act in edit
            // mode, while a new client gives an empty file and so a visitor.
            File.WriteAllLines(jar, site.Cookies.GetCookies(new Uri(SiteFixture.Url)).Cast<Cookie>()
                .Select(c => string.Join("\t", "127.0.0.1", "FALSE", "/", "FALSE", "0", c.Name, c.Value)));
            var start = new ProcessStartInfo("mono", "stubs/SilverlightHost/bin/Debug/net48/SilverlightHost.exe \"" + pageUrl + "\" --cookies " + jar + " " + string.Join(" ", files))
            {
                WorkingDirectory = SiteFixture.Root,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process host = Process.Start(start))
            {
                // Output is read to its end before WaitForExit, so a host that fills the
                // redirected pipe cannot stall waiting for a reader.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }

        private static string ImageFile(int width, int height, ImageFormat format, string extension)
        {
            // The name matters because the host reports each upload panel by file name, e.g.
            // host-240x180.png.
            string file = Path.Combine(Path.GetTempPath(), "host-" + width + "x" + height + extension);
            File.WriteAllBytes(file, WebServiceTests.MakeImage(width, height, format));
            return file;
        }

        private static string AlbumWithTwoPhotos(SiteClient editor)
        {
            editor.EnterEditMode();
            string album = editor.CreateAlbum("Shown");
            WebServiceTests.Upload(editor, album, "wide.jpg", WebServiceTests.MakeImage(160, 80, ImageFormat.Jpeg), "Wide", "");
            WebServiceTests.Upload(editor, album, "tall.png", WebServiceTests.MakeImage(50, 100, ImageFormat.Png), "Tall", "");
            return album;
        }

        [Fact]
        public void TheClientShowsTheAlbumsPhotosAsTilesWithTheirImages()
        {
            SiteClient editor = new SiteClient();
            string album = AlbumWithTwoPhotos(editor);

            // A cookie-less client, since viewing an album needs no edit mode.
            string shown = RunHost(SiteFixture.Url + "PhotoBrowser.aspx?ID=" + album, new SiteClient());

            Assert.Contains("tiles: 2", shown);
            // Assumes thumbnails 100 high, as WebServiceTests checks: the 160x80 photo scales by
            // 100/80 to 200x100, while the 50x100 one is already that height.
            Assert.Contains("tile \"Wide\": image 200x100", shown);
            Assert.Contains("tile \"Tall\": image 50x100", shown);
            Assert.Contains("message boxes: 0", shown);
        }

        [Fact]
        public void FilesChosenInTheClientAreUploadedInEditModeOnly()
        {
            SiteClient editor = new SiteClient();
            string album = AlbumWithTwoPhotos(editor);
            string big = ImageFile(240, 180, ImageFormat.Png, ".png");
            string small = ImageFile(60, 40, ImageFormat.Jpeg, ".jpg");
            // Over 100 KB of random pixels, so the big file crosses several 32 KB upload chunks.
            Assert.True(new FileInfo(big).Length > 100 * 1024);

            string shown = RunHost(SiteFixture.Url + "PhotoBrowser.aspx?ID=" + album, editor, big, small);

            Assert.Contains("panel \"host-240x180.png\": Completed, progress 100", shown);
            Assert.Contains("panel \"host-60x40.jpg\": Completed, progress 100", shown);
            Assert.Contains("tiles: 4", shown);
            XNamespace ns = "http://tempuri.org/";
            string[] ids = editor.Soap("GetThumbnailsArray", "albumID", album, "startIndex", 0, "count", 10)
                .Elements(ns + "ThumbnailInfo").Select(t => (string)t.Element(ns + "ID")).ToArray();
            Assert.Equal(4, ids.Length);
            // The two new photos follow the two older ones; Contains is used because their order
            // between themselves is not asserted, only that one of them matches the big file byte
            // for byte.
            Assert.Contains(ids.Skip(2), id => editor.Get("DownloadPhoto.aspx?ID=" + id).Content.ReadAsByteArrayAsync().Result.SequenceEqual(File.ReadAllBytes(big)));

            // The same upload without the editor's cookies must fail and leave the album at four
            // tiles.
            string refused = RunHost(SiteFixture.Url + "PhotoBrowser.aspx?ID=" + album, new SiteClient(), small);
            Assert.Contains("panel \"host-60x40.jpg\": Failed", refused);
            Assert.Contains("tiles: 4", refused);
        }

        [Fact]
        public void APageWithoutTheServiceUrlMakesTheClientShowItsError()
        {
            string page = Path.Combine(Path.GetTempPath(), "no-service-url.html");
            // The page has the XAP and GetAlbumId but no GetServiceUrl function, which is the
            // condition the client's error dialog is expected to report.
            File.WriteAllText(page, "<object type=\"application/x-silverlight-2\"><param name=\"source\" value=\"" + SiteFixture.Url
                + "ClientBin/Bellarix.Silverlight.PhotoBrowser.xap\" /></object>\n<script>function GetAlbumId() { return \"" + Guid.NewGuid() + "\"; }</script>");

            string shown = RunHost(new Uri(page).AbsoluteUri, new SiteClient());

            Assert.Contains("\"Sorry, but there is an error.\": \"Invalid Service URL.\"", shown);
        }
    }
}
