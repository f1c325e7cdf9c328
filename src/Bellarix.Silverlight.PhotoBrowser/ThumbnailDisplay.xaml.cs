/*
 * A thumbnail tile that loads its picture bytes through the SOAP client and shows them twice, as
 * the main image and as a reflection. It drives three visual state groups: display mode, thumbnail
 * appear or disappear, and mouse hover. When the Thumbnail changes, the tile hides, and a
 * background thread waits a random one to two seconds. That thread then returns to the UI thread
 * to start the async request. The completion handler, attached in InitializeSoapClient, sets both
 * image sources and plays the appear state. Mouse clicks raise Click, and the set-default button
 * raises SetAsDefault.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService;

namespace Bellarix.Silverlight.PhotoBrowser {
    [TemplateVisualState(Name = "Normal", GroupName = "DisplayModes")]
    [TemplateVisualState(Name = "CanDefault", GroupName = "DisplayModes")]
    [TemplateVisualState(Name = "ThumbnailAppear", GroupName = "ThumbnailStates")]
    [TemplateVisualState(Name = "ThumbnailDisappear", GroupName = "ThumbnailStates")]
    [TemplateVisualState(Name = "MouseEnter", GroupName = "MouseStates")]
    [TemplateVisualState(Name = "MouseLeave", GroupName = "MouseStates")]
    public partial class ThumbnailDisplay : PhotoControlBase {
        
        /// <summary>
        /// Shared by every tile; each draws its own delay from it on a background thread, under a
        /// lock since Random is not thread-safe.
        /// </summary>
        private static Random random = new Random();
        
        /// <summary>
        /// Defaults to false. Each change runs OnCanSetDefaultChanged, which switches the
        /// DisplayModes state.
        /// </summary>
        public static readonly DependencyProperty CanSetDefaultProperty = DependencyProperty.Register("CanSetDefault", typeof(bool), typeof(ThumbnailDisplay), new PropertyMetadata(false, new PropertyChangedCallback(OnCanSetDefaultChanged)));
        
        public event RoutedEventHandler Click;
        
        public event RoutedEventHandler SetAsDefault;
        
        public ThumbnailDisplay() {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ThumbnailDisplay_Loaded);
        }
        
        public bool CanSetDefault {
            get {
                return (bool)GetValue(CanSetDefaultProperty);
            }
            set {
                SetValue(CanSetDefaultProperty, value);
            }
        }
        
        private void ThumbnailDisplay_Loaded(object sender, RoutedEventArgs e) {
            // Applies the starting states without animation. The property callback runs only on a
            // change, so a tile left at the default false gets its Normal state here.
            if (CanSetDefault) {
                VisualStateManager.GoToState(this, "CanDefault", false);
            } else {
                VisualStateManager.GoToState(this, "Normal", false);
            }
            VisualStateManager.GoToState(this, "MouseLeave", false);
        }
        
        protected override void LocalizeOverride() {
            base.LocalizeOverride();
            SetDefaultImageButton.Content = DialogResources.ThumbnailDisplay_SetDefaultButton;
        }
        
        protected override void OnThumbnailChanged(ThumbnailInfo oldThumbnail, ThumbnailInfo newThumbnail) {
            // Hides the current picture first. With a null new thumbnail nothing is requested, so
            // the tile stays hidden.
            VisualStateManager.GoToState(this, "ThumbnailDisappear", true);
            if (newThumbnail != null) {
                // Random.Next excludes its upper bound, so the delay lies between 1000 and 1999
                // ms. For example, a draw of 1437 sleeps 1.437 s before the request starts, which
                // staggers many tiles loading at once.
                Thread thread = new Thread(() => {
                    int delay;
                    lock (random)
                        delay = random.Next(1000, 2000);
                    Thread.Sleep(delay);
                    // The request is marshalled back to the UI thread through the Dispatcher.
                    // newThumbnail is passed as the user state so the completion handler can tell
                    // whether the result still belongs to this tile.
                    Dispatcher.BeginInvoke(new Action(() => SoapClient.GetThumbnailImageAsync(newThumbnail.ID, newThumbnail)));
                });
                thread.Start();
            }
        }
        
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonUp(e);
            // Every left-button release over the tile raises Click with fresh event args.
            OnClick(new RoutedEventArgs());
        }
        
        private void OnClick(RoutedEventArgs e) {
            if (Click != null) {
                Click(this, e);
            }
        }
        
        protected override void InitializeSoapClient(PhotoBrowserServiceSoapClient soapClient) {
            base.InitializeSoapClient(soapClient);
            // Attaching the handler here routes every GetThumbnailImage result from this client to
            // soapClient_GetThumbnailImageCompleted.
            soapClient.GetThumbnailImageCompleted += new EventHandler<GetThumbnailImageCompletedEventArgs>(soapClient_GetThumbnailImageCompleted);
        }
        
        /// <summary>
        /// On error a message box is shown and the picture stays hidden. A null result still plays
        /// the appear animation, with the previous sources left in place. A result for a thumbnail
        /// the tile no longer holds is dropped.
        /// </summary>
        private void soapClient_GetThumbnailImageCompleted(object sender, GetThumbnailImageCompletedEventArgs e) {
            if (e.Error != null) {
                MessageBox.Show(ErrorResources.ErrorTitle, string.Format(ErrorResources.PictureDisplay_GetImage, e.Error.ToString()), MessageBoxButtons.OkOnly);
            } else if (e.UserState == Thumbnail) {
                if (e.Result != null) {
                    BitmapImage image = new BitmapImage();
                    BitmapImage reflectedImage = new BitmapImage();
                    // Each BitmapImage gets its own stream over the same byte array, so neither
                    // reads from a position the other has already moved.
                    MemoryStream imageStream = new MemoryStream(e.Result);
                    MemoryStream reflectedStream = new MemoryStream(e.Result);
                    image.SetSource(imageStream);
                    reflectedImage.SetSource(reflectedStream);
                    Image.Source = image;
                    ReflectedImage.Source = reflectedImage;
                }
                VisualStateManager.GoToState(this, "ThumbnailAppear", true);
            }
        }
        
        protected override void OnMouseEnter(MouseEventArgs e) {
            base.OnMouseEnter(e);
            // BringToFront is called before the MouseEnter state plays, so the hover animation
            // runs with the tile raised.
            BringToFront();
            VisualStateManager.GoToState(this, "MouseEnter", true);
        }
        
        protected override void OnMouseLeave(MouseEventArgs e) {
            base.OnMouseLeave(e);
            VisualStateManager.GoToState(this, "MouseLeave", true);
        }
        
        private static void OnCanSetDefaultChanged(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            // The callback is static and shared by all instances. The cast skips any target that
            // is not a ThumbnailDisplay.
            ThumbnailDisplay display = target as ThumbnailDisplay;
            if (display != null) {
                // The true branch enables the set-default button and shows CanDefault. Both
                // branches switch state without transitions.
                if ((bool)e.NewValue) {
                    display.SetDefaultImageButton.IsEnabled = true;
                    VisualStateManager.GoToState(display, "CanDefault", false);
                } else {
                    VisualStateManager.GoToState(display, "Normal", false);
                }
            }
        }
        
        private void SetDefaultImageButton_Click(object sender, RoutedEventArgs e) {
            // The button's own click becomes the SetAsDefault event, kept separate from the
            // tile-level Click event.
            OnSetAsDefault(new RoutedEventArgs());
        }
        
        private void OnSetAsDefault(RoutedEventArgs e) {
            if (SetAsDefault != null) {
                SetAsDefault(this, e);
            }
        }
    }
}
