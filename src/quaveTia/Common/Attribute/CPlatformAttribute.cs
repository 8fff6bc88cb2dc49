/*
 * Declares a class-level attribute that tags a type with an EPlatformType value, set either
 * through the constructor or the PlatformType property. AllowMultiple = false lets each class
 * carry only one such tag.
 */
using System;

namespace quaveTia.Common.Attribute
{
	/// <summary>
	/// 作用于类的自定义属性,用于标识录入程序对应的平台类型,如ERP,MES等.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
	public class CPlatformAttribute : System.Attribute
	{
		#region 域
		/// <summary>
		/// Stays Unkonw when the parameterless constructor is used and PlatformType is never
		/// assigned.
		/// </summary>
		private EPlatformType m_PlatformType = EPlatformType.Unkonw; 
		#endregion

		#region 属性
		/// <summary>
		/// 获取或设置录入行程序对应的平台类型.
		/// </summary>
		public EPlatformType PlatformType
		{
			get { return m_PlatformType; }
			set { m_PlatformType = value; }
		} 
		#endregion

		#region 构造
		/// <summary>
		/// 构造,无参数.
		/// </summary>
		public CPlatformAttribute()
		{ }
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="APlatformType">录入程序对应的平台</param>
		public CPlatformAttribute( EPlatformType APlatformType )
		{
			this.m_PlatformType = APlatformType;
		} 
		#endregion
	}
}
