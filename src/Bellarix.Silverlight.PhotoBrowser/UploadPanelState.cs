/*
 * Upload panel states, from waiting for preload and upload through uploading to completed, aborted
 * or failed.
 */
namespace Bellarix.Silverlight.PhotoBrowser {
    public enum UploadPanelState {
        None,
        WaitForPreload,
        WaitForUpload,
        Uploading,
        Completed,
        Aborted,
        Failed
    }
}
