/*
 * Describes a quote part as a COM-dual interface: identity and ownership IDs, dimensions D1 to D3
 * with their names, pricing and quantity figures, display flags, and a tree of child elements. A
 * part links upward through ParentPart or ParentPartID and downward through ElementCount with
 * Elements, AddElement and RemoveElement. CreateBy, ReCreate and GetPart tie each quote part to a
 * part-platform IPart.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 报价零件接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBizPart
    {
        #region 属性
        string DrawingNo { get; set; }
        string ProjectID { get; set; }
        /// <summary>
        /// IsPart, IsDetail and HasOwnPrice are declared get-only, so callers of this interface
        /// cannot set them.
        /// </summary>
        bool IsPart { get; }
        string PartDocID { get; set; }
        string AreaID { get; }
        IDocumentArea Area { get; set; }
        string BrandID { get; set; }
        string Name { get; set; }
        string CustomSort { get; set; }
        int ElementCount { get; }
        Albelia.PartPlatform.Common.PartModel.IPartPropertyList Properties { get; }
        string PartDefineID { get; }
        Albelia.PartPlatform.Common.PartModel.IPartDefine PartDefine { get; }
        /// <summary>
        /// The parent is exposed both as an object and as an ID string, each settable, alongside
        /// the SetParent method below.
        /// </summary>
        IBizPart ParentPart { get; set; }
        string ParentPartID { get; set; }
        string ID { get; set; }
        string PartID { get; set; }
        string DesignData { get; set; }
        bool IsDetail { get; }
        bool IsBelreviaDraw { get; set; }
        string Code { get; set; }
        string ColorCode { get; set; }
        Albelia.PartPlatform.Common.EProductKind ProductKind { get; set; }
        string DesignerID { get; }
        string D1Name { get; set; }
        string D2Name { get; set; }
        string D3Name { get; set; }
        double D1 { get; set; }
        double D2 { get; set; }
        double D3 { get; set; }
        string SizeSpec { get; set; }
        double Money { get; set; }
        double Price { get; set; }
        double Acreage { get; set; }
        double Amount { get; set; }
        double SingleAmount { get; set; }
        double Volume { get; set; }
        double Weight { get; set; }
        bool IsCreatedByEditor { get; set; }
        bool IsShow { get; set; }
        bool IsVirtual { get; set; }
        string BitmapPath { get; }
        byte[] PartBitmap { get; set; }
        string Remark { get; set; }
        string Unit { get; set; }
        string ProcessMode { get; set; }
        bool HasOwnPrice { get; }
        string PartPath { get; set; }
        bool IsQuotePrice { get; set; }
        string QuoteSort { get; set; }
        bool IsExpand { get; set; }
        string HostPartID { get; }
        int GroupIndex { get; set; }
        int ItemTag { get; set; }
        int DetailitemTag { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// Both component queries return an IClientDataTable, not IBizPart objects.
        /// </summary>
        IClientDataTable QueryBizPartComponent();
        IClientDataTable QueryBizPartComponentByDesignBill();
        IBizPart CreateElement();
        void CreateBy(Albelia.PartPlatform.Common.PartModel.IPart APart);
        void SetParent(IBizPart AParent);
        Albelia.PartPlatform.Common.PartModel.IPart GetPart();
        /// <summary>
        /// There are two AddElement overloads: one takes an existing part, and the other takes
        /// nothing and returns an IBizPart.
        /// </summary>
        void AddElement(IBizPart ABizPart);
        IBizPart AddElement();
        void RemoveElement(IBizPart ABizPart);
        /// <summary>
        /// Elements is a method taking an index, not an indexer; use ElementCount above as the
        /// bound when iterating.
        /// </summary>
        IBizPart Elements(int AIndex);
        void ReCreate(Albelia.PartPlatform.Common.PartModel.IPart APart);
        #endregion
    }
}
