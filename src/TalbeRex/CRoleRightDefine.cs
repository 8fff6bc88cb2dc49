/*
 * Wraps one role-right row. Its RID, SN, RightObjectCode, RoleCode and RightCode properties read
 * and write columns named by TRoleRightList, with values converted by ExConvert.ToInt64.
 */
using quaveTia.Common;
using Albelia.Common;


namespace TalbeRex
{
	public class CRoleRightDefine : CBaseControllerEx
	{
		/// <summary>
		/// 获取或设置RID主键
		/// </summary>
		public long RID
		{
			get{return ExConvert.ToInt64(Row[TRoleRightList.RID]);}
			set{Row[TRoleRightList.RID] = value;}
		}

		/// <summary>
		/// 获取或设置序列号
		/// </summary>
		public long SN
		{
			get{return ExConvert.ToInt64(Row[TRoleRightList.SN]);}
			set{Row[TRoleRightList.SN] = value;}
		}

		/// <summary>
		/// 获取或设置功能权限对象编号
		/// </summary>
		public long RightObjectCode
		{
			get{return ExConvert.ToInt64(Row[TRoleRightList.RightObjectCode]);}
			set{Row[TRoleRightList.RightObjectCode] = value;}
		}

		/// <summary>
		/// 获取或设置职务编号
		/// </summary>
		public long RoleCode
		{
			get{return ExConvert.ToInt64(Row[TRoleRightList.RoleCode]);}
			set{Row[TRoleRightList.RoleCode] = value;}
		}

		/// <summary>
		/// 获取或设置功能权限编号
		/// </summary>
		public long RightCode
		{
			get{return ExConvert.ToInt64(Row[TRoleRightList.RightCode]);}
			set{Row[TRoleRightList.RightCode] = value;}
		}

		public CRoleRightDefine()
		{
		}

		/// <summary>
		/// 转化
		/// </summary>
		/// <param name="ASource"></param>
		public void ConvertDataToObject(SRoleRightDefine ASource)
		{
			// Only RightCode is copied from the source. The role and right object codes are set
			// elsewhere, as AddRight in CRoleRightRelationDefine does.
			RightCode = ASource.RightCode;
		}
	}
}
