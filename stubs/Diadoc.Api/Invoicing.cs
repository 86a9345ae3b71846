// Stand-in for the Diadoc.Api.Proto.Invoicing TORG-12 types and Diadoc.Api.Com.ReadonlyList of Kontur's DiadocSDK.
using System.Collections;
using System.Collections.Generic;

namespace Diadoc.Api.Proto.Invoicing
{
    public class Torg12SellerTitleInfo
    {
        /// <summary>
        /// Items is an internal field here, reachable from other assemblies only through ItemsList,
        /// whereas the library exposes a public Items list.
        /// </summary>
        internal readonly List<Torg12Item> Items = new List<Torg12Item>();

        public Com.ReadonlyList ItemsList
        {
            get { return new Com.ReadonlyList(Items); }
        }
    }

    public class Torg12Item
    {
        public string Name { get; set; } = "";
        public string Feature { get; set; } = "";
        public string Sort { get; set; } = "";
        public string NomenclatureArticle { get; set; } = "";
        public string Code { get; set; } = "";
        public string UnitCode { get; set; } = "";
        public string UnitName { get; set; } = "";
        public string ParcelType { get; set; } = "";
        public string ParcelCapacity { get; set; } = "";
        public string ParcelsQuantity { get; set; } = "";
        public string GrossQuantity { get; set; } = "";
        public string Quantity { get; set; } = "";
        public string Price { get; set; } = "";
        public string TaxRate { get; set; } = "";
        public string SubtotalWithVatExcluded { get; set; } = "";
        public string Vat { get; set; } = "";
        public string Subtotal { get; set; } = "";
        public string AdditionalInfo { get; set; } = "";
    }
}

namespace Diadoc.Api.Com
{
    public class ReadonlyList
    {
        private readonly IList _items;

        public ReadonlyList(IList items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public object Item(int zeroBasedIndex)
        {
            return _items[zeroBasedIndex];
        }
    }
}
