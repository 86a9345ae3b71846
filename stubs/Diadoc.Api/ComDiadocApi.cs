// Stand-in for Diadoc.Api.ComDiadocApi of Kontur's DiadocSDK (Diadoc.Api.dll) and the Diadoc service behind it:
// only the members DiadocApiExtension calls, doing the service's work in-process.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Diadoc.Api.Proto.Events;
using Diadoc.Api.Proto.Invoicing;

namespace Diadoc.Api
{
    public class ComDiadocApi
    {
        private string _serverUrl;

        /// <summary>
        /// The apiClientId argument is ignored here, whereas the library keeps it for its requests.
        /// </summary>
        public void Initialize(string apiClientId, string serverUrl)
        {
            _serverUrl = serverUrl;
        }

        /// <summary>
        /// Nothing is sent to a server here. The result echoes the box, the message, and each
        /// resolution's document id and type, while the library posts the patch to Diadoc.
        /// </summary>
        public MessagePatch PostMessagePatch(string authToken, MessagePatchToPost patch)
        {
            if (null == _serverUrl)
            {
                throw new InvalidOperationException("ComDiadocApi is not initialized");
            }
            return new MessagePatch
            {
                BoxId = patch.BoxId,
                MessageId = patch.MessageId,
                Resolutions = patch.Resolutions.Select(r => new ResolutionAttachment
                {
                    InitialDocumentId = r.InitialDocumentId,
                    ResolutionType = r.ResolutionType,
                }).ToList(),
            };
        }

        public Torg12SellerTitleInfo ParseTorg12SellerTitleXml(byte[] sellerTitleXmlContent)
        {
            XDocument document;
            using (var stream = new MemoryStream(sellerTitleXmlContent))
            {
                document = XDocument.Load(stream);
            }
            var info = new Torg12SellerTitleInfo();
            foreach (var element in document.Descendants("Item"))
            {
                var item = new Torg12Item();
                foreach (var attribute in element.Attributes())
                {
                    var property = typeof(Torg12Item).GetProperty(attribute.Name.LocalName);
                    if (null != property)
                    {
                        property.SetValue(item, attribute.Value);
                    }
                }
                info.Items.Add(item);
            }
            return info;
        }
    }
}
