/*
 * Abstract base for a box-shaped space in a part layout. Subclasses supply the outer bounds, the
 * space bounds, the inner bounds inside the frame, the valid bounds, the splitter on each side and
 * the orientation. This class derives the valid sizes, hit-tests points, and copies the geometry
 * onto parts as named properties. It also owns a lazily created list of parts placed in the space,
 * with name lookup, removal and persistence. In Part mode only the parts' IDs are written, as a
 * CPartIDList; reading parks those IDs until RestoreBindSubPart resolves them against a parent
 * part, so that call must follow reading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 空间
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public abstract class SpaceObject : ISpaceObject, IPartPersistent
    {
        /// <summary>
        /// A null side means no splitter bounds the space there. SetPartSizeProperty turns each
        /// side into a flag such as left_side, which is true when the side is null.
        /// </summary>
        public abstract SpaceSplitter LeftSide { get; }
        public abstract SpaceSplitter TopSide { get; }
        public abstract SpaceSplitter RightSide { get; }
        public abstract SpaceSplitter BottomSide { get; }

        public abstract double Width { get; }
        public abstract double Height { get; }
        public abstract double Depth { get; }

        public abstract double Left { get; }
        public abstract double Right { get; }
        public abstract double Top { get; }
        public abstract double Bottom { get; }
        public abstract double Front { get; }
        public abstract double Back { get; }

        public abstract double SpaceWidth { get; }
        public abstract double SpaceHeight { get; }
        public abstract double SpaceDepth { get; }

        public abstract double SpaceLeft { get; }
        public abstract double SpaceRight { get; }
        public abstract double SpaceTop { get; }
        public abstract double SpaceBottom { get; }

        public abstract double SpaceBack { get; }
        public abstract double SpaceFront { get; }

        public abstract double InnerLeft { get; }
        public abstract double InnerTop { get; }
        public abstract double InnerRight { get; }
        public abstract double InnerBottom { get; }
        public abstract double InnerBack { get; }
        public abstract double InnerFront { get; }

        public abstract double InnerWidth { get; }
        public abstract double InnerHeight { get; }
        public abstract double InnerDepth { get; }

        public abstract double ValidSpaceTop { get; }
        /// <summary>
        /// Right minus left: ValidSpaceLeft 18 and ValidSpaceRight 582 give 564.
        /// </summary>
        public virtual double ValidSpaceWidth { get { return this.ValidSpaceRight - this.ValidSpaceLeft; } }
        public abstract double ValidSpaceBottom { get; }
        /// <summary>
        /// Top minus bottom, so Top is expected above Bottom; HitTest and the frame-thickness
        /// formulas use the same Z ordering.
        /// </summary>
        public virtual double ValidSpaceHeight { get { return this.ValidSpaceTop - this.ValidSpaceBottom; } }

        public abstract double ValidSpaceLeft { get; }
        /// <summary>
        /// Back minus front: ValidSpaceBack 560 and ValidSpaceFront 0 give 560, so the back
        /// coordinate is the larger one.
        /// </summary>
        public virtual double ValidSpaceDepth { get { return this.ValidSpaceBack - this.ValidSpaceFront; } }
        public abstract double ValidSpaceRight { get; }

        public abstract double ValidSpaceBack { get; }
        public abstract double ValidSpaceFront { get; }

        public abstract eDivideOrientation Orientation { get; }   

        /// <summary>
        /// Per-side thickness values supplied by the subclass; SetPartSizeProperty writes them as
        /// the *_inner_thickness and *_blank_thickness properties.
        /// </summary>
        protected abstract double GetSpaceInnerSideThicknessForPart(eSpaceSide ASide);
        protected abstract double GetSpaceBlankSideThicknessForPart(eSpaceSide ASide);

        /// <summary>
        /// Null until SetParent is called; SetParent is internal, so only this assembly sets it.
        /// </summary>
        private Space m_Parent;
        internal void SetParent(Space ASpaceObj)
        {
            m_Parent = ASpaceObj;
        }
        public Space Parent
        {
            get { return m_Parent; }
        }

        public abstract Space GetRootSpace();
        /// <summary>
        /// Inclusive test of X against Left and Right and of Z against Bottom and Top; depth is not
        /// checked. With Left 0, Right 600, Bottom 0 and Top 800, the point (600, 0) hits and (601,
        /// 0) misses.
        /// </summary>
        public bool HitTest(double X, double Z)
        {
            return X >= this.Left && X <= this.Right && Z >= this.Bottom && Z <= this.Top;
        }

        public abstract bool CanDelete();
        public abstract bool Delete();

        #region 持久化对象属性定义
        /// <summary>
        /// ReadProperty overwrites this from the ObjectVersion value, but the WriteStream here
        /// never writes it.
        /// </summary>
        private string m_ObjectVersion = "1";
        private string m_Name = string.Empty;
        private string m_DisplayName = string.Empty;
        private string m_PersistentTag = string.Empty;
        #endregion

        /// <summary>
        /// Copies this space's geometry onto the part's properties. x, y and z are SpaceLeft,
        /// SpaceBack and SpaceBottom, and x_len, y_len and z_len are the space sizes. Each frame
        /// thickness is the gap between the space bound and the inner bound on that side, with
        /// signs chosen so an inset comes out positive. The valid thicknesses use the valid bounds
        /// the same way. Subclasses can override this to change or extend what is written.
        /// </summary>
        protected virtual void SetPartSizeProperty(IPart part)
        {
            part.Properties.SafeSetValue("x", this.SpaceLeft);
            part.Properties.SafeSetValue("y", this.SpaceBack);
            part.Properties.SafeSetValue("z", this.SpaceBottom);
            part.Properties.SafeSetValue("x_len", this.SpaceWidth);
            part.Properties.SafeSetValue("y_len", this.SpaceDepth);
            part.Properties.SafeSetValue("z_len", this.SpaceHeight);

            part.Properties.SafeSetValue("space_left", this.SpaceLeft);
            part.Properties.SafeSetValue("space_back", this.SpaceBack);
            part.Properties.SafeSetValue("space_bottom", this.SpaceBottom);
            part.Properties.SafeSetValue("space_right", this.SpaceRight);
            part.Properties.SafeSetValue("space_top", this.SpaceTop);
            part.Properties.SafeSetValue("space_front", this.SpaceFront);
            part.Properties.SafeSetValue("space_width", this.SpaceWidth);
            part.Properties.SafeSetValue("space_depth", this.SpaceDepth);
            part.Properties.SafeSetValue("space_height", this.SpaceHeight);

            // Each flag is true when the space has no splitter on that side.
            part.Properties.SafeSetValue("left_side", this.LeftSide == null);
            part.Properties.SafeSetValue("top_side", this.TopSide == null);
            part.Properties.SafeSetValue("right_side", this.RightSide == null);
            part.Properties.SafeSetValue("bottom_side", this.BottomSide == null);

            // Example: SpaceLeft 0 and InnerLeft 18 give left_frame_thickness 18; SpaceRight 600
            // and InnerRight 582 give right_frame_thickness 18.
            part.Properties.SafeSetValue("left_frame_thickness", this.InnerLeft - this.SpaceLeft);
            part.Properties.SafeSetValue("right_frame_thickness", this.SpaceRight - this.InnerRight);
            part.Properties.SafeSetValue("bottom_frame_thickness", this.InnerBottom - this.SpaceBottom);
            part.Properties.SafeSetValue("top_frame_thickness", this.SpaceTop - this.InnerTop);
            // Back and top subtract the inner bound from the space bound because those coordinates
            // grow toward the back and the top. SpaceBack 560 and InnerBack 550 give 10.
            part.Properties.SafeSetValue("back_frame_thickness", this.SpaceBack - this.InnerBack);
            part.Properties.SafeSetValue("front_frame_thickness", this.InnerFront - this.SpaceFront);

            part.Properties.SafeSetValue("space_inner_width", this.InnerWidth);
            part.Properties.SafeSetValue("space_inner_depth", this.InnerDepth);
            part.Properties.SafeSetValue("space_inner_height", this.InnerHeight);


            part.Properties.SafeSetValue("left_frame_inner_thickness", GetSpaceInnerSideThicknessForPart(eSpaceSide.rssLeft));
            part.Properties.SafeSetValue("right_frame_inner_thickness", GetSpaceInnerSideThicknessForPart(eSpaceSide.rssRight));
            part.Properties.SafeSetValue("bottom_frame_inner_thickness", GetSpaceInnerSideThicknessForPart(eSpaceSide.rssBottom));
            part.Properties.SafeSetValue("top_frame_inner_thickness", GetSpaceInnerSideThicknessForPart(eSpaceSide.rssTop));
            part.Properties.SafeSetValue("front_frame_inner_thickness", GetSpaceInnerSideThicknessForPart(eSpaceSide.rssFront));
            part.Properties.SafeSetValue("back_frame_inner_thickness", GetSpaceInnerSideThicknessForPart(eSpaceSide.rssBack));

            part.Properties.SafeSetValue("left_frame_blank_thickness", GetSpaceBlankSideThicknessForPart(eSpaceSide.rssLeft));
            part.Properties.SafeSetValue("right_frame_blank_thickness", GetSpaceBlankSideThicknessForPart(eSpaceSide.rssRight));
            part.Properties.SafeSetValue("bottom_frame_blank_thickness", GetSpaceBlankSideThicknessForPart(eSpaceSide.rssBottom));
            part.Properties.SafeSetValue("top_frame_blank_thickness", GetSpaceBlankSideThicknessForPart(eSpaceSide.rssTop));
            part.Properties.SafeSetValue("front_frame_blank_thickness", GetSpaceBlankSideThicknessForPart(eSpaceSide.rssFront));
            part.Properties.SafeSetValue("back_frame_blank_thickness", GetSpaceBlankSideThicknessForPart(eSpaceSide.rssBack));

            // Same pattern as the frame thickness but measured to the valid bounds: SpaceLeft 0
            // and ValidSpaceLeft 20 give 20.
            part.Properties.SafeSetValue("left_frame_valid_thickness", this.ValidSpaceLeft - this.SpaceLeft);
            part.Properties.SafeSetValue("right_frame_valid_thickness", this.SpaceRight - this.ValidSpaceRight);
            part.Properties.SafeSetValue("bottom_frame_valid_thickness", this.ValidSpaceBottom - this.SpaceBottom);
            part.Properties.SafeSetValue("top_frame_valid_thickness", this.SpaceTop - this.ValidSpaceTop);
            part.Properties.SafeSetValue("back_frame_valid_thickness", this.SpaceBack - this.ValidSpaceBack);
            part.Properties.SafeSetValue("front_frame_valid_thickness", this.ValidSpaceFront - this.SpaceFront);

            // The horn flag is true only for soHorz and the vert flag only for soVert; any other
            // Orientation leaves both false.
            part.Properties.SafeSetValue("horn", this.Orientation == eDivideOrientation.soHorz);
            part.Properties.SafeSetValue("vert", this.Orientation == eDivideOrientation.soVert);           
        }

        /// <summary>
        /// Copies the host's MainPart position and length values into the accessory's HostPart
        /// keys. The locals start at 0 and are passed by ref, so each stays 0 unless SafeGetValue
        /// assigns it.
        /// </summary>
        private void SetAccessorySizeProperty(IPart AHostPart, IPart Accessory)
        {
            double hx = 0;
            double hy = 0;
            double hz = 0;
            double hxLen = 0;
            double hyLen = 0;
            double hzLen = 0;

            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartX, ref hx);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartY, ref hy);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartZ, ref hz);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartXLen, ref hxLen);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartYLen, ref hyLen);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartZLen, ref hzLen);

            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartX, hx);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartY, hy);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartZ, hz);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartXLen, hxLen);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartYLen, hyLen);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartZLen, hzLen);
        }

        /// <summary>
        /// Does nothing when the delegate is null or the space holds no parts. The geometry is
        /// written onto each part before addpart runs, so the callback sees this space's values.
        /// Accessories receive the same space geometry but are not passed to addpart.
        /// </summary>
        internal virtual void GetAllParts(AddPart addpart, double ARootHeight)
        {
            if (addpart == null || m_PartList == null || m_PartList.Count == 0)
                return;

            foreach (IPart part in m_PartList)
            {
                SetPartSizeProperty(part);

                addpart(part);
                for (int i = 0; i < part.AccessoryCount; i++)
                {
                    IPart Accessory = part.Accessories(i);
                    SetPartSizeProperty(Accessory);
                }
            }
        }

        protected void SetPartSize(IPart APart)
        {
        }
        protected void SetPartBaseCoord(IPart APart, double dWidth, double dHeight, double dDepth)
        {
        }

        #region IPartPersistent 成员

        /// <summary>
        /// Subclasses must override this; the base getter throws.
        /// </summary>
        public virtual string ClassName
        {
            get { throw new Exception("继承类必须重载该方法"); }
        }

        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string DisplayName
        {
            get { return this.m_DisplayName; }
            set { this.m_DisplayName = value; }
        }

        /// <summary>
        /// Returns m_Name, so ID always equals Name and renaming a space changes its ID.
        /// </summary>
        public string ID
        {
            get { return m_Name; }
        }

        public string PersistentTag
        {
            get { return m_PersistentTag; }
            set { m_PersistentTag = value; }
        }

        private const string PropName_PersistentTag = "Tag";
        private const string PropName_DisplayName = "DisplayName";

        /// <summary>
        /// Returns null when the part list was never created. Otherwise the IDs follow PartList
        /// order.
        /// </summary>
        private CPartIDList CreatePartIDList()
        {
            if (m_PartList != null)
            {
                CPartIDList lst = new CPartIDList();
                foreach (IPart part in  m_PartList)
                {
                    lst.Add(part.ID);
                }
                return lst;
            }
            return null;
        }

        /// <summary>
        /// Tag and DisplayName are written only when non-empty, and parts only when the list has
        /// items. In Part mode a single CPartIDList of IDs is written, which reading hands back to
        /// RestoreBindSubPart; in any other mode each part is written whole. Returns 1.
        /// </summary>
        public virtual int WriteStream(IPartStreamWriter AWriter)
        {
            if (!string.IsNullOrEmpty(PersistentTag))
            {
                AWriter.WriteValue(PropName_PersistentTag, PersistentTag);
            }
            if (!string.IsNullOrEmpty(DisplayName))
            {
                AWriter.WriteValue(PropName_DisplayName, DisplayName);
            }
           
            if (m_PartList != null && m_PartList.Count > 0)
            {
                if (AWriter.PersistentMode == PartPersistentMode.Part)
                {
                    AWriter.WriteObject<CPartIDList>(CreatePartIDList());
                }
                else
                {
                    foreach (IPart part in m_PartList)
                    {
                        AWriter.WriteObject<IPart>(part);
                    }
                }
            }
            return 1;
        }

        public virtual bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType)
        {
            AType = ePartPropertyReferenceType.ByName;
            return false;
        }

        /// <summary>
        /// Names are matched ignoring case, and unknown names are ignored. Always returns 1.
        /// </summary>
        public virtual int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            if (string.Equals(strPropertyName, "ObjectVersion", StringComparison.OrdinalIgnoreCase))
            {
                m_ObjectVersion = strPropertyValue;
            }
            else if (PropName_PersistentTag.Equals(strPropertyName, StringComparison.OrdinalIgnoreCase))
            {
                this.PersistentTag = strPropertyValue;
            }
            else if (PropName_DisplayName.Equals(strPropertyName, StringComparison.OrdinalIgnoreCase))
            {
                this.DisplayName = strPropertyValue;
            }

            return 1;
        }

        public virtual void ReadReferenceProperty(string APropertyName, object AReference, IPartStreamReader AReader)
        {
        }

        #region temp

        /// <summary>
        /// Collects the IDs read from a stored CPartIDList until RestoreBindSubPart resolves them
        /// into parts.
        /// </summary>
        private CPartIDList m_TempPartIDList;
        #endregion

        /// <summary>
        /// A CPartIDList class name (case ignored) returns the pending ID list for the reader to
        /// fill through its ReadProperty, so several ID lists merge into one. Any other class name
        /// asks the reader to create a part. The new part is appended to PartList before being
        /// returned, so the reader can then fill its properties. Returns null when no part is
        /// created.
        /// </summary>
        public virtual IPartPersistent ReadSubObject(string strClassName, string AName, IPartStreamReader AReader)
        {
            if (strClassName.Equals(CPartIDList.ConstClassName, StringComparison.OrdinalIgnoreCase))
            {
                if (m_TempPartIDList == null)
                {
                    m_TempPartIDList = new CPartIDList();
                }
                return m_TempPartIDList;
            }
            else
            {
                IPart part;
                if (AReader.CheckAndCreatePart(strClassName, out part))
                {
                    PartList.Add(part);
                    return part;
                }
            }
            return null;
        }
        #endregion

        #region IContainer 成员

        /// <summary>
        /// A null or empty name returns -1. Otherwise the part's Name is overwritten and the part
        /// is appended, duplicates included, and the new count is returned. For example, adding to
        /// an empty space returns 1.
        /// </summary>
        public int AddPart(string strPartName, IPart APart)
        {
            if (string.IsNullOrEmpty(strPartName))
            {
                return -1;
            }
            APart.Name = strPartName;
            PartList.Add(APart);  
            return PartList.Count;
        }

        public int ClearPart(string strPartName)
        {
            // Walks backwards so RemoveAt does not shift an unvisited item into the current index.
            // Names are compared ignoring case, and the method returns 1 even when nothing
            // matched.
            for (int i = PartList.Count - 1; i >= 0; i--)
            {
                if (PartList[i].Name.Equals(strPartName, StringComparison.OrdinalIgnoreCase))
                {
                    PartList.RemoveAt(i);
                }
            }
            return 1;
        }

        /// <summary>
        /// Removes only the first occurrence found by IndexOf. It returns true even for null or for
        /// a part that is not in the list.
        /// </summary>
        public bool DelePart(IPart APart)
        {
            if (APart != null)
            {
                int i = this.PartList.IndexOf(APart);
                if (i != -1)
                {
                    this.PartList.RemoveAt(i);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns every part whose name matches ignoring case, in list order; the result is an
        /// empty list when none match.
        /// </summary>
        public List<IPart> GetPart(string strPartName)
        {
            List<IPart> Result = new List<IPart>();

            for (int i = 0; i < PartList.Count; i++)
            {
                if (PartList[i].Name.Equals(strPartName, StringComparison.OrdinalIgnoreCase))
                {
                    Result.Add(PartList[i]);
                }
            }

            return Result;
        }

        /// <summary>
        /// Looks up each pending ID with AParentPart.FindElementByID and appends the parts it
        /// finds; IDs that are not found are dropped. The pending list is then discarded, so a
        /// second call does nothing until another read fills it.
        /// </summary>
        public virtual void RestoreBindSubPart(IPart AParentPart)
        {
            if (m_TempPartIDList == null)
                return;
            IPart part;
            foreach (string partid in m_TempPartIDList.Items)
            {
                if (AParentPart.FindElementByID(partid, out part))
                {
                    this.PartList.Add(part);
                }
            }
            this.m_TempPartIDList.Items.Clear();
            this.m_TempPartIDList = null;
        }

        /// <summary>
        /// Reading PartList creates the list. PartCount, CreatePartIDList and GetAllParts read the
        /// field directly, so they do not allocate it.
        /// </summary>
        public IList<IPart> PartList
        {
            get
            {
                if (m_PartList == null)
                {
                    m_PartList = new List<IPart>();
                }
                return m_PartList;
            }
        }

        public int PartCount
        {
            get
            {
                if (m_PartList == null)
                    return 0;
                return m_PartList.Count;
            }
        }

        public IPart GetFirstPartByName(string strPartName)
        {
            // Returns the first match in list order, or null when no part has that name.
            List<IPart> parts = GetPart(strPartName); 
            if (parts.Count > 0) return parts[0];
            return null;
        }

        /// <summary>
        /// The getter returns null for an empty list. The setter replaces index 0, or appends when
        /// the list is empty.
        /// </summary>
        public IPart FirstPart
        {
            get
            {
                IPart CurPart = null;
                if (this.PartList.Count > 0)
                    CurPart = this.PartList[0];
                return CurPart;
            }
            set
            {
                if (this.PartList.Count > 0)
                    this.PartList[0] = value;
                else
                    this.PartList.Add(value);
            }
        }

        private List<IPart> m_PartList;

        /// <summary>
        /// An arbitrary object attached to the space; WriteStream does not persist it.
        /// </summary>
        public object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        private object m_Tag;
        #endregion
    }
}
