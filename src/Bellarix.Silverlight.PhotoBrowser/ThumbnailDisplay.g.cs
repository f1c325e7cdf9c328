#pragma warning disable 1591

namespace Bellarix.Silverlight.PhotoBrowser {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Shapes;
    
    
    public partial class ThumbnailDisplay : Bellarix.Silverlight.PhotoBrowser.PhotoControlBase {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup DisplayModes;
        
        internal System.Windows.VisualState CanDefault;
        
        internal System.Windows.VisualState Normal;
        
        internal System.Windows.VisualStateGroup ThumbnailStates;
        
        internal System.Windows.VisualState ThumbnailAppear;
        
        internal System.Windows.VisualState ThumbnailDisappear;
        
        internal System.Windows.VisualStateGroup MouseStates;
        
        internal System.Windows.VisualState MouseEnter;
        
        internal System.Windows.VisualState MouseLeave;
        
        internal System.Windows.Controls.Grid grid;
        
        internal System.Windows.Controls.Border border;
        
        internal System.Windows.Controls.Image Image;
        
        internal System.Windows.Shapes.Path path;
        
        internal System.Windows.Controls.Grid grid1;
        
        internal System.Windows.Controls.Image ReflectedImage;
        
        internal System.Windows.Controls.Button SetDefaultImageButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Bellarix.Silverlight.PhotoBrowser;component/ThumbnailDisplay.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.DisplayModes = ((System.Windows.VisualStateGroup)(this.FindName("DisplayModes")));
            this.CanDefault = ((System.Windows.VisualState)(this.FindName("CanDefault")));
            this.Normal = ((System.Windows.VisualState)(this.FindName("Normal")));
            this.ThumbnailStates = ((System.Windows.VisualStateGroup)(this.FindName("ThumbnailStates")));
            this.ThumbnailAppear = ((System.Windows.VisualState)(this.FindName("ThumbnailAppear")));
            this.ThumbnailDisappear = ((System.Windows.VisualState)(this.FindName("ThumbnailDisappear")));
            this.MouseStates = ((System.Windows.VisualStateGroup)(this.FindName("MouseStates")));
            this.MouseEnter = ((System.Windows.VisualState)(this.FindName("MouseEnter")));
            this.MouseLeave = ((System.Windows.VisualState)(this.FindName("MouseLeave")));
            this.grid = ((System.Windows.Controls.Grid)(this.FindName("grid")));
            this.border = ((System.Windows.Controls.Border)(this.FindName("border")));
            this.Image = ((System.Windows.Controls.Image)(this.FindName("Image")));
            this.path = ((System.Windows.Shapes.Path)(this.FindName("path")));
            this.grid1 = ((System.Windows.Controls.Grid)(this.FindName("grid1")));
            this.ReflectedImage = ((System.Windows.Controls.Image)(this.FindName("ReflectedImage")));
            this.SetDefaultImageButton = ((System.Windows.Controls.Button)(this.FindName("SetDefaultImageButton")));
        }
    }
}

#pragma warning restore 1591
