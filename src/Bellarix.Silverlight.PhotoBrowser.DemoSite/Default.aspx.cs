/*
 * Lists photo albums two to a table row, lets the user create an album, and switches an edit mode
 * on or off with a forms authentication cookie. The click handlers only change panel visibility or
 * write data. OnPreRender runs after them, so the album table is read from the database only when
 * the list panel ends up visible, and it then includes an album inserted in the same request. The
 * edit-mode handlers set the current user as well as the cookie, so the panels switch in that same
 * request.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Data.SqlClient;
using Bellarix.Silverlight.PhotoBrowser.Server;

namespace Bellarix.Silverlight.PhotoBrowser.DemoSite
{
    public partial class _Default : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {}


        protected override void OnPreRender(EventArgs e)
        {
            if ( displayAlbumsPanel.Visible )
            {
                using SqlConnection connection = WebCommon.CreateConnection();
                SqlCommand command = new SqlCommand();

                command.Connection = connection;
                command.CommandText = "SELECT * FROM PhotoAlbums ORDER BY DateCreated";
                command.CommandType = System.Data.CommandType.Text;

                using ( SqlDataReader reader = command.ExecuteReader( System.Data.CommandBehavior.CloseConnection ) )
                {
                    // The counter drives the layout: an even index starts a new row. With three
                    // albums, the first row holds albums 0 and 1, and the second row holds album
                    // 2.
                    int albumCounter = 0;

                    HtmlTableRow row = null;
                    while ( reader.Read() )
                    {
                        // Rows are cleared only once a first record exists, so when the query
                        // returns nothing the table keeps the rows it already has.
                        if ( albumCounter == 0 )
                            albumsTable.Rows.Clear();

                        if ( albumCounter % 2 == 0 )
                        {
                            row = new HtmlTableRow();
                            albumsTable.Rows.Add( row );
                        }

                        // CanEdit is true for every album. HasThumbnail needs both a non-empty
                        // content type and a byte array of at least one byte; a DBNull thumbnail
                        // fails the byte[] test.
                        AlbumInfo info = new AlbumInfo() 
                        { 
                            ID = ((Guid)reader["ID"]).ToString(), 
                            Title = (string)reader["Title"], 
                            Description = (string)reader["Description"],
                            CanEdit = true,
                            HasThumbnail = !String.IsNullOrEmpty( (string)reader["ThumbnailContentType"] )
                                            && (
                                            (reader["Thumbnail"] is byte[]) 
                                            && (((byte[])reader["Thumbnail"]).Length > 0))
                        };

                        // Assigning Album on the loaded control fills its links and text through
                        // OnAlbumChanged.
                        PhotoAlbumDisplayBase albumDisplay = (PhotoAlbumDisplayBase)this.LoadControl( "PhotoAlbumDisplay.ascx" );
                        albumDisplay.Album = info;

                        HtmlTableCell cell = new HtmlTableCell();
                        cell.Style[HtmlTextWriterStyle.Width] = "50%";
                        cell.Style[HtmlTextWriterStyle.Height] = "100px;";
                        cell.Controls.Add( albumDisplay );

                        row.Cells.Add( cell );

                        ++albumCounter;
                    }

                    // An odd count leaves the last row with one cell, so a cell holding a
                    // non-breaking space is added. With three albums, the second row gets album 2
                    // plus this filler cell.
                    if ( albumCounter % 2 == 1 )
                    {
                        row.Cells.Add( new HtmlTableCell() { InnerHtml = "&nbsp;" } );
                    }
                }

                // The two panels are exact complements: with no user or an unauthenticated one
                // only the enter panel shows, otherwise only the exit panel.
                enterEditModePanel.Visible = (HttpContext.Current.User == null) || (!User.Identity.IsAuthenticated);
                exitEditModePanel.Visible = (HttpContext.Current.User != null) && (User.Identity.IsAuthenticated);
            }

            base.OnPreRender( e );
        }


        protected void createNewAlbumLinkButton_Click( object sender, EventArgs e )
        {
            displayAlbumsPanel.Visible = false;
            createAlbumPanel.Visible = true;
        }

        protected void cancelCreateAlbumButton_Click( object sender, EventArgs e )
        {
            displayAlbumsPanel.Visible = true;
            createAlbumPanel.Visible = false;
        }

        protected void createAlbumButton_Click( object sender, EventArgs e )
        {
            // Stops when any validator on the page failed, so no row is inserted.
            if ( !this.IsValid )
                return;

            Guid newAlbumID = Guid.NewGuid();

            using SqlConnection connection = WebCommon.CreateConnection();
            SqlCommand command = new SqlCommand();

            command.Connection = connection;
            command.CommandType = System.Data.CommandType.Text;
            // The VALUES list is positional and must match the column order and count of
            // PhotoAlbums. The first two positions take @ID and @Title, and the rest get fixed
            // empty, NULL and current-time values.
            command.CommandText = "INSERT PhotoAlbums\r\nVALUES (@ID, @Title, N'', NULL, N'', GetDate(), GetDate())";

            command.Parameters.Add( "@ID", System.Data.SqlDbType.UniqueIdentifier ).Value = newAlbumID;
            command.Parameters.Add( "@Title", System.Data.SqlDbType.NVarChar, 400 ).Value = albumNameTextBox.Text;

            command.ExecuteNonQuery();

            // PhotoBrowser.aspx falls back on this session value when its request carries no ID.
            Session["AlbumID"] = newAlbumID.ToString();

            // Opens the new album in another browser window. If window.open returns null, as when
            // a popup is blocked, the current page navigates there instead.
            this.Page.ClientScript.RegisterStartupScript( this.GetType(), "OpenBrowserScript", @"
var newWindow = window.open(""PhotoBrowser.aspx?ID=" + newAlbumID.ToString() + @""");
if (newWindow != null)
    newWindow.focus();
else
    document.location.href=""PhotoBrowser.aspx?ID=" + newAlbumID.ToString() + @""";
", true );

            // Switches back to list view, so OnPreRender lists the new album along with the
            // others.
            displayAlbumsPanel.Visible = true;
            createAlbumPanel.Visible = false;
        }

        protected void enterEditModeLinkButton_Click( object sender, EventArgs e )
        {
            String[] myRoles = new String[0];
            string userName = "EditModeUser";

            // A version 1 ticket for a fixed user name, valid for 60 minutes, not persistent, with
            // empty user data. Once encrypted it becomes the forms cookie value.
            FormsAuthenticationTicket tkt = new FormsAuthenticationTicket( 1, userName, DateTime.Now, DateTime.Now.AddMinutes( 60 ), false, "" );
            string cookieStr = FormsAuthentication.Encrypt( tkt );

            HttpCookie ck = new HttpCookie( FormsAuthentication.FormsCookieName, cookieStr );

            HttpContext.Current.Response.Cookies.Add( ck );

            // Setting User for this request lets OnPreRender show the exit panel right away. A
            // GenericIdentity with a non-empty name reports IsAuthenticated as true.
            IIdentity userIdentity = new GenericIdentity( userName, "Windows" );
            HttpContext.Current.User = new GenericPrincipal( userIdentity, myRoles );
        }

        protected void exitEditModeLinkButton_Click( object sender, EventArgs e )
        {
            // Clearing User makes this request's OnPreRender show the enter panel.
            HttpContext.Current.User = null;

            HttpCookie ck = new HttpCookie( FormsAuthentication.FormsCookieName, String.Empty );
            // An empty forms cookie that expires now tells the browser to discard the ticket
            // issued by enterEditModeLinkButton_Click.
            ck.Expires = DateTime.Now;

            HttpContext.Current.Response.Cookies.Add( ck );
        }
    }
}
