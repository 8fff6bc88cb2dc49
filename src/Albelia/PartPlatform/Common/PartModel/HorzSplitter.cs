/*
 * A horizontal divider inside a parent space. It spans the parent's inner width starting at
 * InnerLeft, and its height is its Thickness, centred on Pos. Its left and right neighbours come
 * from the parent, and it never has top or bottom splitters.
 */
using System;
using quaveTia.Common;
using System.Runtime.InteropServices;


namespace Albelia.PartPlatform.Common.PartModel
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class HorzSplitter : SpaceSplitter
    {

        /// <summary>
        /// ClassName returns this string, which differs from the C# type name.
        /// </summary>
        public const string ConstClassName = "CHorzSplitter";

        public override double Width
        {
            get { return this.Parent.InnerWidth; }
        }

        public override double Height
        {
            get { return this.Thickness; }
        }

        /// <summary>
        /// Centred on Pos: with Pos 500 and Thickness 18, Top is 509 and Bottom is 491.
        /// </summary>
        public override double Top
        {
            get { return this.Pos + this.Thickness / 2; }
        }

        public override double Bottom
        {
            get { return this.Top - this.Thickness; }
        }

        public override double Left
        {
            get { return this.Parent.InnerLeft; }
        }
        public override double Right
        {
            get { return this.Left + this.Width; }
        }

        public override eDivideOrientation Orientation
        {
            get
            {
                return eDivideOrientation.soHorz;
            }
        }

        public override SpaceSplitter LeftSide
        {
            get { return this.Parent.LeftSide; }
        }

        public override SpaceSplitter RightSide
        {
            get { return this.Parent.RightSide; }
        }

        /// <summary>
        /// Both vertical neighbours are null for this type.
        /// </summary>
        public override SpaceSplitter TopSide
        {
            get { return null; }
        }


        public override SpaceSplitter BottomSide
        {
            get { return null; }
        }

        #region 类元数据
        public override string ClassName
        {
            get { return ConstClassName; }
        }
        #endregion
    }
}
