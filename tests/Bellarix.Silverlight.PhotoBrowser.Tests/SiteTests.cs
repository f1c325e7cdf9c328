/*
 * Exercises the demo site's pages over HTTP against the shared running site: edit mode and album
 * creation on Default.aspx, the layout of the album table, the Silverlight host markup on
 * PhotoBrowser.aspx, and the 404 answers of the image pages.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Bellarix.Silverlight.PhotoBrowser.Tests
{
    [Collection("site")]
    public class SiteTests
    {
        [Fact]
        public void EditModeCreatesAlbumsThatAreListedInRowsOfTwo()
        {
            SiteClient site = new SiteClient();
            Assert.Contains("enter edit mode", site.GetPage("Default.aspx"));

            Assert.Contains("exit edit mode", site.EnterEditMode());
            string listed = site.GetPage("Default.aspx");
            Assert.Contains("exit edit mode", listed);
            // Albums from other tests in the collection may already exist, so counts and row
            // layout are checked relative to this number.
            int before = Regex.Matches(listed, "<a id=\"[^\"]*albumTitleLink\"").Count;

            string form = site.PostBack("Default.aspx", listed, "createNewAlbumLinkButton");
            // An empty name must be refused with a message and no link to a new album.
            string refused = site.PostBack("Default.aspx", form, null, "albumNameTextBox", "", "createAlbumButton", "Create");
            Assert.Contains("The album needs a name.", refused);
            Assert.DoesNotContain("PhotoBrowser.aspx?ID=", refused);

            string first = site.CreateAlbum("Mountains");
            string second = site.CreateAlbum("Lakes");

            string page = site.GetPage("Default.aspx");
            Assert.Contains("href=\"PhotoBrowser.aspx?ID=" + first + "\">Mountains</a>", page);
            Assert.Contains("href=\"PhotoBrowser.aspx?ID=" + second + "\">Lakes</a>", page);
            // Each row of the album table holds two album cells, in the order of creation.
            string[] rows = Regex.Split(page.Substring(page.IndexOf("id=\"albumsTable\"")), "<tr>\\s*<td style=\"width:50%")
                .Skip(1).Select(row => string.Join(" ", Regex.Matches(row, "albumTitleLink\" href=\"PhotoBrowser.aspx\\?ID=([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value))).ToArray();
            // Each split piece after the first is one table row, reduced to its album IDs joined
            // by spaces; the total must grow by exactly the two new albums.
            Assert.Equal(before + 2, rows.Sum(row => row.Split(' ').Length));
            Assert.All(rows.Take(rows.Length - 1), row => Assert.Equal(2, row.Split(' ').Length));
            // The last row depends on parity: with before = 4 both new albums share a new row;
            // with before = 3 the first fills the second cell of row 2 and the second starts row 3
            // alone.
            Assert.EndsWith(before % 2 == 0 ? first + " " + second : second, rows.Last());

            Assert.Contains("enter edit mode", site.PostBack("Default.aspx", page, "exitEditModeLinkButton"));
            // A fresh GET confirms that leaving edit mode holds beyond the postback's own
            // response.
            Assert.Contains("enter edit mode", site.GetPage("Default.aspx"));

            // A ticket the site can't read, e.g. one sealed with an earlier key, is a visitor's.
            SiteClient stale = new SiteClient();
            // The page must still render, in visitor mode, rather than fail.
            stale.Cookies.Add(new Uri(SiteFixture.Url), new Cookie(".PHOTOBROWSERAUTH", "0123456789ABCDEF0123456789ABCDEF"));
            Assert.Contains("enter edit mode", stale.GetPage("Default.aspx"));
        }

        [Fact]
        public void ThePhotoBrowserPageHostsTheClientWithItsServiceAndAlbum()
        {
            SiteClient site = new SiteClient();
            site.EnterEditMode();
            string album = site.CreateAlbum("Hosted");

            string page = site.GetPage("PhotoBrowser.aspx?ID=" + album);
            Assert.Contains("type=\"application/x-silverlight-2\"", page);
            Assert.Contains("<param name=\"source\" value=\"/ClientBin/Bellarix.Silverlight.PhotoBrowser.xap\" />", page);
            // The service URL is absolute, built on the site's address, while the XAP source is
            // site-relative.
            Assert.Contains("function GetServiceUrl() { return \"" + SiteFixture.Url + "PhotoBrowserService.asmx\"; }", page);
            Assert.Contains("function GetAlbumId() { return \"" + album + "\"; }", page);
            // Without an ID the album in session is shown: the one created last.
            Assert.Contains("function GetAlbumId() { return \"" + album + "\"; }", site.GetPage("PhotoBrowser.aspx"));
        }

        [Fact]
        public void ImagePagesAnswerNotFoundForUnknownAndMalformedIDs()
        {
            SiteClient site = new SiteClient();
            foreach (string page in new[] { "AlbumThumbnail.aspx", "DownloadPhoto.aspx" })
            {
                // Both an unknown GUID and an ID that does not parse as one must give 404.
                Assert.Equal(HttpStatusCode.NotFound, site.Get(page + "?ID=" + Guid.NewGuid()).StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, site.Get(page + "?ID=not-a-guid").StatusCode);
            }
        }
    }
}
