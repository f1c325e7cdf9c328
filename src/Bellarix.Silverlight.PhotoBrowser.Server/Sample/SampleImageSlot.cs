/*
 * Holds one upload's bytes in a MemoryStream while the slot object sits in the ASP.NET session
 * under a key built from its Guid. CreateImageSlot puts it there, and GetImageSlot finds it again
 * on later requests. Each AppendChunk adds bytes. The call flagged as last decodes the whole
 * buffer, picks a content type, builds a thumbnail through ImageResizer and inserts one Photos
 * row, then takes the slot out of the session. CreateThumbnail is a separate database read about
 * the slot's album.
 */
using System;
using System.IO;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
namespace Bellarix.Silverlight.PhotoBrowser.Server.Sample
{
	/// <summary>
	/// An upload in progress: kept in the session between the web method calls of one upload,
	/// collecting the chunks until the last one stores the photo.
	/// </summary>
	public class SampleImageSlot
	{
		/// <summary>
		/// Grows with every chunk and is read in full only when the last chunk arrives.
		/// </summary>
		private MemoryStream data = new MemoryStream();

		private string fileName;

		/// <summary>
		/// The constructor is private, so every slot goes through CreateImageSlot and is registered
		/// in the session. The new Guid serves as both the session key and the ID of the Photos row
		/// inserted later.
		/// </summary>
		private SampleImageSlot(string albumID, string fileName)
		{
			ID = Guid.NewGuid();
			AlbumID = albumID;
			this.fileName = fileName;
		}

		public Guid ID { get; private set; }

		public string AlbumID { get; private set; }

		public string Title { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// The slot is registered in the current session before it is returned, so a later request
		/// in the same session can reach it by its ID.
		/// </summary>
		public static SampleImageSlot CreateImageSlot(string albumID, string fileName)
		{
			SampleImageSlot imageSlot = new SampleImageSlot(albumID, fileName);
			HttpContext.Current.Session[GetSessionKey(imageSlot.ID)] = imageSlot;
			return imageSlot;
		}

		/// <summary>
		/// A Guid with no open slot gives an ArgumentException rather than null. That includes a
		/// slot already ended by Abort or by a last chunk.
		/// </summary>
		public static SampleImageSlot GetImageSlot(Guid id)
		{
			SampleImageSlot imageSlot = HttpContext.Current.Session[GetSessionKey(id)] as SampleImageSlot;
			if (imageSlot == null)
				throw new ArgumentException("No upload is open under this image slot ID");
			return imageSlot;
		}

		/// <summary>
		/// Example: a Guid gives "ImageSlot_" followed by its 36-character hyphenated form, so two
		/// slots in one session never share a key.
		/// </summary>
		private static string GetSessionKey(Guid id)
		{
			return "ImageSlot_" + id.ToString();
		}

		/// <summary>
		/// True while the album has no thumbnail, so that its first photo becomes the thumbnail.
		/// </summary>
		public bool CreateThumbnail
		{
			get
			{
				SqlConnection connection = WebCommon.CreateConnection();

				SqlCommand command = new SqlCommand();
				command.Connection = connection;
				command.CommandText = "SELECT Thumbnail FROM PhotoAlbums WHERE ID = @ID";
				// new Guid(AlbumID) throws a FormatException when the album ID string is not a
				// Guid, before any query runs.
				command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(AlbumID);

				// CommandBehavior.CloseConnection makes disposing the reader also close the
				// connection, so the getter leaves nothing open.
				using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
				{
					// True only when the album row exists and its Thumbnail is not a non-empty
					// byte array. A NULL column reads as DBNull, so it counts as no thumbnail. A
					// missing album row gives false.
					return reader.Read() && !(reader["Thumbnail"] is byte[] && ((byte[])reader["Thumbnail"]).Length > 0);
				}
			}
		}

		/// <summary>
		/// Each chunk is appended at the stream's end, so chunks must arrive in order. A null chunk
		/// adds nothing, so a final call may carry only the lastChunk flag.
		/// </summary>
		public void AppendChunk(byte[] chunk, bool lastChunk)
		{
			if (chunk != null)
				data.Write(chunk, 0, chunk.Length);

			if (lastChunk)
			{
				// The photo is stored before the slot is dropped. If StorePhoto throws, Abort is
				// skipped and the slot stays in the session.
				StorePhoto(data.ToArray());
				Abort();
			}
		}

		/// <summary>
		/// Only removes the session entry. Nothing is written to the database, and the buffered
		/// bytes go with the object.
		/// </summary>
		public void Abort()
		{
			HttpContext.Current.Session.Remove(GetSessionKey(ID));
		}

		private void StorePhoto(byte[] imageData)
		{
			ImageConverter ic = new ImageConverter();
			// ImageConverter decodes the raw buffer, so any format it can read is accepted here.
			Bitmap image = ic.ConvertFrom(imageData) as Bitmap;

			// The type comes from comparing the decoded RawFormat GUID. Any format other than
			// JPEG, GIF or PNG keeps the generic octet-stream type.
			string contentType = "application/octet-stream";
			if (image.RawFormat.Guid == ImageFormat.Jpeg.Guid)
				contentType = "image/jpeg";
			else if (image.RawFormat.Guid == ImageFormat.Gif.Guid)
				contentType = "image/gif";
			else if (image.RawFormat.Guid == ImageFormat.Png.Guid)
				contentType = "image/png";

			ImageResizer ir = new ImageResizer(image);
			// The resized image goes back to bytes through the same ImageConverter for the
			// Thumbnail column. The full upload is stored unchanged as LargeImage.
			byte[] thumbnail = ic.ConvertTo(ir.ResizeTo(new Size(0, 100)), typeof(byte[])) as byte[];

			// No Open call follows, so ExecuteNonQuery needs the connection to come back already
			// open from WebCommon.CreateConnection.
			SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandType = CommandType.Text;
			// Both timestamps come from the database server's GetDate(), not from this process's
			// clock.
			command.CommandText = "INSERT INTO Photos (ID, PhotoAlbumID, Title, Description, FileName, ContentType, LargeImage, Thumbnail, DateCreated, DateModified) VALUES (@ID, @PhotoAlbumID, @Title, @Description, @FileName, @ContentType, @LargeImage, @Thumbnail, GetDate(), GetDate())";

			// The slot's own ID becomes the photo's primary key.
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = ID;
			command.Parameters.Add("@PhotoAlbumID", SqlDbType.UniqueIdentifier).Value = new Guid(AlbumID);
			// A null Title or Description is stored as an empty string, never as NULL.
			command.Parameters.Add("@Title", SqlDbType.NVarChar, 400).Value = Title ?? string.Empty;
			command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = Description ?? string.Empty;
			command.Parameters.Add("@FileName", SqlDbType.NVarChar, 400).Value = fileName;
			command.Parameters.Add("@ContentType", SqlDbType.VarChar, 255).Value = contentType;
			// The parameter size equals the byte count, so the whole buffer is sent. The thumbnail
			// parameter below is sized the same way.
			command.Parameters.Add("@LargeImage", SqlDbType.Image, imageData.Length).Value = imageData;
			command.Parameters.Add("@Thumbnail", SqlDbType.Image, thumbnail.Length).Value = thumbnail;

			try
			{
				command.ExecuteNonQuery();
			}
			finally
			{
				// The connection is closed whether or not the insert succeeds. Any exception still
				// propagates to AppendChunk.
				connection.Close();
			}
		}
	}
}
