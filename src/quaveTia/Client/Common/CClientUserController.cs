/*
 * A client-side user record whose properties read and write named columns of the inherited Row. It
 * also carries an IUserInfo reference in a plain field that is not stored in Row. String getters
 * return the column value's ToString(). The two enum properties turn the stored value back into
 * their enum through ExConvert.ToInt32.
 */
using System.Security.Cryptography;
using System.Security.Principal;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Security.Policy;

namespace quaveTia.Client.Common
{
	/// <summary>
	/// 客户端用户控制器
	/// </summary>
	public class CClientUserController:
		CBaseControllerEx
	{
		/// <summary>
		/// 用户所属机构代码
		/// </summary>
		public string OrganCode
		{
			get
			{
				// The organization code, parent code and name are separate columns; setting one
				// does not change the others.
				return Row["m_organ_code"].ToString();
			}
			set
			{
				Row["m_organ_code"]=(value);
			}
		}

		/// <summary>
		/// 用户所属机构父级代码
		/// </summary>
		public string ParentOrganCode
		{
			get
			{
				return Row["m_parent_organ_code"].ToString();
			}
			set
			{
				Row["m_parent_organ_code"]=(value);
			}
		}

		/// <summary>
		/// 用户所属机构名
		/// </summary>
		public string OrganName
		{
			get
			{
				return Row["m_organ_name"].ToString();
			}
			set
			{
				Row["m_organ_name"]=(value);
			}
		}

		/// <summary>
		/// 本地用户类别
		/// </summary>
		/// <value>本地用户类别</value>
		public ELocalUserKind LocalUserKind
		{
			get
			{
				// The value is stored as the enum itself but read back through ExConvert.ToInt32,
				// so any stored value that converts to an integer works.
				return (ELocalUserKind)ExConvert.ToInt32(Row["m_local_user_kind"]);
			}
			set
			{
				Row["m_local_user_kind"]=value;
			}
		}

		/// <summary>
		/// 用户标识
		/// </summary>
		/// <value>用户标识</value>
		public string UserID
		{
			get
			{
				// The user ID and the login name are separate columns; since login names can
				// repeat, the ID is what tells users apart.
				return Row["m_user_id"].ToString();
			}
			set
			{
				Row["m_user_id"] = value;
			}
		}

		/// <summary>
		/// 用户登录名, 登录名可重复.
		/// </summary>
		/// <value>The name.</value>
		public string LoginName
		{
			get
			{
				return Row["m_login_name"].ToString();
			}
			set
			{
				Row["m_login_name"] = value;
			}
		}

		/// <summary>
		/// 平台类别
		/// </summary>
		public EPlatformType PlatformType
		{
			get
			{
				return (EPlatformType)ExConvert.ToInt32(Row["m_platform_type"]);
			}
			set
			{
				// Stored as its integer value, so the column holds a plain number that the getter
				// casts back.
				Row["m_platform_type"] = (int)value;
			}
		}

		/// <summary>
		/// 应用名称
		/// </summary>
		/// <value>The name of the app.</value>
		public string AppName
		{
			get
			{
				return Row["m_app_name"].ToString();
			}
			set
			{
				Row["m_app_name"] = value;
			}
		}

        /// <summary>
        /// 应用标识
        /// </summary>
        /// <value>应用标识</value>
        public string AppID
        {
            get
            {
                return Row["m_app_id"].ToString();
            }
            set
            {
                Row["m_app_id"] = value;
            }
        }

        #region 其他属性

        /// <summary>
        /// Kept in this field only, so it is not part of Row and is not filled by anything that
        /// loads Row.
        /// </summary>
        private IUserInfo m_UserInfo;

        /// <summary>
        /// 用户信息Data,子类可以声明自己的类型,可以方便子类访问
        /// </summary>
        public IUserInfo UserInfo
        {
            get
            {
                return this.m_UserInfo;
            }
            set
            {
                this.m_UserInfo = value;
            }
        }

        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public CClientUserController():base()
        {           
        }
    }
}
