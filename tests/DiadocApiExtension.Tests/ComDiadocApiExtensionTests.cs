/*
 * Checks the string answers of the COM-facing extension: "test" from its probe call, an error text
 * before Initialize or for an empty argument, and an empty string on success. Through
 * DiadocApiExtensionContainer it checks the posted patches, with one Approve resolution per
 * document in the order the documents were added. Other tests build TORG-12 XML from ITorg12Item's
 * property names, pass it to CalculateDocumentBody, and check that every attribute reaches the
 * parsed item. Most tests start from Initialized(), which supplies a client id and server URL.
 */
using System;
using System.Linq;
using System.Text;
using Diadoc.Api.Proto.Events;
using DiadocApiExtension.Data;
using Xunit;

namespace DiadocApiExtension.Tests
{
    public class ComDiadocApiExtensionTests
    {
        /// <summary>
        /// Each call returns a new instance, so no test shares collected ids or initialization with
        /// another.
        /// </summary>
        private static ComDiadocApiExtension Initialized()
        {
            var api = new ComDiadocApiExtension();
            api.Initialize("client-id", "http://localhost");
            return api;
        }

        [Fact]
        public void TestCallAnswersTest()
        {
            Assert.Equal("test", new ComDiadocApiExtension().ComDiadocApiExtensionTest());
        }

        [Fact]
        public void CallsBeforeInitializeAnswerNotInitialized()
        {
            var api = new ComDiadocApiExtension();
            // An empty client id throws instead of answering a string and leaves the object
            // uninitialized, so each call below must answer the not-initialized text.
            Assert.Throws<ArgumentNullException>(() => api.Initialize("", "http://localhost"));
            const string expected = "Error. api not initialized";
            Assert.Equal(expected, api.PostMessagePatchApprove("token", "box", "message", "doc"));
            Assert.Equal(expected, api.PostMessagePatchApproveCollection("token", "box", "message"));
            Assert.Equal(expected, api.PostMessageAddDocumentIdToCollection("doc"));
            Assert.Equal(expected, api.PostMessageRemoveDocumentIdsFromCollection());
        }

        [Fact]
        public void PostMessagePatchApproveAnswersEmpty()
        {
            Assert.Equal("", Initialized().PostMessagePatchApprove("token", "box", "message", "doc"));
        }

        [Fact]
        public void CollectionAddAndRemoveAnswerEmpty()
        {
            var api = Initialized();
            Assert.Equal("", api.PostMessageAddDocumentIdToCollection("doc"));
            Assert.Equal("", api.PostMessageRemoveDocumentIdsFromCollection());
        }

        [Fact]
        public void PostMessagePatchApproveCollectionAnswersEmpty()
        {
            var api = Initialized();
            // One id is added first; with an empty collection the call fails, as
            // ApprovingCollectionBeforeAnythingCollectedFails shows.
            api.PostMessageAddDocumentIdToCollection("doc");
            Assert.Equal("", api.PostMessagePatchApproveCollection("token", "box", "message"));
        }

        /// <summary>
        /// Each row blanks one argument and expects it named. For example, row two passes boxId ""
        /// and expects "Error. boxId is null".
        /// </summary>
        [Theory]
        [InlineData("", "box", "message", "doc", "authToken")]
        [InlineData("token", "", "message", "doc", "boxId")]
        [InlineData("token", "box", "", "doc", "messageId")]
        [InlineData("token", "box", "message", "", "documentId")]
        public void EmptyFieldIsNamedInTheError(string authToken, string boxId, string messageId, string documentId, string name)
        {
            var api = Initialized();
            var expected = "Error. " + name + " is null";
            Assert.Equal(expected, api.PostMessagePatchApprove(authToken, boxId, messageId, documentId));
            // The collection call takes no documentId, so the row that blanks documentId is
            // checked through AddDocumentIdToCollection. In the other rows the collection is still
            // empty, yet the argument error is expected, so argument checks must run before the
            // collection check.
            Assert.Equal(expected, documentId.Length > 0
                ? api.PostMessagePatchApproveCollection(authToken, boxId, messageId)
                : api.PostMessageAddDocumentIdToCollection(documentId));
        }

        [Fact]
        public void ApprovingCollectionBeforeAnythingCollectedFails()
        {
            // With nothing ever added, the answer names resolutionAttachmentsList.
            Assert.Contains("resolutionAttachmentsList", Initialized().PostMessagePatchApproveCollection("token", "box", "message"));
        }

        [Fact]
        public void PostedPatchApprovesTheGivenDocument()
        {
            // The container returns the posted MessagePatch instead of a string, so the box, the
            // message and the resolution can be inspected.
            var patch = new DiadocApiExtensionContainer("client-id", "http://localhost")
                .PostMessagePatchApprove("token", "box", "message", "doc");
            Assert.Equal("box", patch.BoxId);
            Assert.Equal("message", patch.MessageId);
            var resolution = Assert.Single(patch.Resolutions);
            Assert.Equal("doc", resolution.InitialDocumentId);
            Assert.Equal(ResolutionType.Approve, resolution.ResolutionType);
        }

        [Fact]
        public void PostedCollectionApprovesEachCollectedDocumentAndNoneAfterRemoval()
        {
            var container = new DiadocApiExtensionContainer("client-id", "http://localhost");
            container.PostMessageAddDocumentIdToCollection("doc1");
            container.PostMessageAddDocumentIdToCollection("doc2");
            var patch = container.PostMessagePatchApproveCollection("token", "box", "message");
            // The resolutions must keep insertion order: doc1, then doc2.
            Assert.Equal(new[] { "doc1", "doc2" }, patch.Resolutions.Select(r => r.InitialDocumentId));
            Assert.All(patch.Resolutions, r => Assert.Equal(ResolutionType.Approve, r.ResolutionType));
            container.PostMessageRemoveDocumentIdsFromCollection();
            // After removal the container still posts a patch, now with zero resolutions, rather
            // than failing.
            Assert.Empty(container.PostMessagePatchApproveCollection("token", "box", "message").Resolutions);
        }

        [Fact]
        public void CalculateDocumentBodyRejectsNullContentAndData()
        {
            var api = Initialized();
            Assert.Throws<ArgumentNullException>(() => api.CalculateDocumentBody(null));
            // Assert.Throws matches the exact type, so null data must raise ArgumentException
            // itself, not ArgumentNullException.
            Assert.Throws<ArgumentException>(() => api.CalculateDocumentBody(new Content(null)));
        }

        [Fact]
        public void CalculateDocumentBodyCopiesEveryFieldOfEachItem()
        {
            var properties = typeof(ITorg12Item).GetProperties();
            // The first Item gets one attribute per interface property, valued name plus "-1" (for
            // example Name="Name-1"). The second Item sets only Name.
            var xml = "<Torg12SellerTitle><Items><Item "
                + string.Concat(properties.Select(p => p.Name + "=\"" + p.Name + "-1\" "))
                + "/><Item Name=\"second\"/></Items></Torg12SellerTitle>";
            var info = Initialized().CalculateDocumentBody(new Content(Encoding.UTF8.GetBytes(xml)));
            Assert.Equal(2, info.ItemsList.Count);
            var first = (Torg12Item)info.ItemsList.Item(0);
            // Values are read through the interface's properties from the Torg12Item instance, so
            // every field must come from its matching attribute.
            Assert.All(properties, p => Assert.Equal(p.Name + "-1", p.GetValue(first)));
            Assert.Equal("second", ((Torg12Item)info.ItemsList.Item(1)).Name);
        }

        [Fact]
        public void SellerTitleListsAddedItems()
        {
            var info = new Torg12SellerTitleInfo();
            var item = new Torg12Item { Name = "item" };
            info.AddItem(item);
            Assert.Equal(1, info.ItemsList.Count);
            // Assert.Same requires ItemsList to hand back the added object itself, not a copy.
            Assert.Same(item, info.ItemsList.Item(0));
        }
    }
}
