/*
 * Holds the description, name and value type of one designer parameter behind
 * IDesignerParamMetaInfo, with plain get/set properties over private fields.
 */
using System;
using Albelia.PartPlatform.Common;
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    public class CDesignerParamMetaInfo : IDesignerParamMetaInfo
    {
        #region "IDesignerParamMetaInfo成员"
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public ParamValueType ValueType
        {
            get { return m_ValueType; }
            set { m_ValueType = value; }
        }
        #endregion
        #region private
        /// <summary>
        /// A new instance starts with empty name and description and emString as its value type.
        /// </summary>
        private string m_Name = "";
        private ParamValueType m_ValueType = ParamValueType.emString;
        private string m_Description = "";
        #endregion
    }
}
