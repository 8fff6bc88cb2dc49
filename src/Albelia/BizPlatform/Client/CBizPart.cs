/*
 * Wraps one DataRow of a business-part table, exposing its columns as typed properties, and links
 * parts into a parent/child tree kept in m_ElementList. A tree is built in one of two ways.
 * CreateBy copies an IPart's fields and serialized properties into the row and creates child parts
 * through the area's IBizPartController. RowToObject walks the row's own table recursively,
 * matching rows by m_parent_part_id. GetPart goes the other way, rebuilding a CPart with its
 * elements and accessories. Amount changes flow down the tree through SingleAmount, and component
 * trees are fetched from the owning CDocumentArea and cached until ReSetLoadComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Data;
using quaveTia.Common;
using Albelia.BizPlatform.Common;
using Albelia.Common.AppServices;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common.Data;

namespace Albelia.BizPlatform.Client {
    /// <summary>
    /// With ClassInterfaceType.None, COM clients get no generated class interface and reach the
    /// object only through the interfaces it implements, such as IBizPart.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CBizPart : CBaseControllerEx, IBizPart {

        /// <summary>
        /// Scratch buffer reused by SaveBitmap; it is truncated with SetLength(0) before each use,
        /// so bytes from an earlier, longer image do not remain.
        /// </summary>
        private MemoryStream ms = new MemoryStream();

        /// <summary>
        /// Supplies the bin directory under which SaveBitmap creates its temp folder.
        /// </summary>
        private DranoMexPathConfigHelper m_ConfigPathManager = new DranoMexPathConfigHelper();

        #region 成员变量
        /// <summary>
        /// Set to true once QueryPartComponentTree or QueryPartComponentTreeByDesignBill has filled
        /// m_PartComponents, and cleared by ReSetLoadComponent. Both loaders share this flag, so
        /// whichever runs first decides what the other returns.
        /// </summary>
        private bool m_IsLoadComponent;
        /// <summary>
        /// Cached component tree returned by the query methods and walked by
        /// CalculateComponentPrice and SaveComponent; it starts as an empty list, not null.
        /// </summary>
        private CBizPartList m_PartComponents = new CBizPartList();
        /// <summary>
        /// Direct child parts. The list stays null until the first InnerAddElement, which is why
        /// ElementCount and Elements check for null.
        /// </summary>
        public List<IBizPart> m_ElementList;
        private IPartDefine m_PartDefine;//不再持久化
        /// <summary>
        /// In-memory parent link. The ParentPart setter also copies the parent's PartID into
        /// m_parent_part_id, while SetParent changes only this field.
        /// </summary>
        private IBizPart m_ParentPart;
        /// <summary>
        /// Owning area. AreaID is read from this object, not from the m_area_id column.
        /// </summary>
        private IDocumentArea m_Area;

        private bool m_IsDiyPart;
        private bool m_IsExpand;
        /// <summary>
        /// Resolves (brand id, part define id) to an IPartDefine. It is set only by the internal
        /// constructor and handed on to children in RowToObject, so reading PartDefine needs a part
        /// created that way.
        /// </summary>
        private QueryPartDefineByIDEvent OnQueryPartDefineByID;
        /// <summary>
        /// Set only when the area also implements IBizPartController; CreateElementObject, and
        /// through it AddElement() and CreateBy on product groups, require it.
        /// </summary>
        private IBizPartController m_BizPartSvc;
        #endregion

        #region 构造
        /// <summary>
        /// Leaves the area, the callback and the service unset, so this instance cannot create
        /// child parts or resolve its PartDefine.
        /// </summary>
        public CBizPart() {
        }
        internal CBizPart(IDocumentArea AArea, QueryPartDefineByIDEvent AQueryPartDefineByIDEvent) {
            OnQueryPartDefineByID = AQueryPartDefineByIDEvent;
            m_Area = AArea;
            // The area doubles as the part factory when it implements IBizPartController;
            // otherwise m_BizPartSvc stays null.
            if (AArea is IBizPartController) {
                m_BizPartSvc = (IBizPartController)AArea;
            }
        }
        #endregion

        #region public interface
        /// <summary>
        /// GroupIndex, ItemTag and DetailitemTag are filled by SavePartProperty: 9999 for product
        /// groups, and values read from the part's properties for plain parts.
        /// </summary>
        public int GroupIndex {
            get { return ExConvert.ToInt32(Row["m_group_index"]); }
            set { Row["m_group_index"] = value; }
        }
        public int ItemTag {
            get { return ExConvert.ToInt32(Row["m_item_tag"]); }
            set { Row["m_item_tag"] = value; }
        }
        public int DetailitemTag {
            get { return ExConvert.ToInt32(Row["m_detailitem_tag"]); }
            set { Row["m_detailitem_tag"] = value; }
        }
        public string Unit {
            get { return Row["m_unit"].ToString(); }
            set { Row["m_unit"] = value; }
        }
        public string ProcessMode
        {
            get { return Row["m_process_mode"].ToString(); }
            set { Row["m_process_mode"] = value; }
        }
        public bool IsBelreviaDraw {
            get { return ExConvert.ToBoolean(Row["m_is_belrevia_draw"]); }
            set { Row["m_is_belrevia_draw"] = value; }
        }
        public string DrawingNo {
            get { return Row["m_drawing_no"].ToString(); }
            set { Row["m_drawing_no"] = value; }
        }
        public string ColorCode {
            get { return Row["m_color_code"].ToString(); }
            set { Row["m_color_code"] = value; }
        }
        #region IPartElement
        /// <summary>
        /// Besides the link, the setter writes the parent's PartID to m_parent_part_id, or an empty
        /// string when given null.
        /// </summary>
        public IBizPart ParentPart {
            get { return m_ParentPart; }
            set {
                m_ParentPart = value;
                if (m_ParentPart != null) {
                    this.InnerParentPartID = m_ParentPart.PartID;
                }
                else
                    this.InnerParentPartID = string.Empty;
            }
        }

        /// <summary>
        /// Stored in the m_islast column and not derived from ElementCount; FindPartLeaf uses
        /// ElementCount instead.
        /// </summary>
        public bool IsLeaf {
            get { return ExConvert.ToBoolean(Row["m_islast"]); }
            set { Row["m_islast"] = value; }
        }
        /// <summary>
        /// Builds a new CPart on every read through GetPart, so repeated reads return different
        /// objects; the result is null when no PartDefine resolves.
        /// </summary>
        public IPart Part {
            get { return GetPart(); }
        }

        /// <summary>
        /// Kept in a field rather than the row, so it is lost when a part is rebuilt from data.
        /// </summary>
        public bool IsDiyPart {
            get { return m_IsDiyPart; }
            set { m_IsDiyPart = value; }
        }

        public byte[] PartBitmap {
            get { return ExConvert.ToBytes(Row["m_bitmap"]); }
            set { Row["m_bitmap"] = value; }
        }
        /// <summary>
        /// Each read writes the bitmap to a temp file and returns its path, or an empty string when
        /// there is no usable bitmap.
        /// </summary>
        public string BitmapPath {
            get {
                return this.SaveBitmap();
            }
        }

        public string HostPartID {
            get { return Row["m_host_part_id"].ToString(); }
            set { Row["m_host_part_id"] = value; }
        }

        #region IParent
        /// <summary>
        /// Returns 0 while the child list has never been created.
        /// </summary>
        public int ElementCount {
            get {
                if (m_ElementList != null) {
                    return m_ElementList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns null when no children were ever added; otherwise ordinary List indexing applies,
        /// so a bad index throws ArgumentOutOfRangeException.
        /// </summary>
        public IBizPart Elements(int AIndex) {
            IBizPart tmpPart = null;
            if (m_ElementList != null) {
                tmpPart = m_ElementList[AIndex];
            }
            return tmpPart;
        }
        #endregion
        #region IBaseElement
        public string BrandID {
            get { return Row["m_brand_id"].ToString(); }
            set { Row["m_brand_id"] = value; }
        }
        /// <summary>
        /// The getter follows the in-memory parent link and gives an empty string with no parent,
        /// while the setter only writes the column, so a value set here is not what the getter
        /// returns.
        /// </summary>
        public string ParentPartID {
            get { if (this.ParentPart == null) return string.Empty; else return this.ParentPart.PartID; }
            set { Row["m_parent_part_id"] = value; }
        }
        /// <summary>
        /// Column-backed accessor used by the ParentPart setter to keep m_parent_part_id in step
        /// with the link.
        /// </summary>
        private string InnerParentPartID {
            get { return Row["m_parent_part_id"].ToString(); }
            set { Row["m_parent_part_id"] = value; }
        }

        public string CustomSort {
            get { return Row["m_custom_sort"].ToString(); }
            set { Row["m_custom_sort"] = value; }
        }

        /// <summary>
        /// Always throws. Property values live serialized in PropData and are turned back into
        /// property objects only inside GetPart.
        /// </summary>
        public IPartPropertyList Properties {
            get {
                throw new Exception("不再支持该属性Properties");
            }
        }
        /// <summary>
        /// Serialized property table produced by SavePartPropToDataRow (ExDataTable.Vdata) and read
        /// back in LoadPartProperty.
        /// </summary>
        internal byte[] PropData {
            get { return ExConvert.ToBytes(Row["m_properties"]); }
            set { Row["m_properties"] = value; }
        }

        public string PartDefineID {
            get { return Row["m_partdefine_id"].ToString(); }
            set { Row["m_partdefine_id"] = value; }
        }

        /// <summary>
        /// Resolved lazily through OnQueryPartDefineByID and cached once non-null; a null result
        /// leads to a new lookup on the next read.
        /// </summary>
        public IPartDefine PartDefine {
            get {
                if (m_PartDefine == null) {
                    m_PartDefine = OnQueryPartDefineByID(this.BrandID, this.PartDefineID);
                }
                return m_PartDefine;
            }
        }



        /// <summary>
        /// Stored as a byte array in m_design_data and converted to and from a string with
        /// StringHelper on each access.
        /// </summary>
        public string DesignData {
            get { return StringHelper.ToString(ExConvert.ToBytes(Row["m_design_data"])); }
            set { Row["m_design_data"] = StringHelper.ToByteArray(value); }
        }

        #endregion

        #region IDocElement
        public bool IsDetail {
            get { return ExConvert.ToBoolean(Row["m_isdetail"]); }
            set { Row["m_isdetail"] = value; }
        }

        public bool IsCreatedByEditor {
            get { return ExConvert.ToBoolean(Row["m_iscreatedbyeditor"]); }
            set { Row["m_iscreatedbyeditor"] = value; }
        }

        public bool IsShow {
            get { return ExConvert.ToBoolean(Row["m_isshow"]); }
            set { Row["m_isshow"] = value; }
        }
        public bool IsVirtual {
            get { return ExConvert.ToBoolean(Row["m_isvirtual"]); }
            set { Row["m_isvirtual"] = value; }
        }

        public bool HasOwnPrice {
            get { return ExConvert.ToBoolean(Row["m_hasownprice"]); }
            set { Row["m_hasownprice"] = value; }
        }
        #endregion

        public bool IsPart {
            get {
                return (this.ProductKind == EProductKind.Part);
            }
        }

        public string Code {
            get { return Row["m_code"].ToString(); }
            set { Row["m_code"] = value; }
        }

        public string SizeSpec {
            get { return Row["m_sizespec"].ToString(); }
            set { Row["m_sizespec"] = value; }
        }
        /// <summary>
        /// Overrides the base Name so it reads and writes the m_name column.
        /// </summary>
        public override string Name {
            get { return Row["m_name"].ToString(); }
            set { Row["m_name"] = value; }
        }
        public long RID {
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }
        /// <summary>
        /// Overrides the base ID with the m_bizpart_id column; SavePartProperty sets it to the same
        /// value as PartID.
        /// </summary>
        public override string ID {
            get { return Row["m_bizpart_id"].ToString(); }
            set { Row["m_bizpart_id"] = value; }
        }
        public string PartID {
            get { return Row["m_part_id"].ToString(); }
            set { Row["m_part_id"] = value; }
        }
        public string ProjectID {
            get { return Row["m_project_id"].ToString(); }
            set { Row["m_project_id"] = value; }
        }
        public string PartDocID {
            get { return Row["m_partdoc_id"].ToString(); }
            set { Row["m_partdoc_id"] = value; }
        }
        /// <summary>
        /// Comes from the live area object and is empty without one; the m_area_id column is
        /// written separately by the Area setter.
        /// </summary>
        public string AreaID {
            get {
                if (m_Area == null) {
                    return string.Empty;
                }
                return this.m_Area.ID;
            }
        }
        private string InnerAreaID {
            get { return Row["m_area_id"].ToString(); }
            set { Row["m_area_id"] = value; }
        }
        /// <summary>
        /// Kept as an int in the row and cast back to EProductKind on read.
        /// </summary>
        public EProductKind ProductKind {
            get { return (EProductKind)ExConvert.ToInt32(Row["m_productkind"]); }
            set { Row["m_productkind"] = (int)value; }
        }
        #endregion
        #endregion

        #region 扩展的部件属性
        /// <summary>
        /// 根部件
        /// </summary>
        public IBizPart RootParent {
            // Walks the ParentPart links upward until a part has no parent. For example, with A as
            // the parent of B and B as the parent of C, C.RootParent returns A, and a part with no
            // parent returns itself.
            get {
                if (this.m_ParentPart == null) {
                    return this;
                }
                else {
                    IBizPart tmpp = this.m_ParentPart;
                    while (tmpp.ParentPart != null) {
                        tmpp = tmpp.ParentPart;
                    }
                    if (tmpp.ParentPart == null) {
                        return tmpp;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Setting the area writes its ID, or an empty string for null, into m_area_id, then
        /// assigns the same area to every child. Each child's setter repeats this step, so the
        /// whole subtree is updated.
        /// </summary>
        public IDocumentArea Area {
            get { return m_Area; }
            set {
                m_Area = value;
                if (value != null) {
                    this.InnerAreaID = m_Area.ID;
                }
                else {
                    this.InnerAreaID = string.Empty;
                }

                if (this.ElementCount > 0) {
                    for (int i = 0; i < this.ElementCount; i++) {
                        this.Elements(i).Area = value;
                    }
                }
            }
        }

        /// <summary>
        /// Some tables lack m_designer_id. In that case the getter returns an empty string and the
        /// setter does nothing.
        /// </summary>
        public string DesignerID {
            get {
                if (this.Row.Table.Columns.Contains("m_designer_id")) {
                    return Row["m_designer_id"].ToString();
                }
                return string.Empty;
            }
            set {
                if (this.Row.Table.Columns.Contains("m_designer_id")) {
                    Row["m_designer_id"] = value;
                }
            }
        }
        /// <summary>
        /// D1 to D3 hold dimension values. SavePartProperty fills their names from the property
        /// display names, and GenericSizeSpec treats an empty name as an absent dimension.
        /// </summary>
        public double D1 {
            get { return ExConvert.ToDouble(Row["m_d1"]); }
            set { Row["m_d1"] = value; }
        }
        public double D2 {
            get { return ExConvert.ToDouble(Row["m_d2"]); }
            set { Row["m_d2"] = value; }
        }
        public double D3 {
            get { return ExConvert.ToDouble(Row["m_d3"]); }
            set { Row["m_d3"] = value; }
        }

        public string D1Name {
            get { return Row["m_d1name"].ToString(); }
            set { Row["m_d1name"] = value; }
        }
        public string D2Name {
            get { return Row["m_d2name"].ToString(); }
            set { Row["m_d2name"] = value; }
        }
        public string D3Name {
            get { return Row["m_d3name"].ToString(); }
            set { Row["m_d3name"] = value; }
        }



        public double Acreage {
            get { return ExConvert.ToDouble(Row["m_acreage"]); }
            set { Row["m_acreage"] = value; }
        }
        public double Volume {
            get { return ExConvert.ToDouble(Row["m_volume"]); }
            set { Row["m_volume"] = value; }
        }
        public double Weight {
            get { return ExConvert.ToDouble(Row["m_weight"]); }
            set { Row["m_weight"] = value; }
        }

        /// <summary>
        /// Acts only when the value actually changes. Old rows with SingleAmount 0 get 1 first. It
        /// then sets each child's Amount to this Amount times that child's SingleAmount, and each
        /// child's own setter carries the change further down. For example, setting 3 with a child
        /// of SingleAmount 2 and a grandchild of SingleAmount 4 gives 6 and 24.
        /// </summary>
        public double Amount {
            get { return ExConvert.ToDouble(Row["m_amount"]); }
            set {
                if (value != ExConvert.ToDouble(Row["m_amount"])) {
                    if (this.SingleAmount == 0) {//针对旧数据
                        this.SingleAmount = 1;
                    }
                    Row["m_amount"] = value;
                    this.UpdateChildAmount(this);
                }
            }
        }
        /// <summary>
        /// 单个数量
        /// </summary>
        public double SingleAmount {
            get { return ExConvert.ToDouble(Row["m_single_amount"]); }
            set { Row["m_single_amount"] = value; }
        }
        /// <summary>
        /// 单价 原币
        /// </summary>
        public double Price {
            get { return ExConvert.ToDouble(Row["m_price"]); }
            set { Row["m_price"] = value; }
        }
        /// <summary>
        /// 金额 原币
        /// </summary>
        public double Money {
            get { return ExConvert.ToDouble(Row["m_money"]); }
            set { Row["m_money"] = value; }
        }
        public string Remark {
            get { return Row["m_remark"].ToString(); }
            set { Row["m_remark"] = value; }
        }
        public string PartPath {//部件全部路径
            get { return Row["m_part_path"].ToString(); }
            set { Row["m_part_path"] = value; }
        }
        /// <summary>
        /// 是否参加报价
        /// </summary>
        public bool IsQuotePrice {
            get { return ExConvert.ToBoolean(Row["m_is_quoteprice"]); }
            set { Row["m_is_quoteprice"] = value; }
        }
        public string QuoteSort {
            get { return Row["m_quote_sort"].ToString(); }
            set { Row["m_quote_sort"] = value; }
        }
        #endregion

        #region 成员方法

        /// <summary>
        /// 生成规格
        /// </summary>
        /// <returns></returns>
        private string GenericSizeSpec() {
            string SizeSpec = string.Empty;

            if (this.D1Name.Equals(string.Empty)) {
                SizeSpec = CheckSize();
            }
            else {
                SizeSpec = CheckSize();

                double dTmpValue = Math.Floor(D1);
                if (SizeSpec.Equals(string.Empty)) {
                    SizeSpec = dTmpValue.ToString();
                }
                else {
                    // CheckSize is called a second time here; it reads the same columns, so it
                    // returns the same text as before.
                    SizeSpec = dTmpValue.ToString() + "*" + CheckSize();
                }
            }

            return SizeSpec;
        }
        /// <summary>
        /// Handles the D2 and D3 part of the spec. Only D2 named gives "600", only D3 gives "18",
        /// both give "600*18", and neither gives "".
        /// </summary>
        private string CheckSize() {
            string SizeSpec = string.Empty;

            if (this.D2Name.Equals(string.Empty)) {
                if (!this.D3Name.Equals(string.Empty)) {
                    double dTmpValue = Math.Floor(this.D3);
                    SizeSpec = dTmpValue.ToString();
                }
            }
            else {
                double d1 = Math.Floor(this.D2);

                if (!this.D3Name.Equals(string.Empty)) {
                    double d2 = Math.Floor(this.D3);
                    SizeSpec = d1.ToString() + "*" + d2.ToString();
                }
                else {
                    SizeSpec = d1.ToString();
                }
            }

            return SizeSpec;
        }

        /// <summary>
        /// Does anything only for Part kind. With its own price, Money is Amount times Price.
        /// Otherwise it rolls up the cached components, which must already be loaded; an empty
        /// cache leaves Price and Money as they are. Each top-level component's Amount becomes
        /// SingleAmount times this Amount, Price adds item.Price times SingleAmount, and Money adds
        /// the item's stored Money. For example, Amount 2 and one component with SingleAmount 3 and
        /// Price 5 give the component Amount 6 and this part Price 15.
        /// </summary>
        public void CalculateComponentPrice() {
            if (this.ProductKind == EProductKind.Part) {
                if (this.HasOwnPrice) {
                    this.Money = this.Amount * this.Price;
                }
                else {
                    if (this.m_PartComponents != null && this.m_PartComponents.Count > 0) {
                        this.Price = 0;
                        this.Money = 0;
                        foreach (IBizPart item in this.m_PartComponents) {
                            item.Amount = item.SingleAmount * this.Amount;
                            // The Amount setter cascades only on a change, so this call pushes the
                            // amount to the item's children even when the item's Amount was
                            // already equal.
                            this.UpdateChildAmount(item);
                            if (!this.HasOwnPrice) {
                                this.Price += item.Price * item.SingleAmount;
                                this.Money += item.Money;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 保存特殊组件的属性修改
        /// </summary>
        /// <param name="AComponent"></param>
        /// <returns></returns>
        public bool SaveSpecifityComponent(IBizPart AComponent) {
            return (this.m_Area != null) && ((CDocumentArea)this.Area).SaveSpecifityComponent(AComponent);
        }

        /// <summary>
        /// Recomputes the rolled-up price first, then saves each cached component. The result is
        /// the outcome of the last save only, and it is false when there is no area or the cache is
        /// empty.
        /// </summary>
        public bool SaveComponent() {
            bool itemActionSuccess = false;
            if (m_Area != null) {
                this.CalculateComponentPrice();
                foreach (IBizPart item in this.m_PartComponents) {
                    itemActionSuccess = ((CDocumentArea)this.Area).SaveComponents(item);
                }
            }
            return itemActionSuccess;
        }
        /// <summary>
        /// Updates only the direct children of the given part; deeper levels follow through each
        /// child's Amount setter. Children must be CBizPart instances because of the cast.
        /// </summary>
        private void UpdateChildAmount(IBizPart AParentPart) {
            if (AParentPart.ElementCount > 0) {
                for (int i = 0; i < AParentPart.ElementCount; i++) {
                    CBizPart tmpPart = (CBizPart)AParentPart.Elements(i);
                    if (tmpPart.SingleAmount == 0) {//针对旧数据
                        tmpPart.SingleAmount = 1;
                    }
                    tmpPart.Amount = AParentPart.Amount * tmpPart.SingleAmount;
                }
            }
        }

        /// <summary>
        /// Writes the bitmap bytes to &lt;bin&gt;\temp\&lt;ID&gt;.bmp, creating the folder if
        /// needed. Data of one byte or less gives an empty path. The bytes are first decoded as a
        /// Bitmap from the memory buffer, which throws for data GDI+ cannot read, so no new file is
        /// written in that case, although an existing file has already been deleted.
        /// </summary>
        private string SaveBitmap() {
            var tmpFileName = string.Empty;
            if (this.PartBitmap != null && this.PartBitmap.Length > 1) {
                var tmpPath = m_ConfigPathManager.GetBinPath() + "\\temp";
                if (!Directory.Exists(tmpPath)) {
                    Directory.CreateDirectory(tmpPath);
                }
                tmpFileName = Path.Combine(tmpPath, this.ID + ".bmp");
                if (File.Exists(tmpFileName)) {
                    File.Delete(tmpFileName);
                }
                this.ms.SetLength(0);
                this.ms.Write(this.PartBitmap, 0, this.PartBitmap.Length);
                ms.Position = 0;
                var bmp = new Bitmap(ms);
                bmp.Dispose();
                var tmpStream = new FileStream(tmpFileName, FileMode.Create);
                tmpStream.Write(this.PartBitmap, 0, this.PartBitmap.Length);
                tmpStream.Flush();
                tmpStream.Close();
                tmpStream.Dispose();
            }
            return tmpFileName;
        }
        private byte[] GetBmpStream() {
            return null;
        }
        private void SetBmp(byte[] ABmpStream) {
        }

        /// <summary>
        /// Unlike Elements, this has no null check, so it needs at least one child to have been
        /// added.
        /// </summary>
        public IBizPart ChildParts(int AIndex) {
            return m_ElementList[AIndex];
        }
        /// <summary>
        /// Drops the child from the list and clears its parent link through SetParent(null); the
        /// child's m_parent_part_id column is left unchanged.
        /// </summary>
        internal void RemoveChildren(IBizPart ABizPart) {
            m_ElementList.Remove(ABizPart);
            ABizPart.SetParent(null);
        }
        /// <summary>
        /// Compares against PartID, not ID, using ordinal case-insensitive matching.
        /// </summary>
        public bool IdEquals(string AID) {
            return String.Equals(this.PartID, AID, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 重新载入部件构成信息
        /// </summary>
        public void ReSetLoadComponent() {
            this.m_IsLoadComponent = false;
            this.m_PartComponents.Clear();
        }

        /// <summary>
        /// The first call asks the area and caches the result; later calls return the cache, even
        /// if the design-bill loader filled it.
        /// </summary>
        public IBizPartList QueryPartComponentTree() {
            if (!m_IsLoadComponent) {
                m_PartComponents = (CBizPartList)((CDocumentArea)Area).QueryPartComponentTree(this);
                m_IsLoadComponent = true;
            }
            return m_PartComponents;
        }
        public IBizPartList QueryPartComponentTreeByDesignBill() {
            if (!m_IsLoadComponent) {
                m_PartComponents = (CBizPartList)((CDocumentArea)Area).QueryPartComponentTreeByDesignBill(this);
                m_IsLoadComponent = true;
            }
            return m_PartComponents;
        }
        public IBizPartList QueryPartComponentList() {
            //预留方法
            return null;
        }
        /// <summary>
        /// With the cache loaded, it collects the leaves under each top-level component; a null
        /// cache gives an empty list. Otherwise it loads the tree and calls itself once more, which
        /// then takes the loaded branch.
        /// </summary>
        public IBizPartList QueryPartComponentLeaf() {
            CBizPartList aElementList = null;
            if (m_IsLoadComponent) {
                aElementList = new CBizPartList();
                if (m_PartComponents != null) {
                    foreach (CBizPart item in m_PartComponents) {
                        this.FindPartLeaf(item, ref aElementList);
                    }
                }
            }
            else {
                this.QueryPartComponentTree();
                aElementList = (CBizPartList)this.QueryPartComponentLeaf();
            }
            return aElementList;
        }
        /// <summary>
        /// Same as QueryPartComponentLeaf, but it loads through the design-bill query when nothing
        /// is cached yet.
        /// </summary>
        public IBizPartList QueryPartComponentLeafByDesignBill() {
            CBizPartList aElementList = null;
            if (m_IsLoadComponent) {
                aElementList = new CBizPartList();
                if (m_PartComponents != null) {
                    foreach (CBizPart item in m_PartComponents) {
                        this.FindPartLeaf(item, ref aElementList);
                    }
                }
            }
            else {
                this.QueryPartComponentTreeByDesignBill();
                aElementList = (CBizPartList)this.QueryPartComponentLeafByDesignBill();
            }
            return aElementList;
        }

        /// <summary>
        /// Not cached: each call goes to the area, which must be a CDocumentArea.
        /// </summary>
        public IClientDataTable QueryBizPartComponent() {
            return ((CDocumentArea)Area).QueryBizPartComponent(this);
        }
        public IClientDataTable QueryBizPartComponentByDesignBill() {
            return ((CDocumentArea)Area).QueryBizPartComponentByDesignBill(this);
        }

        /// <summary>
        /// Depth-first collection in child order, where a leaf is a part with ElementCount 0 (not
        /// IsLeaf). For example, A with children B and C, and C with children D and E, yields B, D
        /// and E.
        /// </summary>
        private void FindPartLeaf(IBizPart ABizPart, ref CBizPartList ABizPartList) {
            if (ABizPart.ElementCount == 0) {
                ABizPartList.Add(ABizPart);
            }
            else {
                for (int i = 0; i < ABizPart.ElementCount; i++) {
                    IBizPart tmpBizPart = ABizPart.Elements(i);
                    FindPartLeaf(tmpBizPart, ref ABizPartList);
                }
            }
        }

        /// <summary>
        /// UI expansion state kept in a field only; it is not stored in the row.
        /// </summary>
        public bool IsExpand {
            get { return m_IsExpand; }
            set { m_IsExpand = value; }
        }
        #region 私有 处理PartDefine
        /// <summary>
        /// The value starts as an empty string and is returned unchanged unless SafeGetValue
        /// assigns it through ref.
        /// </summary>
        private string GetPartStringPropValue(IPart APart, string APropName) {
            string value = string.Empty;
            APart.Properties.SafeGetValue(
                APropName, ref value);
            return value;
        }
        /// <summary>
        /// The value starts at 0 and is returned unchanged unless SafeGetValue assigns it through
        /// ref.
        /// </summary>
        private double GetPartNumberPropValue(IPart APart, string APropName) {
            double value = 0;
            APart.Properties.SafeGetValue(
                APropName, ref value);
            return value;
        }
        /// <summary>
        /// Looks the name up in the part's PropertyDefines; the result is empty when the part has
        /// no define or the property is not defined.
        /// </summary>
        private string GetPartPropDisplayName(IPart APart, string APropName) {
            string vRet = string.Empty;
            IPropertyDefine propDef = null;
            if (APart.PartDefine != null) {
                if (APart.PartDefine.PropertyDefines.Find(APropName, out propDef))
                    vRet = propDef.DisplayName;
            }
            return vRet;
        }
        /// <summary>
        /// Copies an IPart into this row. ID and PartID both become APart.ID, the full property
        /// list is serialized into PropData, and selected properties go into columns by fixed names
        /// ("node" fills Remark). Empty display names for d1 to d3 make GenericSizeSpec leave those
        /// dimensions out. Grouping tags are set only for ProductGroup and Part kinds.
        /// </summary>
        private void SavePartProperty(IPart APart) {
            this.PartID = APart.ID;
            this.ID = APart.ID;
            this.PartBitmap = APart.PartBitmap;
            this.PartDefineID = APart.PartDefineID;
            this.DesignerID = APart.DesignerID;
            this.DesignData = APart.DesignData;
            this.BrandID = APart.BrandID;
            this.ProductKind = APart.ProductKind;
            this.IsCreatedByEditor = APart.IsCreatedByEditor;
            this.IsShow = APart.IsShow;
            this.IsVirtual = APart.IsVirtual;
            ExDataTable tbl = null;
            SavePartPropToDataRow(APart.Properties, out tbl);
            if(tbl != null)
            {
                this.PropData = tbl.Vdata;
            }

            this.Price = GetPartNumberPropValue(APart, "price");
            this.Code = GetPartStringPropValue(APart, "code");
            this.Name = GetPartStringPropValue(APart, "name");
            this.SizeSpec = GetPartStringPropValue(APart, "sizespec");
            this.ColorCode = GetPartStringPropValue(APart, "color");
            this.ProcessMode = GetPartStringPropValue(APart, "process_mode");
            this.Remark = GetPartStringPropValue(APart, "node");
            this.Unit = GetPartStringPropValue(APart, "unit");
            this.D1 = GetPartNumberPropValue(APart, "d1");
            this.D2 = GetPartNumberPropValue(APart, "d2");
            this.D3 = GetPartNumberPropValue(APart, "d3");

            this.D1Name = GetPartPropDisplayName(APart, "d1");
            this.D2Name = GetPartPropDisplayName(APart, "d2");
            this.D3Name = GetPartPropDisplayName(APart, "d3");
            IPartProperty propDefine = null;
            if (APart.ProductKind == EProductKind.ProductGroup) {
                this.GroupIndex = 9999;
                this.ItemTag = 9999;
                this.DetailitemTag = 9999;
            }
            else if (APart.ProductKind == EProductKind.Part) {
                // The null propDefine is passed by value; GetConfigValue only uses its own copy as
                // the out target of Find.
                this.GroupIndex = GetConfigValue(APart, propDefine, "group_index");
                this.ItemTag = GetConfigValue(APart, propDefine, "item_tag");
                this.DetailitemTag = GetConfigValue(APart, propDefine, "detailitem_tag");
            }
        }

        /// <summary>
        /// A missing property gives 9999, a value of "0", "NULL" or "" gives 999, and anything else
        /// is converted to int, so "12" gives 12.
        /// </summary>
        private int GetConfigValue(IPart APart, IPartProperty PropDefine, string FiledValue) {
            string value = string.Empty;
            if (APart.Properties.Find(FiledValue, out PropDefine)) {

                if (PropDefine.Value.ToString() == "0")
                    return 999;
                else if (PropDefine.Value.ToString() == "NULL" || PropDefine.Value.ToString() == "")
                    return 999;
                else
                    return ExConvert.ToInt32(PropDefine.Value);
            }
            else
                return 9999;

        }

        /// <summary>
        /// 保存部件属性
        /// </summary>
        /// <param name="AProperties"></param>
        /// <param name="AdtbPartProp"></param>
        private void SavePartPropToDataRow(IPartPropertyList AProperties, out ExDataTable AdtbPartProp) {
            CPartCommonHelper.CreatePatrPropertySchemaV1(out AdtbPartProp);
            for (int i = 0; i < AProperties.Count; i++) {
                try {
                IPartProperty tmpProperty = AProperties.Items(i);
                string tmpName = tmpProperty.Name;
                string tmpValue = string.Empty;
                DataRow lRow = AdtbPartProp.NewRow();
                AdtbPartProp.Rows.Add(lRow);
                lRow["m_Name"] = tmpName;
                if (tmpProperty is CReferenceProperty) {
                    lRow["m_type"] = (int)PartPropertyType.Reference;
                    tmpValue = ((CReferenceProperty)tmpProperty).ReferenceName;
                }
                else {
                    lRow["m_type"] = tmpProperty.ValueType;
                    tmpValue = tmpProperty.StringValue;
                }
                lRow["m_string_value"] = tmpValue;
                }
                catch {
                }
            }
            AdtbPartProp.AcceptChanges();
        }
        /// <summary>
        /// The reverse of SavePartProperty: it copies the row fields into the CPart, then
        /// deserializes m_properties with ExDataTable.SetData, skipping this step when there is no
        /// row or no stored bytes.
        /// </summary>
        private void LoadPartProperty(CPart APart) {
            APart.ID = this.PartID;
            APart.BrandID = this.BrandID;
            APart.DesignerID = this.DesignerID;
            APart.DesignData = this.DesignData;
            APart.IsCreatedByEditor = this.IsCreatedByEditor;
            APart.ProductKind = this.ProductKind;
            APart.IsShow = this.IsShow;
            APart.IsVirtual = this.IsVirtual;

            if (this.Row != null) {////bms模式下 没有产品属性
                byte[] tmpByte = ExConvert.ToBytes(Row["m_properties"]);
                if (tmpByte != null) {
                    DataTable tbl = ExDataTable.SetData(tmpByte);
                    LoadPartPropFromDataRow(APart, tbl);
                }
            }
        }

        /// <summary>
        /// Recreates String, Boolean, Number and Reference properties from the stored rows. Boolean
        /// values are converted with ExConvert, and a reference gets back only its ReferenceName.
        /// CheckMethodParameters decides whether any work is done.
        /// </summary>
        internal void LoadPartPropFromDataRow(CPart APart, DataTable ABizPartProps) {
            object[] para = { APart, ABizPartProps };
            if (CCommonOperation.CheckMethodParameters(para)) {
                CPartProperty tmpPartProp = null;


                foreach (DataRow drBizPartProp in ABizPartProps.Rows) {
                    //常规属性
                    string tmpName = drBizPartProp["m_Name"].ToString();
                    PartPropertyType tmpType =
                                        (PartPropertyType)ExConvert.ToInt32(drBizPartProp["m_type"]);
                    if (tmpType == PartPropertyType.String) {
                        tmpPartProp = new CStringProperty(tmpName);
                        tmpPartProp.Value = drBizPartProp["m_string_value"];
                    }
                    else if (tmpType == PartPropertyType.Boolean) {
                        tmpPartProp = new CBooleanProperty(tmpName);
                        tmpPartProp.Value = ExConvert.ToBoolean(drBizPartProp["m_string_value"]);
                    }
                    else if (tmpType == PartPropertyType.Number) {
                        tmpPartProp = new CNumberProperty(tmpName);
                        tmpPartProp.Value = drBizPartProp["m_string_value"];
                    }
                    else if (tmpType == PartPropertyType.Reference) {
                        tmpPartProp = new CReferenceProperty(tmpName);
                        ((CReferenceProperty)tmpPartProp).ReferenceName =
                                                drBizPartProp["m_string_value"].ToString();
                    }
                    APart.Properties.Add(tmpPartProp);
                }
                // Called once, after every stored property has been added, so it sees the complete
                // list.
                APart.Properties.FixedReference();

            }
        }
        #endregion

        #region 用于生成新数据对象的方法签名
        /// <summary>
        /// 向部件元素集合中增加元素
        /// </summary>
        /// <param name="ABizPart"></param>
        public void AddElement(IBizPart ABizPart) {
            InnerAddElement(ABizPart);
            ABizPart.ParentPart = this;
            ABizPart.ProjectID = this.ProjectID;
            ABizPart.PartDocID = this.PartDocID;
            ABizPart.Area = this.Area;
        }
        /// <summary>
        /// Creates the list on first use and links the child only through SetParent, writing no
        /// columns. RowToObject relies on this because rows loaded from data already carry those
        /// values.
        /// </summary>
        private void InnerAddElement(IBizPart ABizPart) {
            if (this.m_ElementList == null) {
                m_ElementList = new List<IBizPart>();
            }
            m_ElementList.Add(ABizPart);
            ABizPart.SetParent(this);
        }

        /// <summary>
        /// 创建部件元素
        /// </summary>
        /// <returns></returns>
        public IBizPart AddElement() {
            IBizPart lBizPart = this.CreateElement();
            this.AddElement(lBizPart);
            return lBizPart;
        }
        public IBizPart CreateElement() {
            return CreateElementObject();
        }

        /// <summary>
        /// Throws when no IBizPartController was supplied; otherwise the service creates the part
        /// for this same area.
        /// </summary>
        public CBizPart CreateElementObject() {
            CBizPart tmpBizPart = null;
            if (m_BizPartSvc == null) {
                throw new Exception(GetLocalString("没有设置业务部件服务，不能创建业务部件！"));
            }
            tmpBizPart = m_BizPartSvc.CreateBizPart(m_Area);
            return tmpBizPart;
        }

        /// <summary>
        /// 根据部件创建业务部件对象
        /// </summary>
        /// <param name="APart"></param>
        public void CreateBy(IPart APart) {
            SavePartProperty(APart);
            if (APart.ProductKind == EProductKind.ProductGroup) {
                for (int i = 0; i < APart.ElementCount; i++) {
                    IPart tmpPart = APart.Elements(i);
                    CBizPart newPart = this.CreateElementObject();
                    // The child is added before its CreateBy, so its project, document, area and
                    // parent id are in place before it fills itself and creates its own children.
                    this.AddElement(newPart);
                    newPart.CreateBy(tmpPart);
                    for (int q = 0; q < tmpPart.AccessoryCount; q++) {
                        CBizPart newPart2 = this.CreateElementObject();
                        this.AddElement(newPart2);
                        newPart2.CreateBy(tmpPart.Accessories(q));
                        newPart2.HostPartID = tmpPart.ID;
                    }
                }
            }
            else if (APart.ProductKind == EProductKind.Product) {
                throw new Exception("不被允许的程序调用ReCreate(IPart APart)，Part不应有产品组类型");
            }
        }
        /// <summary>
        /// 当通过数据集生成时使用
        /// </summary>
        /// <param name="ARow"></param>
        public override void RowToObject(DataRow ARow) {
            DataTable tmpTable = ARow.Table;
            base.Row = ARow;
            ARow["m_object"] = this;
            //创建子部件
            string strFilter = string.Format("{0} = '{1}'", "m_parent_part_id", this.PartID);
            DataRow[] childRows = tmpTable.Select(strFilter);
            if (childRows.Length > 0) {
                foreach (DataRow item in childRows) {
                    CBizPart tmpChild = new CBizPart(this.Area, this.OnQueryPartDefineByID);
                    tmpChild.RowToObject(item);
                    this.InnerAddElement(tmpChild);
                }
            }
        }

        /// <summary>
        /// Returns null when no PartDefine resolves. Children without HostPartID become elements
        /// first. Children with a HostPartID are then attached as accessories to the first element
        /// whose ID matches ignoring case, so the list order does not matter, and an accessory
        /// whose host is not found is not added. Each child's part comes from its own GetPart.
        /// </summary>
        public IPart GetPart() {
            CPart aPart = null;
            if (this.PartDefine != null) {
                aPart = new CPart(this.PartDefine);
                aPart.ID = this.PartID;
                this.LoadPartProperty(aPart);
                if (this.m_ElementList != null) {
                    List<IBizPart> lAccessoryList = null;
                    for (int i = 0; i < this.m_ElementList.Count; i++) {
                        IBizPart item = this.m_ElementList[i];
                        if (string.IsNullOrEmpty(item.HostPartID)) {
                            IPart tmpPart = item.GetPart();
                            aPart.AddElement(tmpPart);
                        }
                        else {
                            if (lAccessoryList == null)
                                lAccessoryList = new List<IBizPart>();
                            lAccessoryList.Add(item);
                        }
                    }
                    if (lAccessoryList != null) {
                        for (int i = 0; i < lAccessoryList.Count; i++) {
                            IBizPart item = lAccessoryList[i];
                            for (int q = 0; q < aPart.ElementCount; q++) {
                                if (item.HostPartID.Equals(aPart.Elements(q).ID, StringComparison.OrdinalIgnoreCase)) {
                                    IPart tmpPart = item.GetPart();
                                    aPart.Elements(q).AddAccessory(tmpPart);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return aPart;
        }
        /// <summary>
        /// Changes only the in-memory link, leaving m_parent_part_id as it is.
        /// </summary>
        public void SetParent(IBizPart AParent) {
            this.m_ParentPart = AParent;
        }
        /// <summary>
        /// 重新创建对象构成
        /// </summary>
        /// <param name="APart"></param>
        public void ReCreate(IPart APart) {
            this.m_IsOutputLog = true;
            this.WriteErrorLog("ReCreate");
            this.DeleteChild();
            CreateBy(APart);
        }
        /// <summary>
        /// 移除子部件
        /// </summary>
        public void DeleteChild() {
            if (m_ElementList != null) {
                for (int i = 0; i < this.ElementCount; i++) {
                    CBizPart tmpPart = (CBizPart)m_ElementList[i];
                    tmpPart.Row.Delete();
                    tmpPart.DeleteChild();
                }
                m_ElementList.Clear();
            }
        }

        /// <summary>
        /// 接受编辑成功，将数据成功后调用此方法
        /// </summary>
        public override void AcceptChanges() {
            base.AcceptChanges();
            if (m_ElementList != null) {
                for (int i = 0; i < this.ElementCount; i++) {
                    CBizPart tmpPart = (CBizPart)this.m_ElementList[i];
                    tmpPart.AcceptChanges();
                }
            }
        }
        #endregion

        /// <summary>
        /// Same as RemoveChildren: the list and the parent link change, but the row and its parent
        /// id column do not.
        /// </summary>
        public void RemoveElement(IBizPart ABizPart) {
            RemoveChildren(ABizPart);
        }
        #endregion
    }
}
