// The client of the generated service reference: the operations the client calls as *Async methods
// and *Completed events, raised through the SynchronizationContext of the thread that called *Async
// (the UI thread's dispatcher), as in Silverlight.
namespace Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService {
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class PhotoBrowserServiceSoapClient : System.ServiceModel.ClientBase<PhotoBrowserServiceSoap>, PhotoBrowserServiceSoap {

        public PhotoBrowserServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        // Mono's WCF client is not safe for overlapping calls (the channel's opening and the formatter's
        // serializer cache race), so the calls of all clients go out one at a time, in order. Each
        // completion is posted to the SynchronizationContext of the caller of *Async, as .NET's
        // ClientBase.InvokeAsync does (Mono's runs it on the I/O thread).
        private static readonly System.Collections.Generic.Queue<Action> calls = new System.Collections.Generic.Queue<Action>();
        private static bool calling;

        private void Invoke(BeginOperationDelegate begin, object[] inValues, EndOperationDelegate end, System.Threading.SendOrPostCallback completed, object userState) {
            AsyncOperation operation = AsyncOperationManager.CreateOperation(userState);
            Action call = () => base.InvokeAsync(begin, inValues, end, state => { operation.PostOperationCompleted(completed, state); NextCall(); }, userState);
            lock (calls) {
                if (calling) { calls.Enqueue(call); return; }
                calling = true;
            }
            call();
        }

        private static void NextCall() {
            Action call;
            lock (calls) {
                if (calls.Count == 0) { calling = false; return; }
                call = calls.Dequeue();
            }
            call();
        }

        IAsyncResult PhotoBrowserServiceSoap.BeginGetThumbnailsArray(GetThumbnailsArrayRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetThumbnailsArray(request, callback, asyncState); }
        GetThumbnailsArrayResponse PhotoBrowserServiceSoap.EndGetThumbnailsArray(IAsyncResult result) { return base.Channel.EndGetThumbnailsArray(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetThumbnailForImage(GetThumbnailForImageRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetThumbnailForImage(request, callback, asyncState); }
        GetThumbnailForImageResponse PhotoBrowserServiceSoap.EndGetThumbnailForImage(IAsyncResult result) { return base.Channel.EndGetThumbnailForImage(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginDeleteImage(DeleteImageRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginDeleteImage(request, callback, asyncState); }
        DeleteImageResponse PhotoBrowserServiceSoap.EndDeleteImage(IAsyncResult result) { return base.Channel.EndDeleteImage(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetThumbnailImage(GetThumbnailImageRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetThumbnailImage(request, callback, asyncState); }
        GetThumbnailImageResponse PhotoBrowserServiceSoap.EndGetThumbnailImage(IAsyncResult result) { return base.Channel.EndGetThumbnailImage(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetImage(GetImageRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetImage(request, callback, asyncState); }
        GetImageResponse PhotoBrowserServiceSoap.EndGetImage(IAsyncResult result) { return base.Channel.EndGetImage(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetBaseColorForImage(GetBaseColorForImageRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetBaseColorForImage(request, callback, asyncState); }
        GetBaseColorForImageResponse PhotoBrowserServiceSoap.EndGetBaseColorForImage(IAsyncResult result) { return base.Channel.EndGetBaseColorForImage(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginUpdateImageData(UpdateImageDataRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginUpdateImageData(request, callback, asyncState); }
        UpdateImageDataResponse PhotoBrowserServiceSoap.EndUpdateImageData(IAsyncResult result) { return base.Channel.EndUpdateImageData(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetImageSlot(GetImageSlotRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetImageSlot(request, callback, asyncState); }
        GetImageSlotResponse PhotoBrowserServiceSoap.EndGetImageSlot(IAsyncResult result) { return base.Channel.EndGetImageSlot(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginAppendImageChunk(AppendImageChunkRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginAppendImageChunk(request, callback, asyncState); }
        AppendImageChunkResponse PhotoBrowserServiceSoap.EndAppendImageChunk(IAsyncResult result) { return base.Channel.EndAppendImageChunk(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginAbortImageSlot(Guid id, AsyncCallback callback, object asyncState) { return base.Channel.BeginAbortImageSlot(id, callback, asyncState); }
        void PhotoBrowserServiceSoap.EndAbortImageSlot(IAsyncResult result) { base.Channel.EndAbortImageSlot(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetAlbumInfo(GetAlbumInfoRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetAlbumInfo(request, callback, asyncState); }
        GetAlbumInfoResponse PhotoBrowserServiceSoap.EndGetAlbumInfo(IAsyncResult result) { return base.Channel.EndGetAlbumInfo(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginSetAlbumProperties(SetAlbumPropertiesRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginSetAlbumProperties(request, callback, asyncState); }
        SetAlbumPropertiesResponse PhotoBrowserServiceSoap.EndSetAlbumProperties(IAsyncResult result) { return base.Channel.EndSetAlbumProperties(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginSetImageToAlbumThumbnail(SetImageToAlbumThumbnailRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginSetImageToAlbumThumbnail(request, callback, asyncState); }
        SetImageToAlbumThumbnailResponse PhotoBrowserServiceSoap.EndSetImageToAlbumThumbnail(IAsyncResult result) { return base.Channel.EndSetImageToAlbumThumbnail(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginGetAlbumThumbnail(GetAlbumThumbnailRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginGetAlbumThumbnail(request, callback, asyncState); }
        GetAlbumThumbnailResponse PhotoBrowserServiceSoap.EndGetAlbumThumbnail(IAsyncResult result) { return base.Channel.EndGetAlbumThumbnail(result); }
        IAsyncResult PhotoBrowserServiceSoap.BeginDeleteAlbum(DeleteAlbumRequest request, AsyncCallback callback, object asyncState) { return base.Channel.BeginDeleteAlbum(request, callback, asyncState); }
        DeleteAlbumResponse PhotoBrowserServiceSoap.EndDeleteAlbum(IAsyncResult result) { return base.Channel.EndDeleteAlbum(result); }

        public event EventHandler<GetThumbnailsArrayCompletedEventArgs> GetThumbnailsArrayCompleted;

        public void GetThumbnailsArrayAsync(string albumID, int startIndex, int count) { this.GetThumbnailsArrayAsync(albumID, startIndex, count, null); }

        public void GetThumbnailsArrayAsync(string albumID, int startIndex, int count, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginGetThumbnailsArray(new GetThumbnailsArrayRequest(new GetThumbnailsArrayRequestBody((string)inValues[0], (int)inValues[1], (int)inValues[2])), callback, asyncState),
                new object[] { albumID, startIndex, count },
                result => new object[] { ((PhotoBrowserServiceSoap)this).EndGetThumbnailsArray(result).Body.GetThumbnailsArrayResult },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.GetThumbnailsArrayCompleted != null) this.GetThumbnailsArrayCompleted(this, new GetThumbnailsArrayCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<GetThumbnailForImageCompletedEventArgs> GetThumbnailForImageCompleted;

        public void GetThumbnailForImageAsync(string id) { this.GetThumbnailForImageAsync(id, null); }

        public void GetThumbnailForImageAsync(string id, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginGetThumbnailForImage(new GetThumbnailForImageRequest(new GetThumbnailForImageRequestBody((string)inValues[0])), callback, asyncState),
                new object[] { id },
                result => new object[] { ((PhotoBrowserServiceSoap)this).EndGetThumbnailForImage(result).Body.GetThumbnailForImageResult },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.GetThumbnailForImageCompleted != null) this.GetThumbnailForImageCompleted(this, new GetThumbnailForImageCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<GetThumbnailImageCompletedEventArgs> GetThumbnailImageCompleted;

        public void GetThumbnailImageAsync(string id) { this.GetThumbnailImageAsync(id, null); }

        public void GetThumbnailImageAsync(string id, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginGetThumbnailImage(new GetThumbnailImageRequest(new GetThumbnailImageRequestBody((string)inValues[0])), callback, asyncState),
                new object[] { id },
                result => new object[] { ((PhotoBrowserServiceSoap)this).EndGetThumbnailImage(result).Body.GetThumbnailImageResult },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.GetThumbnailImageCompleted != null) this.GetThumbnailImageCompleted(this, new GetThumbnailImageCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<GetImageSlotCompletedEventArgs> GetImageSlotCompleted;

        public void GetImageSlotAsync(string albumID, string fileName) { this.GetImageSlotAsync(albumID, fileName, null); }

        public void GetImageSlotAsync(string albumID, string fileName, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginGetImageSlot(new GetImageSlotRequest(new GetImageSlotRequestBody((string)inValues[0], (string)inValues[1])), callback, asyncState),
                new object[] { albumID, fileName },
                result => new object[] { ((PhotoBrowserServiceSoap)this).EndGetImageSlot(result).Body.GetImageSlotResult },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.GetImageSlotCompleted != null) this.GetImageSlotCompleted(this, new GetImageSlotCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<AsyncCompletedEventArgs> AppendImageChunkCompleted;

        public void AppendImageChunkAsync(Guid imageSlotID, byte[] chunk, bool lastChunk, string title, string description) { this.AppendImageChunkAsync(imageSlotID, chunk, lastChunk, title, description, null); }

        public void AppendImageChunkAsync(Guid imageSlotID, byte[] chunk, bool lastChunk, string title, string description, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginAppendImageChunk(new AppendImageChunkRequest(new AppendImageChunkRequestBody((Guid)inValues[0], (byte[])inValues[1], (bool)inValues[2], (string)inValues[3], (string)inValues[4])), callback, asyncState),
                new object[] { imageSlotID, chunk, lastChunk, title, description },
                result => { ((PhotoBrowserServiceSoap)this).EndAppendImageChunk(result); return null; },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.AppendImageChunkCompleted != null) this.AppendImageChunkCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<AsyncCompletedEventArgs> AbortImageSlotCompleted;

        public void AbortImageSlotAsync(Guid id) { this.AbortImageSlotAsync(id, null); }

        public void AbortImageSlotAsync(Guid id, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginAbortImageSlot((Guid)inValues[0], callback, asyncState),
                new object[] { id },
                result => { ((PhotoBrowserServiceSoap)this).EndAbortImageSlot(result); return null; },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.AbortImageSlotCompleted != null) this.AbortImageSlotCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<GetAlbumInfoCompletedEventArgs> GetAlbumInfoCompleted;

        public void GetAlbumInfoAsync(string albumID) { this.GetAlbumInfoAsync(albumID, null); }

        public void GetAlbumInfoAsync(string albumID, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginGetAlbumInfo(new GetAlbumInfoRequest(new GetAlbumInfoRequestBody((string)inValues[0])), callback, asyncState),
                new object[] { albumID },
                result => new object[] { ((PhotoBrowserServiceSoap)this).EndGetAlbumInfo(result).Body.GetAlbumInfoResult },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.GetAlbumInfoCompleted != null) this.GetAlbumInfoCompleted(this, new GetAlbumInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
                }, userState);
        }

        public event EventHandler<AsyncCompletedEventArgs> SetImageToAlbumThumbnailCompleted;

        public void SetImageToAlbumThumbnailAsync(string id) { this.SetImageToAlbumThumbnailAsync(id, null); }

        public void SetImageToAlbumThumbnailAsync(string id, object userState) {
            this.Invoke((inValues, callback, asyncState) => ((PhotoBrowserServiceSoap)this).BeginSetImageToAlbumThumbnail(new SetImageToAlbumThumbnailRequest(new SetImageToAlbumThumbnailRequestBody((string)inValues[0])), callback, asyncState),
                new object[] { id },
                result => { ((PhotoBrowserServiceSoap)this).EndSetImageToAlbumThumbnail(result); return null; },
                state => {
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (this.SetImageToAlbumThumbnailCompleted != null) this.SetImageToAlbumThumbnailCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                }, userState);
        }
    }

    public partial class GetThumbnailsArrayCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        public GetThumbnailsArrayCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ObservableCollection<ThumbnailInfo> Result { get { base.RaiseExceptionIfNecessary(); return (ObservableCollection<ThumbnailInfo>)this.results[0]; } }
    }

    public partial class GetThumbnailForImageCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        public GetThumbnailForImageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ThumbnailInfo Result { get { base.RaiseExceptionIfNecessary(); return (ThumbnailInfo)this.results[0]; } }
    }

    public partial class GetThumbnailImageCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        public GetThumbnailImageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public byte[] Result { get { base.RaiseExceptionIfNecessary(); return (byte[])this.results[0]; } }
    }

    public partial class GetImageSlotCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        public GetImageSlotCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ImageSlotInfo Result { get { base.RaiseExceptionIfNecessary(); return (ImageSlotInfo)this.results[0]; } }
    }

    public partial class GetAlbumInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        public GetAlbumInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AlbumInfo Result { get { base.RaiseExceptionIfNecessary(); return (AlbumInfo)this.results[0]; } }
    }
}
