/*
 * Gives static, locked access to one CUserLicensesController, created lazily on first use. Every
 * public method calls the controller while holding the same static lock object, so its hashtables
 * and login table are used by only one thread at a time. Instance exposes that lock object so
 * other code can hold it across several calls.
 */
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    public static class CUserLicensesManager
    {
        /// <summary>
        /// Guards both lazy creation and every forwarded call; Instance returns it.
        /// </summary>
        private static readonly object m_Object = new object();

        private static CUserLicensesController m_UserLicensesController = null;
        private static CUserLicensesController UserLicensesController
        {
            get
            {
                CUserLicensesController Result;

                // Created under the lock so only one controller exists; callers already hold this
                // lock, and Monitor is reentrant, so locking it again here does not block.
                lock (m_Object)
                {
                    if (m_UserLicensesController == null)
                    {
                        m_UserLicensesController = new CUserLicensesController();
                    }
                    Result = m_UserLicensesController;
                }
                return Result;
            }
        }

        /// <summary>
        /// Returns the lock object, not the controller; code holding it blocks every manager call
        /// until it is released.
        /// </summary>
        public static object Instance
        {
            get
            {
                return m_Object;
            }
        }

        public static void SetUserLicensesInfo(IUserInfo AUserInfo, string ALicPath)
        {
            lock (m_Object)
            {
                UserLicensesController.SetUserLicensesInfo(AUserInfo, ALicPath);
            }
        }

        public static void SetUserLicensesInfo(IUserInfo AUserInfo, byte[] ALicData)
        {
            lock (m_Object)
            {
                ExDataSet aExDataSet = new ExDataSet();
                aExDataSet.Vdata = ALicData;
                // Wraps the bytes itself and calls the ExDataSet overload, entering the lock again
                // on the same thread, instead of the controller's byte[] overload.
                SetUserLicensesInfo(AUserInfo, aExDataSet);
            }
        }

        public static void SetUserLicensesInfo(IUserInfo AUserInfo, ExDataSet ALicData)
        {
            lock (m_Object)
            {
                UserLicensesController.SetUserLicensesInfo(AUserInfo, ALicData);
            }
        }

        public static bool CheckModule(IUserInfo AUserInfo, string AModuleName)
        {
            bool Result;
            lock (m_Object)
            {
                Result = UserLicensesController.CheckModule(AUserInfo, AModuleName);
            }

            return Result;
        }

        public static ExDataTable ReadVerifyCode(string AFilePath)
        {
            ExDataTable Result;
            lock (m_Object)
            {
                Result = UserLicensesController.ReadVerifyCode(AFilePath);
            }
            return Result;
        }

        public static void WriteVerifyCode(IUserInfo AUserInfo, string AFilePath)
        {
            lock (m_Object)
            {
                UserLicensesController.WriteVerifyCode(AUserInfo, AFilePath);
            }
        }

        public static bool FindUserVerifyCode(string ALoginName, ESysUserType AUserType, out CLoginInfo ALoginInfo)
        {
            bool IsOk;
            lock (m_Object)
            {
                // The out value is assigned inside the lock and returned after it is released.
                IsOk = UserLicensesController.FindUserVerifyCode(ALoginName, AUserType, out ALoginInfo);
            }
            return IsOk;
        }

        public static string GetUserCatalogID(string ALoginName)
        {
            string Result;

            lock (m_Object)
            {
                Result = UserLicensesController.GetUserCatalogID(ALoginName);
            }

            return Result;
        }

        public static string GetUserEmployeeCode(IUserInfo ALocalUserInfo)
        {
            string Result;

            lock (m_Object)
            {
                Result = UserLicensesController.GetUserEmployeeCode(ALocalUserInfo);
            }

            return Result;
        }

        public static CModuleInfo GetModuleInfo(string AppName, string AModuleName)
        {
            CModuleInfo Result;

            lock (m_Object)
            {
                Result = UserLicensesController.GetModuleInfo(AppName, AModuleName);
            }

            return Result;
        }

        public static void SetDefaultUser(IAppRole AppRole, ESysUserType AUserType, string ALoginName)
        {
            lock (m_Object)
            {
                UserLicensesController.SetDefaultUser(AppRole, AUserType, ALoginName);
            }
        }
    }
}
