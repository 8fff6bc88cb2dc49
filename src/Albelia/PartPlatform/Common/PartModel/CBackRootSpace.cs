namespace Albelia.PartPlatform.Common.PartModel
{
	/// <summary>
	/// DBus后台扩展相关的元素的根空间
	/// </summary>
	internal class CBackRootSpace: CSubRootSpace
	{
		/// <summary>
		/// 获取本类的类名
		/// </summary>
		public override string ClassName {
		// A fixed literal, the same for every instance.
		get {return "CBackRootSpace" ; }
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public CBackRootSpace()
		{
		}
	}
}
