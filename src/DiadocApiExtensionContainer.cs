/*
 * Wraps a Diadoc COM API client and keeps a list of pending approval resolutions between calls.
 * The constructor initializes the client, and it must succeed before any other method is used. A
 * single approval sends one patch with one Approve resolution for the given document. For a batch,
 * ids are added one call at a time, then posted together in one patch, and cleared when the list
 * is replaced. Empty string arguments raise ArgumentNullException, and posting a batch does not
 * reset the list.
 */
using System;
using System.Collections.Generic;
using Diadoc.Api.Proto.Events;
using Diadoc.Api.Proto.Invoicing;

namespace DiadocApiExtension
{
    public class DiadocApiExtensionContainer
    {
        private readonly Diadoc.Api.ComDiadocApi _diadocApi;
        /// <summary>
        /// Null until the first id is added, which is different from empty: a batch post before any
        /// add throws.
        /// </summary>
        private List<ResolutionAttachment> _resolutionAttachmentsList;

        public DiadocApiExtensionContainer(string apiClientId, string serverUrl)
        {
            if (string.IsNullOrEmpty(apiClientId))
            {
                throw new ArgumentNullException("apiClientId");
            }
            if (string.IsNullOrEmpty(serverUrl))
            {
                throw new ArgumentNullException("serverUrl");
            }
            // The client has to be initialized with the client id and server address before any
            // patch or parse call.
            _diadocApi = new Diadoc.Api.ComDiadocApi();
            _diadocApi.Initialize(apiClientId, serverUrl);
        }

        public MessagePatch PostMessagePatchApprove(string authToken, string boxId, string messageId, string documentId)
        {
            if (string.IsNullOrEmpty(authToken)) 
            {
                throw new ArgumentNullException("authToken");
            }
            if (string.IsNullOrEmpty(boxId))
            {
                throw new ArgumentNullException("boxId");
            }
            if (string.IsNullOrEmpty(messageId))
            {
                throw new ArgumentNullException("messageId");
            }
            if (string.IsNullOrEmpty(documentId))
            {
                throw new ArgumentNullException("documentId");
            }
            var messagePatchToPost = new MessagePatchToPost();
            messagePatchToPost.BoxId = boxId;
            messagePatchToPost.MessageId = messageId;
            // Only one resolution is sent, marking the given document as approved within the given
            // message.
            messagePatchToPost.Resolutions.Add(new ResolutionAttachment
            {
                InitialDocumentId = documentId,
                ResolutionType = ResolutionType.Approve,
            });
            return _diadocApi.PostMessagePatch(authToken, messagePatchToPost);
        }

        public MessagePatch PostMessagePatchApproveCollection(string authToken, string boxId, string messageId)
        {
            if (string.IsNullOrEmpty(authToken))
            {
                throw new ArgumentNullException("authToken");
            }
            if (string.IsNullOrEmpty(boxId))
            {
                throw new ArgumentNullException("boxId");
            }
            if (string.IsNullOrEmpty(messageId))
            {
                throw new ArgumentNullException("messageId");
            }
            // Only an unset list is rejected; an empty list left by the clear method passes and is
            // posted with no resolutions.
            if (null == _resolutionAttachmentsList)
            {
                throw new Exception("resolutionAttachmentsList"); 
            }
            var messagePatchToPost = new MessagePatchToPost();
            messagePatchToPost.BoxId = boxId;
            messagePatchToPost.MessageId = messageId;
            // The stored list itself is assigned, not a copy, and it is not reset afterwards, so a
            // second post without clearing sends the same ids again.
            messagePatchToPost.Resolutions = _resolutionAttachmentsList;
            return _diadocApi.PostMessagePatch(authToken, messagePatchToPost);
        }

        public int PostMessageAddDocumentIdToCollection(string documentId)
        {
            if (string.IsNullOrEmpty(documentId))
            {
                throw new ArgumentNullException("documentId");
            }
            if (null == _resolutionAttachmentsList)
            {
                // Created on first use; later adds append to the same list, and duplicate ids are
                // added again.
                _resolutionAttachmentsList = new List<ResolutionAttachment>();
            }
            _resolutionAttachmentsList.Add(new ResolutionAttachment
            {
                InitialDocumentId = documentId,
                ResolutionType = ResolutionType.Approve,
            });
            // Always returns 1; failure is reported only by throwing.
            return 1;
        }

        public int PostMessageRemoveDocumentIdsFromCollection()
        {
            // Replacing the list clears it, so the count check below always sees 0 and the method
            // returns 1.
            _resolutionAttachmentsList = new List<ResolutionAttachment>();

            return _resolutionAttachmentsList.Count == 0 ? 1 : 0;
        }

        public Torg12SellerTitleInfo CalculateDocumentBody(byte[] data)
        {
            if (null == data)
            {
                throw new ArgumentNullException("data");
            }
            // Returns the library's Torg12SellerTitleInfo type; the COM wrapper converts it into
            // the local data type.
            return _diadocApi.ParseTorg12SellerTitleXml(data);
        }
    }
}
