// Stand-in for the Diadoc.Api.Proto.Events types of Kontur's DiadocSDK that DiadocApiExtension uses.
using System.Collections.Generic;

namespace Diadoc.Api.Proto.Events
{
    /// <summary>
    /// This stub defines only two values; the library's enum has more, such as Disapprove.
    /// </summary>
    public enum ResolutionType
    {
        UndefinedResolutionType,
        Approve,
    }

    public class ResolutionAttachment
    {
        public string InitialDocumentId { get; set; }
        public ResolutionType ResolutionType { get; set; }
    }

    public class MessagePatchToPost
    {
        public string BoxId { get; set; }
        public string MessageId { get; set; }
        public List<ResolutionAttachment> Resolutions { get; set; } = new List<ResolutionAttachment>();
    }

    public class MessagePatch
    {
        public string BoxId { get; set; }
        public string MessageId { get; set; }
        public List<ResolutionAttachment> Resolutions { get; set; }
    }
}
