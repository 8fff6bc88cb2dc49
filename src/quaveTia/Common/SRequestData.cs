namespace quaveTia.Common
{	
	/// <summary>
	/// 向服务器端提交数据请求时的信息结构
	/// </summary>
	public struct SRequestData
	{
		/// <summary>
		/// 引用版本
		/// </summary>
		public long LastRowVersion;
		/// <summary>
        /// 获取服务器数据的最大的行版本
		/// </summary>
		public long ProviderMaxRowVersion;
		/// <summary>
		/// 表名称
		/// </summary>
		public string TableName;
		/// <summary>
		/// 每一页的大小
		/// </summary>
		public int PageSize;
		/// <summary>
		/// 总行数
		/// </summary>
		public int TotalAmount;
	}
}
