/*
 * Exposes the Diadoc message-patch calls to COM clients as string-returning methods, forwarding
 * each one to a DiadocApiExtensionContainer that Initialize creates. Every method except the test
 * and parse methods first checks that Initialize has run and that its string arguments are
 * non-empty. It then calls the container, catches any exception and returns the error text, so an
 * empty string means success. The collection methods work on one list kept inside the container:
 * add document ids one at a time, approve them all with one patch, then clear the list.
 * CalculateDocumentBody differs from the rest: it throws on bad input and returns a parsed object
 * rather than an error string.
 */
using System;
using System.Runtime.InteropServices;
using DiadocApiExtension.Data;

namespace DiadocApiExtension
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IComDiadocApiExtension))]
    [Guid("db8384e8-6bc3-4a7a-9e6e-aa8ca20398ae")]
    [ProgId("Gartedex.DiadocApiExtension.ComDiadocApiExtension4")]
    public class ComDiadocApiExtension : IComDiadocApiExtension
    {
        /// <summary>
        /// Stays null until Initialize runs, and each string-returning method checks it before
        /// doing anything else.
        /// </summary>
        private DiadocApiExtensionContainer _diadocApi;

        public ComDiadocApiExtension()
        {
            _diadocApi = null;
        }

        /// <summary>
        /// Calling this again builds a new container, which also drops any document ids collected
        /// in the old one.
        /// </summary>
        public void Initialize(string apiClientId, string serverUrl)
        {
            _diadocApi = new DiadocApiExtensionContainer(apiClientId, serverUrl);
        }

        public string PostMessagePatchApprove(string authToken, string boxId, string messageId, string documentId)
        {
            // Error starts as the empty string, so a caller that gets "" back knows every check
            // and the remote call succeeded; any other text is a failure message.
            var result = new CacheResult {Error = string.Empty};
            // The checks run in order and the first failing one decides the message, so with no
            // Initialize and an empty token the caller sees only "api not initialized".
            if (null == _diadocApi)
            {
                result.SetError("Error. api not initialized");
                return result.Error;
            }
            if (string.IsNullOrEmpty(authToken))
            {
                result.SetError("Error. authToken is null");                
                return result.Error;
            }
            if (string.IsNullOrEmpty(boxId))
            {
                result.SetError("Error. boxId is null");
                return result.Error;
            }
            if (string.IsNullOrEmpty(messageId))
            {
                result.SetError("Error. messageId is null");
                return result.Error;
            }
            if (string.IsNullOrEmpty(documentId))
            {
                result.SetError("Error. documentId is null");
                return result.Error;
            }
            // The container repeats the argument checks and throws on failure; this catch also
            // turns remote call failures into text, using e.ToString(), which includes the type
            // and stack trace.
            try
            {
                result.Result = _diadocApi.PostMessagePatchApprove(authToken, boxId, messageId, documentId);
            }
            catch (Exception e)
            {
                result.SetError(e.ToString());
            }
            return result.Error;
        }

        /// <summary>
        /// Approves every document id added since the last clear, in one patch; if no id was ever
        /// added, the container throws and that message comes back as the error text.
        /// </summary>
        public string PostMessagePatchApproveCollection(string authToken, string boxId, string messageId)
        {
            var cacheResult = new CacheResult { Error = string.Empty }; 
            if (null == _diadocApi)
            {
                cacheResult.SetError("Error. api not initialized");
                return cacheResult.Error;
            }
            if (string.IsNullOrEmpty(authToken))
            {
                cacheResult.SetError("Error. authToken is null");
                return cacheResult.Error;
            }
            if (string.IsNullOrEmpty(boxId))
            {
                cacheResult.SetError("Error. boxId is null");
                return cacheResult.Error;
            }
            if (string.IsNullOrEmpty(messageId))
            {
                cacheResult.SetError("Error. messageId is null");
                return cacheResult.Error;
            }
            try
            {
                cacheResult.Result = _diadocApi.PostMessagePatchApproveCollection(authToken, boxId, messageId);
            }
            catch (Exception e)
            {
                cacheResult.SetError(e.ToString());
            }
            return cacheResult.Error;
        }

        public string PostMessageAddDocumentIdToCollection(string documentId)
        {
            var cacheResult = new CacheResult { Error = string.Empty };
            if (null == _diadocApi)
            {
                cacheResult.SetError("Error. api not initialized");
                return cacheResult.Error;
            }
            if (string.IsNullOrEmpty(documentId))
            {
                cacheResult.SetError("Error. documentId is null");
                return cacheResult.Error;
            }
            try
            {
                // The container reports success by returning 1, and any other value becomes this
                // fixed message.
                if (1 != _diadocApi.PostMessageAddDocumentIdToCollection(documentId))
                {
                    cacheResult.SetError("Error. add attachment collection");
                    return cacheResult.Error;
                }
            }
            catch (Exception e)
            {
                cacheResult.SetError(e.ToString());
            }
            return cacheResult.Error;
        }

        /// <summary>
        /// Replaces the container's pending id list with an empty one, so the next collection
        /// approval starts fresh.
        /// </summary>
        public string PostMessageRemoveDocumentIdsFromCollection()
        {
            var cacheResult = new CacheResult { Error = string.Empty };
            if (null == _diadocApi)
            {
                cacheResult.SetError("Error. api not initialized");
                return cacheResult.Error;
            }
            try
            {
                if (1 != _diadocApi.PostMessageRemoveDocumentIdsFromCollection())
                {
                    cacheResult.SetError("Error. remove attachment collection");
                    return cacheResult.Error;
                }
            }
            catch (Exception e)
            {
                cacheResult.SetError(e.ToString());
            }
            return cacheResult.Error;
        }

        /// <summary>
        /// Returns a constant, which lets a COM client check that it can create the object and call
        /// it before calling Initialize.
        /// </summary>
        public string ComDiadocApiExtensionTest()
        {
            return "test";
        }

        /// <summary>
        /// Failures here are thrown rather than returned as text; across COM interop they reach the
        /// client as a failure HRESULT.
        /// </summary>
        public Torg12SellerTitleInfo CalculateDocumentBody(Content content)
        {
            if (null == content)
            {
                throw new ArgumentNullException("content");
            }
            byte[] data = content.Data;
            if (null == data)
            {
                throw new ArgumentException("null == content.Data");
            }
            // Wraps the library's parsed title in the local COM type, copying each item line into
            // a Torg12Item.
            return new Torg12SellerTitleInfo(_diadocApi.CalculateDocumentBody(data));
        }
    }
}
