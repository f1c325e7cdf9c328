/*
 * Sends a photo's large image as a file download for the ID in the request. The bytes, file name
 * and content type are read from the Photos table and streamed to the client in chunks. Any path
 * that does not finish the download ends in a 404 reply.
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
    public partial class DownloadPhoto : System.Web.UI.Page
    {
        protected void Page_Load( object sender, EventArgs e )
        {
            try
            {
                Guid photoID = Guid.Empty;
                // A missing ID leaves photoID empty, and a malformed one throws in the Guid
                // constructor; both reach the 404 lines.
                if ( ! string.IsNullOrEmpty( Request["ID"] ) )
                    photoID = new Guid( Request["ID"] );

                if ( photoID != Guid.Empty )
                {
                    using SqlConnection connection = WebCommon.CreateConnection();
                    SqlCommand command = new SqlCommand();

                    command.Connection = connection;
                    command.CommandText = "SELECT LargeImage, FileName, ContentType FROM Photos WHERE ID = @ID";
                    command.CommandType = System.Data.CommandType.Text;
                    command.Parameters.Add( "@ID", System.Data.SqlDbType.UniqueIdentifier ).Value = photoID;

                    byte[] imageData = null;
                    string contentType = string.Empty;
                    string filename = string.Empty;

                    // With CloseConnection, disposing the reader at the end of this block also
                    // closes the connection.
                    using ( SqlDataReader reader = command.ExecuteReader( System.Data.CommandBehavior.CloseConnection ) )
                    {
                        if ( reader.Read() )
                        {
                            // A NULL LargeImage yields null, so imageData.Length below throws and
                            // the catch leads to 404.
                            imageData = reader["LargeImage"] as byte[];
                            contentType = reader["ContentType"] as string;
                            filename = reader["FileName"] as string;

                            Response.ClearHeaders();
                            // Gives the exact byte count, such as 10000 for a 10000-byte image, so
                            // the client knows the full size even though output is unbuffered.
                            Response.AddHeader( "Content-Length", imageData.Length.ToString() );
                            Response.ContentType = contentType;
                            // The attachment disposition makes the browser save the data under the
                            // stored file name instead of displaying it.
                            Response.AddHeader( "Content-Disposition", "attachment; filename=\"" + filename + "\"" );
                            Response.Expires = 0;
                            Response.ExpiresAbsolute = DateTime.Now;
                            // With buffering off, each Write below is sent to the client as it
                            // happens.
                            Response.Buffer = false;

                            // write binary data to response buffer
                            int bytesRead = 0;
                            byte[] buffer = new byte[4096];

                            // create input stream containing the image data
                            MemoryStream dataStream = new MemoryStream( imageData );

                            // Copies up to 4096 bytes per pass. A 5000-byte image is sent as 4096
                            // and then 904 bytes, and the loop stops when Read returns 0.
                            while ( ( bytesRead = dataStream.Read( buffer, 0, buffer.Length ) ) > 0 )
                            {
                                Response.OutputStream.Write( buffer, 0, bytesRead );
                            }

                            Response.Flush();
                            Response.End();

                            // close the input stream
                            dataStream.Close();

                            // Keeps the 404 lines from running should Response.End return.
                            return;
                        }
                    }
                }
            }
            catch ( Exception ex ) when ( !( ex is System.Threading.ThreadAbortException ) )
            {}

            // Reached for an empty or malformed ID, no matching row, or a thrown exception. The
            // catch filter lets the ThreadAbortException from Response.End pass, so a completed
            // download never gets this status.
            Response.StatusCode = 404;
            Response.StatusDescription = "Not found";
            Response.End();
        }
    }
}
