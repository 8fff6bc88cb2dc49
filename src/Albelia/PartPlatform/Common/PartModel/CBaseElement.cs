/*
 * Holds a brand ID, an ID, a name and a list of named properties for a program part element.
 * IdEquals compares IDs ordinally and ignores case. GetPropValue reports a missing property as
 * false with a null value, and SetPropValue writes through the property list's indexer.
 */
using System;
using System.Runtime.InteropServices;
using MS.Script;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 程序部件元素类(可控制程序部件的基础类)
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CBaseElement
        : IPropertyAccess, IMSScriptObject
    {
        #region 成员变量

        /// <summary>
        /// The string fields start as empty strings rather than null, so IdEquals can call Equals
        /// on FID as constructed.
        /// </summary>
        private string FBrandID = string.Empty;

        private string FName = string.Empty;

        private string FID = string.Empty;

        /// <summary>
        /// The Properties getter returns this same instance through the interface, so changes made
        /// by either route are shared.
        /// </summary>
        private CPartPropertyList FProperties = new CPartPropertyList();

        #endregion

        #region IPropertyAccess 成员(对象属性访问接口)

        public string BrandID
        {
            get
            {
                return this.FBrandID;
            }
            set
            {
                this.FBrandID = value;
            }
        }

        /// <summary>
        /// 必须赋有一个唯一的 ID 值
        /// </summary>
        public string ID
        {
            get
            {
                return this.FID;
            }
            set
            {
                this.FID = value;
            }
        }

        /// <summary>
        /// 对象名
        /// </summary>
        public string Name
        {
            get
            {
                return FName;
            }
            set
            {
                this.FName = value;
            }
        }

        /// <summary>
        /// 属性列表
        /// </summary>
        public IPartPropertyList Properties
        {
            get
            {
                return FProperties;
            }
        }

        #endregion

        public bool IdEquals(string AID)
        {
            // Ordinal comparison that ignores case: "ab12" equals "AB12". A null AID gives false.
            return this.FID.Equals(AID, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Value is null whenever the result is false. True requires both that Find succeeds and
        /// that the property it returns is non-null.
        /// </summary>
        public bool GetPropValue(string AName, out object Value)
        {
            Value = null;

            IPartProperty prop = null;
            if (this.FProperties.Find(AName, out prop))
            {
                if (prop != null)
                {
                    Value = prop.Value;
                    return true;
                }
            }
            return false;
        }

        public void SetPropValue(string AName, object Value)
        {
            // Writes through CPartPropertyList's string indexer, under the same name that
            // GetPropValue looks up.
            this.FProperties[AName] = Value;
        }

    }

}
