#pragma warning disable 1591

namespace Bellarix.Silverlight.PhotoBrowser {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public partial class MainPage : Bellarix.Silverlight.PhotoBrowser.BrowserControlBase {
        
        internal System.Windows.Controls.StackPanel LayoutRoot;
        
        internal Bellarix.Silverlight.PhotoBrowser.Controls.ScrollingItemsControl ThumbnailsControl;
        
        internal System.Windows.Controls.Button AddImagesButton;
        
        internal System.Windows.Controls.StackPanel UploadPanels;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Bellarix.Silverlight.PhotoBrowser;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.StackPanel)(this.FindName("LayoutRoot")));
            this.ThumbnailsControl = ((Bellarix.Silverlight.PhotoBrowser.Controls.ScrollingItemsControl)(this.FindName("ThumbnailsControl")));
            this.AddImagesButton = ((System.Windows.Controls.Button)(this.FindName("AddImagesButton")));
            this.UploadPanels = ((System.Windows.Controls.StackPanel)(this.FindName("UploadPanels")));
        }
    }
}

#pragma warning restore 1591
