/*
 * Serves the stored thumbnail image of one album. The album ID comes from the request, and the
 * bytes and content type are read from the PhotoAlbums table and streamed straight to the
 * response. Any request that does not end with the image written falls through to a 404 reply at
 * the bottom.
 */
using System;
using System.Net.Sockets;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization.Json;
using System.IO;
using Bellarix.Silverlight.PhotoBrowser.Server;

namespace Bellarix.Silverlight.PhotoBrowser.DemoSite
{
    public partial class AlbumThumbnail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Guid albumID = Guid.Empty;
                // A missing ID leaves albumID empty, which ends in 404. A malformed ID makes the
                // Guid constructor throw, and the catch below also turns that into 404.
                if ( !string.IsNullOrEmpty( Request["ID"] ) )
                    albumID = new Guid( Request["ID"] );

                if ( albumID != Guid.Empty )
                {
                    using SqlConnection connection = WebCommon.CreateConnection();
                    SqlCommand command = new SqlCommand();

                    command.Connection = connection;
                    command.CommandText = "SELECT Thumbnail, ThumbnailContentType FROM PhotoAlbums WHERE ID = @ID";
                    command.CommandType = System.Data.CommandType.Text;
                    command.Parameters.Add( "@ID", System.Data.SqlDbType.UniqueIdentifier ).Value = albumID;

                    byte[] imageData = null;
                    string contentType = string.Empty;

                    // CloseConnection ties the connection to the reader, so disposing the reader
                    // at the end of this block also closes the connection.
                    using ( SqlDataReader reader = command.ExecuteReader( System.Data.CommandBehavior.CloseConnection ) )
                    {
                        if ( reader.Read() )
                        {
                            // A NULL Thumbnail column yields null here. The MemoryStream
                            // constructor below then throws, and the request ends as 404.
                            imageData = reader["Thumbnail"] as byte[];
                            contentType = reader["ThumbnailContentType"] as string;

                            Response.ClearHeaders();
                            Response.ContentType = contentType;
                            // Setting the expiry to zero minutes and to the current time keeps
                            // clients from reusing a cached copy of the thumbnail.
                            Response.Expires = 0;
                            Response.ExpiresAbsolute = DateTime.Now;
                            Response.Buffer = false;

                            // write binary data to response buffer
                            int bytesRead = 0;
                            byte[] buffer = new byte[4096];

                            // create input stream containing the image data
                            MemoryStream dataStream = new MemoryStream( imageData );

                            // Copies in pieces of up to 4096 bytes. A 10000-byte image goes out as
                            // 4096, 4096 and 1808 bytes, after which Read returns 0 and the loop
                            // stops.
                            while ( ( bytesRead = dataStream.Read( buffer, 0, buffer.Length ) ) > 0 )
                            {
                                Response.OutputStream.Write( buffer, 0, bytesRead );
                            }

                            Response.Flush();
                            Response.End();

                            // close the input stream
                            dataStream.Close();

                            // Keeps the 404 lines below from running if Response.End returns
                            // instead of ending the request.
                            return;
                        }
                    }
                }
            }
            catch ( Exception ex ) when ( !( ex is System.Threading.ThreadAbortException ) )
            {}

            // Reached when the ID is empty, no row matches, or any step above threw. Response.End
            // stops a request by raising ThreadAbortException, and the catch filter lets that
            // exception through, so a finished image is never followed by this status.
            Response.StatusCode = 404;
            Response.StatusDescription = "Not found";
            Response.End();
        }
    }
}
