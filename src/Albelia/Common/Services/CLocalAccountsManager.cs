/*
 * Answers local single-user account questions, chiefly whether user-level management is switched
 * on, by reading the first row of the system optional table. The public IsSupportUserManager(ref
 * byte[]) wraps the private overload in the usual frame of GetErrorObj, BeginTransactSystemData,
 * ErrorTransact and EndTransactSystemData. The private overload opens the using (DataSvc) scope
 * and merges its own schema-lookup errors into the caller's error object. Login and the first
 * Logout return their error bytes from DataWrapSvc.GetErrorData once EndTransactSystemData has
 * run.
 */
using System;

using quaveTia.Common.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using System.Data;

namespace Albelia.Common.Services
{
    /// <summary>
    /// 登录管理类，它主要实现登录认证功能.
    /// </summary>
    public class CLocalAccountsManager : CBaseDBManager, ILocalSingleUserLoginService
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CLocalAccountsManager()
        {
        }

        /// <summary>
        /// 初始化Service
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="ASysConfigRole">系统配置</param>
        /// <param name="ADataAccess">数据访问服务</param>
        public override void InitService(IUserInfo AUserInfo, IServerSysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            // Only base initialisation is needed, since this class keeps no fields of its own.
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
        }

        /// <summary>
        /// 是否支持用户级管理
        /// </summary>
        /// <param name="AErrorObj">错误来源</param>
        /// <returns>true - 支持；false - 不支持</returns>
        private bool IsSupportUserManager(ref IErrorMsg AErrorObj)
        {
            // Stays false when the optional table's schema cannot be found, so a database without
            // that table answers "not supported" without running the query.
            bool result = false;
            IDataParameter[] DataParameters = null;
            // A separate error object collects errors from the schema lookup, while query errors
            // go straight into AErrorObj; the finally block merges the two.
            IErrorMsg errorMsg = new CErrorMsg();
            try
            {
                using (DataSvc)
                {
                    ExDataTable tableInfo = null;
                    if (DataSvc.GetSpecifyTableSchemaInfo(SystemOptionalTableFieldDefine.TableName, out tableInfo, ref errorMsg))
                    {
                        //--查询
                        string sqlTxt = string.Format("select * from {0}", SystemOptionalTableFieldDefine.TableName);
                        DataTable table = null;
                        // No parameters are bound, since DataParameters stays null and the SQL has
                        // no placeholders.
                        bool res = (DataSvc.GetDataTable(sqlTxt, ref table, ref AErrorObj, DataParameters) > 0);
                        if (res && table.Rows.Count > 0)
                        {
                            // Only the first row counts. Its IsManagerByuser value is converted
                            // with ExConvert.ToBoolean, and any other rows are ignored.
                            result = ExConvert.ToBoolean(table.Rows[0][SystemOptionalTableFieldDefine.IsManagerByuser]);
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
            }
            finally
            {
                // This runs even when the query throws, so the schema-lookup errors reach
                // AErrorObj before the exception moves on to the public wrapper's catch.
                AErrorObj = m_ErrorManager.MergeError(errorMsg, AErrorObj);
            }
            return result;
        }

        #region 主要 的数据通讯方式


        #region IService 成员
        /// <summary>
        /// 测试用接口
        /// </summary>
        /// <returns>固定返回1</returns>
        public int Nothing()
        {
            return 1;
        }
        #endregion
        #endregion
        #region IAccountsAuthService 成员

        /// <summary>
        /// 是否支持用户级管理
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        /// <returns>true - 支持；false - 不支持</returns>
        public bool IsSupportUserManager(ref byte[] ASysData)
        {
            bool result = false;

            IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // Passing ref errorMessage, an IErrorMsg, selects the private overload rather than
                // this one, so the call does not recurse.
                result = IsSupportUserManager(ref errorMessage);
            }
            catch (Exception ex)
            {
                // An exception leaves result false and is recorded for the ASysData built in
                // finally.
                ErrorTransact(ex, ref errorMessage);
            }
            finally
            {
                ASysData = EndTransactSystemData(errorMessage);
            }
            return result;
        }

        /// <summary>
        /// 用户登录认证
        /// </summary>
        /// <param name="ALoginInfo">登录信息</param>
        /// <param name="ATableDate">返回数据表</param>
        /// <param name="AServerInfo">服务器信息</param>
        /// <param name="AErrorData">错误数据</param>
        /// <param name="AES">附加数据</param>
        /// <returns>true - 成功；false - 失败</returns>
        public bool Login(byte[] ALoginInfo, out DataTable ATableDate, out byte[] AServerInfo, out byte[] AErrorData, out byte[] AES)
        {
            bool result = true;
            AServerInfo = null;
            AErrorData = null;
            AES = null;
            ATableDate = null;
            IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
            try
            {
                result = true;
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref errorMessage);
            }
            finally
            {
                // This method takes no ASysData, so the return value of EndTransactSystemData is
                // discarded and the error bytes are read separately below.
                EndTransactSystemData(errorMessage); 
                // Read after EndTransactSystemData, so AErrorData reflects whatever ErrorTransact
                // recorded.
                AErrorData = DataWrapSvc.GetErrorData();
            }
            return result;
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="ALogoutInfo">退出信息</param>
        /// <param name="APassport">Passport</param>
        /// <param name="AErrorData">错误数据</param>
        /// <returns>true - 成功；false - 失败</returns>
        public bool Logout(byte[] ALogoutInfo, byte[] APassport, out byte[] AErrorData)
        {
            bool result = false;

            IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
            try
            {
                result = true;
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref errorMessage);
            }
            finally
            {
                EndTransactSystemData(errorMessage); 
                // As in Login, AErrorData is fetched after EndTransactSystemData so it includes
                // errors recorded during this call.
                AErrorData = DataWrapSvc.GetErrorData();
            }

            return result;
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="ALogoutInfo">退出信息</param>
        /// <param name="ASysData">系统数据</param>
        /// <returns>固定返回false</returns>
        public bool Logout(byte[] ALogoutInfo, ref byte[] ASysData)
        {
            bool result = false;
            ExDataTable tableLogoutInfo = ExDataTable.SetData(ALogoutInfo);
            return result;
        }

        /// <summary>
        /// 释放Passport
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        public void FreePassport(ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 获取Passport
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        /// <returns>Passport</returns>
        public byte[] RequestPassport(ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsSupportUserManager()
        {
            return false;
        }

        #endregion
    }
}
