/*
 * Answers yes/no certificate questions by reading boolean values from the group policy manager
 * reached through the stored system config role. Property names come from three sets: the
 * associator, enterprise and child-account certificate property-name classes. Every query first
 * looks its property up in the user-app certificate group policy. It falls back to the product
 * certificate group policy only when that lookup returns null, and returns false when both are
 * null. The manager is reached afresh on each call, so a policy change made between calls is seen
 * by the next query. The class keeps no state besides the config role and needs no call order.
 */
namespace quaveTia.Common.Services
{
    /// <summary>
    /// 证书规则表
    /// </summary>
    public class CCertificateRuleControl
    {
        /// <summary>
        /// Source of the group policy manager used by every query; set once in the constructor and
        /// never replaced afterwards.
        /// </summary>
        private ISysConfigRole m_SysConfigRole;

        /// <summary>
        /// 证书规则控制
        /// </summary>
        public CCertificateRuleControl(ISysConfigRole ASysConfigRole)
        {
            // Stored without a null check, so a null role is only noticed when a query
            // dereferences it and throws NullReferenceException.
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 执行用户应用注册时是否自动创建证书讯息
        /// </summary>
        public bool IsCreateCertificateByAssRegister()
        {
            // Holds the raw boxed policy value; null means the group had no value for the
            // property, which is what triggers the fallback.
            object v_Obj = null;
            bool v_Tmp = false;

            // The user-app group takes precedence: any non-null value here, including a stored
            // false, ends the lookup without consulting the product group.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoRegistCertificate);
            if (v_Obj != null)
            {
                // Unboxing cast; a stored value that is not a bool throws InvalidCastException
                // straight to the caller, since nothing in this class catches it.
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Reached only when the user-app group returned null for the same property name,
                // so the product group acts as the default layer.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoRegistCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Neither group holds the property, so the feature counts as off. For example,
                    // user-app null and product null gives false; user-app null and product true
                    // gives true; user-app false and product true gives false.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户注册时是否自动创建证书讯息
        /// </summary>
        public bool IsCreateCertificateByEARegister()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Same two-layer lookup as the associator registration query, but keyed by the
            // enterprise property set, so enterprise registration can be set apart from the other
            // account kinds in either group.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoRegistCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-level default for enterprise registration, consulted only when the
                // user-app group has no enterprise value.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoRegistCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Both lookups returned null, so enterprise registration does not create
                    // certificates.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行子账号注册时是否自动创建证书讯息
        /// </summary>
        public bool IsCreateCertificateByChildRegister()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Child-account registration check; the name comes from the child-account property
            // set, so an associator or enterprise value never answers this query.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoRegistCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default for child-account registration, used only after a null
                // from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoRegistCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用首次启动时是否自动绑定证书指纹
        /// </summary>
        public bool IsFirstUseAutoBindByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // First-start binding reads AutoBindCertificate, a different property from the
            // AutoBindCertificateByUse read by the per-start queries, so the two settings can
            // disagree.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Falls back to the product group only on null; a non-bool value here throws on
                // the cast below, just as in the first lookup.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户首次启动时是否自动绑定证书指纹
        /// </summary>
        public bool IsFirstUseAutoBindByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise first-start binding; a false stored in the user-app group overrides even
            // a true in the product group.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Reached only when the user-app group has no enterprise first-start binding
                // value.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行子账户首次启动时是否自动绑定证书指纹
        /// </summary>
        public bool IsFirstUseAutoBindByChildAccount()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Child-account first-start binding, keyed by the child-account AutoBindCertificate
            // name.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // With neither group holding the value, child accounts do not bind on first
                    // start.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用启动时是否自动绑定证书指纹
        /// </summary>
        public bool IsUseAutoBindByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Per-start binding reads the ByUse property; a true from the first-start query says
            // nothing about this one. For example, AutoBindCertificate true with
            // AutoBindCertificateByUse null in both groups gives true there and false here.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default for associator per-start binding, consulted only on a null
                // from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户启动时是否自动绑定证书指纹
        /// </summary>
        public bool IsUseAutoBindByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise per-start binding, resolved with the same user-app-then-product
            // precedence.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default, consulted only on a null from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行子账户启动时是否自动绑定证书指纹
        /// </summary>
        public bool IsUseAutoBindByChildAccount()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Child-account per-start binding, keyed by the child-account ByUse property name.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // No value in either group means child accounts do not bind on each start.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用自动创建证书讯息
        /// </summary>
        public bool IsAutoCreateCertificateByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // AutoCreateCertificate is a separate property from the AutoRegistCertificate read by
            // the registration queries, so the two answers are configured independently.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Missing from both groups, so automatic creation is off for the associator
                    // set.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户自动创建证书讯息
        /// </summary>
        public bool IsAutoCreateCertificateByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise automatic creation, keyed by the enterprise AutoCreateCertificate name.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default, consulted only on a null from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用自动下载证书文件
        /// </summary>
        public bool IsAutoDownloadCertificateByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Automatic download for the associator set, resolved user-app group first, then
            // product group.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoDownloadCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default, consulted only on a null from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoDownloadCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户自动下载证书文件
        /// </summary>
        public bool IsAutoDownloadCertificateByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise automatic download; a stored user-app value, true or false, decides
            // without the product group.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoDownloadCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoDownloadCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Neither group defines enterprise download, so the answer is false.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用是否允许手动创建证书
        /// </summary>
        public bool IsEnableManualCreateCertificateByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Manual creation permission for the associator set; it defaults to not allowed when
            // neither group defines it.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default, consulted only on a null from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户是否允许手动创建证书
        /// </summary>
        public bool IsEnableManualCreateCertificateByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise manual creation permission, with the same precedence and a false default.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行子账户是否允许手动创建证书
        /// </summary>
        public bool IsEnableManualCreateCertificateByChildAccount()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Child-account manual creation permission, keyed by the child-account property set.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用是否允许自动安装证书
        /// </summary>
        public bool IsAutoInstallCreateCertificateByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Automatic install for the associator set, read from the AutoInstallCreateCertificate
            // property.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                // Product-group default, consulted only on a null from the user-app group.
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户是否允许自动安装证书
        /// </summary>
        public bool IsAutoInstallCreateCertificateByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise automatic install; the user-app value wins whenever it is present.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行子账户是否允许自动安装证书
        /// </summary>
        public bool IsAutoInstallCreateCertificateByChildAccount()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Child-account automatic install, keyed by the child-account
            // AutoInstallCreateCertificate name.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Missing from both groups, so child accounts do not install automatically.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用是否允许覆盖证书
        /// </summary>
        public bool IsOverCertificateByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Overwrite permission for the associator set, read from the OverCertificate property.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.OverCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.OverCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Overwriting is refused by default when neither group defines it.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户是否允许覆盖证书
        /// </summary>
        public bool IsOverCertificateByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise overwrite permission; the product group is read only when the user-app
            // group returns null.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.OverCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.OverCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行子账户是否允许覆盖证书
        /// </summary>
        public bool IsOverCertificateByChildAccount()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Child-account overwrite permission, keyed by the child-account OverCertificate name.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.OverCertificate);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CChildAccountCertificateGroupPolicyPropertyName.OverCertificate);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行用户应用是否验证证书有效期
        /// </summary>
        public bool IsCheckCertificateUsefullifeByAss()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Validity-period check for the associator set, read from the
            // CheckCertificateUsefullife property.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.CheckCertificateUsefullife);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CAssociatorCertificateGroupPolicyPropertyName.CheckCertificateUsefullife);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // When neither group defines it, the validity period is not checked.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }

        /// <summary>
        /// 执行企业账户是否验证证书有效期
        /// </summary>
        public bool IsCheckCertificateUsefullifeByEA()
        {
            object v_Obj = null;
            bool v_Tmp = false;

            // Enterprise validity-period check; a non-bool value in the first group that has one
            // throws on the cast.
            v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.UserAppCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.CheckCertificateUsefullife);
            if (v_Obj != null)
            {
                v_Tmp = (bool)v_Obj;
            }
            else
            {
                v_Obj = m_SysConfigRole.AppRole.GroupPolicyManager.FindPolicy(GroupPolicyNameDefine.ProductCertificateGroupPolicy, CEnterpriseCertificateGroupPolicyPropertyName.CheckCertificateUsefullife);
                if (v_Obj != null)
                {
                    v_Tmp = (bool)v_Obj;
                }
                else
                {
                    // Missing from both groups, so enterprise certificates are not checked for
                    // validity period.
                    v_Tmp = false;
                }
            }
            return v_Tmp;
        }
    }
}
