namespace quaveTia.Common
{
	/// <summary>
	/// 维护状态: 新增, 编辑, 浏览, 删除 (011 names each under two schemes)
	/// </summary>
	public enum MaintenanceFlag
	{
		Add,
		Edit,
		View,
		Delete,
		Append = Add,
		mfNew = Add,
		mfAddNew = Add,
		miAdd = Add,
		mfEdit = Edit,
		Browser = View,
		ReadOnly = View,
		mfReadOnly = View,
		miView = View,
		mfDelete = Delete
	}
}
