using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// Permission data is exchanged as byte arrays, either whole or narrowed to one right object
	/// key; CheckPermission pairs that object key with a right key.
	/// </summary>
	public interface IPermissionController
	{
		/// <summary>
        /// 设置权限对象
		/// </summary>
		void SetRightObject(ExDataSet ARightDataSet);
		
		/// <summary>
		/// 设置数据
		/// </summary>
		void SetData(byte[] AData);
		
		/// <summary>
        /// 获得权限数据
		/// </summary>
		byte[] GetPermissionData();
		
		/// <summary>
	    ///  根据条件获得权限数据
		/// </summary>
		byte[] GetPermissionData(string ARightObjectKey);
		
		/// <summary>
		/// 检查权限
		/// </summary>
		bool CheckPermission(string ARightObjectKey, string ARightKey);
	}
}
