// The host's part: creates ComDiadocApiExtension as 1C:Enterprise does through its ProgId and calls every job.
using System;
using System.IO;
using DiadocApiExtension;
using DiadocApiExtension.Data;

/// <summary>
/// Drives the extension end to end from command-line arguments. It initializes it with the client
/// id and server URL, then approves one document, clears the document-id collection, fills it with
/// every id from the seventh argument on, and approves the whole collection. Each answer is printed
/// along the way. Last it parses a TORG-12 XML file and prints selected fields of each item.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Seven arguments are the minimum because args[6] is the first document id; any further
        // arguments are extra ids for the collection.
        if (args.Length < 7)
        {
            Console.WriteLine("usage: dotnet run --project example -- <apiClientId> <serverUrl> <authToken> <boxId> <messageId> <torg12.xml> <documentId> [<documentId>...]");
            return 1;
        }
        var api = new ComDiadocApiExtension();
        Console.WriteLine(api.ComDiadocApiExtensionTest());
        api.Initialize(args[0], args[1]);
        Print("PostMessagePatchApprove", api.PostMessagePatchApprove(args[2], args[3], args[4], args[6]));
        Print("PostMessageRemoveDocumentIdsFromCollection", api.PostMessageRemoveDocumentIdsFromCollection());
        for (int i = 6; i < args.Length; ++i)
        {
            Print("PostMessageAddDocumentIdToCollection", api.PostMessageAddDocumentIdToCollection(args[i]));
        }
        Print("PostMessagePatchApproveCollection", api.PostMessagePatchApproveCollection(args[2], args[3], args[4]));
        var info = api.CalculateDocumentBody(new Content(File.ReadAllBytes(args[5])));
        for (int i = 0; i < info.ItemsList.Count; ++i)
        {
            // ReadonlyList.Item returns object, so the cast is needed to reach the item's fields.
            var item = (Torg12Item)info.ItemsList.Item(i);
            Console.WriteLine(string.Join(" | ", item.Name, item.UnitName, item.Quantity, item.Price, item.TaxRate, item.Vat, item.Subtotal));
        }
        return 0;
    }

    private static void Print(string method, string answer)
    {
        // The tests show the extension answers an empty string on success and an "Error. ..." text
        // otherwise, so empty prints as OK.
        Console.WriteLine(method + ": " + (string.IsNullOrEmpty(answer) ? "OK" : answer));
    }
}
