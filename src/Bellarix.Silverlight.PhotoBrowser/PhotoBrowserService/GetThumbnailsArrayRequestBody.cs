namespace Bellarix.Silverlight.PhotoBrowser.PhotoBrowserService {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetThumbnailsArrayRequestBody : object {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string albumID;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int startIndex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int count;
        
        public GetThumbnailsArrayRequestBody() {
        }
        
        public GetThumbnailsArrayRequestBody(string albumID, int startIndex, int count) {
            this.albumID = albumID;
            this.startIndex = startIndex;
            this.count = count;
        }
    }
}
