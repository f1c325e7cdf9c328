/*
 * Two-valued enum whose members are Even and Odd.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public enum DisplayedPicture {
        Even,
        Odd
    }
}
