using System;

namespace quaveTia.Common
{
	/// <summary>
	/// PlugPolicy 系统插件组策训。
	/// </summary>
	public class CGroupPolicy : CBasePolicy
	{
		/// <summary>
		/// Both arguments are passed straight to CBasePolicy.
		/// </summary>
		public CGroupPolicy(IAppRole AppRole ,CHelperContainer AHelperContainer):base(AppRole,AHelperContainer)
		{
			
		}

		#region 接口方法

		/// <summary>
		/// 组策训
		/// </summary>
		/// <param name="AData">压缩的策训数据</param>
		public void SetPolicy(byte[] AData)
		{
			// AData is compressed policy data and is handed to Policys as is.
			this.Policys.MergeUserData(AData);
		}

		/// <summary>
		/// 清空CLD中的所以数据
		/// </summary>
		public void Clear()
		{
			this.Policys.ClearUserData();
		}

		#endregion

		#region 虚方法-基类的实现
		/// <summary>
		/// 读取策训数据
		/// </summary>
		public override void ReadPolicy()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
	}
	
}
