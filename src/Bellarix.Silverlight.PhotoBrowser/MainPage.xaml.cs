/*
 * Drives the album page through a chain of asynchronous SOAP calls. On load it asks for the album
 * info; on success it records the edit flag and requests the thumbnails, each of which becomes a
 * ThumbnailDisplay in the scrolling strip. Chosen files each get an UploadPanel, which is told to
 * upload once it reaches WaitForUpload. A finished upload fetches that image's thumbnail and
 * appends it as a new tile. Service failures are shown through the client's own MessageBox, and
 * SoapClient and AlbumID are inherited from BrowserControlBase.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService;

namespace Bellarix.Silverlight.PhotoBrowser {
    /// <summary>
    /// The album's page: a tile for each of its thumbnails in the scrolling strip, and an upload
    /// panel for each image file added.
    /// </summary>
    public partial class MainPage : BrowserControlBase {
        /// <summary>
        /// From the album's info: whether the tiles offer "set as default".
        /// </summary>
        private bool canEdit = false;

        public MainPage() {
            // InitializeComponent fills the named controls used below, and the first service call
            // waits for Loaded.
            InitializeComponent();
            Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        protected override void LocalizeOverride() {
            base.LocalizeOverride();
            AddImagesButton.Content = DialogResources.MainPage_AddImagesButton;
        }

        /// <summary>
        /// Without a service URL the error is already shown and nothing is loaded.
        /// </summary>
        private void MainPage_Loaded(object sender, RoutedEventArgs e) {
            if (SoapClient != null)
                SoapClient.GetAlbumInfoAsync(AlbumID);
        }

        /// <summary>
        /// Each Async call made by this page completes through one of these four handlers, so a new
        /// call needs its handler subscribed here. The base setup runs first.
        /// </summary>
        protected override void InitializeSoapClient(PhotoBrowserServiceSoapClient soapClient) {
            base.InitializeSoapClient(soapClient);
            soapClient.GetAlbumInfoCompleted += new EventHandler<GetAlbumInfoCompletedEventArgs>(soapClient_GetAlbumInfoCompleted);
            soapClient.GetThumbnailsArrayCompleted += new EventHandler<GetThumbnailsArrayCompletedEventArgs>(soapClient_GetThumbnailsArrayCompleted);
            soapClient.GetThumbnailForImageCompleted += new EventHandler<GetThumbnailForImageCompletedEventArgs>(soapClient_GetThumbnailForImageCompleted);
            soapClient.SetImageToAlbumThumbnailCompleted += new EventHandler<AsyncCompletedEventArgs>(soapClient_SetImageToAlbumThumbnailCompleted);
        }

        /// <summary>
        /// An error and a null result get different messages. Only a found album goes on to request
        /// thumbnails.
        /// </summary>
        private void soapClient_GetAlbumInfoCompleted(object sender, GetAlbumInfoCompletedEventArgs e) {
            if (e.Error != null) {
                MessageBox.Show(ErrorResources.ErrorTitle, ErrorResources.MainPage_AlbumError, MessageBoxButtons.OkOnly);
            } else if (e.Result == null) {
                MessageBox.Show(ErrorResources.ErrorTitle, ErrorResources.MainPage_AlbumNotFound, MessageBoxButtons.OkOnly);
            } else {
                // canEdit is set before the thumbnail request goes out, because AddThumbnail
                // copies it into each tile.
                canEdit = e.Result.CanEdit;
                SoapClient.GetThumbnailsArrayAsync(AlbumID, 0, int.MaxValue);
            }
        }

        /// <summary>
        /// Tiles are appended in the order the service returns them. On an error no tile is added.
        /// </summary>
        private void soapClient_GetThumbnailsArrayCompleted(object sender, GetThumbnailsArrayCompletedEventArgs e) {
            if (e.Error != null) {
                MessageBox.Show(ErrorResources.ErrorTitle, string.Format(ErrorResources.MainPage_ThumbnailsError, e.Error.Message), MessageBoxButtons.OkOnly);
            } else {
                foreach (ThumbnailInfo thumbnail in e.Result)
                    AddThumbnail(thumbnail);
            }
        }

        /// <summary>
        /// Each tile receives the canEdit value current at its creation, so a later change to
        /// canEdit does not reach existing tiles.
        /// </summary>
        private void AddThumbnail(ThumbnailInfo thumbnail) {
            ThumbnailDisplay display = new ThumbnailDisplay();
            display.CanSetDefault = canEdit;
            display.Thumbnail = thumbnail;
            display.SetAsDefault += new RoutedEventHandler(display_SetAsDefault);
            ThumbnailsControl.Items.Add(display);
        }

        /// <summary>
        /// The sender is the tile that raised the event, and the ID of its thumbnail names the
        /// image sent to the service.
        /// </summary>
        private void display_SetAsDefault(object sender, RoutedEventArgs e) {
            SoapClient.SetImageToAlbumThumbnailAsync(((ThumbnailDisplay)sender).Thumbnail.ID);
        }

        /// <summary>
        /// Only failures are reported. A success changes nothing on this page.
        /// </summary>
        private void soapClient_SetImageToAlbumThumbnailCompleted(object sender, AsyncCompletedEventArgs e) {
            if (e.Error != null)
                MessageBox.Show(ErrorResources.ErrorTitle, string.Format(ErrorResources.MainPage_SetAlbumThumnbnailError, e.Error.Message), MessageBoxButtons.OkOnly);
        }

        private void AddImagesButton_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = DialogResources.MainPage_OpenDialogFilter;
            dialog.Multiselect = true;
            // ShowDialog returns a nullable bool, so comparing with true treats both a cancel and
            // a null as no selection.
            if (dialog.ShowDialog() == true) {
                foreach (FileInfo file in dialog.Files) {
                    UploadPanel panel = new UploadPanel();
                    panel.StateChanged += new StateChangedEventHandler(panel_StateChanged);
                    panel.UploadCompleted += new RoutedEventHandler(panel_UploadCompleted);
                    panel.Closed += new RoutedEventHandler(panel_Closed);
                    // The panel is added and its handlers are attached before FileToUpload and
                    // PreloadImage, so no state change it raises is missed.
                    UploadPanels.Children.Add(panel);
                    panel.FileToUpload = file;
                    panel.PreloadImage();
                }
            }
        }

        /// <summary>
        /// A panel that waits for upload (after its preload, or after Retry) is uploaded once the
        /// state change is over.
        /// </summary>
        private void panel_StateChanged(object sender, StateChangedEventArgs e) {
            UploadPanel panel = (UploadPanel)sender;
            // BeginInvoke defers BeginUpload to a later dispatcher pass, so the panel is not
            // re-entered from inside its own StateChanged handler.
            if (e.CurrentState == UploadPanelState.WaitForUpload)
                Dispatcher.BeginInvoke(new Action(() => panel.BeginUpload()));
        }

        private void panel_UploadCompleted(object sender, RoutedEventArgs e) {
            // The finished panel's ImageSlotInfo.ImageID names the new image. Its tile is added
            // when soapClient_GetThumbnailForImageCompleted runs.
            SoapClient.GetThumbnailForImageAsync(((UploadPanel)sender).ImageSlotInfo.ImageID);
        }

        /// <summary>
        /// A null result adds no tile and shows no message. The error text reuses the
        /// thumbnails-list message.
        /// </summary>
        private void soapClient_GetThumbnailForImageCompleted(object sender, GetThumbnailForImageCompletedEventArgs e) {
            if (e.Error != null)
                MessageBox.Show(ErrorResources.ErrorTitle, string.Format(ErrorResources.MainPage_ThumbnailsError, e.Error.Message), MessageBoxButtons.OkOnly);
            else if (e.Result != null)
                AddThumbnail(e.Result);
        }

        private void panel_Closed(object sender, RoutedEventArgs e) {
            // Closing only takes the panel out of the stack. Tiles already added from it stay.
            UploadPanels.Children.Remove((UploadPanel)sender);
        }
    }
}
