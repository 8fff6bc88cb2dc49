/*
 * Extends the inherited fact binding info with a bound object's identifier and the type of that
 * identifier, both plain strings stored and returned without any checking or conversion.
 */
using System;


namespace Albelia.PartPlatform.Common.PartModel
{
	/// <summary>
	/// 专家事实绑定信息
	/// </summary>
	public class CExpertFactBindObjInfo:SolreVioFactBindObjInfo
	{
		private String m_BindObjID;
		private String m_BindObjIDType;

		/// <summary>
		/// 绑定对象唯一标识
		/// </summary>
		public string BindObjID
		{
			get
			{
				return m_BindObjID;
			}
			set
			{
				m_BindObjID = value;
			}
		}
		/// <summary>
		/// 绑定对象唯一标识类型
		/// </summary>
		public string BindObjIDType
		{
			get
			{
				return m_BindObjIDType;
			}
			set
			{
				m_BindObjIDType = value;
			}
		}
	}
}
