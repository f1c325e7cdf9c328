// The data contracts of the generated service reference: the service's types as its SOAP schema
// (http://tempuri.org/) gives them, members in the schema's order.
namespace Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService {
    using System.Runtime.Serialization;

    [DataContract(Name="ThumbnailInfo", Namespace="http://tempuri.org/")]
    public partial class ThumbnailInfo {
        /// <summary>
        /// EmitDefaultValue=false leaves a null string out of the message instead of sending it as
        /// nil. The string and object members below follow the same rule.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string ID { get; set; }
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string ContentType { get; set; }
        /// <summary>
        /// Required, so a message lacking CanEdit fails to deserialize instead of quietly reading
        /// false.
        /// </summary>
        [DataMember(IsRequired=true, Order=2)]
        public bool CanEdit { get; set; }
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string Title { get; set; }
        /// <summary>
        /// Nested ColorInfo contract, left out of the message when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=5)]
        public ColorInfo BaseColor { get; set; }
    }

    [DataContract(Name="ColorInfo", Namespace="http://tempuri.org/")]
    public partial class ColorInfo {
        /// <summary>
        /// All four channels are required, so a color that is present always arrives complete.
        /// </summary>
        [DataMember(IsRequired=true, Order=0)]
        public byte Alpha { get; set; }
        [DataMember(IsRequired=true, Order=1)]
        public byte Red { get; set; }
        [DataMember(IsRequired=true, Order=2)]
        public byte Green { get; set; }
        [DataMember(IsRequired=true, Order=3)]
        public byte Blue { get; set; }
    }

    [DataContract(Name="ImageSlotInfo", Namespace="http://tempuri.org/")]
    public partial class ImageSlotInfo {
        /// <summary>
        /// Required: a missing element is an error rather than an empty Guid.
        /// </summary>
        [DataMember(IsRequired=true, Order=0)]
        public System.Guid ImageSlotID { get; set; }
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string ImageID { get; set; }
    }

    [DataContract(Name="AlbumInfo", Namespace="http://tempuri.org/")]
    public partial class AlbumInfo {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string ID { get; set; }
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Title { get; set; }
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Description { get; set; }
        /// <summary>
        /// Both flags are required, unlike the optional strings before them.
        /// </summary>
        [DataMember(IsRequired=true, Order=3)]
        public bool CanEdit { get; set; }
        [DataMember(IsRequired=true, Order=4)]
        public bool HasThumbnail { get; set; }
    }
}
