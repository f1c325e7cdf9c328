// Stand-in for the browser and its Silverlight plug-in, as a short host example: it loads a page
// that hosts the client (keeping the site's cookies, and sending them with the plug-in's requests
// as a browser does), takes the plug-in's XAP source and the page's script functions from it,
// loads the XAP's entry point, starts the App on a UI thread with the stand-in's dispatcher,
// answers the file dialog with the given files (clicking the client's "add images" button), and
// once all has settled prints what the client shows, then exits.
//   mono SilverlightHost.exe <page URL> [--cookies <curl cookie jar>] [image files...]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;

namespace SilverlightHost
{
    public static class Program
    {
        static readonly CookieContainer cookies = new CookieContainer();
        static readonly List<DependencyObject> panels = new List<DependencyObject>();

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: SilverlightHost.exe <page URL> [--cookies <curl cookie jar>] [image files...]");
                return 2;
            }
            List<FileInfo> files = new List<FileInfo>();
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--cookies")
                    LoadCookies(args[++i]);
                else
                    files.Add(new FileInfo(args[i]));
            }
            WebRequest.RegisterPrefix("http://", new BrowserRequests());

            Uri page = new Uri(args[0]);
            string html = Encoding.UTF8.GetString(Download(page));
            foreach (Match function in Regex.Matches(html, "function (\\w+)\\(\\) \\{ return \"([^\"]*)\"; \\}"))
            {
                string value = function.Groups[2].Value;
                HtmlPage.Window.Functions[function.Groups[1].Value] = arguments => value;
            }
            string source = WebUtility.HtmlDecode(Regex.Match(html, "<param name=\"source\" value=\"([^\"]*)\"").Groups[1].Value);
            Type entryPoint = LoadXap(Download(new Uri(page, source)));
            OpenFileDialog.Answer = dialog => files;

            Dispatcher dispatcher = null;
            ManualResetEvent started = new ManualResetEvent(false);
            new Thread(() => { dispatcher = Dispatcher.CurrentDispatcher; started.Set(); dispatcher.Run(); }) { IsBackground = true }.Start();
            started.WaitOne();

            Application app = OnUiThread(dispatcher, () => PluginHost.Start(entryPoint));
            string shown = Settle(dispatcher, app);
            if (files.Count > 0)
            {
                OnUiThread(dispatcher, () => { PluginHost.Click((UIElement)((FrameworkElement)app.RootVisual).FindName("AddImagesButton")); return 0; });
                shown = Settle(dispatcher, app);
            }
            Console.Write(shown);
            Environment.Exit(0);
            return 0;
        }

        // A browser's cookie jar, read from the file that curl writes with -c.
        static void LoadCookies(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = (line.StartsWith("#HttpOnly_") ? line.Substring(10) : line).Split('\t');
                if (fields.Length == 7 && !fields[0].StartsWith("#"))
                    cookies.Add(new Uri("http://" + fields[0] + fields[2]), new Cookie(fields[5], fields[6]));
            }
        }

        class BrowserRequests : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.CreateDefault(uri);
                request.CookieContainer = cookies;
                return request;
            }
        }

        static byte[] Download(Uri uri)
        {
            using (WebResponse response = WebRequest.Create(uri).GetResponse())
            using (MemoryStream data = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(data);
                return data.ToArray();
            }
        }

        // Loads the assemblies that the XAP's AppManifest.xaml names; returns its entry point type.
        static Type LoadXap(byte[] xap)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(xap)))
            {
                Func<string, byte[]> read = name =>
                {
                    using (Stream entry = zip.GetEntry(name).Open())
                    using (MemoryStream data = new MemoryStream())
                    {
                        entry.CopyTo(data);
                        return data.ToArray();
                    }
                };
                XElement manifest = XElement.Load(new MemoryStream(read("AppManifest.xaml")));
                Assembly entryAssembly = null;
                foreach (XElement part in manifest.Descendants(manifest.Name.Namespace + "AssemblyPart"))
                {
                    Assembly assembly = Assembly.Load(read((string)part.Attribute("Source")));
                    if (assembly.GetName().Name == (string)manifest.Attribute("EntryPointAssembly"))
                        entryAssembly = assembly;
                }
                return entryAssembly.GetType((string)manifest.Attribute("EntryPointType"), true);
            }
        }

        static T OnUiThread<T>(Dispatcher dispatcher, Func<T> work)
        {
            T result = default(T);
            ManualResetEvent done = new ManualResetEvent(false);
            dispatcher.BeginInvoke(() => { try { result = work(); } finally { done.Set(); } });
            done.WaitOne();
            return result;
        }

        // Waits until what the client shows has not changed for four seconds (two minutes at most).
        static string Settle(Dispatcher dispatcher, Application app)
        {
            string shown = null;
            DateTime changed = DateTime.Now, start = DateTime.Now;
            while (DateTime.Now - changed < TimeSpan.FromSeconds(4) && DateTime.Now - start < TimeSpan.FromMinutes(2))
            {
                Thread.Sleep(250);
                string now = OnUiThread(dispatcher, () => Describe(app));
                if (now != shown)
                {
                    shown = now;
                    changed = DateTime.Now;
                }
            }
            return shown;
        }

        // The tiles with their images' sizes, the upload panels (also those closed since) with their
        // states and progress, and the open message boxes.
        static string Describe(Application app)
        {
            StringBuilder text = new StringBuilder();
            List<DependencyObject> tiles = Tree(app.RootVisual).Where(e => e.GetType().Name == "ThumbnailDisplay").ToList();
            panels.AddRange(Tree(app.RootVisual).Where(e => e.GetType().Name == "UploadPanel" && !panels.Contains(e)));
            text.AppendLine("tiles: " + tiles.Count);
            foreach (DependencyObject tile in tiles)
            {
                BitmapSource image = Tree(tile).OfType<Image>().Select(i => i.Source as BitmapSource).FirstOrDefault();
                text.AppendLine(string.Format("  tile \"{0}\": image {1}", Get(Get(tile, "Thumbnail"), "Title"), image == null ? "none" : image.PixelWidth + "x" + image.PixelHeight));
            }
            text.AppendLine("upload panels: " + panels.Count);
            foreach (DependencyObject panel in panels)
            {
                object progress = Get(Tree(panel).First(e => e.GetType().Name == "UploadProgressBar"), "Value");
                text.AppendLine(string.Format("  panel \"{0}\": {1}, progress {2}{3}", ((FileInfo)Get(panel, "FileToUpload")).Name, Get(panel, "State"), progress, VisualTreeHelper.GetParent(panel) == null ? " (closed)" : ""));
            }
            List<Popup> boxes = VisualTreeHelper.GetOpenPopups().ToList();
            text.AppendLine("message boxes: " + boxes.Count);
            foreach (Popup box in boxes)
                text.AppendLine(string.Format("  \"{0}\": \"{1}\"", Get(box.Child, "Title"), Get(box.Child, "Message")));
            return text.ToString();
        }

        static IEnumerable<DependencyObject> Tree(DependencyObject root)
        {
            yield return root;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
                foreach (DependencyObject element in Tree(VisualTreeHelper.GetChild(root, i)))
                    yield return element;
        }

        static object Get(object target, string property)
        {
            return target.GetType().GetProperty(property).GetValue(target, null);
        }
    }
}
