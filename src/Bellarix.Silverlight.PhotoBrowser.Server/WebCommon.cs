/*
 * Opens connections to the photo database and turns a forms-authentication cookie into the
 * request's user principal.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Security.Principal;
namespace Bellarix.Silverlight.PhotoBrowser.Server
{
	public class WebCommon
	{
		public static SqlConnection CreateConnection()
		{
			// The configured connection string is a format template whose placeholder receives the
			// physical path of App_Data/Database.mdf, so this needs a live HttpContext.
			string connectionString = string.Format(
				ConfigurationManager.ConnectionStrings["PhotoBrowserDatabase"].ConnectionString,
				HttpContext.Current.Server.MapPath("~/App_Data/Database.mdf"));
			SqlConnection connection = new SqlConnection();
			connection.ConnectionString = connectionString;
			// The connection is returned open; the caller owns it and must dispose it.
			connection.Open();
			return connection;
		}

		/// <summary>
		/// Shaped as an HttpApplication event handler; a valid, unexpired ticket yields a
		/// GenericIdentity named from the ticket, with authentication type "Custom" and no roles.
		/// </summary>
		public static void AuthenticateRequest(object sender, System.EventArgs e) 
		{ 
			HttpApplication application = sender as HttpApplication;
			if (application != null)
			{
				HttpCookie authenticationCookie = application.Request.Cookies[FormsAuthentication.FormsCookieName];
				// A missing or empty cookie leaves Context.User as it was.
				if (authenticationCookie != null && !string.IsNullOrEmpty(authenticationCookie.Value))
				{
					FormsAuthenticationTicket formsAuthenticationTicket = null;
					// A cookie that can't be read (e.g. from an earlier key) or an expired ticket leaves the request anonymous.
					try { formsAuthenticationTicket = FormsAuthentication.Decrypt(authenticationCookie.Value); }
					catch (System.Exception) { }
					if (formsAuthenticationTicket != null && !formsAuthenticationTicket.Expired)
						application.Context.User = new GenericPrincipal(new GenericIdentity(formsAuthenticationTicket.Name, "Custom"), new string[0]);
				}
			}
		}
	}
}
