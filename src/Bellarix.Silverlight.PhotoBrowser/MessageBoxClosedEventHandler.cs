/*
 * Handler signature for an event that receives MessageBoxClosedEventArgs when a message box
 * closes.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public delegate void MessageBoxClosedEventHandler(object sender, MessageBoxClosedEventArgs e);
}
