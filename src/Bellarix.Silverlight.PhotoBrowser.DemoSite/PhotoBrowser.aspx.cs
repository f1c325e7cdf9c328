/*
 * Hosts the browser for one album, keeping the album ID in view state across postbacks and
 * building the absolute address of the web service.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Bellarix.Silverlight.PhotoBrowser.DemoSite
{
    public partial class PhotoBrowser : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if ( !this.IsPostBack )
            {
                // On first load an ID in the request wins. Otherwise the AlbumID session value set
                // by Default's create button is used.
                if ( !string.IsNullOrEmpty( Request["ID"] ) )
                    this.AlbumID = Request["ID"];
                else if ( !string.IsNullOrEmpty( Session["AlbumID"] as string ) )
                    this.AlbumID = Session["AlbumID"] as string;
            }
        }

        public string AlbumID
        {
            get { return this.ViewState["AlbumID"] as string; }
            set { this.ViewState["AlbumID"] = value; }
        }

        protected string GetServiceUrl()
        {
            Uri myUrl = HttpContext.Current.Request.Url;
            // Keeps the current request's scheme, host and port, and replaces its path with the
            // resolved service page, dropping any query string.
            UriBuilder myServiceUrlBuilder = new UriBuilder(myUrl.Scheme, myUrl.Host, myUrl.Port);
            myServiceUrlBuilder.Path = this.Page.ResolveUrl("PhotoBrowserService.asmx");

            return myServiceUrlBuilder.ToString();
        }
    }
}
