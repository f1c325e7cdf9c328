#pragma warning disable 1591

namespace Bellarix.Silverlight.PhotoBrowser {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Shapes;
    
    
    public partial class MessageBox : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock TitleTextBlock;
        
        internal System.Windows.Controls.TextBlock MessageTextBlock;
        
        internal System.Windows.Controls.Button Button1;
        
        internal System.Windows.Controls.Button Button2;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Bellarix.Silverlight.PhotoBrowser;component/MessageBox.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitleTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("TitleTextBlock")));
            this.MessageTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("MessageTextBlock")));
            this.Button1 = ((System.Windows.Controls.Button)(this.FindName("Button1")));
            this.Button2 = ((System.Windows.Controls.Button)(this.FindName("Button2")));
        }
    }
}

#pragma warning restore 1591
