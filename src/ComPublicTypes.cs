/*
 * Declares the COM-visible data types the wrapper hands to clients, each interface with a fixed
 * GUID so clients can bind to it. Every class derives from SafeComObject, which answers the
 * IObjectSafety query by reporting both the untrusted-caller and untrusted-data options as
 * supported and enabled. ReadonlyList gives non-generic clients a count and indexed access over an
 * ArrayList. Content wraps a byte array. Torg12Item is a flat set of string fields copied from the
 * library's item type. Torg12SellerTitleInfo holds a list of these items, built from the library's
 * seller title, and returns a ReadonlyList copy of it on request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiadocApiExtension.Data
{
    #region interface

    /// <summary>
    /// ComImport with this GUID binds the declaration to the existing IObjectSafety interface that
    /// hosts query, so the method order below has to match that interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("62EABF03-9CD3-42A0-A349-A8D80450DB94")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    internal interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig keeps the int return as the raw HRESULT instead of turning failures into
        /// exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(
            ref Guid riid, 
            out int pdwSupportedOptions, 
            out int pdwEnabledOptions); 

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(
            ref Guid riid,
            int dwOptionSetMask,
            int dwEnabledOptions);
    }

    [ComVisible(true)]
    [Guid("FC156AA4-143F-4A7C-AF87-60350278C474")]
    public interface IContent
    {
        int Size { get; }
        /// <summary>
        /// Data can be null; Size then reports 0.
        /// </summary>
        byte[] Data { get; }
    }

    [ComVisible(true)]
    [Guid("E363FA13-EC21-4C8E-95FC-2BED286AA92B")]
    public interface IReadonlyList
    {
        int Count { get; }

        /// <summary>
        /// The item is marshalled as IDispatch, so late-binding clients such as scripts can call
        /// members on it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item(int zeroBasedIndex);
    }

    [ComVisible(true)]
    [Guid("8BAB9C65-BB01-4ADA-BDDD-0AC19F212E20")]
    public interface ITorg12SellerTitleInfo
    {
        /// <summary>
        /// A ReadonlyList is returned because a generic List cannot be used by COM clients.
        /// </summary>
        ReadonlyList ItemsList { get; }
        void AddItem(Torg12Item item);
    }

    [ComVisible(true)]
    [Guid("9DD826A1-053A-4FD5-9796-E915ED3E9E98")]
    public interface ITorg12Item
    {
        string Name { get; set; }
        string Feature { get; set; }
        string Sort { get; set; }
        string NomenclatureArticle { get; set; }
        string Code { get; set; }
        string UnitCode { get; set; }
        string UnitName { get; set; }
        string ParcelType { get; set; }
        string ParcelCapacity { get; set; }
        string ParcelsQuantity { get; set; }
        string GrossQuantity { get; set; }
        string Quantity { get; set; }
        string Price { get; set; }
        string TaxRate { get; set; }
        string SubtotalWithVatExcluded { get; set; }
        string Vat { get; set; }
        string Subtotal { get; set; }
        string AdditionalInfo { get; set; }
    }

    [ComVisible(true)]
    [Guid("A7620E45-CF5F-4A75-A922-357076AC1A0F")]
    public interface ICacheResult
    {
        /// <summary>
        /// In the wrapper, Error is "" on success and holds the message otherwise.
        /// </summary>
        object Result { get; set; }
        string Error { get; set; }
    }

    #endregion interface
    
    /// <summary>
    /// Abstract, so it only serves as a base that adds the object-safety answers to every data
    /// class.
    /// </summary>
    [ComVisible(true)]
    public abstract class SafeComObject : IObjectSafety
    {
        /// <summary>
        /// The two flags are separate bits, so OR-ing them gives 0x1 | 0x2 = 3, meaning both
        /// options.
        /// </summary>
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;

        /// <summary>
        /// The requested interface id is ignored, so the same answer is given for every interface.
        /// </summary>
        int IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA; // both options
            pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
            // HRESULT::S_OK
            return 0;
        }

        /// <summary>
        /// Any requested mask is accepted and reported as success, but nothing is stored; later Get
        /// calls still report both options.
        /// </summary>
        int IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            // HRESULT::S_OK
            return 0;
        }
     }
   
    [Guid("38BE1361-FDBB-43A6-8FA7-1B9E97627758")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IReadonlyList))]
    public class ReadonlyList : SafeComObject, IReadonlyList
    {
        /// <summary>
        /// Set only in the constructors; the list never exposes a way to change its contents.
        /// </summary>
        private readonly ArrayList arrayList;

        public ReadonlyList()
        {
            arrayList = new ArrayList();
        }

        /// <summary>
        /// Keeps the given list itself, so later changes made by the caller show through Count and
        /// Item.
        /// </summary>
        public ReadonlyList(ArrayList arrayList)
        {
            this.arrayList = arrayList;
        }

        /// <summary>
        /// Copies the elements into a new ArrayList, so later changes to the source do not show
        /// through.
        /// </summary>
        public ReadonlyList(ICollection source)
        {
            this.arrayList = new ArrayList(source);
        }


        #region Implementation of IReadonlyList

        public int Count
        {
            get { return arrayList.Count; }
        }

        /// <summary>
        /// The index is zero-based; an index outside 0 to Count-1 makes the ArrayList indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object Item(int zeroBasedIndex)
        {
            return arrayList[zeroBasedIndex];
        }

        #endregion Implementation of IReadonlyList
    }
    
    [Guid("71435261-04F3-4AFE-B467-A3AD2C8AB29B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IContent))]
    public class Content : SafeComObject, IContent
    {
        private readonly byte[] data;

        public Content(byte[] data)
        {
            this.data = data;
        }

        #region Implementation of IContent

        public int Size
        {
            // A null array counts as empty, so Size is 0 rather than an exception.
            get { return null == data ? 0 : data.Length; }
        }

        public byte[] Data
        {
            get { return data; }
        }

        #endregion Implementation of IContent
    }
    
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (ITorg12Item))]
  	[Guid("04195868-D0A1-4503-804D-4E220D4A9709")]
 	[ProgId("DiadocApiExtension.Data.Torg12Item")]
    public class Torg12Item : SafeComObject, ITorg12Item
    {
        /// <summary>
        /// Name, UnitName, Quantity, TaxRate and Subtotal have no initializer and start as null;
        /// every other field starts as "".
        /// </summary>
        private string _Name;
        private string _Feature = "";
        private string _Sort = "";
        private string _NomenclatureArticle = "";
        private string _Code = "";
        private string _UnitCode = "";
        private string _UnitName;
        private string _ParcelType = "";
        private string _ParcelCapacity = "";
        private string _ParcelsQuantity = "";
        private string _GrossQuantity = "";
        private string _Quantity;
        private string _Price = "";
        private string _TaxRate;
        private string _SubtotalWithVatExcluded = "";
        private string _Vat = "";
        private string _Subtotal;
        private string _AdditionalInfo = "";

        public Torg12Item()
        {
        }

        /// <summary>
        /// A null source leaves the default values. Otherwise every field is copied as it is,
        /// including nulls, which then replace the "" defaults.
        /// </summary>
        public Torg12Item(Diadoc.Api.Proto.Invoicing.Torg12Item item)
        {
            if (null == item)
            {
                return;
            }
            Name = item.Name;
            Feature = item.Feature;
            Sort = item.Sort;
            NomenclatureArticle = item.NomenclatureArticle;
            Code = item.Code;
            UnitCode = item.UnitCode;
            UnitName = item.UnitName;
            ParcelType = item.ParcelType;
            ParcelCapacity = item.ParcelCapacity;
            ParcelsQuantity = item.ParcelsQuantity;
            GrossQuantity = item.GrossQuantity;
            Quantity = item.Quantity;
            Price = item.Price;
            TaxRate = item.TaxRate;
            SubtotalWithVatExcluded = item.SubtotalWithVatExcluded;
            Vat = item.Vat;
            Subtotal = item.Subtotal;
            AdditionalInfo = item.AdditionalInfo;
        }
        

        #region Implementation of ITorg12Item

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Feature
        {
            get { return _Feature; }
            set { _Feature = value; }
        }

        public string Sort
        {
            get { return _Sort; }
            set { _Sort = value; }
        }

        public string NomenclatureArticle
        {
            get { return _NomenclatureArticle; }
            set { _NomenclatureArticle = value; }
        }

        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public string UnitCode
        {
            get { return _UnitCode; }
            set { _UnitCode = value; }
        }

        public string UnitName
        {
            get { return _UnitName; }
            set { _UnitName = value; }
        }

        public string ParcelType
        {
            get { return _ParcelType; }
            set { _ParcelType = value; }
        }

        public string ParcelCapacity
        {
            get { return _ParcelCapacity; }
            set { _ParcelCapacity = value; }
        }

        public string ParcelsQuantity
        {
            get { return _ParcelsQuantity; }
            set { _ParcelsQuantity = value; }
        }

        public string GrossQuantity
        {
            get { return _GrossQuantity; }
            set { _GrossQuantity = value; }
        }

        public string Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        public string Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        public string TaxRate
        {
            get { return _TaxRate; }
            set { _TaxRate = value; }
        }

        public string SubtotalWithVatExcluded
        {
            get { return _SubtotalWithVatExcluded; }
            set { _SubtotalWithVatExcluded = value; }
        }

        public string Vat
        {
            get { return _Vat; }
            set { _Vat = value; }
        }

        public string Subtotal
        {
            get { return _Subtotal; }
            set { _Subtotal = value; }
        }

        public string AdditionalInfo
        {
            get { return _AdditionalInfo; }
            set { _AdditionalInfo = value; }
        }

        #endregion Implementation of ITorg12Item
    }

    [ComVisible(true)]
   	[Guid("0E044F27-782E-4715-AE38-A5C25C0B86B9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ITorg12SellerTitleInfo))]
    [ProgId("DiadocApiExtension.Data.Torg12SellerTitleInfo")]
    public class Torg12SellerTitleInfo : SafeComObject, ITorg12SellerTitleInfo
    {
        /// <summary>
        /// Starts as an empty list in both constructors, so a new object always has zero items
        /// rather than null.
        /// </summary>
        private List<Torg12Item> _items;

        public Torg12SellerTitleInfo()
        {
            _items = new List<Torg12Item>();
        }

        public Torg12SellerTitleInfo(Diadoc.Api.Proto.Invoicing.Torg12SellerTitleInfo info)
        {
            _items = new List<Torg12Item>();
            if (null == info)
            {
                return;
            }
            // The library exposes its items as its own read-only COM list, which is read here by
            // index.
            Diadoc.Api.Com.ReadonlyList itemsList = info.ItemsList;
            if (null == _items)
            {
                return;
            }
            // Each entry is cast with "as"; entries that are not the library's Torg12Item come out
            // as null and are skipped, so Items can end up shorter than itemsList.Count.
            for (int i = 0; i < itemsList.Count; ++i)
            {
                Diadoc.Api.Proto.Invoicing.Torg12Item item = itemsList.Item(i) as Diadoc.Api.Proto.Invoicing.Torg12Item;
                if (null != item)
                {
                    _items.Add(new Torg12Item(item));
                }
            }
        }


        #region Implementation of ITorg12SellerTitleInfo

        /// <summary>
        /// Not part of ITorg12SellerTitleInfo; the setter swaps in a different list, which
        /// ItemsList and AddItem then use.
        /// </summary>
        public List<Torg12Item> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public ReadonlyList ItemsList
        {
            // Each read builds a new ReadonlyList through the ICollection constructor, so it is a
            // copy taken at that moment; items added later do not appear in a list already handed
            // out.
            get { return new ReadonlyList(Items); }
        }

        public void AddItem(Torg12Item item)
        {
            // Appends without checking, so a null item is stored and will appear in later
            // ItemsList copies.
            Items.Add(item);
        }
        #endregion
    }
}
