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
    public class CBooleanProperty : CPartProperty, IPartProperty
    {
        bool m_Value;


        public CBooleanProperty()
            : base()
        {

        }

        public CBooleanProperty(string AName)
            : base(AName)
        {

        }

        //Interface
        public override object Value
        {
            get { return m_Value; }
            set
            {
                try
                {
                    Boolean.TryParse(value.ToString(), out m_Value);
                    IsModified = true;
                }
                catch
                {
                    m_Value = false;
                }
            }
        }

        public override PartPropertyType ValueType
        {
            get { return PartPropertyType.pptBoolean; }
        }

        public override bool BooleanValue
        {
            get { return m_Value; }
            set
            {
                try
                {
                    m_Value = value;
                    IsModified = true;
                }
                catch
                {
                    m_Value = false;
                }
            }
        }
        public override string StringValue
        {
            get
            {
                if (m_Value)
                {
                    return "True";
                }
                else
                {
                    return "False";
                }
            }
            set
            {
                m_Value = Boolean.Parse(value);
                IsModified = true;
            }
        }

        public override double NumberValue
        {
            get { return Convert.ToDouble(m_Value); }
            set
            {
                m_Value = Convert.ToBoolean(value);
                IsModified = true;
            }
        }

    }
}
