/*
 * Drives the Silverlight client's upload panel, thumbnail strip and main page on real UI threads
 * against the running site, then checks the outcome through the site's SOAP service. Most tests
 * make an editor SiteClient with a new album. Page then points the page's script functions at the
 * service and that album, and picks the cookies that BrowserRequests attaches to requests under
 * the site's URL, so the client acts as either an editor or a visitor. UiThread.Run hosts a body
 * on its own dispatcher thread, and UiThread.Until pumps that dispatcher while polling, so
 * asynchronous callbacks get to run. Values are gathered into locals inside Run and asserted after
 * it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Bellarix.Silverlight.PhotoBrowser.Controls;
using Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService;
using Xunit;
using State = Bellarix.Silverlight.PhotoBrowser.UploadPanelState;

namespace Bellarix.Silverlight.PhotoBrowser.Tests
{
    /// <summary>A UI thread of the plug-in's kind for the client's controls.</summary>
    internal static class UiThread
    {
        /// <summary>Runs body on a new UI thread and rethrows what it threw.</summary>
        public static void Run(Action body)
        {
            // The exception is captured on the UI thread and rethrown on the caller with its
            // original stack, so a failed assertion inside body fails the test itself.
            ExceptionDispatchInfo error = null;
            var thread = new Thread(() =>
            {
                // Making the thread's dispatcher installs its SynchronizationContext.
                _ = Dispatcher.CurrentDispatcher;
                try { body(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            });
            thread.Start();
            // Join returns only when body is done; body pumps its own dispatcher through Until, so
            // no outer message loop is needed.
            thread.Join();
            error?.Throw();
        }

        /// <summary>On the UI thread: runs its dispatcher's work until the condition holds.</summary>
        public static void Until(Func<bool> condition, double seconds = 30)
        {
            // Once the deadline passes, Assert.True throws on the UI thread, and Run carries that
            // failure out to the test.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "Timed out waiting on the UI thread.");
                // When RunPending reports zero, it sleeps 10 ms so that waiting on a network reply
                // doesn't spin the CPU.
                if (Dispatcher.CurrentDispatcher.RunPending() == 0)
                    Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// The client's controls against the running site, as in the plug-in: the page's script
    /// functions answer the service URL and album; requests carry the browser's (a SiteClient's) cookies.
    /// </summary>
    [Collection("site")]
    public class ClientTests
    {
        /// <summary>
        /// Namespace of the service's SOAP elements, needed to pick ThumbnailInfo, ID, Title and
        /// the like out of SiteClient.Soap replies.
        /// </summary>
        private static readonly XNamespace ns = "http://tempuri.org/";
        /// <summary>
        /// Static because the request creator is registered once for the whole process; Page swaps
        /// the cookies before each UI run, which relies on this class's tests not running in
        /// parallel.
        /// </summary>
        private static CookieContainer browserCookies;
        /// <summary>
        /// Made once and shared; the first test asserts it is over 65536 bytes, so an upload of it
        /// takes at least three 32 KB chunks.
        /// </summary>
        private static readonly byte[] png = WebServiceTests.MakeImage(200, 150, ImageFormat.Png);

        private class BrowserRequests : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                // CreateDefault bypasses the registered prefixes, whereas WebRequest.Create would
                // land back in this creator and recurse.
                var request = (HttpWebRequest)WebRequest.CreateDefault(uri);
                request.CookieContainer = browserCookies;
                return request;
            }
        }

        static ClientTests()
        {
            WebRequest.RegisterPrefix(SiteFixture.Url, new BrowserRequests());
        }

        private static void Page(string album, CookieContainer cookies)
        {
            // The client asks the page for these values; both lambdas ignore their arguments.
            HtmlPage.Window.Functions["GetServiceUrl"] = args => SiteFixture.Url + "PhotoBrowserService.asmx";
            HtmlPage.Window.Functions["GetAlbumId"] = args => album;
            browserCookies = cookies;
        }

        /// <summary>
        /// A live upload panel for a new file of png, preloaded, then uploading; states recorded.
        /// </summary>
        private static UploadPanel StartUpload(List<State> states)
        {
            return StartUpload(states, png);
        }

        private static UploadPanel StartUpload(List<State> states, byte[] content)
        {
            // A unique temp name keeps runs from colliding; the upload title defaults to this file
            // name, as the first test checks.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(file, content);
            var panel = new UploadPanel();
            new Application().RootVisual = panel;
            panel.StateChanged += (sender, e) => states.Add(e.CurrentState);
            panel.FileToUpload = new FileInfo(file);
            // Preload must reach WaitForUpload before BeginUpload. The file is deleted before the
            // upload starts, so the upload can only send bytes read during preload, and the
            // stored-image checks depend on that.
            panel.PreloadImage();
            UiThread.Until(() => panel.State == State.WaitForUpload);
            File.Delete(file);
            panel.BeginUpload();
            return panel;
        }

        private static UploadProgressBar Progress(UploadPanel panel)
        {
            return (UploadProgressBar)panel.FindName("ProgressBar");
        }

        /// <summary>The progress after each 32 KB chunk of an upload of the given length.</summary>
        private static double[] ChunkProgress(int length)
        {
            // For a 70000-byte file: (70000 + 32767) / 32768 = 3 chunks, giving 32768·100/70000 ≈
            // 46.81, 65536·100/70000 ≈ 93.62, then min(98304, 70000)·100/70000 = 100.
            return Enumerable.Range(1, (length + 32767) / 32768).Select(i => Math.Min(i * 32768, length) * 100d / length).ToArray();
        }

        private static SiteClient Editor(string albumName, out string album)
        {
            var editor = new SiteClient();
            // Edit mode is entered before the album is made, and the editor's cookies carry it to
            // the client when passed to Page.
            editor.EnterEditMode();
            album = editor.CreateAlbum(albumName);
            return editor;
        }

        private static XElement[] Thumbnails(SiteClient site, string album)
        {
            // Asks for at most 10 thumbnails starting at 0; no test stores more than two photos.
            return site.Soap("GetThumbnailsArray", "albumID", album, "startIndex", 0, "count", 10).Elements(ns + "ThumbnailInfo").ToArray();
        }

        [Fact]
        public void UploadPanelSendsTheFileInChunksWithProgressAndTitle()
        {
            SiteClient editor = Editor("Client upload", out string album);
            Assert.True(png.Length > 65536);
            Page(album, editor.Cookies);
            var states = new List<State>();
            var progress = new List<double>();
            string fileName = null;

            UiThread.Run(() =>
            {
                UploadPanel panel = StartUpload(states);
                fileName = panel.FileToUpload.Name;
                // Between dispatcher rounds, each change in the bar's value is recorded; the
                // assertion below then expects exactly one step per chunk, ending at 100.
                UiThread.Until(() =>
                {
                    if (progress.LastOrDefault() != Progress(panel).Value)
                        progress.Add(Progress(panel).Value);
                    return panel.State != State.Uploading;
                });
            });

            // WaitForPreload comes from setting FileToUpload, before any upload starts.
            Assert.Equal(new[] { State.WaitForPreload, State.WaitForUpload, State.Uploading, State.Completed }, states.ToArray());
            Assert.Equal(ChunkProgress(png.Length), progress);
            XElement photo = Assert.Single(Thumbnails(editor, album));
            // No title was typed, so the stored title must be the temp file's name.
            Assert.Equal(fileName, (string)photo.Element(ns + "Title"));
            Assert.Equal(png, Convert.FromBase64String((string)editor.Soap("GetImage", "id", (string)photo.Element(ns + "ID"))));
        }

        [Fact]
        public void AFileOfWholeChunksIsStoredByAnEmptyLastChunk()
        {
            SiteClient editor = Editor("Client whole chunks", out string album);
            Page(album, editor.Cookies);
            // Pads the PNG with zeros to 4 × 32768 = 131072 bytes, a whole number of chunks; the
            // stored image must still equal it byte for byte.
            byte[] whole = png.Concat(new byte[4 * 32768 - png.Length]).ToArray();
            var states = new List<State>();

            UiThread.Run(() =>
            {
                UploadPanel panel = StartUpload(states, whole);
                UiThread.Until(() => panel.State != State.Uploading);
            });

            Assert.Equal(State.Completed, states.Last());
            XElement photo = Assert.Single(Thumbnails(editor, album));
            Assert.Equal(whole, Convert.FromBase64String((string)editor.Soap("GetImage", "id", (string)photo.Element(ns + "ID"))));
        }

        [Fact]
        public void UploadPanelOutsideEditModeFailsAtTheLastChunkAndRetryStartsOver()
        {
            SiteClient editor = Editor("Client visitor", out string album);
            // A fresh SiteClient is a visitor, not in edit mode, so the site refuses to store the
            // upload.
            Page(album, new SiteClient().Cookies);
            var states = new List<State>();
            double failedAt = -1, retriedAt = -1;

            UiThread.Run(() =>
            {
                UploadPanel panel = StartUpload(states);
                UiThread.Until(() => panel.State != State.Uploading);
                failedAt = Progress(panel).Value;
                PluginHost.Click((Button)panel.FindName("RetryButton"));
                retriedAt = Progress(panel).Value;
            });

            Assert.Equal(new[] { State.WaitForPreload, State.WaitForUpload, State.Uploading, State.Failed, State.WaitForUpload }, states.ToArray());
            double[] chunks = ChunkProgress(png.Length);
            // The failure comes at the last chunk, so the bar stays at the second-to-last step,
            // e.g. ≈ 93.62 for a 70000-byte file.
            Assert.Equal(chunks[chunks.Length - 2], failedAt);
            // Retry resets the bar to 0 and returns the panel to WaitForUpload, as the state list
            // shows, rather than resuming.
            Assert.Equal(0, retriedAt);
            Assert.Empty(Thumbnails(editor, album));
        }

        [Fact]
        public void UploadPanelAbortStopsAfterTheChunkInFlightAndStoresNothing()
        {
            SiteClient editor = Editor("Client abort", out string album);
            Page(album, editor.Cookies);
            var states = new List<State>();
            double abortedAt = -1;

            UiThread.Run(() =>
            {
                UploadPanel panel = StartUpload(states);
                // The abort is clicked before the dispatcher has pumped at all; the chunk already
                // in flight still completes, so the bar ends at the first step.
                PluginHost.Click((Button)panel.FindName("AbortButton"));
                UiThread.Until(() => panel.State != State.Uploading);
                abortedAt = Progress(panel).Value;
            });

            Assert.Equal(new[] { State.WaitForPreload, State.WaitForUpload, State.Uploading, State.Aborted }, states.ToArray());
            Assert.Equal(ChunkProgress(png.Length)[0], abortedAt);

            // While the title is being typed, the last chunk waits; an abort then sends it no more.
            states.Clear();
            UiThread.Run(() =>
            {
                UploadPanel panel = StartUpload(states);
                PluginHost.Key((TextBox)panel.FindName("TitleTextBox"));
                double[] chunks = ChunkProgress(png.Length);
                // Waits until every chunk but the last has been sent, so the abort hits the chunk
                // held back by typing.
                UiThread.Until(() => Progress(panel).Value == chunks[chunks.Length - 2]);
                PluginHost.Click((Button)panel.FindName("AbortButton"));
                UiThread.Until(() => panel.State != State.Uploading);
            });
            Assert.Equal(State.Aborted, states.Last());
            Assert.Empty(Thumbnails(editor, album));
            // Besides storing no photo, the aborted upload must not have given the album a
            // thumbnail.
            Assert.Equal("false", (string)editor.Soap("GetAlbumInfo", "albumID", album).Element(ns + "HasThumbnail"));
        }

        [Fact]
        public void StripTilesLoadTheirThumbnails()
        {
            SiteClient editor = Editor("Client strip", out string album);
            WebServiceTests.Upload(editor, album, "wide.jpg", WebServiceTests.MakeImage(160, 60, ImageFormat.Jpeg), "Wide", "");
            WebServiceTests.Upload(editor, album, "tall.png", WebServiceTests.MakeImage(50, 120, ImageFormat.Png), "Tall", "");
            // Expected sizes come from the service's own thumbnail images, decoded with
            // System.Drawing in GetThumbnailsArray order, to compare with what the tiles'
            // BitmapImages decode to.
            var expected = Thumbnails(editor, album).Select(t => System.Drawing.Image.FromStream(new MemoryStream(
                Convert.FromBase64String((string)editor.Soap("GetThumbnailImage", "id", (string)t.Element(ns + "ID")))))).Select(i => Tuple.Create(i.Width, i.Height)).ToArray();
            Page(album, editor.Cookies);
            var loaded = new List<Tuple<int, int>>();
            var appeared = new List<string>();

            UiThread.Run(() =>
            {
                // Raised from BasicHttpBinding's 64 KB default so that a large thumbnails reply
                // isn't rejected.
                var service = new PhotoBrowserServiceSoapClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(SiteFixture.Url + "PhotoBrowserService.asmx"));
                ThumbnailInfo[] infos = null;
                service.GetThumbnailsArrayCompleted += (sender, e) => infos = e.Result.ToArray();
                service.GetThumbnailsArrayAsync(album, 0, 10);
                // The completed handler runs while Until pumps this thread's dispatcher; until
                // then infos stays null.
                UiThread.Until(() => infos != null);

                var strip = new ScrollingItemsControl { Width = 400, Height = 150 };
                new Application().RootVisual = strip;
                ThumbnailDisplay[] tiles = infos.Select(info => new ThumbnailDisplay { Thumbnail = info }).ToArray();
                foreach (ThumbnailDisplay tile in tiles)
                    strip.Items.Add(tile);
                Func<ThumbnailDisplay, BitmapImage> source = tile => ((Image)tile.FindName("Image")).Source as BitmapImage;
                // A tile cleared before its delayed request shows no picture.
                var cleared = new ThumbnailDisplay { Thumbnail = infos[0] };
                strip.Items.Add(cleared);
                cleared.Thumbnail = null;
                // The 3 s settle time lets the cleared tile's delayed request come due, so the
                // null check below means it stayed empty rather than not loaded yet.
                DateTime settled = DateTime.Now.AddSeconds(3);
                UiThread.Until(() => tiles.All(tile => source(tile) != null) && DateTime.Now > settled);
                Assert.Null(source(cleared));
                loaded.AddRange(tiles.Select(tile => Tuple.Create(source(tile).PixelWidth, source(tile).PixelHeight)));
                appeared.AddRange(tiles.Select(tile => ((VisualStateGroup)tile.FindName("ThumbnailStates")).CurrentState.Name));
            });

            Assert.Equal(expected, loaded);
            // Both tiles must have ended in the ThumbnailAppear visual state once loaded.
            Assert.Equal(new[] { "ThumbnailAppear", "ThumbnailAppear" }, appeared);
        }
        /// <summary>
        /// MainPage as App starts it, for a user with the given cookies: once the tiles show their
        /// images, the last tile's "set as default" is clicked, then the UI runs until done.
        /// Answers whether that button was enabled, and its opacity.
        /// </summary>
        private static Tuple<bool, double> SetLastTileAsDefault(string album, CookieContainer cookies, Func<bool> done)
        {
            Page(album, cookies);
            Tuple<bool, double> shown = null;
            UiThread.Run(() =>
            {
                var page = (MainPage)PluginHost.Start(typeof(App)).RootVisual;
                var strip = (ScrollingItemsControl)page.FindName("ThumbnailsControl");
                // Waits for both tiles to exist and reach ThumbnailAppear, so the button is read
                // only after loading has settled.
                UiThread.Until(() => strip.Items.Count == 2 && strip.Items.Cast<ThumbnailDisplay>()
                    .All(tile => ((VisualStateGroup)tile.FindName("ThumbnailStates")).CurrentState?.Name == "ThumbnailAppear"));
                var button = (Button)((ThumbnailDisplay)strip.Items[1]).FindName("SetDefaultImageButton");
                // The button's state is read before the click, for the caller to compare between
                // visitor and editor.
                shown = Tuple.Create(button.IsEnabled, button.Opacity);
                PluginHost.Click(button);
                UiThread.Until(done);
            });
            return shown;
        }

        [Fact]
        public void SetAsDefaultOnATileIsOfferedInEditModeOnly()
        {
            SiteClient editor = Editor("Client default", out string album);
            WebServiceTests.Upload(editor, album, "first.jpg", WebServiceTests.MakeImage(160, 60, ImageFormat.Jpeg), "First", "");
            WebServiceTests.Upload(editor, album, "second.jpg", WebServiceTests.MakeImage(60, 160, ImageFormat.Jpeg), "Second", "");
            Func<string> albumThumbnail = () => (string)editor.Soap("GetAlbumThumbnail", "id", album);
            string first = albumThumbnail();
            // Popups open before the clicks; the last assertion checks that the editor's click
            // left no extra popup open.
            int boxes = VisualTreeHelper.GetOpenPopups().Count();
            DateTime settled = DateTime.MinValue;

            // A visitor's click has nothing to wait for, so this condition's first call sets
            // settled one second ahead and it holds once that second has passed, just keeping the
            // UI running for a while.
            var visitors = SetLastTileAsDefault(album, new SiteClient().Cookies, () =>
                (settled = settled == DateTime.MinValue ? DateTime.Now.AddSeconds(1) : settled) < DateTime.Now);
            // For visitors the button is disabled and fully transparent, and the album thumbnail
            // must stay the first one.
            Assert.Equal(Tuple.Create(false, 0d), visitors);
            Assert.Equal(first, albumThumbnail());

            // For the editor the UI runs until the service reports a new album thumbnail, which
            // ends the wait.
            var editors = SetLastTileAsDefault(album, editor.Cookies, () => albumThumbnail() != first);
            Assert.Equal(Tuple.Create(true, 1d), editors);
            Assert.Equal(boxes, VisualTreeHelper.GetOpenPopups().Count());
        }
    }

    public class StripScrollingTests
    {
        [Fact]
        public void HoveringNearAnEdgeScrollsThatWayAndTheMiddleStops()
        {
            UiThread.Run(() =>
            {
                var strip = new ScrollingItemsControl { Width = 300, Height = 150 };
                new Application().RootVisual = strip;
                for (int i = 0; i < 6; i++)
                    strip.Items.Add(new ThumbnailDisplay());
                strip.UpdateLayout();
                // Six tiles at 120 px each in a 300 px strip leave 720 − 300 = 420 px to scroll.
                Assert.Equal(6 * 120 - 300, strip.ScrollableWidth);

                // x = 295 is 5 px from the right edge; each wait gets 5 s instead of the default
                // 30.
                PluginHost.Mouse(strip, "MouseMove", new Point(295, 75));
                UiThread.Until(() => strip.HorizontalOffset == strip.ScrollableWidth, 5);
                PluginHost.Mouse(strip, "MouseMove", new Point(5, 75));
                UiThread.Until(() => strip.HorizontalOffset == 0, 5);

                // Slowly to the right, then the middle holds wherever it got to.
                PluginHost.Mouse(strip, "MouseMove", new Point(230, 75));
                UiThread.Until(() => strip.HorizontalOffset > 20, 5);
                PluginHost.Mouse(strip, "MouseMove", new Point(150, 75));
                // After moving to the middle, the offset must stay where it was for 300 ms.
                double stoppedAt = strip.HorizontalOffset;
                DateTime until = DateTime.Now.AddMilliseconds(300);
                UiThread.Until(() => DateTime.Now > until);
                Assert.Equal(stoppedAt, strip.HorizontalOffset);
                // With 420 px of scroll, the stop must fall between 20 and 400, clear of both
                // ends.
                Assert.InRange(stoppedAt, 20, strip.ScrollableWidth - 20);
            });
        }
    }
}
