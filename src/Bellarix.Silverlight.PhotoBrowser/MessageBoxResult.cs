/*
 * Message box outcomes: None, Ok, Yes or No.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public enum MessageBoxResult {
        None,
        Ok,
        Yes,
        No
    }
}
