/*
 * Client-side manager base that forwards its constructors to CBaseManagerEx and adds a few
 * helpers. Three server lookups cast AppRole to IServerList and take the first server in the
 * returned list, or null when the list is empty. The explicit cast throws InvalidCastException if
 * AppRole does not implement that interface. The remaining helpers check for the networked edition
 * and show messages that the server returned in the system data.
 */
using System.Collections.Generic;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 客户端管理基类：CBaseManagerEx 已具备客户端所需的全部成员（服务获取、系统数据、错误处理等）
    /// </summary>
    public class CBaseClientManager : CBaseManagerEx
    {
        public CBaseClientManager() { }

        public CBaseClientManager(ISysConfigRole ARole) : base(ARole) { }

        public CBaseClientManager(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc) : base(ASysConfigRole, ADataSvc) { }

        public CBaseClientManager(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc) : base(ASysConfigRole, ABrandID, ADataSvc) { }

        /// <summary>
        /// 角色的第一个本地登录服务器；没有时为 null
        /// </summary>
        protected CRemoteServerInfo FindLocalLoginServer()
        {
            List<CRemoteServerInfo> list = ((IServerList)AppRole).FindLocalLoginServer();
            // Only the first server is used; for example, with two local login servers the one
            // listed first is returned.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 角色的第一个远程部件服务器；没有时为 null
        /// </summary>
        protected CRemoteServerInfo FindRemotePartServer()
        {
            List<CRemoteServerInfo> list = ((IServerList)AppRole).FindRemotePartServer();
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 角色的第一个远程登录服务器；没有时为 null
        /// </summary>
        protected CRemoteServerInfo FindRemoteLoginServer()
        {
            List<CRemoteServerInfo> list = ((IServerList)AppRole).FindRemoteLoginServer();
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 网络版：本机用户不是单机用户
        /// </summary>
        protected bool IsNetVersion()
        {
            IUserInfo lUserInfo = FindLocalUserInfo();
            // When there is no local user, the check reports false, that is, not the networked
            // edition.
            return lUserInfo != null && lUserInfo.LocalUserKind != ELocalUserKind.SingleUser;
        }

        /// <summary>
        /// 显示服务器随调用返回的消息（系统数据的 Message、ErrorMessage）
        /// </summary>
        protected void TransactServerMessage()
        {
            // Message is shown before ErrorMessage; each non-empty one is localised and shown on
            // its own, so both can appear.
            foreach (string lKey in new string[] { "Message", "ErrorMessage" })
            {
                // The string cast lets null through but throws InvalidCastException if the
                // property holds another type.
                string lMessage = (string)DataWrapSvc.GetSysDataProperty(lKey);
                if (!string.IsNullOrEmpty(lMessage))
                {
                    ShowErrorMessage(GetLocalString(lMessage));
                }
            }
        }
    }
}
