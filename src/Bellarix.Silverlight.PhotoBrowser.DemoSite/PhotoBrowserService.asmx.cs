/*
 * Exposes the web methods of SampleWebService unchanged, with its namespace, Basic Profile binding
 * and toolbox visibility set by attributes.
 */
using System.Web;
using System.Web.Services;
using System.Web.Security;
using System.Security.Principal;
using Bellarix.Silverlight.PhotoBrowser.Server.Sample;

namespace Bellarix.Silverlight.PhotoBrowser.DemoSite
{
    [WebService( Namespace = "http://tempuri.org/" )]
    [WebServiceBinding( ConformsTo = WsiProfiles.BasicProfile1_1 )]
    [System.ComponentModel.ToolboxItem( false )]
    public class PhotoBrowserService : SampleWebService
    {}
}
