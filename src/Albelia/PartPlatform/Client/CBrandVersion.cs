/*
 * Carries one brand's inner version, publish version and brand id to COM and .NET callers. The
 * dual interface exposes only getters, while the class adds setters that
 * CBrandAppProvider.FindBrandVersion uses to fill each field.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 版本类
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBrandVersion
    {
        /// <summary>
        /// 内部版本
        /// </summary>
        Int64 InnerVersion { get; }
        /// <summary>
        /// 发布版本
        /// </summary>
        Int64 PublishVersion { get; }
        /// <summary>
        /// 厂牌ID
        /// </summary>
        string BrandID { get; }
    }
    /// <summary>
    /// With ClassInterfaceType.None, COM clients can reach this object only through IBrandVersion.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CBrandVersion : IBrandVersion
    {
        private Int64 m_InnerVersion;
        private Int64 m_PublishVersion;

        #region IBrandVersion 成员

        public Int64 InnerVersion
        {
            get
            {
                return m_InnerVersion;
            }
            set
            {
                m_InnerVersion = value;
            }
        }
        public Int64 PublishVersion
        {
            get
            {
                return m_PublishVersion;
            }
            set
            {
                m_PublishVersion = value;
            }
        }

        /// <summary>
        /// BrandID defaults to an empty string rather than null.
        /// </summary>
        private string m_BrandID = string.Empty;

        public string BrandID
        {
            get
            {
                return m_BrandID;
            }
            set
            {
                m_BrandID = value;
            }
        }
        #endregion
    }
}
