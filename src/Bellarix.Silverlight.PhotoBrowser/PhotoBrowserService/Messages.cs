// The request/response messages of the generated service reference (PhotoBrowserServiceSoap):
// unwrapped message contracts whose bodies are the operations' elements in http://tempuri.org/.
namespace Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService {
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [MessageContract(IsWrapped=false)]
    public partial class GetThumbnailsArrayRequest {
        [MessageBodyMember(Name="GetThumbnailsArray", Namespace="http://tempuri.org/", Order=0)]
        public GetThumbnailsArrayRequestBody Body;
        /// <summary>
        /// The request contracts take their body in a constructor. The response contracts have
        /// none, and their Body field is filled by deserialization.
        /// </summary>
        public GetThumbnailsArrayRequest(GetThumbnailsArrayRequestBody Body) { this.Body = Body; }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetThumbnailsArrayResponse {
        /// <summary>
        /// The reply element is the operation name followed by Response. If this Name differs from
        /// what the service sends, the body is not matched.
        /// </summary>
        [MessageBodyMember(Name="GetThumbnailsArrayResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetThumbnailsArrayResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetThumbnailsArrayResponseBody {
        /// <summary>
        /// DataMember sets no Name, so the field name GetThumbnailsArrayResult is also the XML
        /// element name. Items deserialize as the ThumbnailInfo contract into an
        /// ObservableCollection, and an absent element leaves the field null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ObservableCollection<ThumbnailInfo> GetThumbnailsArrayResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetThumbnailForImageRequest {
        /// <summary>
        /// Sends one image ID, and the reply carries a single ThumbnailInfo.
        /// </summary>
        [MessageBodyMember(Name="GetThumbnailForImage", Namespace="http://tempuri.org/", Order=0)]
        public GetThumbnailForImageRequestBody Body;
        public GetThumbnailForImageRequest(GetThumbnailForImageRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetThumbnailForImageRequestBody {
        /// <summary>
        /// The lower-case field name is the wire element name, so renaming the field changes the
        /// message. A null id is left out entirely.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public GetThumbnailForImageRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetThumbnailForImageResponse {
        [MessageBodyMember(Name="GetThumbnailForImageResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetThumbnailForImageResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetThumbnailForImageResponseBody {
        /// <summary>
        /// Stays null when the reply holds no result element, since nothing is then assigned.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ThumbnailInfo GetThumbnailForImageResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class DeleteImageRequest {
        /// <summary>
        /// DeleteImage sends only an id and gets back a body with no members.
        /// </summary>
        [MessageBodyMember(Name="DeleteImage", Namespace="http://tempuri.org/", Order=0)]
        public DeleteImageRequestBody Body;
        public DeleteImageRequest(DeleteImageRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class DeleteImageRequestBody {
        /// <summary>
        /// Same single optional id element as the other id-only requests.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public DeleteImageRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class DeleteImageResponse {
        /// <summary>
        /// The response body contract declares no members, so a successful call yields no data.
        /// </summary>
        [MessageBodyMember(Name="DeleteImageResponse", Namespace="http://tempuri.org/", Order=0)]
        public DeleteImageResponseBody Body;
    }

    [DataContract()]
    public partial class DeleteImageResponseBody {
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetThumbnailImageRequest {
        /// <summary>
        /// GetThumbnailImage and GetImage below share one shape: a string id goes in and raw bytes
        /// come out.
        /// </summary>
        [MessageBodyMember(Name="GetThumbnailImage", Namespace="http://tempuri.org/", Order=0)]
        public GetThumbnailImageRequestBody Body;
        public GetThumbnailImageRequest(GetThumbnailImageRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetThumbnailImageRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public GetThumbnailImageRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetThumbnailImageResponse {
        [MessageBodyMember(Name="GetThumbnailImageResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetThumbnailImageResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetThumbnailImageResponseBody {
        /// <summary>
        /// The data contract serializer carries a byte array as base64 text inside the element. A
        /// null array is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] GetThumbnailImageResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetImageRequest {
        /// <summary>
        /// Same request shape as GetThumbnailImage, under the element name GetImage.
        /// </summary>
        [MessageBodyMember(Name="GetImage", Namespace="http://tempuri.org/", Order=0)]
        public GetImageRequestBody Body;
        public GetImageRequest(GetImageRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetImageRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public GetImageRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetImageResponse {
        [MessageBodyMember(Name="GetImageResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetImageResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetImageResponseBody {
        /// <summary>
        /// Bytes under their own element name GetImageResult, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] GetImageResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetBaseColorForImageRequest {
        /// <summary>
        /// Asks for the ColorInfo of one image by its id.
        /// </summary>
        [MessageBodyMember(Name="GetBaseColorForImage", Namespace="http://tempuri.org/", Order=0)]
        public GetBaseColorForImageRequestBody Body;
        public GetBaseColorForImageRequest(GetBaseColorForImageRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetBaseColorForImageRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public GetBaseColorForImageRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetBaseColorForImageResponse {
        [MessageBodyMember(Name="GetBaseColorForImageResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetBaseColorForImageResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetBaseColorForImageResponseBody {
        /// <summary>
        /// Carries the ColorInfo contract, whose four channels are each required when the color is
        /// present.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ColorInfo GetBaseColorForImageResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class UpdateImageDataRequest {
        /// <summary>
        /// UpdateImageData sends three strings, and Order 0 to 2 fixes them on the wire as id,
        /// title, description.
        /// </summary>
        [MessageBodyMember(Name="UpdateImageData", Namespace="http://tempuri.org/", Order=0)]
        public UpdateImageDataRequestBody Body;
        public UpdateImageDataRequest(UpdateImageDataRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class UpdateImageDataRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        /// <summary>
        /// A null title or description is not sent at all, so the receiver sees a missing element
        /// rather than an empty string.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string title;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string description;
        /// <summary>
        /// Each argument lands in the field of the same name. Passing null for title or description
        /// drops that element from the request.
        /// </summary>
        public UpdateImageDataRequestBody(string id, string title, string description) {
            this.id = id;
            this.title = title;
            this.description = description;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class UpdateImageDataResponse {
        /// <summary>
        /// Empty reply body: nothing comes back beyond success or a fault.
        /// </summary>
        [MessageBodyMember(Name="UpdateImageDataResponse", Namespace="http://tempuri.org/", Order=0)]
        public UpdateImageDataResponseBody Body;
    }

    [DataContract()]
    public partial class UpdateImageDataResponseBody {
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetImageSlotRequest {
        /// <summary>
        /// Starts an upload: an album ID and a file name go in, and an ImageSlotInfo comes back.
        /// </summary>
        [MessageBodyMember(Name="GetImageSlot", Namespace="http://tempuri.org/", Order=0)]
        public GetImageSlotRequestBody Body;
        public GetImageSlotRequest(GetImageSlotRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetImageSlotRequestBody {
        /// <summary>
        /// albumID and fileName match, in order and name, the parameters of
        /// SampleImageSlot.CreateImageSlot.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string albumID;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string fileName;
        public GetImageSlotRequestBody(string albumID, string fileName) {
            this.albumID = albumID;
            this.fileName = fileName;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetImageSlotResponse {
        [MessageBodyMember(Name="GetImageSlotResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetImageSlotResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetImageSlotResponseBody {
        /// <summary>
        /// The returned ImageSlotInfo carries a required ImageSlotID of the same Guid type that
        /// AppendImageChunk takes as imageSlotID.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ImageSlotInfo GetImageSlotResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class AppendImageChunkRequest {
        /// <summary>
        /// One chunk per call, and the body also carries title and description each time.
        /// </summary>
        [MessageBodyMember(Name="AppendImageChunk", Namespace="http://tempuri.org/", Order=0)]
        public AppendImageChunkRequestBody Body;
        public AppendImageChunkRequest(AppendImageChunkRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class AppendImageChunkRequestBody {
        /// <summary>
        /// No EmitDefaultValue=false here, so even Guid.Empty is sent. Value-type members like this
        /// and lastChunk are always present.
        /// </summary>
        [DataMember(Order=0)]
        public System.Guid imageSlotID;
        /// <summary>
        /// A null chunk is omitted from the message. SampleImageSlot.AppendChunk likewise adds
        /// nothing for a null chunk.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=1)]
        public byte[] chunk;
        /// <summary>
        /// Sent even when false. In SampleImageSlot.AppendChunk, a true value stores the photo and
        /// ends the slot.
        /// </summary>
        [DataMember(Order=2)]
        public bool lastChunk;
        /// <summary>
        /// Sent with every chunk and omitted when null, like description.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string title;
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string description;
        /// <summary>
        /// The five arguments fill the fields in the order Order 0 to 4 gives them on the wire.
        /// </summary>
        public AppendImageChunkRequestBody(System.Guid imageSlotID, byte[] chunk, bool lastChunk, string title, string description) {
            this.imageSlotID = imageSlotID;
            this.chunk = chunk;
            this.lastChunk = lastChunk;
            this.title = title;
            this.description = description;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class AppendImageChunkResponse {
        /// <summary>
        /// The reply body declares no members.
        /// </summary>
        [MessageBodyMember(Name="AppendImageChunkResponse", Namespace="http://tempuri.org/", Order=0)]
        public AppendImageChunkResponseBody Body;
    }

    [DataContract()]
    public partial class AppendImageChunkResponseBody {
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetAlbumInfoRequest {
        /// <summary>
        /// Asks for one album by its string albumID.
        /// </summary>
        [MessageBodyMember(Name="GetAlbumInfo", Namespace="http://tempuri.org/", Order=0)]
        public GetAlbumInfoRequestBody Body;
        public GetAlbumInfoRequest(GetAlbumInfoRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetAlbumInfoRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string albumID;
        public GetAlbumInfoRequestBody(string albumID) {
            this.albumID = albumID;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetAlbumInfoResponse {
        [MessageBodyMember(Name="GetAlbumInfoResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetAlbumInfoResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetAlbumInfoResponseBody {
        /// <summary>
        /// Stays null when the reply carries no AlbumInfo element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public AlbumInfo GetAlbumInfoResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class SetAlbumPropertiesRequest {
        /// <summary>
        /// SetAlbumProperties sends id, title and description and gets an empty body back.
        /// </summary>
        [MessageBodyMember(Name="SetAlbumProperties", Namespace="http://tempuri.org/", Order=0)]
        public SetAlbumPropertiesRequestBody Body;
        public SetAlbumPropertiesRequest(SetAlbumPropertiesRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class SetAlbumPropertiesRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string title;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string description;
        /// <summary>
        /// Null title or description is simply not serialized, the same as in UpdateImageData.
        /// </summary>
        public SetAlbumPropertiesRequestBody(string id, string title, string description) {
            this.id = id;
            this.title = title;
            this.description = description;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class SetAlbumPropertiesResponse {
        [MessageBodyMember(Name="SetAlbumPropertiesResponse", Namespace="http://tempuri.org/", Order=0)]
        public SetAlbumPropertiesResponseBody Body;
    }

    [DataContract()]
    public partial class SetAlbumPropertiesResponseBody {
    }

    [MessageContract(IsWrapped=false)]
    public partial class SetImageToAlbumThumbnailRequest {
        /// <summary>
        /// Takes one image id and returns an empty body.
        /// </summary>
        [MessageBodyMember(Name="SetImageToAlbumThumbnail", Namespace="http://tempuri.org/", Order=0)]
        public SetImageToAlbumThumbnailRequestBody Body;
        public SetImageToAlbumThumbnailRequest(SetImageToAlbumThumbnailRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class SetImageToAlbumThumbnailRequestBody {
        /// <summary>
        /// The field name id is the element name the service reads.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public SetImageToAlbumThumbnailRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class SetImageToAlbumThumbnailResponse {
        [MessageBodyMember(Name="SetImageToAlbumThumbnailResponse", Namespace="http://tempuri.org/", Order=0)]
        public SetImageToAlbumThumbnailResponseBody Body;
    }

    [DataContract()]
    public partial class SetImageToAlbumThumbnailResponseBody {
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetAlbumThumbnailRequest {
        /// <summary>
        /// GetAlbumThumbnail takes an album id and returns the thumbnail as bytes.
        /// </summary>
        [MessageBodyMember(Name="GetAlbumThumbnail", Namespace="http://tempuri.org/", Order=0)]
        public GetAlbumThumbnailRequestBody Body;
        public GetAlbumThumbnailRequest(GetAlbumThumbnailRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetAlbumThumbnailRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public GetAlbumThumbnailRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetAlbumThumbnailResponse {
        [MessageBodyMember(Name="GetAlbumThumbnailResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetAlbumThumbnailResponseBody Body;
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class GetAlbumThumbnailResponseBody {
        /// <summary>
        /// Thumbnail bytes as base64, left out of the reply when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] GetAlbumThumbnailResult;
    }

    [MessageContract(IsWrapped=false)]
    public partial class DeleteAlbumRequest {
        /// <summary>
        /// DeleteAlbum sends an id and receives a body with no members.
        /// </summary>
        [MessageBodyMember(Name="DeleteAlbum", Namespace="http://tempuri.org/", Order=0)]
        public DeleteAlbumRequestBody Body;
        public DeleteAlbumRequest(DeleteAlbumRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://tempuri.org/")]
    public partial class DeleteAlbumRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string id;
        public DeleteAlbumRequestBody(string id) {
            this.id = id;
        }
    }

    [MessageContract(IsWrapped=false)]
    public partial class DeleteAlbumResponse {
        /// <summary>
        /// As with the other member-less replies, only the element named here is expected in the
        /// body.
        /// </summary>
        [MessageBodyMember(Name="DeleteAlbumResponse", Namespace="http://tempuri.org/", Order=0)]
        public DeleteAlbumResponseBody Body;
    }

    [DataContract()]
    public partial class DeleteAlbumResponseBody {
    }
}
