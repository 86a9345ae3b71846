/*
 * Defines the COM contract of the wrapper: Initialize first, then string-returning calls where ""
 * means success, plus a parse call that returns a seller title object.
 */
using System.Runtime.InteropServices;
using DiadocApiExtension.Data;

namespace DiadocApiExtension
{
    [ComVisible(true)]
    [Guid("db8384e8-6bc3-4a7a-9e6e-aa8ca20398ae")]
    public interface IComDiadocApiExtension
    {
        void Initialize(string apiClientId, string serverUrl);
        string PostMessagePatchApprove(string authToken, string boxId, string messageId, string documentId);
        string PostMessagePatchApproveCollection(string authToken, string boxId, string messageId);
        string PostMessageAddDocumentIdToCollection(string documentId);
        string PostMessageRemoveDocumentIdsFromCollection();
        string ComDiadocApiExtensionTest();
        /// <summary>
        /// The only member that returns an object and throws instead of returning error text.
        /// </summary>
        Torg12SellerTitleInfo CalculateDocumentBody(Content content);
    }
}
