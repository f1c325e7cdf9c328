#pragma warning disable 1591

namespace Bellarix.Silverlight.PhotoBrowser {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Shapes;
    
    
    public partial class UploadProgressBar : System.Windows.Controls.UserControl {
        
        internal System.Windows.Media.Animation.Storyboard GlowingAnimation;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid ValueIndicator;
        
        internal System.Windows.Shapes.Rectangle GlowingRectangle;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Bellarix.Silverlight.PhotoBrowser;component/UploadProgressBar.xaml", System.UriKind.Relative));
            this.GlowingAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("GlowingAnimation")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ValueIndicator = ((System.Windows.Controls.Grid)(this.FindName("ValueIndicator")));
            this.GlowingRectangle = ((System.Windows.Shapes.Rectangle)(this.FindName("GlowingRectangle")));
        }
    }
}

#pragma warning restore 1591
