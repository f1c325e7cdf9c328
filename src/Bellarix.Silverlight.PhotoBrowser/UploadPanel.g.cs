#pragma warning disable 1591

namespace Bellarix.Silverlight.PhotoBrowser {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Shapes;
    
    
    public partial class UploadPanel : Bellarix.Silverlight.PhotoBrowser.BrowserControlBase {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup States;
        
        internal System.Windows.VisualState WaitForPreload;
        
        internal System.Windows.VisualState WaitForUpload;
        
        internal System.Windows.VisualState Uploading;
        
        internal System.Windows.VisualState Completed;
        
        internal System.Windows.VisualState Aborted;
        
        internal System.Windows.VisualState Failed;
        
        internal System.Windows.Shapes.Rectangle rectangle;
        
        internal System.Windows.Controls.Grid grid;
        
        internal System.Windows.Controls.Image ThumbnailImage;
        
        internal System.Windows.Shapes.Path WaitingIcon;
        
        internal System.Windows.Controls.TextBox TitleTextBox;
        
        internal System.Windows.Controls.TextBox DescriptionTextBox;
        
        internal Bellarix.Silverlight.PhotoBrowser.UploadProgressBar ProgressBar;
        
        internal System.Windows.Controls.TextBlock textBlock;
        
        internal System.Windows.Controls.TextBlock abortTextBlock;
        
        internal System.Windows.Controls.TextBlock FailedTextBlock;
        
        internal System.Windows.Controls.Button RetryButton;
        
        internal System.Windows.Controls.Button AbortButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Bellarix.Silverlight.PhotoBrowser;component/UploadPanel.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.States = ((System.Windows.VisualStateGroup)(this.FindName("States")));
            this.WaitForPreload = ((System.Windows.VisualState)(this.FindName("WaitForPreload")));
            this.WaitForUpload = ((System.Windows.VisualState)(this.FindName("WaitForUpload")));
            this.Uploading = ((System.Windows.VisualState)(this.FindName("Uploading")));
            this.Completed = ((System.Windows.VisualState)(this.FindName("Completed")));
            this.Aborted = ((System.Windows.VisualState)(this.FindName("Aborted")));
            this.Failed = ((System.Windows.VisualState)(this.FindName("Failed")));
            this.rectangle = ((System.Windows.Shapes.Rectangle)(this.FindName("rectangle")));
            this.grid = ((System.Windows.Controls.Grid)(this.FindName("grid")));
            this.ThumbnailImage = ((System.Windows.Controls.Image)(this.FindName("ThumbnailImage")));
            this.WaitingIcon = ((System.Windows.Shapes.Path)(this.FindName("WaitingIcon")));
            this.TitleTextBox = ((System.Windows.Controls.TextBox)(this.FindName("TitleTextBox")));
            this.DescriptionTextBox = ((System.Windows.Controls.TextBox)(this.FindName("DescriptionTextBox")));
            this.ProgressBar = ((Bellarix.Silverlight.PhotoBrowser.UploadProgressBar)(this.FindName("ProgressBar")));
            this.textBlock = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock")));
            this.abortTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("abortTextBlock")));
            this.FailedTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("FailedTextBlock")));
            this.RetryButton = ((System.Windows.Controls.Button)(this.FindName("RetryButton")));
            this.AbortButton = ((System.Windows.Controls.Button)(this.FindName("AbortButton")));
        }
    }
}

#pragma warning restore 1591
