/*
 * Computes the boundaries of a horizontal strip inside a parent space. The left and right edges,
 * the width and the side splitters come from the parent; the top and bottom come from the Side1
 * and Side2 splitters, or from the parent's edges when a splitter is absent. Coordinates grow
 * upward, since height is top minus bottom. Space edges sit at splitter centres, Inner edges are
 * inset by half a splitter's thickness plus the side's inner and blank thicknesses, and ValidSpace
 * edges add only the blank thickness. Splitters made for this space are HorzSplitter instances.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 横的空格
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class HorzSpace : Space
    {
        /// <summary>
        /// 类名
        /// </summary>
        public override string ClassName
        {
            get { return "CHorzSpace"; }
        }

        /// <summary>
        /// 位置
        /// </summary>
        protected override double Pos
        {
            // The strip's position is its top edge, which is the centre of Side1 when Side1 is
            // present.
            get { return this.SpaceTop; }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        public override double SpaceWidth
        {
            // Spans the parent's full width; only the vertical extent depends on this strip's own
            // splitters.
            get { return this.Parent.SpaceWidth; }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public override double SpaceHeight
        {
            // Measured between splitter centres: a top of 500 and a bottom of 300 give 200, before
            // any thickness is removed.
            get { return this.SpaceTop - this.SpaceBottom; }
        }

        /// <summary>
        /// 可用空间左边
        /// </summary>
        public override double SpaceLeft
        {
            get { return this.Parent.SpaceLeft; }
        }

        /// <summary>
        /// 可用空间右边
        /// </summary>
        public override double SpaceRight
        {
            get { return this.Parent.SpaceRight; }
        }

        /// <summary>
        /// 可用空间上边
        /// </summary>
        public override double SpaceTop
        {
            get
            {
                double ret;
                if (this.Side1 != null)
                    ret = this.Side1.Pos;
                else
                    ret = this.Parent.SpaceTop;
                return ret;
            }
        }

        /// <summary>
        /// 可用空间下边
        /// </summary>
        public override double SpaceBottom
        {
            get
            {
                double ret;
                if (this.Side2 != null)
                    ret = this.Side2.Pos;
                else
                    ret = this.Parent.SpaceBottom;
                return ret;
            }
        }

        /// <summary>
        /// 有空格的地方左边
        /// </summary>
        public override double InnerLeft
        {
            // Horizontal insets stack on the parent's inner edges: a parent InnerLeft of 20 with
            // an inner thickness of 2 and a blank thickness of 3 gives 25.
            get { return this.Parent.InnerLeft + this.GetInnerSideThickness(eSpaceSide.rssLeft) + this.GetBlankSideThickness(eSpaceSide.rssLeft); }
        }

        /// <summary>
        /// 有空格的地方右边
        /// </summary>
        public override double InnerRight
        {
            get { return this.Parent.InnerRight - this.GetInnerSideThickness(eSpaceSide.rssRight) - this.GetBlankSideThickness(eSpaceSide.rssRight); }
        }

        /// <summary>
        /// 有空格的地方上边
        /// </summary>
        public override double InnerTop
        {
            get
            {
                double ret;
                // Starts from the lower face of Side1: Pos 500 with Thickness 18 gives 491, then
                // an inner top of 2 and a blank of 3 give 486. Without Side1, the parent's
                // InnerTop takes the place of the face before the same two insets.
                if (this.Side1 != null)
                    ret = this.Side1.Pos - this.Side1.Thickness / 2;
                else
                    ret = this.Parent.InnerTop;
                ret -= this.GetInnerSideThickness(eSpaceSide.rssTop);
                ret -= this.GetBlankSideThickness(eSpaceSide.rssTop);
                return ret;
            }
        }

        /// <summary>
        /// 有空格的地方下边
        /// </summary>
        public override double InnerBottom
        {
            get
            {
                double ret;
                // Mirror of InnerTop: Side2 at Pos 300 with Thickness 18 gives an upper face of
                // 309, and the bottom insets are added to move upward from there.
                if (this.Side2 != null)
                    ret = this.Side2.Pos + this.Side2.Thickness / 2;
                else
                    ret = this.Parent.InnerBottom;
                ret += this.GetInnerSideThickness(eSpaceSide.rssBottom);
                ret += this.GetBlankSideThickness(eSpaceSide.rssBottom);
                return ret;
            }
        }

        /// <summary>
        /// 有效空间的下边
        /// </summary>
        public override double ValidSpaceBottom
        {
            get
            {
                double ret;
                double blankBottomThickness = this.GetBlankSideThickness(eSpaceSide.rssBottom);
                // With no blank or inner thickness at the bottom, the edge stays at the splitter
                // centre or at the parent's valid edge. Otherwise it sits on the splitter face
                // plus the blank thickness only: Pos 300, Thickness 18 and blank 3 give 312, and
                // the inner thickness is not added.
                if (blankBottomThickness == 0 && this.GetInnerSideThickness(eSpaceSide.rssBottom) == 0)
                {
                    if (this.Side2 != null)
                        ret = this.Side2.Pos;
                    else
                        ret = this.Parent.ValidSpaceBottom;
                }
                else
                {
                    if (this.Side2 != null)
                        ret = this.Side2.Pos + this.Side2.Thickness / 2 + blankBottomThickness;
                    else
                        ret = this.Parent.InnerBottom + blankBottomThickness;
                }
                return ret;
            }
        }

        /// <summary>
        /// 有效空间的上边
        /// </summary>
        public override double ValidSpaceTop
        {
            get
            {
                double ret;
                double blankTopThickness = this.GetBlankSideThickness(eSpaceSide.rssTop);
                // Same rule as ValidSpaceBottom, measured downward: Pos 500, Thickness 18 and
                // blank 3 give 488.
                if (blankTopThickness == 0 && this.GetInnerSideThickness(eSpaceSide.rssTop) == 0)
                {
                    if (this.Side1 != null)
                        ret = this.Side1.Pos;
                    else
                        ret = this.Parent.ValidSpaceTop;
                }
                else
                {
                    if (this.Side1 != null)
                        ret = this.Side1.Pos - this.Side1.Thickness / 2 - blankTopThickness;
                    else
                        ret = this.Parent.InnerTop - blankTopThickness;
                }
                return ret;
            }
        }

        /// <summary>
        /// 有效空间的左边
        /// </summary>
        public override double ValidSpaceLeft
        {
            get
            {
                double ret;
                double blankLeftThickness = this.GetBlankSideThickness(eSpaceSide.rssLeft);
                // This side has no splitter of its own, so a nonzero thickness measures from the
                // parent's inner left edge plus the blank thickness only.
                if (blankLeftThickness == 0 && this.GetInnerSideThickness(eSpaceSide.rssLeft) == 0)
                    ret = this.Parent.ValidSpaceLeft;
                else
                    ret = this.Parent.InnerLeft + blankLeftThickness;
                return ret;
            }
        }

        /// <summary>
        /// 有效空间的右边
        /// </summary>
        public override double ValidSpaceRight
        {
            get
            {
                double ret;
                double blankRightThickness = this.GetBlankSideThickness(eSpaceSide.rssRight);
                if (blankRightThickness == 0 && this.GetInnerSideThickness(eSpaceSide.rssRight) == 0)
                    ret = this.Parent.ValidSpaceRight;
                else
                    ret = this.Parent.InnerRight - blankRightThickness;
                return ret;
            }
        }

        /// <summary>
        /// 挡板
        /// </summary>
        public override SpaceSplitter LeftSide
        {
            get
            {
                return this.Parent.LeftSide;
            }
        }

        /// <summary>
        /// 挡板
        /// </summary>
        public override SpaceSplitter RightSide
        {
            get
            {
                return this.Parent.RightSide;
            }
        }

        /// <summary>
        /// 挡板
        /// </summary>
        public override SpaceSplitter TopSide
        {
            get
            {
                // The top splitter is Side1, or the parent's top splitter when Side1 is null;
                // BottomSide does the same with Side2.
                if (this.Side1 == null)
                    return this.Parent.TopSide;
                else
                    return this.Side1;
            }
        }

        /// <summary>
        /// 挡板
        /// </summary>
        public override SpaceSplitter BottomSide
        {
            get
            {
                if (this.Side2 == null)
                    return this.Parent.BottomSide;
                else
                    return this.Side2;
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public override eDivideOrientation Orientation
        {
            get { return eDivideOrientation.soHorz; }
        }

        /// <summary>
        /// 创建挡板.
        /// </summary>
        /// <returns></returns>
        protected override SpaceSplitter CreateSplitter()
        {
            return new HorzSplitter();
        }
    }
}
