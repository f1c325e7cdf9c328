/*
 * Hooks the application's request pipeline. Authentication of each request is handed to
 * WebCommon.AuthenticateRequest, and the other application and session events are left empty.
 */
using System;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using Bellarix.Silverlight.PhotoBrowser.Server;

namespace Bellarix.Silverlight.PhotoBrowser.DemoSite
{
    public partial class Global : System.Web.HttpApplication
    {
        protected void Application_Start( object sender, EventArgs e )
        {
        }

        protected void Session_Start( object sender, EventArgs e )
        {
        }

        protected void Application_BeginRequest( object sender, EventArgs e )
        {
        }

        protected void Application_AuthenticateRequest( object sender, EventArgs e )
        {
            // Runs for each request in the authentication stage, before any page handler, passing
            // along the sender and event arguments unchanged.
            WebCommon.AuthenticateRequest( sender, e );
        }

        protected void Application_Error( object sender, EventArgs e )
        {
        }

        protected void Session_End( object sender, EventArgs e )
        {
        }

        protected void Application_End( object sender, EventArgs e )
        {
        }
    }
}
