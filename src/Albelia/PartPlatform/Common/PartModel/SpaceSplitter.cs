/*
 * A splitter divides a parent space at position Pos, with thickness Thickness, into two linked
 * sub-spaces, Space1 and Space2. Nearly all of its space, inner and valid-space extents forward to
 * the parent, so a splitter spans the parent's inner area across the cut; only the coordinates
 * along the cut come from the subclass, as VertSplitter derives them from Pos and Thickness.
 * Setting Pos asks the parent to re-check sizes and rolls back if that throws. Persistence writes
 * Pos, Thickness and the names of the two spaces; those names are declared as by-name references,
 * and the Space objects come back through ReadReferenceProperty. LinkSpace1 and LinkSpace2 keep
 * the two-way link with each space's Side2 or Side1.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable()]
    public abstract class SpaceSplitter : SpaceObject, ISpaceSplitter
    {
        double m_Pos;
        double m_Thickness;
        Space m_Space1;
        Space m_Space2;

        /// <summary>
        /// Setting the same value does nothing. Without a parent, the new value is kept with no
        /// check.
        /// </summary>
        public double Pos
        {
            get
            {
                return this.m_Pos;
            }
            set
            {
                if (m_Pos != value)
                {
                    double F_old_Pos = m_Pos;
                    m_Pos = value;
                    try
                    {                        
                        if (this.Parent != null)
                        {
                            // Any exception from the parent's size check is caught and not
                            // rethrown, so the caller sees no error; the previous position is
                            // restored below.
                            this.Parent.CheckSize();

                        }
                  }
                    catch
                        
                    {
                        m_Pos = F_old_Pos;
                    }
                }
            }
        }

        public double Thickness
        {
            get
            {
                return this.m_Thickness;
            }
            set
            {
                this.m_Thickness = value;
            }
        }

        /// <summary>
        /// This override and the Space*, Inner* and ValidSpace* ones after it return the parent's
        /// values, so they need Parent to be set and throw NullReferenceException otherwise.
        /// </summary>
        public override double SpaceWidth
        {
            get
            {
                return this.Parent.SpaceWidth;
            }
        }

        public override double SpaceHeight
        {
            get
            {
                return this.Parent.SpaceHeight;
            }
        }

        public override double SpaceDepth
        {
            get
            {
                return this.Parent.SpaceDepth;
            }
        }

        public override double SpaceLeft
        {
            get
            {
                return this.Parent.SpaceLeft;
            }
        }

        public override double SpaceRight
        {
            get
            {
                return this.Parent.SpaceRight;
            }
        }

        public override double SpaceBottom
        {
            get
            {
                return this.Parent.SpaceBottom;
            }
        }

        public override double SpaceTop
        {
            get
            {
                return this.Parent.SpaceTop;
            }
        }

        public override double SpaceFront
        {
            get
            {
                return this.Parent.SpaceFront;
            }
        }

        public override double SpaceBack
        {
            get
            {
                return this.Parent.SpaceBack;
            }
        }

        public override double InnerLeft
        {
            get
            {
                return this.Parent.InnerLeft;
            }
        }

        public override double InnerRight
        {
            get
            {
                return this.Parent.InnerRight;
            }
        }

        public override double InnerBottom
        {
            get
            {
                return this.Parent.InnerBottom;
            }
        }

        public override double InnerTop
        {
            get
            {
                return this.Parent.InnerTop;
            }
        }

        public override double InnerFront
        {
            get
            {
                return this.Parent.InnerFront;
            }
        }

        public override double InnerBack
        {
            get
            {
                return this.Parent.InnerBack;
            }
        }

        public override double InnerWidth
        {
            get
            {
                return this.Parent.InnerWidth;
            }
        }

        public override double InnerHeight
        {
            get
            {
                return this.Parent.InnerHeight;
            }
        }

        public override double InnerDepth
        {
            get
            {
                return this.Parent.InnerDepth;
            }
        }

        public override double ValidSpaceTop
        {
            get
            {
                return this.Parent.ValidSpaceTop;
            }
        }

        public override double ValidSpaceBottom
        {
            get
            {
                return this.Parent.ValidSpaceBottom;
            }
        }

        public override double ValidSpaceLeft
        {
            get
            {
                return this.Parent.ValidSpaceLeft;
            }
        }

        public override double ValidSpaceRight
        {
            get
            {
                return this.Parent.ValidSpaceRight;
            }
        }

        public override double ValidSpaceBack
        {
            get
            {
                return this.Parent.ValidSpaceBack;
            }
        }

        public override double ValidSpaceFront
        {
            get
            {
                return this.Parent.ValidSpaceFront;
            }
        }

        public override double ValidSpaceWidth
        {
            get
            {
                return this.Parent.ValidSpaceWidth;
            }
        }

        public override double ValidSpaceHeight
        {
            get
            {
                return this.Parent.ValidSpaceHeight;
            }
        }

        public override double ValidSpaceDepth
        {
            get
            {
                return this.Parent.ValidSpaceDepth;
            }
        }

        /// <summary>
        /// Reports the size of Space1, not of the splitter, and throws if Space1 has not been
        /// linked.
        /// </summary>
        public double SpaceSize
        {
            get
            {
                return this.Space1.Size;
            }
        }

        public Space Space1
        {
            get
            {
                return this.m_Space1;
            }
        }

        public Space Space2
        {
            get
            {
                return this.m_Space2;
            }
        }

        /// <summary>
        /// Front, Back and Depth use the parent's inner values, so a splitter always runs the full
        /// inner depth.
        /// </summary>
        public override double Front
        {
            get
            {
                return this.Parent.InnerFront;
            }
        }

        public override double Back
        {
            get
            {
                return this.Parent.InnerBack;
            }
        }

        public override double Depth
        {
            get
            {
                return this.Parent.InnerDepth;
            }
        }

        protected SpaceSplitter()
        {

        }

        /// <summary>
        /// Base data is written first, then Pos and Thickness. Space names are written only for
        /// linked spaces, so the saved names must be unique enough for the reader to resolve them
        /// back to objects.
        /// </summary>
        public override int WriteStream(IPartStreamWriter CurStream)
        {
            base.WriteStream(CurStream);
            CurStream.WriteValue("Pos", this.m_Pos);
            CurStream.WriteValue("Thickness", this.m_Thickness);
            if (this.Space1 != null)
            {
                CurStream.WriteValue("Space1",
                    this.m_Space1.Name);
            }
            if (this.Space2 != null)
            {
                CurStream.WriteValue("Space2",
                    this.m_Space2.Name);
            }
            return 1;
        }

        /// <summary>
        /// Only "Space1" and "Space2", in any letter case, are by-name references, matching the
        /// names WriteStream saves; every other property is plain.
        /// </summary>
        public override bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType)
        {
            AType = ePartPropertyReferenceType.ByName;
            if (APropetyName.Equals("Space1", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else if (APropetyName.Equals("Space2", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pos is stored straight into the field, bypassing the Pos setter and its parent size
        /// check. Unknown names are ignored, and the method always returns 1.
        /// </summary>
        public override int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            if (strPropertyName.Equals("Name", StringComparison.OrdinalIgnoreCase))
            {
                Name = strPropertyValue;
            }
            else if (strPropertyName.Equals("Pos", StringComparison.OrdinalIgnoreCase))
            {
                m_Pos = CPartPersistentStream.ToDouble(strPropertyValue);
            }
            else if (strPropertyName.Equals("Thickness", StringComparison.OrdinalIgnoreCase))
            {
                m_Thickness = CPartPersistentStream.ToDouble(strPropertyValue);
            }
            return 1;
        }

        /// <summary>
        /// The "as" cast leaves the field null when the resolved object is not a Space.
        /// </summary>
        public override void ReadReferenceProperty(string APropertyName, object AReference, IPartStreamReader AReader)
        {
            if (APropertyName.Equals("Space1",StringComparison.OrdinalIgnoreCase))
            {
                m_Space1 = AReference as Space;
            }
            else if (APropertyName.Equals("Space2",StringComparison.OrdinalIgnoreCase))
            {
                m_Space2 = AReference as Space;
            }
        }

        /// <summary>
        /// The first "space_pos" value is always overwritten by the branch below. A vertical
        /// splitter with Pos 500 in a parent whose SpaceLeft is 100 gets space_pos 400 and
        /// space_size equal to the parent's SpaceHeight. A horizontal one measures from SpaceBottom
        /// and uses the parent's SpaceWidth.
        /// </summary>
        protected override void SetPartSizeProperty(IPart part)
        {
            base.SetPartSizeProperty(part);
            part.Properties.SafeSetValue("space_pos", Pos);
            if (Orientation == eDivideOrientation.soHorz)            //0是X方向,1是Y方向
            {
                part.Properties.SafeSetValue("space_size", Parent.SpaceWidth);
                part.Properties.SafeSetValue("space_pos", Pos - SpaceBottom);
            }
            else
            {
                part.Properties.SafeSetValue("space_size", Parent.SpaceHeight);
                part.Properties.SafeSetValue("space_pos", Pos - SpaceLeft);
            }
        }

        /// <summary>
        /// A splitter has no sides of its own, so the side thicknesses used for parts inside it are
        /// the parent's.
        /// </summary>
        protected override double GetSpaceInnerSideThicknessForPart(eSpaceSide ASide)
        {
            return Parent.GetInnerSideThickness(ASide);
        }

        protected override double GetSpaceBlankSideThicknessForPart(eSpaceSide ASide)
        {
            return Parent.GetBlankSideThickness(ASide);
        }

        /// <summary>
        /// Walks up through the parents until some space answers for the root.
        /// </summary>
        public override Space GetRootSpace()
        {
            return this.Parent.GetRootSpace();
        }

        /// <summary>
        /// Deletable only when neither linked space has sub-spaces; throws if either space is not
        /// linked.
        /// </summary>
        public override bool CanDelete()
        {
            bool result = false;
            if (Space1.SubSpaceCount == 0 && Space2.SubSpaceCount == 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// On success the splitter is removed from the parent by its index. When deletion is not
        /// allowed, nothing changes and false is returned.
        /// </summary>
        public override bool Delete()
        {
            bool result = CanDelete();
            if (result)
            {
                Parent.RemoveSplitterAt(Parent.IndexOfSplitter(this));
            }
            return result;
        }

        /// <summary>
        /// Space1 is the space on this splitter's first side, so it gets this splitter as its
        /// Side2. The Side2 check skips the back-call once the space already points here.
        /// </summary>
        public void LinkSpace1(Space ASpaceObj)
        {
            this.m_Space1 = ASpaceObj;
            if (Space1 != null && Space1.Side2 != this)
            {
                Space1.LinkSplitter2(this);
            }
        }

        /// <summary>
        /// Mirror of LinkSpace1: Space2 gets this splitter as its Side1.
        /// </summary>
        public void LinkSpace2(Space ASpaceObj)
        {
            this.m_Space2  = ASpaceObj;
            if (Space2 != null && Space2.Side1 != this)
            {
                Space2.LinkSplitter1(this);
            }
        }
    }

    /// <summary>
    /// A splitter with vertical orientation. Its horizontal extent is centered on Pos: with Pos 300
    /// and Thickness 18, Left is 291, Right is 309 and Width is 18. Height, Top and Bottom come
    /// from the parent's inner area, and its top and bottom neighbours are the parent's.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable()]
    public class VertSplitter : SpaceSplitter
    {
        public override double Width
        {
            get
            {
                return this.Thickness;
            }
        }

        public override double Height
        {
            get
            {
                return this.Parent.InnerHeight;
            }
        }

        public override double Top
        {
            get
            {
                return this.Parent.InnerTop;
            }
        }

        public override double  Bottom
        {
            get
            {
                return this.Parent.InnerBottom;
            }
        }

        public override double Left
        {
            get
            {
                return this.Pos - this.Thickness / 2;
            }
        }

        public override double Right
        {
            get
            {
                return this.Left + this.Width;
            }
        }

        public override eDivideOrientation Orientation
        {
            get
            {
                return eDivideOrientation.soVert;
            }
        }

        /// <summary>
        /// A vertical splitter has no splitter to its left or right, so both side properties return
        /// null.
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
                return this.Parent.TopSide;
            }
        }

        public override SpaceSplitter BottomSide
        {
            get
            {
                return this.Parent.BottomSide;
            }
        }

        /// <summary>
        /// The class name this splitter reports to the persistence stream.
        /// </summary>
        public override string ClassName
        {
            get
            {
                return "CVertSplitter" ;
            }
        }

    }

}
