/*
 * Abstract base for a named group of policies. Subclasses fill the Policys wrapper in ReadPolicy,
 * and FindPolicy then reads single entries back by name through the wrapper's ToValue. The group
 * name defaults to GroupPolicyNameDefine.AppGroupPolicy and can be replaced through
 * GroupPolicyName.
 */
using quaveTia.Common;

namespace quaveTia.Common
{
    /// <summary>
    /// 策略抽象类
    /// </summary>
    public abstract class CBasePolicy: BaseObject, IGroupPolicy
    {
        #region 属性说明
        /// <summary>
        /// 策略明细分组
        /// </summary>
        private CDataWrapHelper m_Policys = new CDataWrapHelper();
        /// <summary>
        /// 策略明细分组
        /// </summary>
        protected CDataWrapHelper Policys
        {
            get { return m_Policys; }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AppRole">应用程序角色</param>
        /// <param name="AHelperContainer">系统辅助操作</param>
        public CBasePolicy(IAppRole AppRole, CHelperContainer AHelperContainer):base(AHelperContainer)
        {
            // The helper container goes to BaseObject. Only the application role is kept here,
            // exposed to subclasses through AppRole.
            m_AppRole = AppRole;

        }

        #endregion

        #region 属性说明

        /// <summary>
        /// 组策略名称
        /// </summary>
        private string m_Name = GroupPolicyNameDefine.AppGroupPolicy;


        /// <summary>
        /// 策略角色
        /// </summary>
        private IAppRole m_AppRole;

        /// <summary>
        /// 策略角色
        /// </summary>
        protected IAppRole AppRole
        {
            get { return m_AppRole; }
        }

        #endregion

        #region 读取策略
        /// <summary>
        /// 读取策略
        /// </summary>
        public abstract void ReadPolicy();

        /// <summary>
        /// 返回值
        /// </summary>
        /// <param name="APolicyName">策略名称</param>
        /// <returns>返回值</returns>
        public virtual object FindPolicy(string APolicyName)
        {
            object returnObject = null;

            // This returns whatever ToValue gives for the name. Since the wrapper starts as a
            // fresh CDataWrapHelper, ReadPolicy has to run before lookups can find anything it
            // loads.
            returnObject = this.Policys.ToValue(APolicyName);

            return returnObject;
        }

        #endregion

        #region IGroupPolicy 成员
        /// <summary>
        /// 组策略名称
        /// </summary> 
        public string GroupPolicyName
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        #endregion
    }
}
