/*
 * Builds a part's child tree from its define's structure models by running script formulas and
 * conditions through one shared script control. A public BuildPartStruct call goes to
 * BuildPartTree, which computes the define's formulas, grows the root-space skeleton, walks the
 * prototype chain's models, and then applies name rules. Each model item that passes its filters
 * and existence condition becomes a child, or is reused or replaced, and BuildPartTree recurses
 * into it. Skeleton parts matched by wildcard items recurse the same way. Because the script
 * control, the brand-constant cache and the release and virtual flags are fields, calls on one
 * instance must not overlap. BuildPartShapes is a separate entry point that evaluates shape
 * parameters for a single part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using quaveTia.Common;
using Albelia.GraphicLib;
using quaveTia;
using MS.Script;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 部件结构管理器 构建部件结构
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartStructBuilder : CBaseManager
    {
        #region 字段
        /// <summary>
        /// The order must match the numeric values of eSpaceSide from rssLeft to rssFront, because
        /// GrowSkeleton indexes this array with the cast enum value.
        /// </summary>
        private readonly static string[] ConstStrDefines = new string[]
            {   "left_frame_thickness", "top_frame_thickness", "right_frame_thickness", 
                "bottom_frame_thickness", "back_frame_thickness", "front_frame_thickness"  };

        /// <summary>
        /// A single script control serves every stage and every recursion level. Each stage resets
        /// or rebinds its variables before use, which is why bindings such as p, P and Parent are
        /// set again after every recursive call.
        /// </summary>
        private ScriptControl m_Script;
        /// <summary>
        /// When true, BuildPartTree records position matrices, stops descending at IsBizDetail
        /// defines, skips graphics defines, and adds wildcard skeleton parts even when their item
        /// is not shown.
        /// </summary>
        private Boolean m_IsRelease = false;
        /// <summary>
        /// Controls whether virtual defines, and outside release mode also virtual pack groups and
        /// temporary variables, are created as children.
        /// </summary>
        private Boolean m_ShowVirtual = false;
        /// <summary>
        /// Used to fetch brand constants, to resolve part define and template IDs held in
        /// properties, and passed to CPartStream when saved part data is read.
        /// </summary>
        private IPartDefineQuery m_pdq;
        /// <summary>
        /// Brand ID whose constants are cached in m_BrandConst.
        /// </summary>
        private string m_BrandConstBrandID = string.Empty;
        /// <summary>
        /// Supplies the structure model (the list of child items) for each part define.
        /// </summary>
        private CPartStructManager m_StructServ;
        /// <summary>
        /// Brand constants handed to the script as ConstObject; they are fetched again only when a
        /// define's BrandID differs from the cached one.
        /// </summary>
        private Object m_BrandConst;
        #endregion
        /// <summary>
        /// Leaves the script control, the define query and the structure manager unset, so the
        /// build methods rely on the other constructor having been used.
        /// </summary>
        public CPartStructBuilder() { }
        /// <param name="ASysConfigRole"></param>
        /// <param name="AUserInfo"></param>
        /// <param name="APartStructManager"></param>
        /// <param name="ABrandID"></param>
        /// <param name="ADataSvc"></param>
        /// <param name="APartDefineQuery"></param>
        public CPartStructBuilder(
            ISysConfigRole ASysConfigRole,
            IUserInfo AUserInfo,
            CPartStructManager APartStructManager,
            string ABrandID,
            IDataAccess ADataSvc,
            IPartDefineQuery APartDefineQuery)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            this.m_UserInfo = AUserInfo;
            this.m_pdq = APartDefineQuery;
            // Each builder owns its own script control, so separate builders do not share script
            // state.
            this.m_Script = new ScriptControl();
            this.m_StructServ = APartStructManager;
            // Release applications turn on m_IsRelease and m_ShowVirtual; otherwise m_ShowVirtual keeps its default until
            // BuildPartStruct sets it.
            if (AUserInfo.AppType == EAppType.atRelease)
            {
                this.m_IsRelease = true;
                this.m_ShowVirtual = true;
            }
            else
                this.m_IsRelease = false;
        }
        /// <summary>
        /// 施工输出部件构建器
        /// 强制读取工艺输出给施工的数据
        /// </summary>
        public void SetServerPartition()
        {
            this.m_IsRelease = true;
            this.m_ShowVirtual = true;
            // The structure manager is switched as well, so models come from its server partition
            // from this point on.
            this.m_StructServ.SetServerPartition();
        }
        /// <summary>
        /// 构建部件结构
        /// </summary>
        /// <param name="APart">要构建结构的部件</param>
        /// <param name="APartDefine">部件定义对象</param>
        /// <param name="AShowVirtual">显示虚拟件</param>
        public void BuildPartStruct(IPart APart, IPartDefine APartDefine, bool AShowVirtual)
        {
            // Overwrites m_ShowVirtual on every call, including a value set by SetServerPartition.
            this.m_ShowVirtual = AShowVirtual;
            // The root starts with no property tree and no inherited matrix, so in release mode
            // its position matrix comes from its own x, y, z alone.
            this.BuildPartTree((CPart)APart, APartDefine, null, null);
        }
        /// <summary>
        /// 扩展构建部件结构
        /// </summary>
        /// <param name="AParent"></param>
        /// <param name="APartData"></param>
        public void BuildPartStruct(IPart AParent, string APartData)
        {
            // The cast requires the part to be a CPart; any other IPart implementation raises an
            // InvalidCastException.
            CPart part = (CPart)AParent;
            if (!string.IsNullOrEmpty(APartData))
            {
                // Saved part data is read into the part itself, which may leave a PropertyTree of
                // saved values on it.
                CPartStream stream = new CPartStream();
                stream.Data = APartData;
                stream.ReadPart(part, m_pdq, null);
                if (part.PropertyTree != null)
                {
                    // The saved values are applied to the root before the build, so its formulas
                    // and conditions see them.
                    part.PropertyTree.AssignToPart(part);
                }
            }

            // The property tree is passed down so that named children and skeleton parts get their
            // saved values by name as they are created.
            this.BuildPartTree(part, AParent.PartDefine, part.PropertyTree, null);
            // The tree is dropped once the build has consumed it, so it does not stay attached to
            // the part.
            part.PropertyTree = null;
        }

        #region 自定义计算
        /// <summary>
        /// 脚本
        /// </summary>
        /// <param name="apt"></param>
        /// <param name="apd"></param>
        /// <param name="ACalcFormulas">是否计算属性值</param>
        /// <param name="AApplyNameRules">是否解析属性公式</param>
        private void CalcDefineFormulas(IPart apt, IPartDefine apd, bool ACalcFormulas, bool AApplyNameRules)
        {
            // Walks the define and its whole prototype chain. Formulas starting with "@@" are name
            // rules, filled by ApplyNameRule when AApplyNameRules is set. Any other formula is a script, evaluated
            // when ACalcFormulas is set.
            m_Script.Reset();
            // Formulas are evaluated against this part, so bare property names in a formula refer
            // to the part's own properties.
            m_Script.DutOt = apt;
            m_Script.TickOutAll();

            //找部件自身属性的定义 属性的名字（属性定义里头获取）
            List<PropCalcItem> calcItems = null;
            List<PropNameRule> nameRules = null;
            // The define comes first and its prototypes after it. If a property has a formula at
            // two levels, both are evaluated in list order, so the prototype's result is assigned
            // last and remains.
            for (IPartDefine define = apd; define != null; define = define.Prototype)
            {
                for (int i = 0; i < define.PropertyDefines.Count; i++)
                {
                    IPropertyDefine propDefine = define.PropertyDefines.Items(i);
                    if (propDefine.Formula != null && propDefine.Formula != string.Empty)
                    {
                        if (propDefine.Formula.StartsWith("@@"))
                        {
                            if (AApplyNameRules == true)
                            {
                                if (nameRules == null)
                                    nameRules = new List<PropNameRule>();
                                PropNameRule rule = new PropNameRule();
                                // Name rules and formulas for properties the part does not have
                                // are dropped without error.
                                rule.pp = apt.Properties.ItemByName(propDefine.Name);
                                if (rule.pp != null)
                                {
                                    rule.stritem = propDefine.Formula;
                                    nameRules.Add(rule);
                                }
                            }
                        }
                        else
                        {
                            if (ACalcFormulas == true)
                            {
                                if (calcItems == null)
                                    calcItems = new List<PropCalcItem>();
                                PropCalcItem item = new PropCalcItem();
                                item.pp = apt.Properties.ItemByName(propDefine.Name);
                                if (item.pp != null)
                                {
                                    item.calcItem = m_Script.AddCalcItem(item.pp.Name);
                                    // The condition slot, which CreateExpressionItem fills from
                                    // each condition expression, is given the constant "1" here.
                                    item.calcItem.InC("1", propDefine.Formula);
                                    calcItems.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            // All calc items are registered before any is evaluated. After assignment each
            // property becomes read-only for the user. A failure is replaced by an exception
            // naming only the part and the property.
            if (calcItems != null)
            {
                foreach (PropCalcItem item in calcItems)
                {
                    try
                    {
                        item.pp.Value = item.calcItem.Eval();
                        item.pp.IsReadOnlyForUser = true;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("PartStructManager(). " + apt.Name + "." + item.pp.Name);
                    }
                }
            }
            // BuildPartTree calls this method once for formulas before building children and once
            // for name rules afterwards, so name rules see the finished subtree's effect on this
            // part.
            if (nameRules != null)
            {
                foreach (PropNameRule item in nameRules)
                {
                    try
                    {
                        item.pp.StringValue = this.ApplyNameRule(apt, item.stritem);
                        item.pp.IsReadOnlyForUser = true;
                    }
                    catch (Exception ef)
                    {
                        throw new Exception("PartStructManager(). " + apt.Name + "." + item.pp.Name + "; stritem=" + item.stritem);
                    }
                }
            }
        }
        #endregion
        #region 批量移动
        /// <summary>
        /// Adds each given part to the diy element list; a null list adds nothing.
        /// </summary>
        private void BatchMoveEle(IList<IPart> apl, CPart a)
        {
            if (apl == null)
            {
                return;
            }
            foreach (IPart ap in apl)
            {
                a.AddDiyElement(ap);
            }
        }
        #endregion

        #region GrowSkeleton 生长骨架(本身，旁板，成品)
        /// <summary>
        /// 生长骨架(本身，旁板，成品)
        /// </summary>
        /// <param name="pa"></param>
        private void GrowSkeleton(CPart pa)
        {
            // Earlier diy elements are removed first, so repeated builds do not pile up skeleton
            // parts.
            pa.RemoveAllDiyElement();

            // A part without a root space gets no skeleton parts, so AddSkeletonParts finds
            // nothing for it.
            if (pa.RootSpace != null)
            {
                double xLen = 0;
                double zLen = 0;
                double yLen = 0;
                pa.Properties.SafeGetValue("x_len", ref xLen);
                pa.Properties.SafeGetValue("y_len", ref yLen);
                pa.Properties.SafeGetValue("z_len", ref zLen);

                // Walks the six sides in enum order. A side's thickness is set only when its
                // property is present, so sides without a property keep whatever the root space
                // already holds.
                for (eSpaceSide side = eSpaceSide.rssLeft; side <= eSpaceSide.rssFront; side++)
                {
                    Double thickness = 0;
                    if (pa.Properties.SafeGetValue(ConstStrDefines[(int)side], ref thickness))
                    {
                        pa.RootSpace.SetSideThickness(side, thickness);
                    }
                }

                // SetSize takes the lengths in x, z, y order, not x, y, z. The root space then
                // hands each sub part it produces to AddDiyElement, which fills the diy list that
                // AddSkeletonParts reads.
                pa.RootSpace.SetSize(xLen, zLen, yLen);
                ((ISubRootSpace)pa.RootSpace).GetSubParts(pa.AddDiyElement);
            }


            return;
        }
        #endregion
        #region GetPositionMatrix

        private CMatrix3D GetPositionMatrix(CPart pr, CMatrix3D mx)
        {
            // The part's own offset is read from its x, y, z properties.
            double x = 0;
            double z = 0;
            double y = 0;
            pr.Properties.SafeGetValue("x", ref x);
            pr.Properties.SafeGetValue("y", ref y);
            pr.Properties.SafeGetValue("z", ref z);

            CMatrix3D mm = new CMatrix3D();
            mm.CreateTransfMatrix(x, y, z);

            // GetPositionMatrix only builds translations, so the product just adds the offsets. A parent at
            // x=100 and a child with x=10, y=5 give the child a combined offset of (110, 5, 0).
            if (mx != null) mm = mm.MulMatrix(mx);

            // The result becomes the AMatrix handed to this part's children, so offsets accumulate
            // down the tree.
            return mm;
        }
        #endregion

        #region BuildPartTree 递归告诉其儿子怎么做，位置与版本判断，命名不同特殊处理

        private void BuildPartTree(CPart APart, IPartDefine APartDefine, CPartPropertyTree APartPropTree, CMatrix3D AMatrix)
        {
            // Stays null outside release mode, so in that mode children receive no matrix and no
            // __pos_matrix property is written.
            CMatrix3D mm = null;
            //基础参数项目都不变的基础上，返回BrandConst

            if (string.Equals(this.m_BrandConstBrandID, APartDefine.BrandID) == false)
            {
                this.m_BrandConstBrandID = APartDefine.BrandID;
                this.m_BrandConst = this.m_pdq.GetBrandConstByID(this.m_BrandConstBrandID);
            }
            // The constant object is bound on every call, because each recursion level may belong
            // to a different brand.
            this.m_Script.ConstObject = m_BrandConst;

            // Old children are cleared so a rebuild does not add to them. Script formulas are
            // computed before GetPositionMatrix and GrowSkeleton because those read x, y, z, sizes and thicknesses
            // from properties.
            APart.RemoveAllElement();
            this.CalcDefineFormulas(APart, APartDefine, true, false);
            if (this.m_IsRelease)
            {
                // The stored matrix is the parent's accumulated one, without this part's own
                // offset. Example: a root at x=100 passes a translation of (100, 0, 0), and that
                // is what its child stores. The root itself gets no such property.
                if (AMatrix != null) APart.Properties.Add("__pos_matrix", AMatrix.GetString());
                mm = GetPositionMatrix(APart, AMatrix);
            }
            // With m_IsRelease set, a define marked IsBizDetail stops the descent: no skeleton and no
            // children are built below it.
            if (!this.m_IsRelease || (APartDefine.IsBizDetail == false))
            {

                GrowSkeleton(APart);      //开子树的骨架生长构建器
                this.BuildStructModels(APart, APartDefine, APartPropTree, mm);
            }
            // Name rules run last, so placeholders see values that model items wrote to this part,
            // including items whose define is this part's own define.
            this.CalcDefineFormulas(APart, APartDefine, false, true);
        }
        #endregion

        #region BuildStructModels 递归类树

        /// <summary>
        /// 递归类树
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="APartDefine"></param>
        /// <param name="APartPropTree"></param>
        /// <param name="AMatrix"></param>
        private void BuildStructModels(CPart APart, IPartDefine APartDefine, CPartPropertyTree APartPropTree, CMatrix3D AMatrix)
        {
            try
            {
                // The prototype's models are applied first and to the same part, so inherited
                // children are created before the define's own children.
                if (APartDefine.Prototype != null)
                {
                    this.BuildStructModels(APart, APartDefine.Prototype, APartPropTree, AMatrix);
                }

                IPartStructModel model = null;
                // A define with no model, or an empty one, makes the part a detail. Each level of
                // the prototype chain makes this choice separately.
                m_StructServ.GetPartStructModel(APartDefine, out model);

                if (model != null && model.Count > 0)
                {
                    BuildModelChildren(APart, APartDefine, model, APartPropTree, AMatrix);
                }
                else
                {
                    APart.IsDetail = true;
                }

            }
            catch (Exception ex)
            {
                // The rethrown exception keeps only the original message, not its type or stack
                // trace.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region 告诉儿子怎么做
        /// <summary>
        /// 递归用下 告诉儿子怎么做
        /// </summary>
        /// <param name="AChildren"></param>
        /// <param name="APartDefine"></param>
        /// <param name="AModel"></param>
        /// <param name="APartPropTree"></param>
        /// <param name="AMatrix"></param>
        private void BuildModelChildren(CPart AChildren, IPartDefine APartDefine, IPartStructModel AModel, CPartPropertyTree APartPropTree, CMatrix3D AMatrix)
        {
            try
            {
                if (AChildren != null && AModel != null && this.m_Script != null)
                {
                    // The parent is bound under three aliases so model scripts can name it as
                    // Parent, P or p.
                    this.m_Script.Reset();
                    this.m_Script.SetPamp("Parent", AChildren);
                    this.m_Script.SetPamp("P", AChildren);
                    this.m_Script.SetPamp("p", AChildren);
                    // Explicit model items are created before the skeleton parts are matched to
                    // wildcard items.
                    this.CreateModelItems(AChildren, APartDefine, AModel, APartPropTree, AMatrix);
                    this.AddSkeletonParts(AChildren, AModel, APartPropTree, AMatrix);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region IsInhFrom
        /// <summary>
        /// Returns true when A or any define in its prototype chain has B's ID. Example: a define
        /// whose prototype is B yields true, and false when B is null.
        /// </summary>
        private Boolean IsInhFrom(IPartDefine A, IPartDefine B)
        {
            if (B == null)
                return false;
            while (A != null)
            {
                if (A.IdEquals(B.ID))
                    return true;
                A = A.Prototype;
            }
            return false;
        }
        #endregion
        #region ApplyDefineStructItem
        /// <summary>
        /// 此函数目前未用
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="APartDefine"></param>
        /// <param name="AModel"></param>
        /// <returns></returns>
        private IPartStructItem ApplyDefineStructItem(IPart APart, IPartDefine APartDefine, IPartStructModel AModel)
        {
            // Takes the first model item whose element define has the given define's ID; its
            // property expressions are then applied to the part.
            IPartStructItem AStructItem = null;
            for (int i = 0; i < AModel.Count; i++)
            {
                if (AModel[i].ElementDefine.IdEquals(APartDefine.ID))
                {
                    AStructItem = AModel[i];
                    break;
                }
            }
            if (AStructItem != null)
            {
                this.m_Script.SetPamp("p", APart);
                this.m_Script.SetPamp("Parent", APart);
                this.m_Script.SetPamp("P", APart);
                this.ApplyPropExpressions(AStructItem, APart, ref this.m_ErrorObj);
            }

            return AStructItem;
        }
        #endregion

        #region   CreateModelItems
        private void CreateModelItems(CPart AParent, IPartDefine AParentDefine, IPartStructModel AModel, CPartPropertyTree APartPropTree, CMatrix3D AMatrix)
        {
            CPart aprt;
            IPartStructItem item;
            CPartPropertyTree propTree = null;
            // Maps each temporary variable name to the part created for it within this one model.
            // SortedList.Add throws on a name that was already added.
            SortedList<string, object> tempVariables = new SortedList<string, object>();

            for (int i = 0; i < AModel.Count; i++)
            {
                item = AModel[i];
                propTree = null;
                //是否为真实部件 通配符无处理意义
                if (item != null && item.IsWildcard == false)
                {
                    // An item needs either a fixed element define or a property that names one.
                    if (item.ElementDefine != null || !string.IsNullOrEmpty(item.PropName))
                    {

                        //static为类型标识，按照类型标识提取条件
                        // 动态类型改到此处。
                        IPartDefine define = item.ElementDefine;
#region 功能开始
                        IPartTemplate template = null;
                        IPartProperty ppt = null;
                        // The property's string value is taken as a part define ID, then as a
                        // template ID. If neither exists, or the property is missing or empty, the
                        // item's own ElementDefine is used. template is set only when a template was
                        // found, and the part is then created from that template.
                        if (!string.IsNullOrEmpty(item.PropName))
                        {
                            string str = string.Empty;
                            if (AParent.Properties.Find(item.PropName, out ppt) && ppt != null)
                            {
                                if (!string.IsNullOrEmpty(str = ppt.StringValue))
                                {
                                    IPartDefine foundDefine = this.m_pdq.GetPartDefineByID(str, string.Empty);
                                    if (foundDefine == null)
                                    {
                                        template = this.m_pdq.GetPartTemplateByID(str, string.Empty);
                                        if (template != null)
                                            foundDefine = template.PartDefine;
                                    }

                                    if (foundDefine != null)
                                        define = foundDefine;
                                }
                            }
                        }
#endregion
                        //目前只支持部件模板没有定制
                        if (define != null)
                        {
                            //生成部件是必须要先构建所有环境变量
                            //在构建树形结构
                            //最后在构建逻辑判断。

                            if (AParentDefine.Visible == true && item.IsShow == true && define.Visible == false)
                            {
                                throw new Exception(base.GetLocalString(string.Format("配置人员请注意：部件({0})，({1})设置为显示，({2})没有设置为显示", AParentDefine.Name, item.Remark, define.Name)));
                            }
                            // With m_IsRelease set, graphics defines are always skipped, and virtual
                            // ones are kept only when m_ShowVirtual is set or the item is a temporary
                            // variable.
                            if (this.m_IsRelease)
                            {


                                if (item.IsTempVariable)
                                { }
                                else
                                {
                                    if (!m_ShowVirtual)
                                    {
                                        if (define.IsVirtual)
                                            continue;
                                    }
                                }

                                if (define.IsGraphics)
                                    continue;
                            }
                            else
                            {
                                // Without m_IsRelease, m_ShowVirtual keeps shown, virtual, virtual pack group and
                                // temporary variable items; otherwise only shown items are
                                // created.
                                if (m_ShowVirtual)
                                {
                                    if (item.IsShow || define.IsVirtual
                                        || define.ProductKind == EProductKind.pkVirtualPackGroup
                                        || item.IsTempVariable)
                                    {
                                    }
                                    else
                                        continue;
                                }
                                else
                                {
                                    if (!item.IsShow)
                                        continue;
                                }
                            }
                             
                            //创建件脚本计算逻辑条件
                            this.m_Script.DeleteFiles();
                            // The script control is shared by the whole recursive build, and the
                            // previous item's recursive BuildPartTree reset it. So the parent
                            // aliases and all temporary variables are bound again for every item.
                            // An item can only see temporary variables made by items earlier in
                            // the model.
                            this.m_Script.SetPamp("p", AParent);
                            this.m_Script.SetPamp("Parent", AParent);
                            this.m_Script.SetPamp("P", AParent);

                            //临时变量赋值
                            for (int z = 0; z < tempVariables.Count; z++)
                            {
                                this.m_Script.SetPamp(tempVariables.Keys[z], tempVariables.Values[z]);
                            }

                            //条件为真创建件,条件不为真不创建件，
                            if (item.ExistCondtions == null || item.ExistCondtions.Trim().Equals(string.Empty)
                                || this.EvalCondition(item.ExistCondtions, ref this.m_ErrorObj))
                            {
                                // An item whose define is the parent's own define creates no
                                // child; its expressions are applied to the parent instead.
                                if (define.IdEquals(AParentDefine.ID))
                                {
                                    this.ApplyPropExpressions(item, AParent, ref this.m_ErrorObj);
                                }
                                else
                                {
                                    aprt = null;

                                    // A new part is created when the item has no name, when no
                                    // named element of that name exists, or when the
                                    // define-selecting property was modified. In the last case the
                                    // existing named element is removed first. Otherwise the
                                    // existing named element is reused.
                                    if (string.IsNullOrEmpty(item.Name) || AParent.FindNamedElement(item.Name, out aprt) == false ||

                                        ppt != null && ppt.IsModified == true)
                                    {
                                        if (aprt != null)       //部件被用户修改
                                        {
                                            //通过对part的两处保存还原形成被修改动作
                                            AParent.RemoveNamedElement(aprt);
                                            aprt = null;
                                        }
                                        //否则默认构建
                                        if (template != null)
                                            aprt = (CPart)template.CreatePart();
                                        else
                                            aprt = (CPart)define.CreatePart();
                                        aprt.Name = item.Name;
                                        // Unnamed parts are not registered as named elements and
                                        // receive no saved property tree values.
                                        if (!string.IsNullOrEmpty(aprt.Name))
                                        {
                                            AParent.AddNamedElement(aprt);
                                            if (APartPropTree != null
                                                && APartPropTree.FindProperty(aprt.Name, out propTree))
                                            {
                                                propTree.AssignToPart(aprt);
                                            }
                                        }
                                    }

                                    aprt.DisplayName = item.DisplayName;
                                    // Temporary variable items are not added as children and get
                                    // no IsShow or IsDetail settings. They are still bound as
                                    // variables, given expressions and built recursively.
                                    if (item.IsTempVariable == false)
                                    {
                                        AParent.AddElement(aprt);
                                        // A virtual child is shown, and the loop walks up the
                                        // Parent links marking hidden ancestors shown until it
                                        // meets one that is already shown.
                                        if (define.IsVirtual)
                                        {
                                            aprt.IsShow = true;
                                            for (IPart ancestor = aprt.Parent; ancestor != null
                                                && ancestor.IsShow == false; ancestor = ancestor.Parent)
                                            {
                                                ancestor.IsShow = true;
                                            }
                                        }
                                        else
                                            aprt.IsShow = item.IsShow;
                                        aprt.IsDetail = true;
                                    }
                                    if (!string.IsNullOrEmpty(item.TempVariableName))
                                    {
                                        // Only items later in this model can see the variable,
                                        // because bindings are replayed before each item.
                                        tempVariables.Add(item.TempVariableName, aprt);
                                    }

                                    // Item expressions run before the child's own BuildPartTree,
                                    // whose define formulas are assigned afterwards and win for
                                    // any property both set.
                                    this.ApplyPropExpressions(item, aprt, ref this.m_ErrorObj);

                                    this.m_Script.DeleteFiles();

                                    // The recursive build resets the shared script, which is why
                                    // the next item rebinds the parent aliases and the temporary
                                    // variables.
                                    BuildPartTree(aprt, aprt.PartDefine, propTree, AMatrix);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region FindWildcardItem
        /// <summary>
        /// Returns the first wildcard item whose define ID equals the part's define ID, or null if
        /// none matches.
        /// </summary>
        private IPartStructItem FindWildcardItem(IPart APart, IPartStructModel AModel)
        {
            for (int i = 0; i < AModel.Count; i++)
            {
                if (AModel[i].IsWildcard && AModel[i].ElementDefine != null
                    && AModel[i].ElementDefine.IdEquals(APart.PartDefineID))
                {
                    return AModel[i];
                }
            }
            return null;
        }
        #endregion

        #region AddSkeletonParts 即将告诉儿子递归类树
        /// <summary>
        /// 应用于骨架建立
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="AModel"></param>
        /// <param name="APartPropTree"></param>
        /// <param name="AMatrix"></param>
        private void AddSkeletonParts(CPart APart, IPartStructModel AModel, CPartPropertyTree APartPropTree, CMatrix3D AMatrix)
        {

            // Diy parts come from GrowSkeleton. Each gets its property tree values by name, but becomes
            // a child only when a wildcard item has its define; without m_IsRelease the item must also
            // be shown.
            for (int i = 0; i < APart.DiyElementCount; i++)
            {
                IPart diyPart = APart.GetDiyElement(i);
                CPartPropertyTree propTree = null;
                if (APartPropTree != null && APartPropTree.FindProperty(diyPart.Name, out propTree))
                {
                    propTree.AssignToPart(diyPart);
                }
                IPartStructItem item = this.FindWildcardItem(diyPart, AModel);
                if (item != null)
                {
                    // In release mode every matched skeleton part is added, with IsShow copied
                    // from the item, so it can end up hidden.
                    if (m_IsRelease || item.IsShow)
                    {
                        diyPart.IsShow = item.IsShow;
                        diyPart.IsDetail = true;
                        // Rebinding is needed because the previous part's recursive build reset
                        // the shared script.
                        m_Script.SetPamp("p", APart);
                        m_Script.SetPamp("Parent", APart);
                        m_Script.SetPamp("P", APart);
                        this.ApplyPropExpressions(item, diyPart, ref this.m_ErrorObj);
                        APart.AddElement(diyPart);
                        // The skeleton part receives the same inherited matrix as the explicit
                        // children.
                        this.BuildPartTree((CPart)diyPart, diyPart.PartDefine, propTree, AMatrix);
                    }
                }
            }
        }
        #endregion
        #region 2个申请对象的使用   PropCalcItem  内部方法
        /// <summary>
        /// Pairs a part property with the script calc item whose result is assigned to it.
        /// </summary>
        private class PropCalcItem
        {
            public IPartProperty pp;
            public ScriptCalcItem calcItem;//计算各条件属性
        }
        /// <summary>
        /// 内部函数
        /// </summary>
        /// <param name="Ape">带条件的属性件</param>
        /// <param name="ip">IPart部件</param>
        /// <returns>返回拥有判定作用</returns>
        private PropCalcItem CreateExpressionItem(CPropExpression AExpression, IPart APart)
        {
            // Returns null for an expression with no conditions or for a property the part lacks,
            // so the caller skips it.
            if (AExpression.Count > 0)
            {
                PropCalcItem item = new PropCalcItem();
                item.pp = APart.Properties.ItemByName(AExpression.PropName);
                if (item.pp == null)
                    return null;
                // The property is made read-only for the user before evaluation, so it stays
                // read-only even when evaluation throws.
                item.pp.IsReadOnlyForUser = true;     //°此申请值被修改为只读属性
                item.calcItem = this.m_Script.AddCalcItem(item.pp.Name);
                for (int i = 0; i < AExpression.Count; i++)
                {
                    // Every condition and expression pair is added in list order; each element
                    // must be a CConditionExpression or the cast throws.
                    CConditionExpression cex = (CConditionExpression)AExpression[i];
                    item.calcItem.InC(cex.Condition, cex.Expression);
                }
                return item;
            }
            return null;
        }
        #endregion
        #region BuildShape

        /// <summary>
        /// Each parameter formula is evaluated with the script's current bindings. The unboxing
        /// cast throws unless the result is a boxed double.
        /// </summary>
        private IPartShape BuildShape(IPartShapeDefine sd)
        {
            IPartShape shp = sd.CreateShape();
            for (int i = 0; i < sd.ParamDefineCount; i++)
            {
                IPluginParamDefine ppd = sd.ParamDefines(i);
                shp.AddParam(ppd.Name, (double)m_Script.Eval(ppd.Formula));
            }
            return shp;
        }
        #endregion
        #region BuildPartShapes
        public void BuildPartShapes(IPart e, IPartDefine pd)
        {
            // Independent of the tree build: the script is reset and the part bound as this, so
            // shape formulas read this part's properties.
            m_Script.Reset();
            m_Script.SetPamp("this", e);
            m_Script.DutOt = e;

            // Existing shapes are cleared first, so the shape list matches the define's shape
            // defines one to one and in order.
            e.Shapes.Clear();
            for (int i = 0; i < pd.ShapeDefines.Count; i++)
            {
                IPartShape rs = pd.ShapeDefines[i].CreateShape();
                for (int j = 0; j < pd.ShapeDefines[i].ParamDefineCount; j++)
                {
                    IPluginParamDefine ppd = pd.ShapeDefines[i].ParamDefines(j);
                    rs.AddParam(ppd.Name, (double)m_Script.Eval(ppd.Formula));
                }
                e.Shapes.Add(rs);
            }
            // The path shape is built from the define's ShapePath with the same bindings as the
            // other shapes.
            e.Shapes.Path = BuildShape(pd.ShapeDefines.ShapePath);
        }
        #endregion
        /// <summary>
        /// 快速代码。计算条件属性与修改属性可以复用
        /// </summary>
        private void ApplyPropExpressions(IPartStructItem AItem, IPart APart, ref IErrorMsg eobj)
        {
            try
            {
                this.m_Script.SetPamp("this", APart);
                this.m_Script.DutOt = APart;

                if (AItem.PropExpressions.Count > 0)
                {
                    // All calc items are created before any is evaluated, and they are then
                    // evaluated in expression order.
                    this.m_Script.TickOutAll();
                    List<PropCalcItem> items = new List<PropCalcItem>();
                    for (int i = 0; i < AItem.PropExpressions.Count; i++)
                    {
                        PropCalcItem item = this.CreateExpressionItem((CPropExpression)AItem.PropExpressions[i], APart);
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }
                    for (int i = 0; i < items.Count; i++)
                    {
                        try
                        {
                            items[i].pp.Value = items[i].calcItem.Eval();
                        }
                        catch (System.Exception Ax)
                        {
                            // The message lists the failing part, its define, the item remark, the
                            // property and the script error, then the name and define of each
                            // ancestor up to the root.
                            string v_name = string.Empty;
                            System.Text.StringBuilder msg = new System.Text.StringBuilder();
                            msg.Append("PartStructManager.Xdream (). ");
                            if (APart.Properties.SafeGetValue("name", ref v_name))
                            {
                                msg.Append("\n part name: " + v_name);
                            }
                            if (APart.PartDefine != null)
                            {
                                msg.Append("\n Part define name: " + APart.PartDefine.Name);
                            }
                            msg.Append("\n Remark: " + AItem.Remark);
                            msg.Append("\n property name: " + items[i].pp.Name);
                            msg.Append("\n" + Ax.Message);
                            msg.Append("\n ============结构层次=============");
                            for (IPart out_part = APart.Parent; out_part != null; out_part = out_part.Parent)
                            {
                                if (out_part.Properties.SafeGetValue("name", ref v_name))
                                {
                                    msg.Append("\n part name: " + v_name);
                                }
                                if (out_part.PartDefine != null)
                                {
                                    msg.Append("\n Part define name: " + out_part.PartDefine.Name);
                                }
                                msg.Append("\n----------");
                            }
                            throw new System.Exception(msg.ToString());
                        }
                    }
                }
            }
            catch (System.Exception Ax)
            {
                // The outer catch rethrows with the message text only, so the detailed message
                // above survives but the original exception type does not.
                throw new Exception(Ax.Message);
            }
        }
        #region EvalCondition
        private Boolean EvalCondition(string ACondition, ref IErrorMsg p_ErrorObj)
        {
            object r = null;
            Boolean result = false;
            try
            {
                if (ACondition == null || ACondition == string.Empty)
                {
                    result = false;
                }
                // A Boolean result is used as is, an int is true when nonzero, and any other type
                // counts as false. Example: 2 gives true, while a double 1.0 gives false.
                r = m_Script.Eval(ACondition);
                if (r.GetType() == typeof(Boolean))
                {
                    result = (Boolean)r;
                }
                else if (r.GetType() == typeof(int))
                {
                    result = (int)r == 0 ? false : true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                // The rethrown message includes the condition text ahead of the script error.
                throw new Exception(string.Format("{0},Error Msg:{1}", ACondition, ex.Message));
            }
            return result;
        }
        #endregion
        #region ApplyNameRule
        private string ApplyNameRule(IPart APart, string ANameRule)
        {
            string result = ANameRule;
            // Only rules that start with "@@" are expanded; any other string is returned
            // unchanged.
            if (ANameRule.StartsWith("@@"))//代表字符拼凑属性名称
            {
                // Every backslash and every "@@" are removed, not just the leading marker.
                result = result.Replace("\\", "");
                result = result.Replace("@@", "");

                // Matches a brace pair enclosing one or more characters that are neither braces
                // nor a caret.
                string pattern = @"\{[^\{^\}]+\}";
                MatchCollection matches = Regex.Matches(result, pattern);
                foreach (Match match in matches)
                {
                    string placeholder = match.ToString();
                    // Strips the braces to get the property name. Example: "@@W{x_len}" with x_len
                    // equal to "600" gives "W600".
                    string propName = placeholder.Substring(1, placeholder.Length - 2);
                    IPartProperty ppty;
                    // Placeholders that name a missing property stay in the result as written.
                    // String.Replace substitutes every occurrence of a matched placeholder.
                    if (APart.Properties.Find(propName, out ppty))
                    {
                        result = result.Replace(placeholder, ppty.StringValue);
                    }
                }
            }
            return result;
        }
        #endregion

        #region PropNameRule
        /// <summary>
        /// Holds a property together with the raw "@@" rule that ApplyNameRule expands into its
        /// string value.
        /// </summary>
        private class PropNameRule
        { public IPartProperty pp; public string stritem; }
        #endregion
    }
}
