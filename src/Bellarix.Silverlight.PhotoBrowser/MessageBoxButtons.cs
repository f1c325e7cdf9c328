/*
 * Button sets for a message box: none, OK only, or Yes/No.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public enum MessageBoxButtons {
        None,
        OkOnly,
        YesNo
    }
}
