/*
 * The outermost space of a part. It stores its own size and origin (left, bottom, back) and
 * derives every other face from them. Inner bounds subtract both the side thickness and the blank
 * thickness; valid bounds subtract only the blank thickness. It has no neighbouring splitters.
 * SetSize also resizes child spaces through AdjustChildSpaceSize, while the single-dimension
 * setters only store the value. Width, Height and Depth are written after the base properties and
 * read back by ReadProperty, which passes every other name to the base.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.PartModel
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class RootSpace : CBaseRootSpace, IRootSpace
    {
        private const string PropName_Width = "Width";
        private const string PropName_Height = "Height";
        private const string PropName_Depth = "Depth";

        double m_SpaceWidth;
        double m_SpaceHeight;
        double m_SpaceDepth;

        /// <summary>
        /// Only left, bottom and back are stored; right, top and front are computed from them and
        /// the size.
        /// </summary>
        double m_SpaceLeft;
        double m_SpaceBottom;
        double m_SpaceBack;

        #region 获取本空间的Left、Right、Front、Back、Bottom、Top属性值
        public override double SpaceWidth
        {
            get
            {
                return m_SpaceWidth;
            }
        }

        public override double SpaceHeight
        {
            get
            {
                return m_SpaceHeight;
            }
        }

        public override double SpaceDepth
        {
            get
            {
                return m_SpaceDepth;
            }
        }

        /// <summary>
        /// The top is computed as bottom plus height.
        /// </summary>
        public override double SpaceTop
        {
            get
            {
                return m_SpaceBottom + m_SpaceHeight;
            }
        }

        public override double SpaceLeft
        {
            get
            {
                return m_SpaceLeft;
            }
        }

        public override double SpaceBottom
        {
            get
            {
                return m_SpaceBottom;
            }
        }

        public override double SpaceRight
        {
            get
            {
                return (m_SpaceLeft + m_SpaceWidth);
            }
        }

        /// <summary>
        /// Front is back minus depth: with back 600 and depth 560, front is 40.
        /// </summary>
        public override double SpaceFront
        {
            get
            {
                return m_SpaceBack - m_SpaceDepth;
            }
        }

        public override double SpaceBack
        {
            get
            {
                return m_SpaceBack;
            }
        }

        /// <summary>
        /// Each inner face moves inward by the side thickness plus the blank thickness: bottom 0
        /// with side 18 and blank 2 gives an InnerBottom of 20. The inner top, right and back
        /// subtract instead of adding.
        /// </summary>
        public override double InnerBottom
        {
            get
            {
                return SpaceBottom + GetInnerSideThickness(eSpaceSide.rssBottom) + GetBlankSideThickness(eSpaceSide.rssBottom);
            }
        }

        public override double InnerTop
        {
            get
            {
                return SpaceTop - GetInnerSideThickness(eSpaceSide.rssTop) - GetBlankSideThickness(eSpaceSide.rssTop);
            }
        }

        public override double InnerLeft
        {
            get
            {
                return SpaceLeft + GetInnerSideThickness(eSpaceSide.rssLeft) + GetBlankSideThickness(eSpaceSide.rssLeft);
            }
        }

        public override double InnerRight
        {
            get
            {
                return SpaceRight - GetInnerSideThickness(eSpaceSide.rssRight) - GetBlankSideThickness(eSpaceSide.rssRight);
            }
        }

        public override double InnerFront
        {
            get
            {
                return SpaceFront + GetInnerSideThickness(eSpaceSide.rssFront) + GetBlankSideThickness(eSpaceSide.rssFront);
            }
        }

        public override double InnerBack
        {
            get
            {
                return SpaceBack - GetInnerSideThickness(eSpaceSide.rssBack) - GetBlankSideThickness(eSpaceSide.rssBack);
            }
        }

        /// <summary>
        /// Valid bounds differ from inner bounds only in leaving out the inner side thickness.
        /// </summary>
        public override double ValidSpaceBottom
        {
            get
            {
                return SpaceBottom + GetBlankSideThickness(eSpaceSide.rssBottom);
            }
        }

        public override double ValidSpaceTop
        {
            get
            {
                return SpaceTop - GetBlankSideThickness(eSpaceSide.rssTop);
            }
        }

        public override double ValidSpaceLeft
        {
            get
            {
                return SpaceLeft + GetBlankSideThickness(eSpaceSide.rssLeft);
            }
        }

        public override double ValidSpaceRight
        {
            get
            {
                return SpaceRight - GetBlankSideThickness(eSpaceSide.rssRight);
            }
        }

        public override double ValidSpaceFront
        {
            get
            {
                return SpaceFront + GetBlankSideThickness(eSpaceSide.rssFront);
            }
        }

        public override double ValidSpaceBack
        {
            get
            {
                return SpaceBack - GetBlankSideThickness(eSpaceSide.rssBack);
            }
        }
        #endregion

        #region 获取相邻的空间
        /// <summary>
        /// All four neighbouring splitters are null for the root.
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
        #endregion //获取相邻的空间


        #region 外部程序可调用的接口

        /// <summary>
        /// Only the inner side thickness is reached here; the blank thickness cannot be set through
        /// this interface, and neither method calls AdjustSpaces.
        /// </summary>
        public void SetSideThickness(eSpaceSide ASide, double AValue)
        {
            this.SetInnerSideThickness(ASide, AValue);
        }

        public double GetSideThickness(eSpaceSide ASide)
        {
            return GetInnerSideThickness(ASide);
        }

        /// <summary>
        /// Unlike SetSize, the single-dimension setters do not call AdjustSpaces, so child spaces
        /// keep their old sizes until AdjustSpaces is called.
        /// </summary>
        public void SetWidth(double AValue)
        {
            m_SpaceWidth = AValue;
        }

        public void SetHeight(double AValue)
        {
            m_SpaceHeight = AValue;
        }

        public void SetDepth(double AValue)
        {
            m_SpaceDepth = AValue;
        }

        public void SetSize(double AWidth, double AHeight, double ADepth)
        {
            m_SpaceWidth = AWidth;
            m_SpaceHeight = AHeight;
            m_SpaceDepth = ADepth;
            AdjustSpaces();
        }

        /// <summary>
        /// Y is the depth axis and Z the vertical one, so Y sets the back and Z the bottom,
        /// matching the model axes in PointTrans3D.
        /// </summary>
        public void SetCoord(double X, double Y, double Z)
        {
            m_SpaceLeft = X;
            m_SpaceBottom = Z;
            m_SpaceBack = Y;
        }

        /// <summary>
        /// Delegates to AdjustChildSpaceSize, which resizes the child spaces recursively.
        /// </summary>
        public void AdjustSpaces()
        {
            //递归调整子空间
            this.AdjustChildSpaceSize();
        }
        #endregion

        #region 类元数据
        public override string ClassName
        {
            get
            {
                return "CRootSpace";
            }
        }
        #endregion

        #region 文件读写
        /// <summary>
        /// The base properties are written first, then the three sizes under the names ReadProperty
        /// matches; the base return value is ignored and the method always returns 1.
        /// </summary>
        public override int WriteStream(IPartStreamWriter CurStream)
        {
            base.WriteStream(CurStream);
            CurStream.WriteValue(RootSpace.PropName_Width, Width);
            CurStream.WriteValue(RootSpace.PropName_Height, Height);
            CurStream.WriteValue(RootSpace.PropName_Depth, Depth);
            return 1;
        }

        /// <summary>
        /// Names are matched case-insensitively; any other name goes to the base reader, and the
        /// method always returns 1.
        /// </summary>
        public override int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            if (strPropertyName.Equals(RootSpace.PropName_Width, StringComparison.OrdinalIgnoreCase))
            {
                m_SpaceWidth = CPartPersistentStream.ToDouble(strPropertyValue);
            }
            else if (strPropertyName.Equals(RootSpace.PropName_Height, StringComparison.OrdinalIgnoreCase))
            {
                m_SpaceHeight = CPartPersistentStream.ToDouble(strPropertyValue);
            }
            else if (strPropertyName.Equals(RootSpace.PropName_Depth, StringComparison.OrdinalIgnoreCase))
            {
                m_SpaceDepth = CPartPersistentStream.ToDouble(strPropertyValue);
            }
            else
            {
                //调用基类方法
                base.ReadProperty(strPropertyName, strPropertyValue, AReader);
            }
            return 1;

        }
        /// <summary>
        /// Sizes and origin start at 0 until they are set or read from a stream.
        /// </summary>
        public RootSpace()
        {
        }

        #endregion
    }
}
