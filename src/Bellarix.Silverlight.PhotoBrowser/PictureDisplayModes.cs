/*
 * Enum listing three picture display modes: Show, Edit and SlideShow.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public enum PictureDisplayModes {
        Show,
        Edit,
        SlideShow
    }
}
