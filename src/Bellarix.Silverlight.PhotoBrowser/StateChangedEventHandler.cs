/*
 * Handler signature for events that carry StateChangedEventArgs with the sender.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);
}
