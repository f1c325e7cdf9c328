/*
 * Adds a Thumbnail dependency property to the browser control base. When its value changes, a
 * static callback finds the owning control and passes the old and new ThumbnailInfo to a virtual
 * method that derived photo controls override.
 */
using System.Windows;
using System.Windows.Controls;
using Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService;

namespace Bellarix.Silverlight.PhotoBrowser {
    //
    // This is the base used for photo-oriented controls
    //
    public class PhotoControlBase : BrowserControlBase {
        
        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(ThumbnailInfo), typeof(PhotoControlBase), new PropertyMetadata(null, new PropertyChangedCallback(OnThumbnailChanged)));
        public ThumbnailInfo Thumbnail {
            get {
                return (ThumbnailInfo)GetValue(ThumbnailProperty);
            }
            set {
                SetValue(ThumbnailProperty, value);
            }
        }
        private static void OnThumbnailChanged(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            PhotoControlBase element = target as PhotoControlBase;
            // The callback is static and shared by all instances, so the target is cast back, and
            // any object that is not a PhotoControlBase is ignored.
            if (element != null)
                element.OnThumbnailChanged(e.OldValue as ThumbnailInfo, e.NewValue as ThumbnailInfo);
        }
        protected virtual void OnThumbnailChanged(ThumbnailInfo oldThumbnail, ThumbnailInfo newThumbnail){
        }
    }
}
