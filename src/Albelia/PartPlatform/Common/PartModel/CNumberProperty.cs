using System;
using Albelia.PartPlatform.Common.Interfaces;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    //2006-07-09
    [Serializable]
#if Interop 
    [ClassInterface(ClassInterfaceType.None)]
#endif
    public class CNumberProperty : CPartProperty, IPartProperty
    {

        private double FValue;


        public CNumberProperty()
            : base()
        {
        }

        public CNumberProperty(string AName)
            : base(AName)
        {
        }

        //Interface

        public override object Value
        {
            get { return FValue; }
            set
            {
                try
                {
                    FValue = Convert.ToDouble(value);
                    IsModified = true;
                }
                catch
                {
                    FValue = 0.0;
                }
            }
        }

        public override PartPropertyType ValueType
        {
            get { return PartPropertyType.pptNumber; }
        }
        public override double NumberValue
        {
            get { return FValue; }
            set
            {
                try
                {
                    FValue = value;
                    IsModified = true;
                }
                catch
                {
                    FValue = 0.0;
                }
            }
        }

        public override string StringValue
        {
            get { return FValue.ToString(); }
            set
            {
                FValue = double.Parse(value);
                IsModified = true;
            }
        }
        public override bool BooleanValue
        {
            get { return Convert.ToBoolean(FValue); }
            set
            {
                FValue = Convert.ToDouble(value);
                IsModified = true;
            }
        }
    }
}
