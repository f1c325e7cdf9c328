#pragma warning disable 1591

namespace Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PhotoBrowserService.PhotoBrowserServiceSoap")]
    public interface PhotoBrowserServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetThumbnailsArray", ReplyAction="*")]
        System.IAsyncResult BeginGetThumbnailsArray(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetThumbnailsArrayRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetThumbnailsArrayResponse EndGetThumbnailsArray(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetThumbnailForImage", ReplyAction="*")]
        System.IAsyncResult BeginGetThumbnailForImage(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetThumbnailForImageRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetThumbnailForImageResponse EndGetThumbnailForImage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteImage", ReplyAction="*")]
        System.IAsyncResult BeginDeleteImage(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.DeleteImageRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.DeleteImageResponse EndDeleteImage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetThumbnailImage", ReplyAction="*")]
        System.IAsyncResult BeginGetThumbnailImage(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetThumbnailImageRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetThumbnailImageResponse EndGetThumbnailImage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetImage", ReplyAction="*")]
        System.IAsyncResult BeginGetImage(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetImageRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetImageResponse EndGetImage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetBaseColorForImage", ReplyAction="*")]
        System.IAsyncResult BeginGetBaseColorForImage(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetBaseColorForImageRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetBaseColorForImageResponse EndGetBaseColorForImage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/UpdateImageData", ReplyAction="*")]
        System.IAsyncResult BeginUpdateImageData(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.UpdateImageDataRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.UpdateImageDataResponse EndUpdateImageData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetImageSlot", ReplyAction="*")]
        System.IAsyncResult BeginGetImageSlot(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetImageSlotRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetImageSlotResponse EndGetImageSlot(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AppendImageChunk", ReplyAction="*")]
        System.IAsyncResult BeginAppendImageChunk(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.AppendImageChunkRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.AppendImageChunkResponse EndAppendImageChunk(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/AbortImageSlot", ReplyAction="*")]
        System.IAsyncResult BeginAbortImageSlot(System.Guid id, System.AsyncCallback callback, object asyncState);
        
        void EndAbortImageSlot(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetAlbumInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetAlbumInfo(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetAlbumInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetAlbumInfoResponse EndGetAlbumInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SetAlbumProperties", ReplyAction="*")]
        System.IAsyncResult BeginSetAlbumProperties(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.SetAlbumPropertiesRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.SetAlbumPropertiesResponse EndSetAlbumProperties(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SetImageToAlbumThumbnail", ReplyAction="*")]
        System.IAsyncResult BeginSetImageToAlbumThumbnail(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.SetImageToAlbumThumbnailRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.SetImageToAlbumThumbnailResponse EndSetImageToAlbumThumbnail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetAlbumThumbnail", ReplyAction="*")]
        System.IAsyncResult BeginGetAlbumThumbnail(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetAlbumThumbnailRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.GetAlbumThumbnailResponse EndGetAlbumThumbnail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteAlbum", ReplyAction="*")]
        System.IAsyncResult BeginDeleteAlbum(Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.DeleteAlbumRequest request, System.AsyncCallback callback, object asyncState);
        
        Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService.DeleteAlbumResponse EndDeleteAlbum(System.IAsyncResult result);
    }
}

#pragma warning restore 1591
