/*
 * Passport service that accepts every passport: VerifyPassport returns true with no error data,
 * RequestPassport returns null and FreePassport does nothing. Every InitService overload throws,
 * so the class is meant to be created directly, as the middle-tier base does when tickets are
 * disabled.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace quaveTia.Services
{
    /// <summary>
    /// 未经验证的票据服务
    /// </summary>
    public class CUnVerifyPassprotService : IUserPassportService, IService
    {
        #region IUserPassportService 成员

        /// <summary>
        /// 验证票据
        /// </summary>
        /// <param name="AUserPassport"></param>
        /// <param name="AErrorData"></param>
        /// <returns></returns>
        public bool VerifyPassport(ref byte[] AUserPassport, out byte[] AErrorData)
        {
            // No error data is produced, and the passport is left as it was given.
            AErrorData = null;

            // Verification always succeeds, whatever the passport bytes are.
            return true;
        }

        #endregion

        #region IService 成员

        /// <summary>
        /// Every InitService overload throws, so this class must not be initialized as a configured
        /// service.
        /// </summary>
        public void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void InitService(IUserInfo AUserInfo, string ABrandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void InitService(IUserInfo AUserInfo)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int Nothing()
        {
            return 1;
        }

        /// <summary>
        /// 释放票据
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        public void FreePassport(ref byte[] ASysData)
        {
        }

        /// <summary>
        /// 请求票据
        /// </summary>
        /// <param name="ASysData">系统数据</param>
        /// <returns>票据</returns>
        public byte[] RequestPassport(ref byte[] ASysData)
        {
            // No passport is issued.
            return null;
        }
        #endregion
    }
}
