using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService;
using System.ServiceModel;

namespace Bellarix.Silverlight.PhotoBrowser {
    //
    // This is the base class for the UserControls of the different Controllers
    //
    public class BrowserControlBase : UserControl {
        /// <summary>
        /// Empty means not yet fetched. A failed or empty result is fetched again on each read.
        /// </summary>
        string albumID = string.Empty;
        PhotoBrowserServiceSoapClient soapClient = null;
		
		/// <summary>
		/// LocalizeControl runs on both Loaded and OnApplyTemplate, so LocalizeOverride can run
		/// more than once and must be safe to repeat.
		/// </summary>
		public BrowserControlBase() : base() {
            this.Loaded += new RoutedEventHandler(BrowserControlBase_Loaded);
		}

        void BrowserControlBase_Loaded(object sender, RoutedEventArgs e) {
            this.LocalizeControl();
        }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            this.LocalizeControl();
        }
		/// <summary>
        /// Returns the URL from wich our service can be accessed
        /// </summary>
		/// <returns>URL of the service</returns>
        protected string GetServiceUrl() {
            try {
                // Calls the GetServiceUrl script function of the hosting page. A missing function
                // or a script error shows a message and returns null.
                return (HtmlPage.Window.Invoke("GetServiceUrl") as string);
            }
            catch {
                MessageBox.Show(ErrorResources.ErrorTitle, ErrorResources.BaseError_ServiceUrlError, MessageBoxButtons.OkOnly);
                return null;
            }
        }
        protected void LocalizeControl() {
            LocalizeOverride();
        }

        protected virtual void LocalizeOverride() {
        }

        /// <summary>
        /// Alias for the HTMLPage.Window.Invoke(GetAlbumId)
        /// </summary>
        public string AlbumID {
            get {
                // cache this
                try {
                    if (string.IsNullOrEmpty(this.albumID)) {
                        this.albumID = HtmlPage.Window.Invoke("GetAlbumId") as string;
                    }
                }
                catch (Exception) {
                    // The error is shown on every failed read because nothing is cached.
                    MessageBox.Show(ErrorResources.ErrorTitle, ErrorResources.BaseError_AlbumIDError, MessageBoxButtons.OkOnly);
                }
                return this.albumID;
            }
        }

        /// <summary>
        /// The client is created once, on first use. While the URL is null or empty, this returns
        /// null and tries again on the next read.
        /// </summary>
        protected PhotoBrowserServiceSoapClient SoapClient {
            get {
                if (this.soapClient == null) {
                    string url = GetServiceUrl();
						if (!string.IsNullOrEmpty(url)) {
                            // MaxReceivedMessageSize is raised to Int32.MaxValue so large replies,
                            // such as image data, are not rejected by the default limit.
                            this.soapClient = new PhotoBrowserServiceSoapClient(new BasicHttpBinding() { MaxReceivedMessageSize = Int32.MaxValue }, new EndpointAddress(url));
                        this.InitializeSoapClient(this.soapClient);
                    }

                }
                return this.soapClient;
            }
        }

        protected virtual void InitializeSoapClient(PhotoBrowserServiceSoapClient soapClient){
        }

        /// <summary>
        /// Helper method that manipulates the ZIndex of this control in a way, that it appears
        /// on top of the others.
        /// </summary>
        public void BringToFront() {
            // Canvas parents are reordered by ZIndex. Other panels draw later children on top, so
            // the control is moved to the end of the collection.
            Panel container = VisualTreeHelper.GetParent(this) as Panel;
            if (container != null) {
                if (container is Canvas) {
                    int count = container.Children.Count;
                    for (int i = 0; i < count; i++) {
                        UIElement child = container.Children[i];
                        if (child != null && child != this) {
                            int zIndex = Canvas.GetZIndex(child);
                            // Every other positive ZIndex goes down by one and is capped at
                            // count-1, so this control, set to count, stays above them all.
                            if (zIndex > 0) {
                                zIndex--;
                                zIndex = Math.Min (zIndex, count-1);
                                Canvas.SetZIndex(child, zIndex);
                            }
                        }
                    }
					Canvas.SetZIndex(this, count);
                } else {
					if (container.Children.Contains(this)) {
						container.Children.Remove(this);
						container.Children.Add(this);
					}
				}
            }
        }
    }
}
