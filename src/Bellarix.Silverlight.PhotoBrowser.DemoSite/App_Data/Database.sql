-- The demo site's database: the albums and their photos.
CREATE TABLE PhotoAlbums (
	ID uniqueidentifier NOT NULL PRIMARY KEY,
	Title nvarchar(400) NOT NULL,
	Description nvarchar(max) NOT NULL,
	Thumbnail image NULL,
	ThumbnailContentType varchar(255) NOT NULL,
	DateCreated datetime NOT NULL,
	DateModified datetime NOT NULL
)
GO
CREATE TABLE Photos (
	ID uniqueidentifier NOT NULL PRIMARY KEY,
	PhotoAlbumID uniqueidentifier NOT NULL REFERENCES PhotoAlbums (ID) ON DELETE CASCADE,
	Title nvarchar(400) NOT NULL,
	Description nvarchar(max) NOT NULL,
	FileName nvarchar(400) NOT NULL,
	ContentType varchar(255) NOT NULL,
	LargeImage image NOT NULL,
	Thumbnail image NOT NULL,
	DateCreated datetime NOT NULL,
	DateModified datetime NOT NULL
)
GO
