/*
 * Defines the root spaces of a tree of Space boxes. CBaseRootSpace adds point hit-testing,
 * splitter lookup and part collection over the subtree. CSubRootSpace takes its outer extents and
 * mounting range from its parent and shrinks its inner box by per-side thicknesses.
 * CBasePanelSpace and CFrontRootSpace narrow that further. Point searches descend recursively,
 * entering a space only when its own HitTest accepts the point and visiting children in index
 * order. Splitting a root runs the base split and then stores the perpendicular orientation.
 */
using System;
using System.Runtime.InteropServices;
using Albelia.GraphicLib;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 根盒子
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class CBaseRootSpace : Space
    {
        #region 公共接口
        /// <summary>
        /// 获取本盒子下的所有部件
        /// </summary>
        /// <param name="APart">部件容器</param>
        public void GetSubParts(IPart APart)
        {
            // Passes the part's AddElement method as the AddPart callback, so each part found is
            // added to APart. This space's Height is passed along with it.
            GetAllParts(APart.AddElement, Height);
        }
        public void GetSubParts(AddPart addpart)
        {
            GetAllParts(addpart, Height);
        }
        public void GetSubParts(ISpace ASpace, AddPart addpart)
        {
            // A null space is skipped without a call. A non-null ISpace that is not a Space throws
            // InvalidCastException. Height here is this root's, not ASpace's.
            if (ASpace != null)
            {
                ((Space)ASpace).GetAllParts(addpart, Height);
            }
        }
        /// <summary>
        /// 通过座标获取盒子
        /// </summary>
        /// <param name="X">坐标</param>
        /// <param name="Y">坐标</param>
        /// <param name="ASpaceObj">返回是哪个盒子对象</param>
        /// <returns>是否命中盒子</returns>
        public bool FindSpace(double X, double Y, ref Space ASpaceObj)
        {
            // On success, ASpaceObj is the deepest leaf containing the point; see SearchSubSpace
            // for the cases that return false.
            return HitTest(X, Y, ref ASpaceObj);
        }

        /// <summary>
        /// 通过座标获取分割线
        /// </summary>
        /// <param name="X">坐标</param>
        /// <param name="Y">坐标</param>
        /// <param name="ASplitterObj">返回是哪个分割线对象</param>
        /// <returns>是否命中分割线</returns>
        public bool FindSplitter(double X, double Y, ref SpaceSplitter ASplitterObj)
        {
            // The Y argument is passed as the second coordinate, which SearchSplitter names Z.
            return SearchSplitter(this, out ASplitterObj, X, Y);
        }

        /// <summary>
        /// 判定有没有命中根装饰木线
        /// </summary>
        /// <param name="X">X坐标</param>
        /// <param name="Y">Y坐标</param>
        /// <returns>返回本层架子是否命中</returns>
        public bool HitBorder(double X, double Y)
        {
            bool flagBorder = false;
            // Tests four bands between the outer and inner edges. The left band checks only X and
            // the top band checks only Y, while the right and bottom bands also require the point
            // to lie inside the outer box. Example: with Left = 0 and InnerLeft = 18, X = 10
            // counts as a hit for any Y.
            if ((X >= Left && X <= InnerLeft) ||
                (X >= InnerRight && X <= Right && Y >= Top && Y <= Bottom) ||
                (Y >= Top && Y <= InnerTop) ||
                (Y <= Bottom && Y >= InnerBottom && X >= Left && X <= Right))
            {
                flagBorder = true;
            }
            else
            {
                flagBorder = false;
            }
            return flagBorder;
        }
        /// <summary>
        /// 删除分割线
        /// </summary>
        /// <param name="ASplitterObj">分割线对象</param>
        public bool DeleteSplitter(SpaceSplitter ASplitterObj)
        {
            // Returns whatever the splitter's own Delete reports. A null argument throws
            // NullReferenceException.
            return ASplitterObj.Delete();
        }

        /// <summary>
        /// 删除分割
        /// </summary>
        /// <param name="ASpaceObj">分割对象</param>
        public bool DeleteSpace(Space ASpaceObj)
        {
            // Returns whatever the space's own Delete reports. A null argument throws
            // NullReferenceException.
            return ASpaceObj.Delete();
        }
        #endregion
        #region 内部调用
        /// <summary>
        /// 通过座标获取盒子
        /// </summary>
        /// <param name="X">坐标</param>
        /// <param name="Y">坐标</param>
        /// <param name="AHitSpaceObj">返回是哪个盒子对象</param>
        /// <returns>是否命中盒子</returns>
        protected bool HitTest(double X, double Y, ref Space AHitSpaceObj)
        {
            // Starts the recursive leaf search at this root.
            return SearchSubSpace(this, out AHitSpaceObj, X, Y);
        }

        /// <summary>
        /// 搜索指定坐标的分割线的盒子
        /// </summary>
        ///<param name="ASpaceObj">盒子对象</param>
        /// <param name="ASearchSplitter">是否有找到分割线盒子</param>
        /// <param name="X">搜索X坐标</param>
        /// <param name="Z">搜索Z坐标</param>
        /// <returns>是否找到分割线盒子</returns>
        protected bool SearchSplitter(Space ASpaceObj, out SpaceSplitter ASearchSplitter, double X, double Z)
        {
            bool flag = false;
            SpaceSplitter ASplitterObj = null;
            ASearchSplitter = null;
            // If the point lies outside this space, the method returns false without examining its
            // splitters or children.
            if (ASpaceObj.HitTest(X, Z))
            {
                // The loop does not break, so when several splitters contain the point, the one
                // with the highest index is kept.
                for (int i = 0; i < ASpaceObj.SplitterCount; i++)
                {
                    ASplitterObj = ASpaceObj.GetSplitters(i);
                    if (ASplitterObj.HitTest(X, Z))
                    {
                        flag = true;
                        ASearchSplitter = ASplitterObj;
                    }
                }

                // Children are searched only when no splitter at this level was hit. The first
                // child that reports a hit ends the loop.
                if (!flag)
                {
                    for (int i = 0; i < ASpaceObj.SubSpaceCount; i++)
                    {
                        // Each recursive call sets the out value to null first, so if no child
                        // succeeds it ends as null.
                        if (SearchSplitter(ASpaceObj.GetChildSpaces(i), out ASearchSplitter, X, Z))
                        {
                            flag = true;
                            break;
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 搜索指定坐标的子盒子
        /// </summary>
        ///<param name="ASpaceObj">盒子对象</param>
        /// <param name="ASearchSpaceObj">是否找到子盒子</param>
        /// <param name="X">搜索X坐标</param>
        /// <param name="Z">搜索Z坐标</param>
        /// <returns>是否找到子盒子</returns>
        protected bool SearchSubSpace(Space ASpaceObj, out Space ASearchSpaceObj, double X, double Z)
        {
            ASearchSpaceObj = null;
            bool flag = ASpaceObj.HitTest(X, Z);
            if (flag)
            {
                // A leaf containing the point is itself the answer; a container passes the search
                // down to its children.
                if (ASpaceObj.SubSpaceCount > 0)
                {
                    for (int i = 0; i < ASpaceObj.SubSpaceCount; i++)
                    {
                        // If no child contains the point, the result is false and the out value is
                        // null, even though the parent does contain it. Example: a point in a gap
                        // between children returns false.
                        flag = SearchSubSpace(ASpaceObj.GetChildSpaces(i), out ASearchSpaceObj, X, Z);
                        if (flag) break;
                    }
                }
                else
                {
                    ASearchSpaceObj = ASpaceObj;
                }
            }
            return flag;
        }
        /// <summary>
        /// 分割根盒子，与配置系统进行交互的入口
        /// </summary>
        /// <param name="AFactors">分割参数列表</param>
        /// <param name="ASplitterThickness">分割线厚度</param>
        /// <param name="AOrientation">方向水平或垂直</param>
        /// <param name="ASplitParentWhenSameOrientation">当上次分割线与本次相同是否分割</param>
        public override void Split(CSplitFactors AFactors, double ASplitterThickness, eDivideOrientation AOrientation, bool ASplitParentWhenSameOrientation)
        {
            // The base split runs first, and the orientation it leaves is then overwritten with
            // the opposite one. Example: a soHorz split stores soVert.
            base.Split(AFactors, ASplitterThickness, AOrientation, ASplitParentWhenSameOrientation); //横剖为水平分割，纵剖为垂直分割
            if (AOrientation == eDivideOrientation.soHorz)
            {
                m_Orientation = eDivideOrientation.soVert;
            }
            else
            {
                m_Orientation = eDivideOrientation.soHorz;
            }
        }
        /// <summary>
        /// 根区域不创建分割线
        /// </summary>
        /// <returns></returns>
        protected override SpaceSplitter CreateSplitter()
        {
            // A root never yields a splitter object of its own.
            return null;
        }
        #endregion
    }
    #region 根对象具体实现
    /// <summary>
    /// 子根盒子实现
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal class CSubRootSpace : CBaseRootSpace, ISubRootSpace
    {
        #region override 根据父区域对象取大小值
        /// <summary>
        /// 盒子宽
        /// </summary>
        public override double SpaceWidth
        {
            get
            {
                // Every outer extent comes straight from the parent, so the sub-root covers the
                // parent's outer box. A null Parent throws NullReferenceException.
                return Parent.SpaceWidth;
            }
        }
        /// <summary>
        /// 盒子高
        /// </summary>
        public override double SpaceHeight
        {
            get
            {
                return Parent.SpaceHeight;
            }
        }
        /// <summary>
        /// 盒子深
        /// </summary>
        public override double SpaceDepth
        {
            get
            {
                return Parent.SpaceDepth;
            }
        }
        /// <summary>
        /// 盒子外上边
        /// </summary>
        public override double SpaceTop
        {
            get
            {
                return Parent.SpaceTop;
            }
        }
        /// <summary>
        /// 盒子外左边
        /// </summary>
        public override double SpaceLeft
        {
            get
            {
                return Parent.SpaceLeft;
            }
        }
        /// <summary>
        /// 盒子外下边
        /// </summary>
        public override double SpaceBottom
        {
            get
            {
                return Parent.SpaceBottom;
            }
        }
        /// <summary>
        /// 盒子外右边
        /// </summary>
        public override double SpaceRight
        {
            get
            {
                return Parent.SpaceRight;
            }
        }
        /// <summary>
        /// 盒子外左前
        /// </summary>
        public override double SpaceFront
        {
            get
            {
                return Parent.SpaceFront;
            }
        }
        /// <summary>
        /// 盒子外右后
        /// </summary>
        public override double SpaceBack
        {
            get
            {
                return Parent.SpaceBack;
            }
        }
        /// <summary>
        /// 盒子内下边
        /// </summary>
        public override double InnerBottom
        {
            get
            {
                // Each inner edge is the parent's inner edge moved inward by that side's inner
                // thickness plus its blank thickness: added for bottom, left and front, subtracted
                // for top, right and back. Example: parent InnerLeft 18, inner 5 and blank 2 give
                // 25.
                return Parent.InnerBottom + GetInnerSideThickness(eSpaceSide.rssBottom) + GetBlankSideThickness(eSpaceSide.rssBottom);
            }
        }
        /// <summary>
        /// 盒子内上边
        /// </summary>
        public override double InnerTop
        {
            get
            {
                return Parent.InnerTop - GetInnerSideThickness(eSpaceSide.rssTop) - GetBlankSideThickness(eSpaceSide.rssTop);
            }
        }
        /// <summary>
        /// 盒子内左边
        /// </summary>
        public override double InnerLeft
        {
            get
            {
                return Parent.InnerLeft + GetInnerSideThickness(eSpaceSide.rssLeft) + GetBlankSideThickness(eSpaceSide.rssLeft);
            }
        }
        /// <summary>
        /// 盒子内右边
        /// </summary>
        public override double InnerRight
        {
            get
            {
                return Parent.InnerRight - GetInnerSideThickness(eSpaceSide.rssRight) - GetBlankSideThickness(eSpaceSide.rssRight);
            }
        }
        /// <summary>
        /// 盒子内左前
        /// </summary>
        public override double InnerFront
        {
            get
            {
                return Parent.InnerFront + GetInnerSideThickness(eSpaceSide.rssFront) + GetBlankSideThickness(eSpaceSide.rssFront);
            }
        }
        /// <summary>
        /// 盒子内右后
        /// </summary>
        public override double InnerBack
        {
            get
            {
                return Parent.InnerBack - GetInnerSideThickness(eSpaceSide.rssBack) - GetBlankSideThickness(eSpaceSide.rssBack);
            }
        }
        /// <summary>
        /// 部件安装范围-顶
        /// </summary>
        public override double ValidSpaceTop
        {
            get
            {
                // Mounting ranges are taken unchanged from the parent and, unlike the inner edges,
                // are not reduced by any thickness.
                return Parent.ValidSpaceTop;
            }
        }
        /// <summary>
        /// 部件安装范围-底
        /// </summary>
        public override double ValidSpaceBottom
        {
            get
            {
                return Parent.ValidSpaceBottom;
            }
        }
        /// <summary>
        /// 部件安装范围-左
        /// </summary>
        public override double ValidSpaceLeft
        {
            get
            {
                return Parent.ValidSpaceLeft;
            }
        }
        /// <summary>
        /// 部件安装范围-右
        /// </summary>
        public override double ValidSpaceRight
        {
            get
            {
                return Parent.ValidSpaceRight;
            }
        }
        /// <summary>
        /// 部件安装范围-后
        /// </summary>
        public override double ValidSpaceBack
        {
            get
            {
                return Parent.ValidSpaceBack;
            }
        }
        /// <summary>
        /// 部件安装范围-前
        /// </summary>
        public override double ValidSpaceFront
        {
            get
            {
                return Parent.ValidSpaceFront;
            }
        }
        /// <summary>
        /// 部件安装范围-宽
        /// </summary>
        public override double ValidSpaceWidth
        {
            get
            {
                return Parent.ValidSpaceWidth;
            }
        }
        /// <summary>
        /// 部件安装范围-高
        /// </summary>
        public override double ValidSpaceHeight
        {
            get
            {
                return Parent.ValidSpaceHeight;
            }
        }
        /// <summary>
        /// 部件安装范围-深
        /// </summary>
        public override double ValidSpaceDepth
        {
            get
            {
                return Parent.ValidSpaceDepth;
            }
        }
        /// <summary>
        /// A sub-root has no bounding splitter on any of its four sides, so each side property
        /// returns null.
        /// </summary>
        public override SpaceSplitter LeftSide
        {
            get
            {
                return null;
            }
        }
        public override SpaceSplitter RightSide
        {
            get
            {
                return null;
            }
        }
        public override SpaceSplitter TopSide
        {
            get
            {
                return null;
            }
        }
        public override SpaceSplitter BottomSide
        {
            get
            {
                return null;
            }
        }
        #endregion
        #region override 删除函数
        /// <summary>
        /// Sub-roots always refuse deletion.
        /// </summary>
        public override bool CanDelete()
        {
            return false;
        }

        #endregion
        /// <summary>
        /// Returns the inner-side thickness only, with blank-side thickness not included, through
        /// the override below.
        /// </summary>
        public double GetSideThickness(eSpaceSide ARootSpaceSide)
        {
            return this.GetSpaceInnerSideThicknessForPart(ARootSpaceSide);
        }

        /// <summary>
        /// The type is reported as a fixed string, and subclasses replace it with their own.
        /// </summary>
        public override string ClassName
        {
            get
            {
                return "CSubRootSpace";
            }
        }
        #region 继承“求各面厚度“函数
        /// <summary>
        /// "求各面厚度"函数，用于部件厚度计算【内板 - 装饰板】
        /// </summary>
        /// <param name="ASide">某个面</param>
        /// <returns>某个面的厚度值</returns>
        protected override double GetSpaceInnerSideThicknessForPart(eSpaceSide ASide)
        {
            // Leaves out the blank-side thickness that the Inner edge properties include.
            return GetInnerSideThickness(ASide);
        }
        #endregion

    }
    /// <summary>
    /// 根盒子基础定义
    /// </summary>
    internal class CBasePanelSpace : CSubRootSpace
    {
        /// <summary>
        /// Panel roots have neither a front nor a back sub-root.
        /// </summary>
        public override ISubRootSpace FrontSpace { get { return null; } }
        public override ISubRootSpace BackSpace { get { return null; } }
    }
    /// <summary>
    /// 前根盒子
    /// </summary>
    internal class CFrontRootSpace : CBasePanelSpace
    {
        /// <summary>
        /// Differs from CBasePanelSpace only in the name it reports.
        /// </summary>
        public override string ClassName
        {
            get
            {
                return "CFrontRootSpace";
            }
        }
    }
    #endregion
}
