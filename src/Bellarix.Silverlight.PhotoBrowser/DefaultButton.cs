/*
 * Two-valued enum whose members are Button1 and Button2.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public enum DefaultButton {
        Button1,
        Button2
    }
}
