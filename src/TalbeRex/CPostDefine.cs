/*
 * Wraps one post-definition row as typed properties. It reads and writes the inherited Row through
 * column-name constants from CBaseOrganDefine and TPostDefine. ConvertDataToObject copies values
 * from an SPostDefine, the object exchanged with the server, onto this row. The CPostManager
 * passed to the constructor is kept in a field.
 */
using System;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class CPostDefine : quaveTia.Common.CBaseControllerEx
    {
        private CPostManager m_PostManager;
        #region 构造

        public CPostDefine()
        {
        }
        public CPostDefine(ISysConfigRole ASysConfigRole, CPostManager APostManager)        
        {           
            // m_PostManager is assigned only here; the parameterless constructor leaves it null.
            this.m_PostManager = APostManager;
        }       
        #endregion
        /// <summary>
        /// 机构代码
        /// </summary>
        public string OrganCode
        {
            get
            {
                // OrganCode, RID, SN and Remark use the shared CBaseOrganDefine column names,
                // while PostCode, Name and IsDefault use TPostDefine names. The row must therefore
                // have columns under both sets of names.
                return Row[CBaseOrganDefine.OrganCode].ToString();
            }
            set
            {
                Row[CBaseOrganDefine.OrganCode] = value;
            }
        }
        /// <summary>
        /// 内部id
        /// </summary>
        public Int64 RID
        {
            get
            {
                return ExConvert.ToInt64(Row[CBaseOrganDefine.RID]);
            }
            set
            {
                Row[CBaseOrganDefine.RID] = value;
            }
        }
        /// <summary>
        /// 同一父节点下序号
        /// </summary>
        public Int64 SN
        {
            get
            {
                return ExConvert.ToInt64(Row[CBaseOrganDefine.SN]);
            }
            set
            {
                Row[CBaseOrganDefine.SN] = value;
            }
        }
        /// <summary>
        /// 岗位代码
        /// </summary>
        public string PostCode
        {
            get
            {
                return Row[TPostDefine.PostCode].ToString();
            }
            set
            {
                Row[TPostDefine.PostCode] = value;
            }
        }
        /// <summary>
        /// 岗位名称
        /// </summary>
        public string Name
        {
            get
            {
                return Row[TPostDefine.Name].ToString();
            }
            set
            {
                Row[TPostDefine.Name] = value;
            }
        }
        /// <summary>
        /// 默认标志
        /// </summary>
        public bool IsDefault
        {
            get
            {
                // ExConvert converts whatever the stored cell holds into a bool, so the getter
                // does not depend on the exact column type.
                return ExConvert.ToBoolean(Row[TPostDefine.IsDefault]);
            }
            set { Row[TPostDefine.IsDefault] = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return Row[CBaseOrganDefine.Remark].ToString();
            }
            set { Row[CBaseOrganDefine.Remark] = value; }
        }        
        /// <summary>
        /// 初始化，把服务器端交换的对象数值赋值到控制对象上
        /// </summary>
        /// <param name="ASource"></param>
        public void ConvertDataToObject(SPostDefine ASource)
        {
            // Only Name and Remark are copied. OrganCode, PostCode, IsDefault, RID and SN keep
            // their current values.
            this.Name = ASource.Name;
            this.Remark = ASource.Remark;
        }
    }
}
