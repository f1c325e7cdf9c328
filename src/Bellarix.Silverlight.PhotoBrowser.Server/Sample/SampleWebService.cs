/*
 * Serves photo and album data from the Photos and PhotoAlbums tables as ASMX web methods. Each
 * method opens its own connection through WebCommon.CreateConnection, runs one parameterized
 * command keyed by a GUID parsed from a string id, and maps the row into ThumbnailInfo, AlbumInfo,
 * ColorInfo or raw image bytes. Edit and delete methods first call GetPhotoCanEdit or
 * GetAlbumCanEdit, which read HttpContext.Current.User, a principal that
 * WebCommon.AuthenticateRequest can set. Uploads run as a session-enabled sequence: GetImageSlot,
 * then AppendImageChunk until a call with lastChunk true, or AbortImageSlot instead.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.Services;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
namespace Bellarix.Silverlight.PhotoBrowser.Server.Sample
{
	public class SampleWebService : System.Web.Services.WebService, IPhotoBrowserService 
	{
		[WebMethod]
		public ThumbnailInfo[] GetThumbnailsArray(string albumID, int startIndex, int count)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			// Paging happens partly in SQL and partly here: the query fetches the first startIndex
			// + count rows by DateCreated, and the loop below drops the first startIndex of them.
			// For startIndex 10 and count 5 it asks for TOP 15 and returns rows 10 to 14; a
			// smaller album yields fewer items or none.
			command.CommandText = "SELECT TOP " + (startIndex + count) + " * FROM Photos WHERE PhotoAlbumID = @PhotoAlbumID ORDER BY DateCreated";

			// new Guid throws on a null or malformed albumID before the command executes.
			command.Parameters.Add("@PhotoAlbumID", SqlDbType.UniqueIdentifier).Value = new Guid(albumID);

			List<ThumbnailInfo> thumbnailInfoList = new List<ThumbnailInfo>();

			int index = 0;
			// CloseConnection closes the connection when the reader is disposed; the using
			// declaration above disposes it again at method exit.
			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				while (reader.Read())
				{
					if (index >= startIndex)
						thumbnailInfoList.Add(CreateThumbnailInfoFromReader(reader));
					index++;
				}
			}
			return thumbnailInfoList.ToArray();
		}

		/// <summary>
		/// Builds one ThumbnailInfo from the reader's current row; the direct casts throw if ID,
		/// ContentType, Description, Title or Thumbnail hold DBNull. Each row also decodes its
		/// thumbnail to compute BaseColor, so a page costs one full pixel scan per photo.
		/// </summary>
		private ThumbnailInfo CreateThumbnailInfoFromReader(System.Data.Common.DbDataReader reader)
		{
			ThumbnailInfo thumb = new ThumbnailInfo();
			thumb.ID = ((Guid)reader["ID"]).ToString();
			thumb.ContentType = (string)reader["ContentType"];
			thumb.CanEdit = GetPhotoCanEdit(((Guid)reader["ID"]).ToString());
			thumb.Description = (string)reader["Description"];
			thumb.Title = (string)reader["Title"];
			thumb.BaseColor = GetBaseColor((byte[])reader["Thumbnail"]);
			return thumb;
		}

		[WebMethod]
		public ThumbnailInfo GetThumbnailForImage(string id)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandText = "SELECT * FROM Photos WHERE ID = @ID";

			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);

			// Stays null when no photo has this ID, so callers receive null rather than an error.
			ThumbnailInfo thumb = null;

			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
					thumb = CreateThumbnailInfoFromReader(reader);
			}
			return thumb;
		}


		[WebMethod]
		public void DeleteImage(string id)
		{
			// Permission is checked before any connection is opened; an unauthenticated caller
			// gets AccessDeniedException.
			if (!GetPhotoCanEdit(id))
				throw new AccessDeniedException();

			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandText = "DELETE FROM Photos WHERE ID = @ID";
			command.CommandType = CommandType.Text;
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);
			// An ID with no matching row deletes nothing and raises no error.
			command.ExecuteNonQuery();
		}

		[WebMethod]
		public byte[] GetThumbnailImage(string id)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandType = CommandType.Text;
			command.CommandText = "SELECT Thumbnail FROM Photos WHERE ID = @ID";

			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);
			byte[] bytes = null;

			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
					bytes = (byte[])reader["Thumbnail"];
			}
			return bytes;
		}

		[WebMethod]
		public byte[] GetImage(string id)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandText = "SELECT LargeImage FROM Photos WHERE ID = @ID";
			command.CommandType = CommandType.Text;
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);
			byte[] bytes = null;

			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
					bytes = (byte[])reader["LargeImage"];
			}
			return bytes;
		}

		[WebMethod]
		public ColorInfo GetBaseColorForImage(string id)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandText = "SELECT Thumbnail FROM Photos WHERE ID = @ID";
			command.CommandType = CommandType.Text;
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);

			ColorInfo colorInfo = null;

			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
					colorInfo = GetBaseColor((byte[])reader["Thumbnail"]);
			}
			return colorInfo;
		}

		/// <summary>
		/// Averages the red, green and blue channels over every pixel of the encoded thumbnail and
		/// returns them as an opaque color. Example: a 2x1 image with pixels (255,0,0) and
		/// (0,0,255) sums to 255, 0, 255; dividing by 2 gives 127.5, 0, 127.5, which Math.Round (to
		/// even) turns into 128, 0, 128.
		/// </summary>
		private ColorInfo GetBaseColor(byte[] thumbnailData)
		{
			// Int totals hold up to about 8.4 million pixels of value 255 per channel.
			int totalRed = 0;
			int totalGreen = 0;
			int totalBlue = 0;

			ImageConverter ic = new ImageConverter();
			using Bitmap image = ic.ConvertFrom(thumbnailData) as Bitmap;

			for (int x = 0; x < image.Width; x++)
				for (int y = 0; y < image.Height; y++)
				{
					System.Drawing.Color pixel = image.GetPixel(x, y);
					totalRed += pixel.R;
					totalGreen += pixel.G;
					totalBlue += pixel.B;
				}

			int totalPixels = image.Width * image.Height;

			// Each average lies between 0 and 255, so the byte cast keeps the full value.
			byte newRed = (byte)Math.Round((double)totalRed / totalPixels);
			byte newGreen = (byte)Math.Round((double)totalGreen / totalPixels);
			byte newBlue = (byte)Math.Round((double)totalBlue / totalPixels);

			ColorInfo colorInfo = new ColorInfo();
			// Alpha is fixed at fully opaque; transparency in the thumbnail does not affect the
			// result.
			colorInfo.Alpha = 255;
			colorInfo.Red = newRed;
			colorInfo.Green = newGreen;
			colorInfo.Blue = newBlue;

			return colorInfo;
		}

		[WebMethod]
		public void UpdateImageData(string id, string title, string description)
		{
			if (!GetPhotoCanEdit(id))
				throw new AccessDeniedException();

			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandText = "UPDATE Photos SET Title = @Title, Description = @Description, DateModified = GetDate() WHERE ID = @ID";
			command.CommandType = CommandType.Text;

			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);
			command.Parameters.Add("@Title", SqlDbType.NVarChar, 400).Value = title;
			// A null description is stored as an empty string; the title is passed unchanged as an
			// NVarChar(400) parameter.
			command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = description ?? string.Empty;

			command.ExecuteNonQuery();
		}

		[WebMethod(EnableSession = true)]
		public ImageSlotInfo GetImageSlot(string albumID, string fileName)
		{
			SampleImageSlot imageSlot = SampleImageSlot.CreateImageSlot(albumID, fileName);

			ImageSlotInfo imageSlotInfo = new ImageSlotInfo();

			// The slot ID doubles as the future photo ID, which is why AppendImageChunk can pass
			// imageSlot.ID to SetImageToAlbumThumbnail.
			imageSlotInfo.ImageSlotID = imageSlot.ID;
			imageSlotInfo.ImageID = imageSlot.ID.ToString();

			return imageSlotInfo;
		}

		[WebMethod(EnableSession = true)]
		public void AppendImageChunk(Guid imageSlotID, byte[] chunk, bool lastChunk, string title, string description)
		{

			SampleImageSlot imageSlot = SampleImageSlot.GetImageSlot(imageSlotID);

			// A non-empty title or description on any chunk overwrites the slot's value, and the
			// last chunk always overwrites it, even with null. Example: chunk 1 carries "Beach"
			// and the last carries null, so the slot ends with a null title.
			if (!string.IsNullOrEmpty(title) || lastChunk)
				imageSlot.Title = title;
			if (!string.IsNullOrEmpty(description) || lastChunk)
				imageSlot.Description = description;

			// The album permission is checked only on the final chunk and before that chunk is
			// appended, so an unauthenticated upload fails at completion.
			if (lastChunk && !GetAlbumCanEdit(imageSlot.AlbumID))
				throw new AccessDeniedException();

			imageSlot.AppendChunk(chunk, lastChunk);

			// Setting the album thumbnail repeats the album permission check against the photo's
			// album.
			if (lastChunk && imageSlot.CreateThumbnail)
				SetImageToAlbumThumbnail(imageSlot.ID.ToString());
		}

		[WebMethod(EnableSession = true)]
		public void AbortImageSlot(Guid id)
		{
			SampleImageSlot imageSlot = SampleImageSlot.GetImageSlot(id);
			imageSlot.Abort();
		}

		[WebMethod]
		public AlbumInfo GetAlbumInfo(string albumID)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandType = CommandType.Text;
			command.CommandText = "SELECT * FROM PhotoAlbums WHERE ID = @ID";
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(albumID);

			AlbumInfo albumInfo = null;

			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
				{
					albumInfo = new AlbumInfo();
					albumInfo.ID = ((Guid)reader["ID"]).ToString();
					albumInfo.Title = (string)reader["Title"];
					albumInfo.Description = (string)reader["Description"];
					albumInfo.CanEdit = GetAlbumCanEdit(((Guid)reader["ID"]).ToString());
					// HasThumbnail needs all three: a non-empty ThumbnailContentType, a Thumbnail
					// column that is a byte array rather than DBNull, and at least one byte in it.
					albumInfo.HasThumbnail = !string.IsNullOrEmpty(reader["ThumbnailContentType"] as string) && reader["Thumbnail"] is byte[] && ((byte[])reader["Thumbnail"]).Length > 0;
				}
			}
			return albumInfo;
		}

		[WebMethod]
		public void SetAlbumProperties(string id, string title, string description)
		{
			if (!GetAlbumCanEdit(id))
				throw new AccessDeniedException();

			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandType = CommandType.Text;
			command.CommandText = "UPDATE PhotoAlbums SET Title = @Title, Description = @Description, DateModified = GetDate() WHERE ID = @ID";

			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);
			command.Parameters.Add("@Title", SqlDbType.NVarChar, 400).Value = title;
			command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = description ?? string.Empty;

			command.ExecuteNonQuery();
		}

		[WebMethod]
		public void SetImageToAlbumThumbnail(string id)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandText = "SELECT * FROM Photos WHERE ID = @ID";
			command.CommandType = CommandType.Text;
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);

			// If no photo matches, imageData stays null and albumID stays Guid.Empty.
			byte[] imageData = null;
			Guid albumID = Guid.Empty;

			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
				{
					imageData = (byte[])reader["LargeImage"];
					albumID = (Guid)reader["PhotoAlbumID"];
				}
			}

			// The permission check follows the read because the album ID comes from the photo row.
			if (!GetAlbumCanEdit(albumID.ToString()))
				throw new AccessDeniedException();

			ImageConverter ic = new ImageConverter();
			ImageResizer ir = new ImageResizer(ic.ConvertFrom(imageData) as Bitmap);
			ir.ResizeMode = ResizeMode.UniformToFill;
			ir.CroppedCanvas = false;
			// The full-size image is scaled to fill a 64 by 64 box using the ImageResizer settings
			// above.
			Bitmap resizedImage = ir.ResizeTo(new Size(64, 64));

			string thumbnailContentType = string.Empty;

			// The content type follows the resized bitmap's RawFormat; a format other than JPEG,
			// GIF or PNG leaves it empty and the album row unchanged.
			if (resizedImage.RawFormat.Guid == ImageFormat.Jpeg.Guid)
				thumbnailContentType = "image/jpeg";
			else if (resizedImage.RawFormat.Guid == ImageFormat.Gif.Guid)
				thumbnailContentType = "image/gif";
			else if (resizedImage.RawFormat.Guid == ImageFormat.Png.Guid)
				thumbnailContentType = "image/png";

			if (!string.IsNullOrEmpty(thumbnailContentType))
			{
				// ImageConverter encodes the resized bitmap back to bytes for the Image column.
				imageData = ic.ConvertTo(resizedImage, typeof(byte[])) as byte[];

				using SqlConnection updateConnection = WebCommon.CreateConnection();

				command = new SqlCommand();
				command.Connection = updateConnection;
				command.CommandType = CommandType.Text;
				command.CommandText = "UPDATE PhotoAlbums SET Thumbnail = @Thumbnail, ThumbnailContentType = @ThumbnailContentType, DateModified = GetDate() WHERE ID = @ID";

				command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = albumID;
				command.Parameters.Add("@Thumbnail", SqlDbType.Image, imageData.Length).Value = imageData;
				command.Parameters.Add("@ThumbnailContentType", SqlDbType.VarChar, 255).Value = thumbnailContentType;
			
				command.ExecuteNonQuery();
			}
		}

		[WebMethod]
		public byte[] GetAlbumThumbnail(string id)
		{
			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandType = CommandType.Text;
			command.CommandText = "SELECT Thumbnail FROM PhotoAlbums WHERE ID = @ID";
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);

			byte[] bytes = null;
			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
			{
				if (reader.Read())
				{
					// A DBNull thumbnail fails the type test, so the method returns null just as
					// it does for an unknown ID.
					if (reader["Thumbnail"] is byte[])
						bytes = (byte[])reader["Thumbnail"];
				}
			}
			return bytes;
		}

		[WebMethod]
		public void DeleteAlbum(string id)
		{
			if (!GetAlbumCanEdit(id))
				throw new AccessDeniedException();

			using SqlConnection connection = WebCommon.CreateConnection();

			SqlCommand command = new SqlCommand();
			command.Connection = connection;
			command.CommandType = CommandType.Text;
			command.CommandText = "DELETE FROM PhotoAlbums WHERE ID = @ID";
			command.Parameters.Add("@ID", SqlDbType.UniqueIdentifier).Value = new Guid(id);
			command.ExecuteNonQuery();
		}

		#region helper methods
		/// <summary>
		/// Both helpers return true whenever the current request carries an authenticated identity,
		/// so every signed-in user passes for any album or photo ID.
		/// </summary>
		private bool GetAlbumCanEdit(string albumID)
		{
			return HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated;
		}

		private bool GetPhotoCanEdit(string id)
		{
			return HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated;
		}
		#endregion
	}
}
