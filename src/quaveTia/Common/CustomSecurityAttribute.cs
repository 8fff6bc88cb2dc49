/*
 * Attaches a list of role names to a method; it only stores them and checks nothing itself.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 自定义权限验证特性类
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [AttributeUsageAttribute(AttributeTargets.Method)]
    public class CustomSecurityAttribute : System.Attribute
    {
        private string[] m_Roles;
        public string[] Roles { get { return m_Roles; } }
        public CustomSecurityAttribute(params string[] Roles)
        {
            // With no arguments, params passes an empty array, so Roles is null only when null is
            // passed explicitly.
            if (Roles != null)
                m_Roles = Roles;
        }
    }
}
