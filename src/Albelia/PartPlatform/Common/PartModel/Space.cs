/*
 * Models a rectangular region of a part. The region can be divided along one axis into an ordered
 * row or column of child spaces separated by splitters, and it can own a front and a back root
 * space. Its inner bounds come from the parent's inner bounds minus this space's per-side panel
 * thickness and blank gap. Split, SplitToParent, Delete and RemoveSplitterAt keep the child list
 * and splitter list in step, so splitter i lies between child i and child i+1 and is linked both
 * ways through Side1/Side2. AdjustChildSpaceSize moves splitters from the stored scales.
 * ReadProperty, ReadSubObject and WriteStream persist the tree, and m_IsAdjustingChildSize makes
 * CheckSize skip its checks while sizes are being rebuilt.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Common.PartModel {
	/// <summary>
    /// 空间
	/// </summary>
	[System.Serializable, ClassInterface(ClassInterfaceType.None)]
	public abstract class Space : SpaceObject, ISpace {
        //内径只是特指本身的内径，并不需要对外径做特殊定义。
        //外径则包括本身的外径，和两个背板和正面背板的厚度。
        protected static readonly string PropName_LeftThickness = "LeftThickness";
        protected static readonly string PropName_RightThickness = "RightThickness";
        protected static readonly string PropName_TopThickness = "TopThickness";
        protected static readonly string PropName_BottomThickness = "BottomThickness";
        protected static readonly string PropName_BackThickness = "BackThickness";
        protected static readonly string PropName_FrontThickness = "FrontThickness";

        /// <summary>
        /// Property names for the per-side blank gaps; together with the thickness names above,
        /// they are matched case-insensitively by ReadProperty and written by WriteSideThickness
        /// only when the value is nonzero.
        /// </summary>
        protected static readonly string PropName_LeftBlank = "LeftBlank";
        protected static readonly string PropName_RightBlank = "RightBlank";
        protected static readonly string PropName_TopBlank = "TopBlank";
        protected static readonly string PropName_BottomBlank = "BottomBlank";
        protected static readonly string PropName_BackBlank = "BackBlank";
        protected static readonly string PropName_FrontBlank = "FrontBlank";

        /// <summary>
        /// m_Side1 is the splitter before this space (left or top), and this space is that
        /// splitter's Space2; m_Side2 is the splitter after it, and this space is its Space1. Both
        /// are null at the ends of a chain, or when the space is not split from siblings.
        /// </summary>
        private SpaceSplitter m_Side1;
        private SpaceSplitter m_Side2;
        /// <summary>
        /// A proportional weight when m_IsFixedSize is false, or a fixed length when it is true
        /// (ScaleStr then carries an "mm" suffix). The default of 1 gives equal shares to pieces
        /// that were never given a scale.
        /// </summary>
        private double m_Scale = 1;
        private int m_Precision = 1;

        //是否正在调整子空间
        private bool m_IsAdjustingChildSize = false;

        /// <summary>
        /// Kept in step by Split, SplitToParent, Delete and RemoveSplitterAt: with n children there
        /// are n-1 splitters, and splitter i separates child i from child i+1. All children share
        /// one orientation, which Split enforces.
        /// </summary>
        private List<Space> m_SubSpaceList = new List<Space>();
        private List<SpaceSplitter> m_SubSplitterList = new List<SpaceSplitter>();

        //是否间隔距离固定
        private bool m_IsFixedSize = false;
        protected eDivideOrientation m_Orientation;

        /// <summary>
        /// Both stay null until the FrontSpace/BackSpace getters or ReadSubObject create them.
        /// Traversal methods skip them while they are null.
        /// </summary>
        private CFrontRootSpace m_FrontSpace;
        private CBackRootSpace m_BackSpace;

        /// <summary>
        /// Six entries each, indexed by the integer value of eSpaceSide, one per face. Entries that
        /// are never set stay 0, and WriteSideThickness writes only nonzero entries.
        /// </summary>
        private double[] m_InnerSideThickness = new double[6];
        private double[] m_BlankSideThickness = new double[6];

        protected Space()
            : base() {
        }

        /// <summary>
        /// Split and SplitToParent call this on a child space to make the splitter that will follow
        /// that space in the chain.
        /// </summary>
        protected abstract SpaceSplitter CreateSplitter();

        #region ISpace 成员
        /// <summary>
        /// The public extent members (Width through Back) report inner measurements, so sizes
        /// exposed through ISpace exclude this space's side thickness and blank gaps.
        /// </summary>
        public override double Width {
            get { return this.InnerWidth; }
        }

        public override double Height {
            get { return this.InnerHeight; }
        }

        public override double Depth {
            get { return this.InnerDepth; }
        }

        public override double Left {
            get { return this.InnerLeft; }
        }

        public override double Right {
            get { return this.InnerRight; }
        }

        public override double Top {
            get { return this.InnerTop; }
        }

        public override double Bottom {
            get { return this.InnerBottom; }
        }

        public override double Front {
            get { return this.InnerFront; }
        }

        public override double Back {
            get { return this.InnerBack; }
        }

        /// <summary>
        /// Front and back come straight from the parent. A Space therefore shares its parent's
        /// front/back extent, while left/right/top/bottom are bounded by its splitters.
        /// </summary>
        public override double SpaceBack {
            get { return Parent.SpaceBack; }
        }

        public override double SpaceFront {
            get { return Parent.SpaceFront; }
        }

        public override double SpaceWidth {
            get { return SpaceRight - SpaceLeft; }
        }

        public override double SpaceHeight {
            get { return SpaceTop - SpaceBottom; }
        }

        public override double SpaceDepth {
            get { return SpaceBack - SpaceFront; }
        }

        /// <summary>
        /// Back is the larger coordinate, so both back thickness and back blank are subtracted.
        /// Example: parent InnerBack 500, back thickness 18, blank 5 gives 477. InnerFront adds the
        /// same kinds of values to the parent's InnerFront.
        /// </summary>
        public override double InnerBack {
            get {
                return Parent.InnerBack - GetInnerSideThickness(eSpaceSide.rssBack) - GetBlankSideThickness(eSpaceSide.rssBack);
            }
        }

        public override double InnerFront {
            get {
                return Parent.InnerFront + GetInnerSideThickness(eSpaceSide.rssFront) + GetBlankSideThickness(eSpaceSide.rssFront);
            }
        }

        public override double InnerWidth {
            get { return this.InnerRight - this.InnerLeft; }
        }

        public override double InnerHeight {
            get { return this.InnerTop - this.InnerBottom; }
        }

        public override double InnerDepth {
            get { return this.InnerBack - this.InnerFront; }
        }

        /// <summary>
        /// Counts only the blank gap, not the panel thickness. Example: parent InnerFront 10, front
        /// blank 2, front thickness 18 gives ValidSpaceFront 12, while InnerFront is 30. If both
        /// values are 0, the parent's value is inherited unchanged.
        /// </summary>
        public override double ValidSpaceFront {
            get {
                double result;
                double blankThickness = GetBlankSideThickness(eSpaceSide.rssFront);
                if (blankThickness == 0 && GetInnerSideThickness(eSpaceSide.rssFront) == 0) {
                    //说明是与正面背板相连的带挡板的空间，则此处的值应该等于与正面背板连线的节点的值
                    result = Parent.ValidSpaceFront;
                }
                else {
                    result = Parent.InnerFront + blankThickness;
                }
                return result;
            }
        }

        /// <summary>
        /// The back-side mirror of ValidSpaceFront: the blank is subtracted from the parent's
        /// InnerBack, or the parent's ValidSpaceBack is used when back blank and back thickness are
        /// both 0.
        /// </summary>
        public override double ValidSpaceBack {
            get {
                double result;
                double blankThickness = GetBlankSideThickness(eSpaceSide.rssBack);
                if (blankThickness == 0 && GetInnerSideThickness(eSpaceSide.rssBack) == 0) {
                    //说明是与反面背板相连的带挡板的空间，则此处的值应该等于与反面背板连线的节点的值
                    result = Parent.ValidSpaceBack;
                }
                else {
                    result = Parent.InnerBack - blankThickness;
                }
                return result;
            }
        }

        /// <summary>
        /// These select along the split axis. A horizontal space stacks vertically and measures
        /// from its top, using top and height; any other orientation uses left and width.
        /// </summary>
        protected double ValidPos {
            get {
                double result;
                if (this.Orientation == eDivideOrientation.soHorz) {
                    result = ValidSpaceTop;
                }
                else {
                    result = ValidSpaceLeft;
                }
                return result;
            }
        }

        protected double ValidSize {
            get {
                double result;
                if (this.Orientation == eDivideOrientation.soHorz) {
                    result = ValidSpaceHeight;
                }
                else {
                    result = ValidSpaceWidth;
                }
                return result;
            }
        }
        #endregion

        /// <summary>
        /// 获取子空间的个数
        /// </summary>
        public int SubSpaceCount {
            get {
                return m_SubSpaceList.Count;
            }
        }

        /// <summary>
        /// 获取空间的分割条的个数
        /// </summary>
        public int SplitterCount {
            get {
                return m_SubSplitterList.Count;
            }
        }

        /// <summary>
        /// 得到左侧或者上侧的长度是否分割条
        /// </summary>
        public SpaceSplitter Side1 {
            get { return m_Side1; }
        }

        /// <summary>
        /// 得到右侧或者下边的长度是否分割条
        /// </summary>
        public SpaceSplitter Side2 {
            get { return m_Side2; }
        }

        /// <summary>
        /// 得到此空间内表面的长度或者宽度
        /// </summary>
        public double InnerSize {
            get {
                double result;
                if (this.Orientation == eDivideOrientation.soHorz) {
                    result = InnerHeight;
                }
                else {
                    result = InnerWidth;
                }
                return result;
            }
        }

        /// <summary>
        /// 得到此空间顶部位置或者左侧位置
        /// </summary>
        public double InnerPos {
            get {
                double result;
                if (this.Orientation == eDivideOrientation.soHorz) {
                    result = InnerTop;
                }
                else {
                    result = InnerLeft;
                }
                return result;
            }
        }

        /// <summary>
        /// 得到此空间的长度或者宽度。会比 PartModel 中的“长度宽度”大一些，因为没有包括板材的厚度。
        /// </summary>
        public double Size {
            get {
                double result;
                if (this.Orientation == eDivideOrientation.soHorz) {
                    result = SpaceHeight;
                }
                else {
                    result = SpaceWidth;
                }
                return result;
            }
        }

        /// <summary>
        /// 分割比例
        /// </summary>
        public string ScaleStr {
            // Example: a fixed-size space with m_Scale 300 gives "300mm", and a proportional one
            // with m_Scale 2 gives "2". Reading this back through the setter restores both fields.
            get {
                string result = m_Scale.ToString();
                if (m_IsFixedSize) {
                    return result + "mm";
                }
                else {
                    return result;
                }
            }
            set {
                // ParseScaleStr writes both m_IsFixedSize and m_Scale, so assigning this property
                // is how ReadProperty restores the "scale" value that WriteStream stores.
                CSplitFactors.ParseScaleStr(value, out m_IsFixedSize, out m_Scale);
            }
        }

        /// <summary>
        /// 得到此空间顶部位置或者左侧位置
        /// </summary>
        protected virtual double Pos {
            get {
                double result;
                if (this.Orientation == eDivideOrientation.soHorz) {
                    result = SpaceTop;
                }
                else {
                    result = SpaceLeft;
                }
                return result;
            }
        }

        public int Precision {
            get {
                return m_Precision;
            }
        }

        public override eDivideOrientation Orientation {
            get {
                return m_Orientation;
            }
        }

        /// <summary>
        /// Tries ABaseName followed by 1, 2, 3 and so on, returning the first name that nothing
        /// under ARoot already uses. Example: if "Space1" and "Space2" exist, the result is
        /// "Space3". Each try searches the whole tree.
        /// </summary>
        internal static string FindUniqueName(Space ARoot, string ABaseName) {
            int index = 1;
            string name = ABaseName + index.ToString();
            while (ARoot.FindChildObject(name) != null) {
                ++index;
                name = ABaseName + index.ToString();
            }
            return name;
        }

        internal ISpaceObject FindChildObject(string AName) {
            // Depth-first search: this space's own name (case-sensitive), then its splitters
            // (case-insensitive), then each child subtree in order, then the front root space,
            // then the back root space. The first match wins, and null means no match.
            if (String.Equals(this.Name, AName)) {
                return this;
            }
            else {
                for (int i = 0; i < this.SplitterCount; ++i) {
                    if (String.Equals(GetSplitters(i).Name, AName, StringComparison.OrdinalIgnoreCase)) {
                        return GetSplitters(i);
                    }
                }
                //在子空间中查找
                ISpaceObject result = null;
                for (int i = 0; i < SubSpaceCount; ++i) {
                    result = GetChildSpaces(i).FindChildObject(AName);
                    if (result != null) {
                        return result;
                    }
                }
                //在 前空间 中查找
                if (m_FrontSpace != null) {
                    result = m_FrontSpace.FindChildObject(AName);
                    if (result != null) {
                        return result;
                    }
                }
                //在 反面 空间中查找
                if (m_BackSpace != null) {
                    result = m_BackSpace.FindChildObject(AName);
                    if (result != null) {
                        return result;
                    }
                }
                return null;
            }
        }
        private void CheckChildObjectName(SpaceObject AChild) {
            if (String.IsNullOrEmpty(AChild.Name)) {
                // Only empty names are replaced, so names set before insertion, such as those from
                // ReadSubObject, survive. The first character of ClassName is dropped: "CSpace"
                // yields "Space1", "Space2" and so on, unique across the whole root tree.
                AChild.Name = Space.FindUniqueName(this.GetRootSpace(), AChild.ClassName.Substring(1));
            }
        }

        /// <summary>
        /// 插入一个子空间
        /// </summary>
        /// <param name="AIndex">插入的位置</param>
        /// <param name="ASpaceObj"></param>
        private void InsertChild(int AIndex, Space ASpaceObj) {
            // The name is checked against the root tree before the object joins the list, then
            // SetParent attaches it. The other Insert/Add helpers follow the same order.
            CheckChildObjectName(ASpaceObj);
            m_SubSpaceList.Insert(AIndex, ASpaceObj);
            ASpaceObj.SetParent(this);
        }

        /// <summary>
        /// 添加一个子空间
        /// </summary>
        /// <param name="ASpaceObj"></param>
        private void AddChild(Space ASpaceObj) {
            CheckChildObjectName(ASpaceObj);
            m_SubSpaceList.Add(ASpaceObj);
            ASpaceObj.SetParent(this);
        }

        /// <summary>
        /// 在指定位置插入一个分割条
        /// </summary>
        /// <param name="AIndex">插入的位置</param>
        /// <param name="ASplitterObj">要插入的分割条对象</param>
        private void InsertSplitter(int AIndex, SpaceSplitter ASplitterObj) {
            CheckChildObjectName(ASplitterObj);
            m_SubSplitterList.Insert(AIndex, ASplitterObj);
            ASplitterObj.SetParent(this);
        }

        /// <summary>
        /// 往里加分隔条
        /// </summary>
        /// <param name="ASplitter">分隔条</param>
        /// <returns></returns>
        private int AddSpliter(SpaceSplitter ASplitter) {
            CheckChildObjectName(ASplitter);
            m_SubSplitterList.Add(ASplitter);
            ASplitter.SetParent(this);
            // Always returns 1; callers ignore the value.
            return 1;
        }

        /// <summary>
        /// 从子空间列表里面删除
        /// 此方法不会调用子空间的Free方法，由 Delete 方法等调用此方法的调用者确定如何操作子空间
        /// </summary>
        /// <param name="AChildSpaceObj">子空间</param>
        private void RemoveChild(Space AChildSpaceObj) {
            // Only the list entry is removed. Sibling links and the removed space's parent pointer
            // are left as they are, so callers must relink the neighbouring splitters first, as
            // Delete does.
            m_SubSpaceList.Remove(AChildSpaceObj);
        }

        /// <summary>
        /// 从子空间列表里面删除
        /// 此方法不会调用子空间的Free方法，由 Delete 方法等调用此方法的调用者确定如何操作子空间
        /// </summary>
        /// <param name="ASplitterObj">子空间</param>
        private void RemoveSplitter(SpaceSplitter ASplitterObj) {
            m_SubSplitterList.Remove(ASplitterObj);
        }

        public bool CheckSize() {
            // While Split, SplitToParent or AdjustChildSpaceSize rebuilds this space's children,
            // the check returns true at once, so intermediate splitter positions are not
            // validated.
            if (m_IsAdjustingChildSize) {
                return true;
            }

            bool result = true;
            // A non-positive inner width or height raises an exception instead of returning false.
            // Otherwise each child subtree is checked in turn, stopping at the first false.
            if (this.InnerWidth <= 0 || this.InnerHeight <= 0) {
                result = false;
                throw new Exception("InnerWidth 或者 InnerHeight 小於0");
            }
            if (result) {
                for (int i = 0; i < this.SubSpaceCount; i++) {
                    result = GetChildSpaces(i).CheckSize();
                    if (!result) {
                        break;
                    }
                }
            }
            return result;
        }

        internal void LinkSplitter1(SpaceSplitter ASplitterObj) {
            // Besides storing the splitter, this points the splitter's Space2 back at this space,
            // unless it already does. Passing null clears Side1 without touching any splitter.
            m_Side1 = ASplitterObj;
            if (Side1 != null && Side1.Space2 != this) {
                Side1.LinkSpace2(this);
            }
        }

        internal void LinkSplitter2(SpaceSplitter ASplitterObj) {
            // The after-side counterpart of LinkSplitter1: the splitter's Space1 is made to point
            // at this space. Null clears Side2 only.
            m_Side2 = ASplitterObj;
            if (Side2 != null && Side2.Space1 != this) {
                Side2.LinkSpace1(this);
            }
        }

        /// <summary>
        /// Both overrides answer the part-facing thickness queries from this space's own per-side
        /// arrays.
        /// </summary>
        protected override double GetSpaceInnerSideThicknessForPart(eSpaceSide ASide) {
            return GetInnerSideThickness(ASide);
        }

        protected override double GetSpaceBlankSideThicknessForPart(eSpaceSide ASide) {
            return GetBlankSideThickness(ASide);
        }

        public override string ClassName {
            get { return "CSpace"; }
        }

        public override bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType) {
            // AType is set to ByName before the checks. Side1 and Side2 are therefore stored as
            // splitter names and resolved by name when read, matching WriteStream, which writes
            // Side1.Name and Side2.Name.
            AType = ePartPropertyReferenceType.ByName;
            if (APropetyName.Equals("side1", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            else if (APropetyName.Equals("side2", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            else {
                return base.IsReferenceProperty(APropetyName, out AType);
            }
        }

        public override int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader) {
            // Property names are compared ignoring case. Every recognised property, and any that
            // falls through to the base, gives a return value of 1.
            if (strPropertyName.Equals("PersistentID", StringComparison.OrdinalIgnoreCase)) {
                //PersistentID 属性就是唯一识别码，此处为了方便不同模型的合并
                //把 PersistentID 属性作为 Name 属性使用
                this.Name = strPropertyValue;
            }
            else if (strPropertyName.Equals("scale", StringComparison.OrdinalIgnoreCase)) {
                // Going through ScaleStr lets a value such as "300mm" set both the fixed-size flag
                // and the length.
                this.ScaleStr = strPropertyValue;
            }
            else if (strPropertyName.Equals(PropName_LeftThickness, StringComparison.OrdinalIgnoreCase)) {
                SetInnerSideThickness(eSpaceSide.rssLeft, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_RightThickness, StringComparison.OrdinalIgnoreCase)) {
                SetInnerSideThickness(eSpaceSide.rssRight, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_TopThickness, StringComparison.OrdinalIgnoreCase)) {
                SetInnerSideThickness(eSpaceSide.rssTop, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_BottomThickness, StringComparison.OrdinalIgnoreCase)) {
                SetInnerSideThickness(eSpaceSide.rssBottom, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_BackThickness, StringComparison.OrdinalIgnoreCase)) {
                SetInnerSideThickness(eSpaceSide.rssBack, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_FrontThickness, StringComparison.OrdinalIgnoreCase)) {
                SetInnerSideThickness(eSpaceSide.rssFront, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_LeftBlank, StringComparison.OrdinalIgnoreCase)) {
                SetBlankSideThickness(eSpaceSide.rssLeft, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_RightBlank, StringComparison.OrdinalIgnoreCase)) {
                SetBlankSideThickness(eSpaceSide.rssRight, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_TopBlank, StringComparison.OrdinalIgnoreCase)) {
                SetBlankSideThickness(eSpaceSide.rssTop, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_BottomBlank, StringComparison.OrdinalIgnoreCase)) {
                SetBlankSideThickness(eSpaceSide.rssBottom, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_FrontBlank, StringComparison.OrdinalIgnoreCase)) {
                SetBlankSideThickness(eSpaceSide.rssFront, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else if (strPropertyName.Equals(PropName_BackBlank, StringComparison.OrdinalIgnoreCase)) {
                SetBlankSideThickness(eSpaceSide.rssBack, CPartPersistentStream.ToDouble(strPropertyValue));
            }
            else {
                base.ReadProperty(strPropertyName, strPropertyValue, AReader);
            }
            return 1;
        }

        public override void ReadReferenceProperty(string APropertyName, object AReference, IPartStreamReader AReader) {
            if (APropertyName.Equals("side1", StringComparison.OrdinalIgnoreCase)) {
                // The fields are assigned directly, not through LinkSplitter1/2, so no back-link
                // is set on the splitter here. A reference that is not a SpaceSplitter becomes
                // null through the as-cast.
                m_Side1 = AReference as SpaceSplitter;
            }
            else if (APropertyName.Equals("side2", StringComparison.OrdinalIgnoreCase)) {
                m_Side2 = AReference as SpaceSplitter;
            }
            else {
                base.ReadReferenceProperty(APropertyName, AReference, AReader);
            }
        }

        public override IPartPersistent ReadSubObject(string AClassName, string AName, IPartStreamReader AReader) {
            // The stored name is assigned before AddChild or AddSpliter, so CheckChildObjectName
            // keeps it, and only an empty stored name is replaced with a generated one. Objects
            // are appended, so the list order follows the order the sub-objects appear in the
            // stream.
            if (AClassName.Equals("CHorzSpace", StringComparison.OrdinalIgnoreCase)) {
                HorzSpace obj = new HorzSpace();
                obj.Name = AName;
                this.AddChild(obj);
                return obj;
            }
            else if (AClassName.Equals("CVertSpace", StringComparison.OrdinalIgnoreCase)) {
                VertSpace obj = new VertSpace();
                obj.Name = AName;
                AddChild(obj);
                return obj;
            }
            else if (AClassName.Equals("CHorzSplitter", StringComparison.OrdinalIgnoreCase)) {
                HorzSplitter obj = new HorzSplitter();
                obj.Name = AName;
                AddSpliter(obj);
                return obj;
            }
            else if (AClassName.Equals("CVertSplitter", StringComparison.OrdinalIgnoreCase)) {
                VertSplitter obj = new VertSplitter();
                obj.Name = AName;
                AddSpliter(obj);
                return obj;
            }
            else if (String.Equals(AClassName, "CFrontRootSpace", StringComparison.OrdinalIgnoreCase)) {
                // Any existing front or back root space is replaced by the one being read.
                // SetParent links it to this space before the name is set.
                m_FrontSpace = new CFrontRootSpace();
                m_FrontSpace.SetParent(this);
                m_FrontSpace.Name = AName;
                return m_FrontSpace;
            }
            else if (String.Equals(AClassName, "CBackRootSpace", StringComparison.OrdinalIgnoreCase)) {
                m_BackSpace = new CBackRootSpace();
                m_BackSpace.SetParent(this);
                m_BackSpace.Name = AName;
                return m_BackSpace;
            }
            else {
                return base.ReadSubObject(AClassName, AName, AReader);
            }
        }

        private void WriteSideThickness(IPartStreamWriter CurStream, string AInnerThicknessPropName, string ABlackThicknessPropName, eSpaceSide ASide) {
            // Zero values are skipped. A reader that never sees the property leaves the array
            // entry at 0, so a space whose entries were all 0 before writing reads back the same.
            double value = GetInnerSideThickness(ASide);
            if (value != 0) {
                CurStream.WriteValue(AInnerThicknessPropName, value);
            }

            value = GetBlankSideThickness(ASide);
            if (value != 0) {
                CurStream.WriteValue(ABlackThicknessPropName, value);
            }
        }

        public override int WriteStream(IPartStreamWriter CurStream) {
            // Write order: base properties, the six sides' thickness and blank, side1/side2
            // splitter names, scale, then sub-objects (splitters, child spaces, front root space,
            // back root space).
            base.WriteStream(CurStream);

            WriteSideThickness(CurStream, PropName_LeftThickness, PropName_LeftBlank, eSpaceSide.rssLeft);
            WriteSideThickness(CurStream, PropName_RightThickness, PropName_RightBlank, eSpaceSide.rssRight);
            WriteSideThickness(CurStream, PropName_TopThickness, PropName_TopBlank, eSpaceSide.rssTop);
            WriteSideThickness(CurStream, PropName_BottomThickness, PropName_BottomBlank, eSpaceSide.rssBottom);
            WriteSideThickness(CurStream, PropName_BackThickness, PropName_BackBlank, eSpaceSide.rssBack);
            WriteSideThickness(CurStream, PropName_FrontThickness, PropName_FrontBlank, eSpaceSide.rssFront);

            if (Side1 != null) {
                CurStream.WriteValue("side1", Side1.Name);
            }
            if (Side2 != null) {
                CurStream.WriteValue("side2", Side2.Name);
            }
            CurStream.WriteValue("scale", ScaleStr);
            // Lists are written in index order, and ReadSubObject appends in stream order. Reading
            // back therefore rebuilds the same splitter and child sequence, which keeps splitter i
            // between child i and i+1.
            for (int i = 0; i < m_SubSplitterList.Count; i++) {
                CurStream.WriteObject<SpaceSplitter>(m_SubSplitterList[i]);
            }
            for (int i = 0; i < m_SubSpaceList.Count; i++) {
                CurStream.WriteObject<Space>(GetChildSpaces(i));
            }
            if (m_FrontSpace != null) {
                CurStream.WriteObject<CFrontRootSpace>(m_FrontSpace);
            }
            if (m_BackSpace != null) {
                CurStream.WriteObject<CBackRootSpace>(m_BackSpace);
            }
            return 1;
        }

        private void ClearSubSpaceList() {
            m_SubSpaceList.Clear();
        }

        private void ClearSubSplitterList() {
            m_SubSplitterList.Clear();
        }

        private Space CreateChildSpace(eDivideOrientation AOrientation) {
            // Only soVert gives a VertSpace; any other orientation gives a HorzSpace.
            if (AOrientation == eDivideOrientation.soVert) {
                return new VertSpace();
            }
            else {
                return new HorzSpace();
            }
        }

        private void AssignScale(CSplitFactor AFactor) {
            // Copies both the fixed-size flag and the value from a factor. For fixed factors,
            // Value is what ScaleStr will later report with the "mm" suffix.
            m_IsFixedSize = AFactor.IsFixedSize;
            m_Scale = AFactor.Value;
        }

        private void SplitToParentSetNewSpaceScale(Space newSpace, CSplitFactor factor, double oldSpaceScale, double ScaleSum, bool oldSpaceIsFixedSize) {
            // If the space being split was fixed-size, every piece becomes fixed at its computed
            // Size, and likewise for any fixed factor. A proportional piece gets its share of the
            // old weight. Example: old scale 2, factors 1 and 3, ScaleSum 4 give 0.5 and 1.5, so
            // the pieces still weigh 2 together among the siblings.
            if (oldSpaceIsFixedSize) {
                newSpace.m_IsFixedSize = true;
                newSpace.m_Scale = factor.Size;
                return;
            }
            if (factor.IsFixedSize) {
                newSpace.m_IsFixedSize = true;
                newSpace.m_Scale = factor.Size;
                return;
            }
            newSpace.m_Scale = oldSpaceScale * factor.Value / ScaleSum;
            newSpace.m_IsFixedSize = false;
        }

        private void SplitToParent(CSplitFactors AFactors, double ASplitterThickness, eDivideOrientation AOrientation) {
            // Only a leaf whose orientation matches the request can be turned into siblings, and
            // at least two pieces are needed.
            if (SubSpaceCount > 0 || Orientation != AOrientation || AFactors.Count < 2) {
                throw new System.Exception("can not perform the operation SplitAndMergeToParent");
            }
            // Sizes are computed from this space's own valid extent, because the pieces replace it
            // in the parent's row or column.
            AFactors.Calculate(this.ValidSize, ASplitterThickness);
            Space parent = Parent;
            double oldScale = m_Scale;
            bool oldSpaceIsFixedSize = m_IsFixedSize;
            SpaceSplitter oldSide2 = Side2;
            // The position of this space among its siblings; new pieces go right after it in the
            // parent's lists.
            int curIndex = Parent.IndexOfChild(this);
            // The flag is set on this space, which keeps its place in the parent as the first
            // piece.
            m_IsAdjustingChildSize = true;
            try {
                // This space becomes the first piece, so it takes factor 0's scale.
                SplitToParentSetNewSpaceScale(this, AFactors[0], oldScale, AFactors.ScaleSum, oldSpaceIsFixedSize);

                Space preSpace = this;
                double pos = Pos;
                for (int i = 1; i < AFactors.Count; ++i) {
                    Space newSpace = CreateChildSpace(AOrientation);
                    SpaceSplitter spliter = newSpace.CreateSplitter();
                    spliter.Thickness = ASplitterThickness;
                    // Each new splitter goes after the previous piece and before the new one,
                    // linking both ways through LinkSplitter2/LinkSplitter1.
                    preSpace.LinkSplitter2(spliter);
                    newSpace.LinkSplitter1(spliter);
                    // The new space lands at curIndex+i and its splitter at curIndex+i-1. Example:
                    // splitting child 2 in three inserts spaces at 3 and 4 and splitters at 2 and
                    // 3, which pushes the old splitter after child 2 to index 4, between the last
                    // piece and the next sibling.
                    parent.InsertChild(curIndex + i, newSpace);
                    parent.InsertSplitter(curIndex + i - 1, spliter);
                    // Each splitter sits at the running position plus the previous piece's size;
                    // horizontal pieces run downward from the top. Example: vertical, Pos 100,
                    // first size 400 puts the splitter at 500.
                    pos += (AOrientation == eDivideOrientation.soHorz ? -1 : 1) * AFactors[i - 1].Size;
                    spliter.Pos = pos;
                    SplitToParentSetNewSpaceScale(newSpace, AFactors[i], oldScale, AFactors.ScaleSum, oldSpaceIsFixedSize);
                    preSpace = newSpace;
                }
                //恢复
                preSpace.LinkSplitter2(oldSide2);
            }
            finally {
                m_IsAdjustingChildSize = false;
            }
            // By now the last new piece has taken over the old Side2, so the chain reaches the
            // next sibling again. For proportional pieces, the parent then redistributes all its
            // children from their scales. For a fixed-size split, the positions set above are
            // kept.
            if (!oldSpaceIsFixedSize) {
                parent.AdjustChildSpaceSize();
            }
        }

        #region ISpace2020 成员
        public override bool CanDelete() {
            // Only a leaf can be deleted; a space that still has children reports false.
            return SubSpaceCount == 0;
        }

        /// <summary>
        /// 从父空间列表里面删除自己，并销毁自己
        /// </summary>
        /// <returns>删除成功返回true，否则返回 false</returns>
        public override bool Delete() {
            // Removes this space and one adjoining splitter from the parent, relinking its
            // neighbours. The space is not otherwise released. A space with no parent returns
            // false.
            bool result = CanDelete();
            if (result) {
                if (Parent == null) {//不能删除顶层空间
                    return false;
                }
                // With only two children, deleting one clears both lists, so the parent becomes a
                // leaf and the sibling is dropped as well.
                if (Parent.SubSpaceCount == 2) {
                    Parent.ClearSubSpaceList();
                    Parent.ClearSubSplitterList();
                }
                else {
                    SpaceSplitter oldSplitter = null;
                    // First child: the next space loses its Side1, and the splitter after this
                    // space is removed.
                    if (Side2 != null && Side1 == null) {
                        Side2.Space2.LinkSplitter1(null);
                        oldSplitter = Side2;
                    }
                    // Middle child: the splitter after this space is relinked to the space before
                    // it, and the splitter before this space is removed, so the previous and next
                    // spaces become neighbours.
                    if (Side2 != null && Side1 != null) {
                        Side2.LinkSpace1(Side1.Space1);
                        oldSplitter = Side1;
                    }
                    else if (Side2 == null && Side1 != null) {
                        // Last child: the previous space loses its Side2, and the splitter before
                        // this space is removed.
                        Side1.Space1.LinkSplitter2(null);
                        oldSplitter = Side1;
                    }
                    Parent.RemoveSplitter(oldSplitter);
                    Parent.RemoveChild(this);
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 使用此方法获取顶级父级根空间
        /// </summary>
        /// <returns></returns>
        public override Space GetRootSpace() {
            // Follows Parent links up to the space that has no parent.
            Space curSpace = this;
            while (curSpace.Parent != null) {
                curSpace = curSpace.Parent;
            }
            return curSpace;
        }

        /// <summary>
        /// 通过索引获取其下的子空间
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public Space GetChildSpaces(int AIndex) {
            // Returns null rather than throwing for an out-of-range index. Split relies on this
            // when it asks for the splitter before index 0 or after the last child.
            if (AIndex < 0 || AIndex >= m_SubSpaceList.Count) {
                return null;
            }
            else {
                return m_SubSpaceList[AIndex];
            }
        }

        /// <summary>
        /// 通过索引获取指定的分割条
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public SpaceSplitter GetSplitters(int AIndex) {
            if (AIndex < 0 || AIndex >= m_SubSplitterList.Count) {
                return null;
            }
            else {
                return m_SubSplitterList[AIndex];
            }
        }

        /// <summary>
        /// 查找子空间的索引
        /// </summary>
        /// <param name="ASpaceObj">子空间</param>
        /// <returns>子空间的索引指，如果不存在此子空间则返回 -1</returns>
        public int IndexOfChild(Space ASpaceObj) {
            return m_SubSpaceList.IndexOf(ASpaceObj);
        }

        /// <summary>
        /// 查找分割条的索引
        /// </summary>
        /// <param name="ASplitter">分割条对象</param>
        /// <returns>分割条的索引指，如果不存在此分割条则返回 -1</returns>
        public int IndexOfSplitter(SpaceSplitter ASplitter) {
            return m_SubSplitterList.IndexOf(ASplitter);
        }

        internal override void GetAllParts(AddPart addpart, double ARootHeight) {
            // A null callback returns at once. Parts are collected in this order: base, splitters,
            // child spaces, front root space, back root space.
            if (addpart == null) {
                return;
            }
            base.GetAllParts(addpart, ARootHeight);

            for (int i = 0; i < SplitterCount; i++) {
                GetSplitters(i).GetAllParts(addpart, ARootHeight);
            }

            for (int i = 0; i < SubSpaceCount; i++) {
                GetChildSpaces(i).GetAllParts(addpart, ARootHeight);
            }
            if (m_FrontSpace != null) {
                m_FrontSpace.GetAllParts(addpart, ARootHeight);
            }
            if (m_BackSpace != null) {
                m_BackSpace.GetAllParts(addpart, ARootHeight);
            }
        }

        /// <summary>
        /// 清除空间下的所有子空间
        /// </summary>
        public void Clear() {
            // Both lists are emptied without deleting or unlinking the removed objects. Front and
            // back root spaces are kept.
            ClearSubSpaceList();
            ClearSubSplitterList();
        }

        /// <summary>
        /// 移除指定的分割条
        /// </summary>
        /// <param name="AIndex"></param>
        public bool RemoveSplitterAt(int AIndex) {
            // Removing splitter i merges child i+1 into child i. The index must be in range, or an
            // exception is raised. A splitter whose CanDelete is false leaves the tree unchanged
            // and returns false.
            if (AIndex < 0 || AIndex >= SplitterCount) {
                throw new Exception("index out of range in RemoveSplitterAt() " + AIndex.ToString());
            }
            SpaceSplitter splitter = GetSplitters(AIndex);
            if (!splitter.CanDelete()) {
                return false;
            }

            // Removing the only splitter leaves no division, so the space becomes a leaf.
            if (SubSpaceCount == 2) {
                Clear();
            }
            else {
                // Example: children A|B|C with splitters s0 and s1; removing s0 gives A the Side2
                // s1 and drops B and s0, leaving A|C.
                Space space1 = splitter.Space1;
                Space space2 = splitter.Space2;
                space1.LinkSplitter2(space2.Side2);
                RemoveChild(space2);
                RemoveSplitter(splitter);
            }
            return true;
        }

        public void Split(string[] AScales, double ASplitterThickness, eDivideOrientation AOrientation, bool ASplitParentWhenSameOrientation) {
            // Fewer than two scales means no division, so existing children are cleared. Each
            // string is parsed into a factor, so "300mm" gives a fixed size and "2" gives a
            // proportional weight.
            if (AScales.Length < 2) {
                Clear();
                return;
            }
            //把比例出栈
            CSplitFactors factors = new CSplitFactors();
            for (int i = 0; i < AScales.Length; ++i) {
                factors.ParseAndAdd(AScales[i]);
            }
            Split(factors, ASplitterThickness, AOrientation, ASplitParentWhenSameOrientation);
        }

        public void Split(int ACount, double ASplitterThickness, eDivideOrientation AOrientation, bool ASplitParentWhenSameOrientation) {
            // ACount equal proportional factors of 1 each. A count below 2 ends in Clear through
            // the factor-based overload.
            CSplitFactors factors = new CSplitFactors();
            for (int i = 0; i < ACount; ++i) {
                factors.Add(1, false);
            }
            Split(factors, ASplitterThickness, AOrientation, ASplitParentWhenSameOrientation);
        }

        public virtual void Split(CSplitFactors AFactors, double ASplitterThickness, eDivideOrientation AOrientation, bool ASplitParentWhenSameOrientation) {
            // Rebuilds this space's children to match AFactors. Existing children are reused by
            // index, surplus ones are deleted and missing ones are added, and then every splitter
            // is placed from the computed sizes.
            if (AFactors.Count < 2) {
                Clear();
                return;
            }
            // A leaf with a parent and the same orientation can, on request, be split into
            // siblings in its parent instead of into children of its own.
            if (Parent != null && SubSpaceCount == 0 && this.Orientation == AOrientation) {
                if (ASplitParentWhenSameOrientation) {
                    SplitToParent(AFactors, ASplitterThickness, AOrientation);
                    return;
                }
            }
            // All children share one axis, so a space already divided the other way cannot be
            // re-divided.
            if (SubSpaceCount > 0 && GetChildSpaces(0).Orientation != AOrientation) {
                throw new System.Exception("此空间已经被不同向分割过，不能再次被分割");
            }
            // Surplus children are deleted from the end, each first cleared of the pieces it was
            // split into, since only a leaf can be deleted. Here the count is always at least three
            // when Delete runs, so Delete never takes its two-child branch.
            if (AFactors.Count < this.SubSpaceCount) {
                for (int i = SubSpaceCount - 1; i >= AFactors.Count; --i) {
                    GetChildSpaces(i).Clear();
                    GetChildSpaces(i).Delete();
                }
            }

            double pos;
            // Vertical pieces are laid out left to right from ValidSpaceLeft, and horizontal
            // pieces top to bottom from ValidSpaceTop. Sizes come from the valid extent, which
            // excludes the blank gaps.
            if (AOrientation == eDivideOrientation.soVert) {
                pos = this.ValidSpaceLeft;
                AFactors.Calculate(this.ValidSpaceWidth, ASplitterThickness);
            }
            else {
                pos = this.ValidSpaceTop;
                AFactors.Calculate(this.ValidSpaceHeight, ASplitterThickness);
            }

            // The flag stops CheckSize from validating this space while splitters are moved one at
            // a time.
            m_IsAdjustingChildSize = true;
            try {
                for (int i = 0; i < AFactors.Count; i++) {
                    CSplitFactor fator = AFactors[i];
                    Space space;
                    SpaceSplitter spliter;
                    // Reused child i keeps splitter i. Only the last existing child has no
                    // splitter, and it gets one when more pieces follow.
                    if (i < m_SubSpaceList.Count) {
                        space = GetChildSpaces(i);
                        spliter = GetSplitters(i);
                        // Example: two children growing to four. At i=1, child 1 has no splitter,
                        // so a new one is appended and becomes its Side2; new children then link
                        // to it as Side1.
                        if (spliter == null && AFactors.Count > m_SubSpaceList.Count) {
                            spliter = space.CreateSplitter();
                            spliter.Thickness = ASplitterThickness;
                            AddSpliter(spliter);
                            space.LinkSplitter2(spliter);
                        }
                    }
                    else {
                        if (AOrientation == eDivideOrientation.soVert) {
                            space = new VertSpace();
                        }
                        else {
                            space = new HorzSpace();
                        }

                        // The final piece needs no splitter after it; each earlier new piece gets
                        // one appended, which keeps n-1 splitters for n children.
                        if (i == AFactors.Count - 1) {
                            spliter = null;
                        }
                        else {
                            //创建一个分割条
                            spliter = space.CreateSplitter();
                            spliter.Thickness = ASplitterThickness;
                            AddSpliter(spliter);
                        }

                        // GetSplitters(i-1) is the splitter after the previous piece, or null when
                        // i is 0.
                        space.LinkSplitter1(GetSplitters(i - 1));
                        space.LinkSplitter2(spliter);

                        //添加空间
                        AddChild(space);
                    }

                    // Stores the factor's weight or fixed length so that a later
                    // AdjustChildSpaceSize can reproduce the layout.
                    space.AssignScale(fator);

                    // Each splitter is placed at the far edge of its piece. Example: vertical,
                    // ValidSpaceLeft 0, sizes 491 and 491 put the single splitter at Pos 491.
                    if (AOrientation == eDivideOrientation.soHorz) {
                        pos -= fator.Size;
                    }
                    else {
                        pos += fator.Size;
                    }
                    if (spliter != null) {
                        spliter.Pos = pos;
                    }
                }
            }
            finally {
                m_IsAdjustingChildSize = false;
            }
        }

        public void SplitVert(int ACount, double ASplitterThickness, bool ASplitParentWhenSameOrientation) {
            Split(ACount, ASplitterThickness, eDivideOrientation.soVert, ASplitParentWhenSameOrientation);
        }

        public void SplitHorz(int ACount, double ASplitterThickness, bool ASplitParentWhenSameOrientation) {
            Split(ACount, ASplitterThickness, eDivideOrientation.soHorz, ASplitParentWhenSameOrientation);
        }

        /// <summary>
        /// Rebuilds factors from each child's stored scale and fixed flag, recomputes sizes over
        /// this space's valid extent, moves every splitter and stores the recalculated factor
        /// values back on the children. It then repeats this in each child subtree and in the front
        /// and back root spaces.
        /// </summary>
        public void AdjustChildSpaceSize() {
            if (SubSpaceCount > 0) {
                CSplitFactors factors = new CSplitFactors();
                for (int i = 0; i < SubSpaceCount; i++) {
                    Space child = GetChildSpaces(i);
                    factors.Add(child.m_Scale, child.m_IsFixedSize);
                }

                double validChildSize;
                // The axis is taken from the first child, which Split keeps equal for all
                // children.
                eDivideOrientation orientation = GetChildSpaces(0).Orientation;
                if (orientation == eDivideOrientation.soHorz) {
                    validChildSize = ValidSpaceHeight;
                }
                else {
                    validChildSize = ValidSpaceWidth;
                }
                // Only the first splitter's thickness is passed to Calculate.
                factors.Calculate(validChildSize, GetSplitters(0).Thickness);

                m_IsAdjustingChildSize = true;
                try {
                    double pos = 0;
                    if (orientation == eDivideOrientation.soHorz) {
                        pos = ValidSpaceTop;
                    }
                    else {
                        pos = ValidSpaceLeft;
                    }

                    // The loop stops one short because the last child has no splitter after it.
                    // Its scale and flag are copied after the loop.
                    for (int i = 0; i < SubSpaceCount - 1; i++) {
                        if (orientation == eDivideOrientation.soHorz) {
                            pos -= factors[i].Size;
                        }
                        else {
                            pos += factors[i].Size;
                        }

                        GetSplitters(i).Pos = pos;
                        GetChildSpaces(i).m_Scale = factors[i].Value;
                        GetChildSpaces(i).m_IsFixedSize = factors[i].IsFixedSize;
                    }

                    int lastIndex = SubSpaceCount - 1;
                    GetChildSpaces(lastIndex).m_Scale = factors[lastIndex].Value;
                    GetChildSpaces(lastIndex).m_IsFixedSize = factors[lastIndex].IsFixedSize;
                }
                finally {
                    m_IsAdjustingChildSize = false;
                }
                // Children are adjusted only after this space's splitters have moved and the flag
                // is cleared, so each child lays out its own children against its new bounds.
                for (int i = 0; i < SubSpaceCount; i++) {
                    GetChildSpaces(i).AdjustChildSpaceSize();
                }
            }

            // Front and back root spaces are adjusted even when this space has no children.
            if (m_FrontSpace != null) {
                m_FrontSpace.AdjustChildSpaceSize();
            }
            if (m_BackSpace != null) {
                m_BackSpace.AdjustChildSpaceSize();
            }
        }

        /// <summary>
        /// Recurses in the order: base, child spaces, splitters, front root space, back root space,
        /// passing the same parent part down.
        /// </summary>
        public override void RestoreBindSubPart(IPart AParentPart) {
            base.RestoreBindSubPart(AParentPart);

            for (int i = 0; i < SubSpaceCount; i++) {
                GetChildSpaces(i).RestoreBindSubPart(AParentPart);
            }

            for (int i = 0; i < SplitterCount; ++i) {
                GetSplitters(i).RestoreBindSubPart(AParentPart);
            }

            if (m_FrontSpace != null) {
                m_FrontSpace.RestoreBindSubPart(AParentPart);
            }
            if (m_BackSpace != null) {
                m_BackSpace.RestoreBindSubPart(AParentPart);
            }
        }

        /// <summary>
        /// Created on first access and parented to this space. Reading a CFrontRootSpace sub-object
        /// later replaces it. BackSpace below works the same way.
        /// </summary>
        public virtual ISubRootSpace FrontSpace {
            get {
                if (m_FrontSpace == null) {
                    m_FrontSpace = new CFrontRootSpace();
                    m_FrontSpace.SetParent(this);
                }
                return m_FrontSpace;
            }
        }

        public virtual ISubRootSpace BackSpace {
            get {
                if (m_BackSpace == null) {
                    m_BackSpace = new CBackRootSpace();
                    m_BackSpace.SetParent(this);
                }
                return m_BackSpace;
            }
        }

        /// <summary>
        /// The side's integer value indexes the six-element array directly, so it must be in the
        /// range 0–5.
        /// </summary>
        public virtual void SetInnerSideThickness(eSpaceSide ARootSpaceSide, double AValue) {
            m_InnerSideThickness[(int)ARootSpaceSide] = AValue;
        }

        public virtual double GetInnerSideThickness(eSpaceSide ARootSpaceSide) {
            return m_InnerSideThickness[(int)ARootSpaceSide];
        }

        public virtual void SetBlankSideThickness(eSpaceSide ASide, double AValue) {
            m_BlankSideThickness[(int)ASide] = AValue;
        }

        public virtual double GetBlankSideThickness(eSpaceSide ASide) {
            return m_BlankSideThickness[(int)ASide];
        }
    }
}
