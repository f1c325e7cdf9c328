/*
 * Uploads one chosen image file to the photo service in chunks, showing progress in a panel that
 * fades away when finished. Setting FileToUpload fills the title and moves to WaitForPreload.
 * PreloadImage then shows a thumbnail and copies the file into memory on a background thread
 * before moving to WaitForUpload. BeginUpload asks the service for an image slot, and from then on
 * each acknowledged request sends the next 32 KB chunk, so chunks go out strictly one after
 * another. The final chunk carries the title and description and is held back while the user has
 * typed within the last five seconds; every State change raises StateChanged and switches the
 * matching visual state.
 */
namespace Bellarix.Silverlight.PhotoBrowser
{
    #region References

    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    using Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService;

    using Timer = System.Threading.Timer;

    #endregion

    /// <summary>
    /// Upload panel.
    /// </summary>
    [TemplateVisualState(Name = "Completed", GroupName = "States")]
    [TemplateVisualState(Name = "WaitForPreload", GroupName = "States")]
    [TemplateVisualState(Name = "Uploading", GroupName = "States")]
    [TemplateVisualState(Name = "Aborted", GroupName = "States")]
    [TemplateVisualState(Name = "Failed", GroupName = "States")]
    [TemplateVisualState(Name = "WaitForUpload", GroupName = "States")]
    public partial class UploadPanel : BrowserControlBase
    {
        #region Constants

        /// <summary>
        /// Bytes read per request. A chunk shorter than this marks the end of the file, so a file
        /// whose length is an exact multiple ends with an empty chunk.
        /// </summary>
        private const int chunkSize = 32768;

        #endregion

        #region Fields

        /// <summary>
        /// In-memory copy of the file, filled by PreloadImage; its Position is the upload cursor
        /// that SendNextChunk advances and the Retry button rewinds.
        /// </summary>
        private Stream uploadStream = null;

        /// <summary>
        /// Slot returned by the service; its ImageSlotID addresses every chunk and abort request.
        /// </summary>
        private ImageSlotInfo info = null;

        /// <summary>
        /// Bytes acknowledged by the service, summed from each chunk's UserState; drives both the
        /// progress bar and the completion check.
        /// </summary>
        private long bytesSent = 0;

        private int chunkCount = 0;

        /// <summary>
        /// Set by the Abort button; checked after each acknowledged chunk and before the held final
        /// chunk is sent.
        /// </summary>
        private bool aborting = false;

        /// <summary>
        /// Time of the latest key press in either text box, written on the UI thread and read by
        /// the timer thread, hence guarded by syncLock.
        /// </summary>
        private DateTime? lastKeyPressed = null;

        private object syncLock = new object();

        /// <summary>
        /// Created only when the final chunk is held back; it ticks every five seconds until typing
        /// has stopped.
        /// </summary>
        private Timer keyPressDelayTimer = null;

        #endregion

        #region Public properties

        public static readonly DependencyProperty FileToUploadProperty =
            DependencyProperty.Register("FileToUpload", typeof(FileInfo), typeof(UploadPanel), new PropertyMetadata(null, OnFileToUploadChanged));

        /// <summary>
        /// Gets or sets file to upload.
        /// </summary>
        public FileInfo FileToUpload
        {
            get { return (FileInfo)this.GetValue(FileToUploadProperty); }
            set { this.SetValue(FileToUploadProperty, value); }
        }

        /// <summary>
        /// Static callback required by the dependency property system; forwards old and new values
        /// to the instance handler.
        /// </summary>
        private static void OnFileToUploadChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UploadPanel control = target as UploadPanel;
            if (control != null)
                control.OnFileToUploadChanged(e.OldValue as FileInfo, e.NewValue as FileInfo);
        }

        /// <summary>
        /// A null new file leaves the panel untouched; otherwise the title defaults to the file
        /// name and the panel waits for PreloadImage.
        /// </summary>
        private void OnFileToUploadChanged(FileInfo oldInfo, FileInfo newInfo)
        {
            if (newInfo != null)
            {
                this.TitleTextBox.Text = newInfo.Name;
                this.DescriptionTextBox.Text = string.Empty;
                this.State = UploadPanelState.WaitForPreload;
            }
        }

        /// <summary>
        /// Preloads image in file to upload (ThumbnailImage).
        /// </summary>
        public void PreloadImage()
        {
            // Requires FileToUpload to be set. The same stream is first decoded for the thumbnail,
            // then rewound and copied on the background thread, which also closes it.
            Stream newStream = this.FileToUpload.OpenRead();
            var bmpImage = new System.Windows.Media.Imaging.BitmapImage();
            bmpImage.SetSource(newStream);
            this.ThumbnailImage.Source = bmpImage;

            // Copying runs off the UI thread; the upload fields and controls are reset only inside
            // the dispatched callback, which rewinds the copy so the upload starts at byte 0.
            var thread = new Thread(() =>
                                        {
                                            newStream.Position = 0;
                                            this.uploadStream = new MemoryStream();
                                            byte[] buffer = new byte[4096];

                                            int count = 0;
                                            while ((count = newStream.Read(buffer, 0, buffer.Length)) > 0)
                                                this.uploadStream.Write(buffer, 0, count);
                                            this.uploadStream.Flush();
                                            newStream.Close();

                                            Thread.Sleep(200);

                                            this.Dispatcher.BeginInvoke(() =>
                                                                            {
                                                                                this.uploadStream.Position = 0;
                                                                                this.ProgressBar.Value = 0;
                                                                                this.bytesSent = 0;
                                                                                this.State = UploadPanelState.WaitForUpload;
                                                                            });
                                        });
            thread.Start();
        }

        /// <summary>
        /// Gets image slot info.
        /// </summary>
        public ImageSlotInfo ImageSlotInfo
        {
            get { return this.info; }
        }

        /// <summary>
        /// Begins upload.
        /// </summary>
        public void BeginUpload()
        {
            // Setting Uploading before the request means an Abort click from here on is completed
            // by the chunk handler instead of closing at once; the slot reply starts the chunk
            // chain.
            this.State = UploadPanelState.Uploading;
            this.SoapClient.GetImageSlotAsync(this.AlbumID, this.FileToUpload.Name);
        }

        #endregion

        #region Constructors

        public UploadPanel()
        {
            this.InitializeComponent();

            // Shows the WaitForUpload look immediately without a transition, although State still
            // holds its default None.
            VisualStateManager.GoToState(this, "WaitForUpload", false);

            this.TitleTextBox.Text = string.Empty;
            this.DescriptionTextBox.Text = string.Empty;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Wires the three service completions that drive the upload chain: slot granted, chunk
        /// appended and slot released.
        /// </summary>
        protected override void InitializeSoapClient(PhotoBrowserServiceSoapClient soapClient)
        {
            base.InitializeSoapClient(soapClient);
            soapClient.GetImageSlotCompleted +=
                new System.EventHandler<GetImageSlotCompletedEventArgs>(soapClient_GetImageSlotCompleted);
            soapClient.AppendImageChunkCompleted += soapClient_AppendImageChunkCompleted;
            soapClient.AbortImageSlotCompleted += new EventHandler<AsyncCompletedEventArgs>(soapClient_AbortImageSlotCompleted);
        }

        protected override void LocalizeOverride()
        {
            base.LocalizeOverride();

            this.abortTextBlock.Text = DialogResources.UploadPanel_Aborted;
            this.textBlock.Text = DialogResources.UploadPanel_Completed;
            this.FailedTextBlock.Text = DialogResources.UploadPanel_UploadFailed;
            this.RetryButton.Content = DialogResources.UploadPanel_Retry;
            this.AbortButton.Content = DialogResources.UploadPanel_Abort;
        }

        void soapClient_GetImageSlotCompleted(object sender, GetImageSlotCompletedEventArgs e)
        {
            if (e.Error != null)
                this.State = UploadPanelState.Failed;
            else
            {
                // The aborting flag is not checked here, so an abort clicked while the slot was
                // being requested takes effect once the first chunk is acknowledged.
                this.info = e.Result;
                this.SendNextChunk();
            }
        }

        void soapClient_AppendImageChunkCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
                this.State = UploadPanelState.Failed;
            else
            {
                // UserState is the data length SendNextChunk passed with the request, so it counts
                // the bytes of the chunk just acknowledged.
                int count = (int)e.UserState;
                // Example: a 65536-byte file reaches bytesSent equal to the length after two full
                // chunks, but the second is not short, so a third, empty chunk carries the title;
                // for 70000 bytes the third chunk of 4464 bytes ends it.
                this.bytesSent += count;

                // For instance 40000 of 70000 bytes gives about 57.1; the result is clamped to 0
                // through 100.
                double progress = (double)this.bytesSent / this.uploadStream.Length * 100;
                this.ProgressBar.Value = Math.Min(100d, Math.Max(0d, progress));

                // Completion is reached when bytesSent equals the stream length and the chunk was
                // the last one (shorter than a whole chunk, possibly empty). An abort request is
                // honoured only between chunks, by releasing the server slot instead of sending
                // the next chunk.
                if (this.bytesSent == this.uploadStream.Length && count < chunkSize)
                    this.State = UploadPanelState.Completed;
                else if (!this.aborting)
                    this.SendNextChunk();
                else
                    this.SoapClient.AbortImageSlotAsync(this.ImageSlotInfo.ImageSlotID);
            }
        }

        /// <summary>
        /// Reached only after an abort request was sent; moves to Aborted and starts the delayed
        /// fade-out whether or not the request reported an error.
        /// </summary>
        void soapClient_AbortImageSlotCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.State = UploadPanelState.Aborted;
            this.BeginClose();
        }

        /// <summary>
        /// Reads from the current stream position; a short read, including zero bytes at the end of
        /// the stream, marks the last chunk.
        /// </summary>
        private void SendNextChunk()
        {
            byte[] buffer = new byte[chunkSize];
            int count = this.uploadStream.Read(buffer, 0, buffer.Length);
            this.chunkCount++;

            bool lastChunk = false;
            // Only the last chunk is copied into an array of exactly its byte count, so the
            // service receives no unused buffer tail.
            byte[] data = buffer;
            if (count < buffer.Length)
            {
                lastChunk = true;
                data = new byte[count];
                for (int i = 0; i < count; i++)
                    data[i] = buffer[i];
            }

            string title = null;
            string description = null;

            // If a key was pressed within the last five seconds, the final chunk is parked in a
            // timer instead of sent. Example: key at 0 s and chunk at 2 s, the timer fires at 7 s
            // and sends; another key at 6 s delays sending to the 12 s tick.
            if (lastChunk && this.lastKeyPressed != null &&
                DateTime.Now.Subtract(this.lastKeyPressed.Value).TotalSeconds <= 5)
            {
                this.keyPressDelayTimer = new Timer(this.keyPressDelayTimer_elapsed, data, 5000, 5000);
                return;
            }

            // Title and description travel only with the last chunk; earlier chunks send null for
            // both.
            if (lastChunk)
            {
                title = this.TitleTextBox.Text;
                description = this.DescriptionTextBox.Text;
            }

            // The trailing data.Length becomes the request's UserState, read back in the
            // chunk-completed handler.
            this.SoapClient.AppendImageChunkAsync(this.ImageSlotInfo.ImageSlotID, data, lastChunk, title, description, data.Length);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Defaults to None; the private setter means only the panel itself changes state.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof (UploadPanelState), typeof (UploadPanel),
                                        new PropertyMetadata(UploadPanelState.None, OnUploadPanelStateChanged));

        /// <summary>
        /// Gets or sets upload panel state.
        /// </summary>
        public UploadPanelState State
        {
            get { return (UploadPanelState)this.GetValue(StateProperty); }

            private set { this.SetValue(StateProperty, value); }
        }

        private static void OnUploadPanelStateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UploadPanel control = target as UploadPanel;
            if (control != null)
                control.OnUploadPanelStateChanged((UploadPanelState) e.OldValue, (UploadPanelState) e.NewValue);
        }

        private void OnUploadPanelStateChanged(UploadPanelState oldState, UploadPanelState newState)
        {
            // Listeners are told of the change before the visual state switches.
            if (this.StateChanged != null)
                this.StateChanged(this, new StateChangedEventArgs(oldState, newState));

            switch (newState)
            {
                case UploadPanelState.WaitForPreload:
                    VisualStateManager.GoToState(this, "WaitForPreload", true);
                    break;

                case UploadPanelState.Uploading:
                    VisualStateManager.GoToState(this, "Uploading", true);
                    break;

                case UploadPanelState.WaitForUpload:
                    VisualStateManager.GoToState(this, "WaitForUpload", true);
                    break;

                // Completed raises UploadCompleted and schedules the fade-out, so Closed follows
                // about six seconds later: five of waiting plus one of animation.
                case UploadPanelState.Completed:
                    this.OnUploadCompleted(new RoutedEventArgs());
                    this.BeginClose();
                    VisualStateManager.GoToState(this, "Completed", true);
                    break;

                case UploadPanelState.Aborted:
                    VisualStateManager.GoToState(this, "Aborted", true);
                    break;

                case UploadPanelState.Failed:
                    VisualStateManager.GoToState(this, "Failed", true);
                    break;

                default:
                    VisualStateManager.GoToState(this, "", true);
                    break;
            }
        }

        private void BeginClose()
        {
            // Pins Height to the rendered height so the height animation has a numeric start; an
            // auto-sized element reports NaN for Height.
            this.Height = this.ActualHeight;
            // Waits five seconds on a background thread so the final state stays visible, then
            // builds and runs the animation on the UI thread.
            var thread = new Thread(() => 
            {
                Thread.Sleep(5000);
                this.Dispatcher.BeginInvoke(() => 
                {
                    System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
                    var heightAnimation = new System.Windows.Media.Animation.DoubleAnimation();
                    var opacityAnimation = new System.Windows.Media.Animation.DoubleAnimation();
                    var duration = new Duration(TimeSpan.FromSeconds(1));
                    // No From is set, so height and opacity both fall to 0 over one second from
                    // their current values.
                    heightAnimation.Duration = duration;
                    heightAnimation.To = 0;
                    opacityAnimation.To = 0;
                    opacityAnimation.Duration = duration;
                    storyboard.Children.Add(heightAnimation);
                    storyboard.Children.Add(opacityAnimation);

                    System.Windows.Media.Animation.Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath(UIElement.OpacityProperty));
                    System.Windows.Media.Animation.Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(FrameworkElement.HeightProperty));
                    System.Windows.Media.Animation.Storyboard.SetTarget(heightAnimation, this);
                    System.Windows.Media.Animation.Storyboard.SetTarget(opacityAnimation, this);

                    // Closed is raised only when the fade finishes.
                    storyboard.Completed += (s, e2) => 
                    {
                        this.OnClosed(new RoutedEventArgs());
                    };
                    storyboard.Begin();
                });
            });
            thread.Start();
        }

        #endregion

        #region Events

        public event RoutedEventHandler Closed;

        private void OnClosed(RoutedEventArgs e)
        {
            if (this.Closed != null)
                this.Closed(this, e);
        }

        public event StateChangedEventHandler StateChanged;

        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            this.aborting = true;
            // Disabling the button prevents a second click while the abort is pending.
            this.AbortButton.IsEnabled = false;
            // While a request is in flight, the abort is completed by the chunk-completed handler,
            // and while the final chunk is held back, by the key-press timer. In any other state
            // the panel is marked Aborted and closed at once.
            if (this.State != UploadPanelState.Uploading)
            {
                this.State = UploadPanelState.Aborted;
                this.BeginClose();
            }
        }

        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            // Restarts from the first byte of the in-memory copy; the upload itself runs again
            // only when BeginUpload is called, which requests a new slot.
            this.uploadStream.Position = 0;
            this.ProgressBar.Value = 0;
            this.bytesSent = 0;
            this.State = UploadPanelState.WaitForUpload;
        }

        public event RoutedEventHandler UploadCompleted;

        private void OnUploadCompleted(RoutedEventArgs e)
        {
            if (this.UploadCompleted != null)
                this.UploadCompleted(this, e);
        }

        private void DescriptionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The lock pairs with the read in keyPressDelayTimer_elapsed on the timer thread.
            lock (this.syncLock)
            {
                this.lastKeyPressed = DateTime.Now;
            }
        }

        /// <summary>
        /// Same as the description box: any key in the title also postpones the held final chunk.
        /// </summary>
        private void TitleTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            lock (this.syncLock)
            {
                this.lastKeyPressed = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs on a timer thread, not the UI thread. The key-time check is taken under syncLock,
        /// and the text boxes are read only inside the dispatched callback. Once no key has been
        /// pressed for more than five seconds, the timer is disposed and the held final chunk is
        /// sent with the current title and description, or the slot is released after an abort.
        /// </summary>
        private void keyPressDelayTimer_elapsed(object userData)
        {
            bool restartTimer = true;
            lock (this.syncLock)
            {
                restartTimer = this.lastKeyPressed != null && DateTime.Now.Subtract(this.lastKeyPressed.Value).TotalSeconds <= 5;
            }
            if (!restartTimer)
            {
                // Disposing stops further ticks; the held chunk arrives as the timer's state
                // object.
                this.keyPressDelayTimer.Dispose();

                this.Dispatcher.BeginInvoke(() => 
                {
                    byte[] data = (byte[])userData;
                    if (this.aborting)
                        this.SoapClient.AbortImageSlotAsync(this.ImageSlotInfo.ImageSlotID);
                    else
                        this.SoapClient.AppendImageChunkAsync(this.ImageSlotInfo.ImageSlotID, data, true, this.TitleTextBox.Text, this.DescriptionTextBox.Text, data.Length);
                });
            }
        }

        #endregion
    }
}
