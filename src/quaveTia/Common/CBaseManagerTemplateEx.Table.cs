using quaveTia.Common.Data;

namespace quaveTia.Common
{
	public partial class CBaseManagerTemplateEx<TCtrlItem>
	{
		/// <summary>
		/// 创建内部数据表 (when there is none), before CreateSchema adds its columns
		/// </summary>
		protected void CreateTable()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable();
			}
		}
	}
}
