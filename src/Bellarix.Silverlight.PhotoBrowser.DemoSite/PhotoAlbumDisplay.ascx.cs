/*
 * Shows one album as a title link, an optional thumbnail link and a description. The base class
 * holds the album and calls OnAlbumChanged when a different one is assigned, and the derived
 * control fills its markup there.
 */
using System;
using System.Web.UI.WebControls;
using Bellarix.Silverlight.PhotoBrowser.Server;

namespace Bellarix.Silverlight.PhotoBrowser.DemoSite
{
    public class PhotoAlbumDisplayBase : System.Web.UI.UserControl
    {
        private AlbumInfo album = null;
        public PhotoAlbumDisplayBase()
        {}

        public AlbumInfo Album
        {
            get { return this.album; }
            set 
            {
                AlbumInfo oldAlbum = this.album;

                // An assignment equal under != skips the callback, so the markup is refreshed only
                // on change.
                if ( this.album != value )
                {
                    this.album = value;
                    this.OnAlbumChanged( oldAlbum, value );
                }
            }
        }

        protected virtual void OnAlbumChanged( AlbumInfo oldAlbum, AlbumInfo newAlbum )
        {}
    }

    public partial class PhotoAlbumDisplay : PhotoAlbumDisplayBase
    {
        protected void Page_Load( object sender, EventArgs e )
        {
        }

        protected override void OnAlbumChanged( AlbumInfo oldAlbum, AlbumInfo newAlbum )
        {
            base.OnAlbumChanged( oldAlbum, newAlbum );

            // The title, album and image links all point to PhotoBrowser.aspx with the album ID,
            // so newAlbum must be non-null here.
            this.albumTitleLink.HRef = "PhotoBrowser.aspx?ID=" + newAlbum.ID;
            this.albumTitleLink.InnerText = newAlbum.Title;
            this.albumLink.HRef = this.albumTitleLink.HRef;

            if ( newAlbum.HasThumbnail )
            {
                this.imageLink.HRef = this.albumTitleLink.HRef;
                // The image source is AlbumThumbnail.aspx, which streams the stored thumbnail
                // bytes.
                this.thumbnail.Src = "AlbumThumbnail.aspx?ID=" + newAlbum.ID;
            }

            // Without a thumbnail the whole cell is hidden, so its unset link and image are not
            // rendered.
            this.thumbnailCell.Visible = newAlbum.HasThumbnail;
            this.descriptionLine.InnerText = newAlbum.Description;
        }
    }
}
