using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Bellarix.Silverlight.PhotoBrowser.Tests
{
    /// <summary>
    /// Starts the site the way the README does, on a new database, once for all the tests that
    /// need it, and stops it after them.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public static readonly string Root = FindRoot();
        public const string Url = "http://127.0.0.1:8080/";

        public SiteFixture()
        {
            File.Delete(Path.Combine(Root, "src/Bellarix.Silverlight.PhotoBrowser.DemoSite/App_Data/Database.mdf"));
            Run("start");
        }

        public void Dispose()
        {
            Run("stop");
        }

        private static void Run(string command)
        {
            Process process = Process.Start(new ProcessStartInfo("bash", "site.sh " + command) { WorkingDirectory = Root, UseShellExecute = false });
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "PhotoBrowser.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// A user of the site: keeps its cookies, posts pages back, calls the web service over SOAP 1.1.
    /// </summary>
    public class SiteClient
    {
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly HttpClient http;

        public SiteClient()
        {
            http = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(SiteFixture.Url) };
        }

        /// <summary>
        /// The cookies the site gave this user, as a browser keeps them for its plug-in's requests.
        /// </summary>
        public CookieContainer Cookies
        {
            get { return cookies; }
        }

        public HttpResponseMessage Get(string path)
        {
            return http.GetAsync(path).Result;
        }

        public string GetPage(string path)
        {
            HttpResponseMessage response = Get(path);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Posts the page's form back with its hidden fields, as a click on the given control.
        /// </summary>
        public string PostBack(string path, string page, string eventTarget, params string[] fields)
        {
            var values = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            values["__EVENTTARGET"] = eventTarget ?? string.Empty;
            for (int i = 0; i < fields.Length; i += 2)
                values[fields[i]] = fields[i + 1];
            HttpResponseMessage response = http.PostAsync(path, new FormUrlEncodedContent(values)).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        public string EnterEditMode()
        {
            return PostBack("Default.aspx", GetPage("Default.aspx"), "enterEditModeLinkButton");
        }

        /// <summary>
        /// Creates an album through the album list's form and returns its ID.
        /// </summary>
        public string CreateAlbum(string name)
        {
            string form = PostBack("Default.aspx", GetPage("Default.aspx"), "createNewAlbumLinkButton");
            string page = PostBack("Default.aspx", form, null, "albumNameTextBox", name, "createAlbumButton", "Create");
            return Regex.Match(page, "window.open\\(\"PhotoBrowser.aspx\\?ID=([0-9a-f-]{36})").Groups[1].Value;
        }

        /// <summary>
        /// Calls a web method; returns its result element, or throws with the SOAP fault's text.
        /// </summary>
        public XElement Soap(string method, params object[] parameters)
        {
            XNamespace ns = "http://tempuri.org/";
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            var call = new XElement(ns + method);
            for (int i = 0; i < parameters.Length; i += 2)
            {
                object value = parameters[i + 1];
                call.Add(new XElement(ns + (string)parameters[i], value is byte[] ? Convert.ToBase64String((byte[])value) : value is bool ? ((bool)value ? "true" : "false") : value));
            }
            var envelope = new XDocument(new XElement(soap + "Envelope", new XElement(soap + "Body", call)));
            var content = new StringContent(envelope.ToString(), Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
            HttpResponseMessage response = http.PostAsync("PhotoBrowserService.asmx", content).Result;
            XDocument answer = XDocument.Parse(response.Content.ReadAsStringAsync().Result);
            XElement fault = answer.Descendants(soap + "Fault").FirstOrDefault();
            if (fault != null)
                throw new SoapFault((string)fault.Element("faultstring"));
            return answer.Descendants(ns + method + "Result").FirstOrDefault();
        }
    }

    public class SoapFault : Exception
    {
        public SoapFault(string message) : base(message)
        {
        }
    }
}
