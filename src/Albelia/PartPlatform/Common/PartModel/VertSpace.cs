/*
 * Describes a space that is divided vertically. Its left and right edges come from the splitters
 * Side1 and Side2, or from the parent space when a side has none, while its top, bottom and height
 * are always the parent's. Three nested rectangles are derived: the space itself, measured to
 * splitter centres; the inner space, which also takes off half of each splitter's thickness plus
 * the side's inner and blank thicknesses; and the valid space, which takes off only the blank
 * thickness. Each coordinate is recomputed from the parent chain on every read.
 */
using System;


namespace Albelia.PartPlatform.Common.PartModel
{
    [Serializable,System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class VertSpace
        : Space
    {
        /// <summary>
        /// The position along the dividing axis is the left edge.
        /// </summary>
        protected override double Pos
        { get { return SpaceLeft; } }
        public override string ClassName
        { get { return "CVertSpace"; } }

        public override double SpaceWidth
        { get { return SpaceRight - SpaceLeft; } }
        
        #region 属性重载
        #region 空间大小
		public override double SpaceHeight
		{
			get { return Parent.SpaceHeight; }
		}

        public override double SpaceTop // 控制空间上边Y坐标
        {	
			get { return  Parent.SpaceTop; }
        }

        public override double SpaceBottom	// 控制空间下边Y坐标
        {	
			get { return Parent.SpaceBottom; }
        }

        public override double SpaceLeft	// 控制空间左边X坐标
        {	
			get 
			{
				double result;
			    // A splitter's Pos is its centre line, so the outer space runs from centre to
			    // centre.
			    if (Side1 != null)  result = Side1.Pos;
			    else result = Parent.SpaceLeft;
			    return result;
	        }
        }

        public override double SpaceRight	// 控制空间右边X坐标
        {	
			get
			{   double result;
			    if (Side2 != null) result = Side2.Pos;
			    else result = Parent.SpaceRight;
			    return result;
		    }
        }
        #endregion
        #region 实际项目空间
		public override double InnerBottom	// 实际项目空间下边Y坐标
		{	
			// Unlike the left and right edges, the bottom always starts from the parent's inner
			// bottom, since no splitter bounds this space vertically.
			get { return Parent.InnerBottom + this.GetInnerSideThickness(eSpaceSide.rssBottom) + this.GetBlankSideThickness(eSpaceSide.rssBottom); }
		}

        public override double InnerTop	// 实际项目空间上边Y坐标
		{	
			get { return Parent.InnerTop - this.GetInnerSideThickness(eSpaceSide.rssTop) - this.GetBlankSideThickness(eSpaceSide.rssTop); }
        }

        public override double InnerLeft	// 实际项目空间左边X坐标
		{	
			get
			{
				double result;
			    // Example: Side1.Pos 100, Thickness 18, inner thickness 5 and blank 2 give 100 + 9
			    // + 5 + 2 = 116.
			    if (Side1 != null)
					result = Side1.Pos + Side1.Thickness/2;
			    else
					result = Parent.InnerLeft;
			    result = result + GetInnerSideThickness(eSpaceSide.rssLeft) + GetBlankSideThickness(eSpaceSide.rssLeft);
			    return result;
			 }
		}

        public override double InnerRight	// 实际项目空间右边X坐标
		{	
			get
			{
				double result;
			    if (Side2 != null)
					result = Side2.Pos  - Side2.Thickness /2;
			    else result = Parent.InnerRight;
			    result = result- GetInnerSideThickness(eSpaceSide.rssRight)-GetBlankSideThickness(eSpaceSide.rssRight);
			    return result;
			}
        }

        #endregion
        #region 有效（空隙）项目空间
        public override double ValidSpaceBottom	// 有效项目空间下边Y坐标
        {	
			get
			{
				double result;
				double tmpBottomBlank=GetBlankSideThickness(eSpaceSide.rssBottom);
				double tmpTtomSpace=GetInnerSideThickness(eSpaceSide.rssBottom);
				// When this side has neither inner nor blank thickness, the parent's valid edge is
				// inherited; otherwise the edge is the parent's inner bottom moved in by the blank
				// only.
				if ((tmpBottomBlank == 0) && (tmpTtomSpace == 0))
				{
					result = Parent.ValidSpaceBottom;
				}
				else
				{
					result = Parent.InnerBottom + tmpBottomBlank;
				}
                return result;
			}
        }

        public override double ValidSpaceTop	// 有效项目空间上边Y坐标
        {	
			get
			{
				double result;
				double tmpTopBlank=GetBlankSideThickness(eSpaceSide.rssTop);
				double tmpTopSpace=GetInnerSideThickness(eSpaceSide.rssTop);
				if ((tmpTopBlank == 0) && (tmpTopSpace == 0))
				{
					result = Parent.ValidSpaceTop;
				}
				else
				{
					result = Parent.InnerTop - tmpTopBlank;
				}
                return result;
			}
		}

        public override double ValidSpaceLeft //有效项目左边X坐标
        {	
			get
			{
				double result;
				double tmpLeftBlank=GetBlankSideThickness(eSpaceSide.rssLeft);
				double tmpLeftSpace=GetInnerSideThickness(eSpaceSide.rssLeft);
				// With no thickness on this side, the edge sits on the splitter centre, not its
				// face. Otherwise the inner thickness is left out, so with the InnerLeft example
				// numbers the valid left is 100 + 9 + 2 = 111.
				if ((tmpLeftBlank == 0) && (tmpLeftSpace == 0))
				{
					if (Side1 != null) result = Side1.Pos;
					else result = Parent.ValidSpaceLeft;
				}
				else
				{
					if (Side1 != null) result = Side1.Pos + Side1.Thickness / 2 + tmpLeftBlank;
					else result = Parent.InnerLeft + tmpLeftBlank;
				}
                return result;
			}
        }

        public override double ValidSpaceRight	//有效项目右边X坐标
        {	
			get
			{
				double result;
				double tmpRightBlank=GetBlankSideThickness(eSpaceSide.rssRight);
				double tmpRightSpace=GetInnerSideThickness(eSpaceSide.rssRight);
				if ((tmpRightBlank == 0) && (tmpRightSpace == 0))
				{
					if (Side2 != null) result = Side2.Pos;
					else result = Parent.ValidSpaceRight;
				}
				else
				{
					if (Side2 != null) result = Side2.Pos - Side2.Thickness / 2 - tmpRightBlank;
					else result = Parent.InnerRight - tmpRightBlank;
				}
                return result;	
			}

        }
        #endregion

        public override SpaceSplitter LeftSide	//左边隔板
        {	
			get
			{
				// Falls back to the parent, so a space without its own left splitter reports
				// whatever splitter its parent reports.
				if (Side1 == null)
					return Parent.LeftSide;
				else
					return Side1;
			}
        }

        public override SpaceSplitter RightSide //右边隔板
        {	
			get
			{
				if (Side2 == null)
					return Parent.RightSide;
				else
					return Side2;
			}
        }

        public override SpaceSplitter TopSide //上边隔板
        {	
			get
			{
				return Parent.TopSide;
			}
        }

        public override SpaceSplitter BottomSide //下边隔板
        {	
			get
			{
				return Parent.BottomSide;
			}
        }

        public override eDivideOrientation Orientation
        {	
			get { return eDivideOrientation.soVert; }
        }
        #endregion

        protected override SpaceSplitter CreateSplitter()
        {
            return new VertSplitter();
        }

    }
}
