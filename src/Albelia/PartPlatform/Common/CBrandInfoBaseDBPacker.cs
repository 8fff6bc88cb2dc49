/*
 * Base class for the brand-library data packers. It holds a data-access object, an error manager
 * and an error-message object for subclasses. It also offers two protected helpers: one turns a
 * row-version byte array into a long, the other fills a data parameter from the DataRow column of
 * the same name. The parameterless constructor leaves all three fields null.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌库数据库基础数据包
    /// </summary>
    public class CBrandInfoBaseDBPacker
    {
        /// <summary>
        /// 数据访问DataAccess
        /// </summary>
        protected IDataAccess m_DataAccess;

        /// <summary>
        /// 错误管理类
        /// </summary>
        protected ErrorManagerHelper m_ErrorManager;

        /// <summary>
        /// 错误消息接口
        /// </summary>
        protected IErrorMsg m_ErrorObj;

        /// <summary>
        /// 构造
        /// </summary>
        public CBrandInfoBaseDBPacker()
        { 
        }

        /// <summary>
        /// 构造
        /// <param name="ADataAccess">DataAccess方法接口</param>
        /// <param name="AErrorManager">错误消息接口</param>
        /// </summary>
        public CBrandInfoBaseDBPacker(IDataAccess ADataAccess, ErrorManagerHelper AErrorManager, IErrorMsg AErrorObj)
        {
            // All three references are stored as passed, with no null checks, so a derived class
            // sees whatever was given, null included.
            m_DataAccess = ADataAccess;
            m_ErrorManager = AErrorManager;
            m_ErrorObj = AErrorObj;
        }

        /// <summary>
        /// 将TimeStamp数组转化为Long
        /// </summary>
        /// <param name="ATimeStamp">TimeStamp数组</param>
        /// <returns>TimeStamp的值</returns>
        protected long ChangeTimeStampToLong(byte[] ATimeStamp)
        {
            long lRowVersion = 0;

            // A null array skips the conversion and yields 0, so a row with no version reads as
            // version 0.
            if (ATimeStamp != null)
            {
                lRowVersion = CCommonOperation.GetRowVersion(ATimeStamp);//获得timestame（MSSqlServer数据库为8位，Oracle为14位）
            }

            return lRowVersion;
        }

        /// <summary>
        /// 设置参数值
        /// <param name="ParameterName">DataParameter名称</param>
        /// <param name="ADBType">DataParameter类型</param>
        /// <param name="drCurr">数据行</param>
        /// <param name="AParameter">DataParameter参数</param>
        /// </summary>
        protected void SetValue(string ParameterName, DbType ADBType, DataRow drCurr, ref IDataParameter AParameter)
        {
            // 取数据集里面的默认值
            AParameter.ParameterName = ParameterName;
            // ParameterName is both the parameter's name and the column looked up in drCurr. The
            // row must have a column with exactly that name, or the DataRow indexer throws.
            AParameter.DbType = ADBType;
            // 如果从设计器里面传过来的字段无效，则赋一个空值
            if ( drCurr[ParameterName] == null && ADBType == DbType.String)
            {
                // Only a String parameter whose row value is a null reference gets an empty
                // string. Any other value, DBNull included, is copied through unchanged.
                AParameter.Value = string.Empty;
            }
            else
            {
                AParameter.Value = drCurr[ParameterName];
            }
        }
    }
}
