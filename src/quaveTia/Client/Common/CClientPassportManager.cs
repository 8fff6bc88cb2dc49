/*
 * Keeps client user passports as rows in one static DataTable shared by every instance. Each row
 * is keyed by user ID, application ID and process ID from IUserInfo, plus the current AppDomain ID
 * and managed thread ID. A ticket stored on one thread is therefore found only by calls from that
 * same thread in the same domain. All reads and writes take the static lock m_Object. Passport
 * data moves in and out as byte arrays through ExDataTable.Vdata.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

namespace quaveTia.Client.Common
{
	/// <summary>
	/// 客户端用户票据管理器
	/// 提供客户端用户票据的封装与使用
	/// </summary>
	internal class CClientPassportManager:
		CBaseManagerEx
	{
		/// <summary>
		/// 构造方法
		/// </summary>
		public CClientPassportManager()
		{
			// Checking inside the lock makes sure the schema is built only once, even when two
			// threads construct instances at the same time.
			lock(m_Object)
			{
				if(m_PassportTable==null)
				{
					CreateSchema();
				}
			}
		}
		/// <summary>
		/// 建立用户表的结构
		/// </summary>
		private void CreateSchema()
		{
			// The key columns are strings except the domain and thread IDs, which are ints;
			// m_ticket holds the ticket itself.
			m_PassportTable=new ExDataTable("T_Passport",null);

			m_PassportTable.Columns.Add("m_accounts",typeof(string));
			m_PassportTable.Columns.Add("m_server_ip",typeof(string));
			m_PassportTable.Columns.Add("m_user_id",typeof(string));
			m_PassportTable.Columns.Add("m_app_id",typeof(string));
			m_PassportTable.Columns.Add("m_process_id",typeof(string));
			m_PassportTable.Columns.Add("m_machineid",typeof(string));
			m_PassportTable.Columns.Add("m_domainid",typeof(int));
			m_PassportTable.Columns.Add("m_threadid",typeof(int));
			m_PassportTable.Columns.Add("m_ticket",typeof(string));
		}

		/// <summary>
		/// 转义筛选表达式中的字符串值
		/// </summary>
		/// <param name="AValue">值</param>
		/// <returns>转义后的字符串</returns>
		private static string EscapeFilterValue(object AValue)
		{
			// Null becomes an empty string. Doubling single quotes keeps the value inside its
			// quoted filter literal; for example ab'c becomes ab''c.
			if(AValue==null)
			{
				return string.Empty;
			}
			return AValue.ToString().Replace("'","''");
		}

		#region internal method

		/// <summary>
		/// 取用户票据
		/// </summary>
		/// <returns>返回用户票据</returns>
		internal byte[] GetPassport(IUserInfo AUserInfo)
		{
			byte[] returnValue=null;
			DataRow[] drArray;
			lock(m_Object)
			{
				// The domain and thread IDs are inserted without quotes because they are compared
				// with int columns.
				drArray=m_PassportTable.Select(String.Format("({0} = '{1}') and ({2} ='{3}') and ({4} ='{5}') and ({6} = {7}) and ({8} = {9})",
					"m_user_id",EscapeFilterValue(AUserInfo.UserID),
					"m_app_id",EscapeFilterValue(AUserInfo.AppID),
					"m_process_id",EscapeFilterValue(AUserInfo.AppRole.ProcessID),
					"m_domainid",AppDomain.CurrentDomain.Id,
					"m_threadid",System.Threading.Thread.CurrentThread.ManagedThreadId));

				if(drArray.Length>0)
				{
					ExDataTable tmpDataTable;
					tmpDataTable=new ExDataTable();
					// Every matching row is copied into a new table, and that table's Vdata bytes
					// are returned; when nothing matches, the result stays null.
					tmpDataTable.CustomImportRow(m_PassportTable.Columns,drArray);
				
					returnValue=(byte[])tmpDataTable.Vdata;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// 设置用户票据
		/// </summary>
		/// <param name="AData">票据数据</param>
		internal void SetPassport(IUserInfo AUserInfo, byte[] AData)
		{
			ExDataTable tmpDataTable;
			DataRow[] drArray;
			lock(m_Object)
			{
				// Null data is ignored and the table is left unchanged.
				if(AData!=null)
				{
					tmpDataTable=new ExDataTable();
					// The code reads Rows[0]["m_ticket"] from the decoded data, so AData must
					// decode to at least one row that has that column.
					tmpDataTable.Vdata=AData;

					drArray=m_PassportTable.Select(String.Format("({0} = '{1}') and ({2} ='{3}') and ({4} ='{5}')  and ({6} = {7}) and ({8} = {9})",
						"m_user_id",EscapeFilterValue(AUserInfo.UserID),
						"m_app_id",EscapeFilterValue(AUserInfo.AppID),
						"m_process_id",EscapeFilterValue(AUserInfo.AppRole.ProcessID),
						"m_domainid",AppDomain.CurrentDomain.Id,
						"m_threadid",System.Threading.Thread.CurrentThread.ManagedThreadId));

					if(drArray.Length>0)
					{
						// For an existing entry, only the ticket of the first matching row is
						// replaced.
						drArray[0]["m_ticket"]=tmpDataTable.Rows[0]["m_ticket"];
					}
					else
					{
						// The merged row keeps the key values from the decoded data, not from
						// AUserInfo, so later lookups find it only if those values match the
						// caller's user, application, process, domain and thread.
						m_PassportTable.Merge(tmpDataTable);
					}
					m_PassportTable.AcceptChanges();
				}
			}
		}

		/// <summary>
		/// 释放指定用户的票据
		/// </summary>
		/// <param name="AUserInfo">用户信息</param>
		internal void FreePassport(IUserInfo AUserInfo)
		{
			DataRow[] drArray;
			lock(m_Object)
			{
				drArray=m_PassportTable.Select(String.Format("({0} = '{1}') and ({2} ='{3}') and ({4} ='{5}') and ({6} = {7}) and ({8} = {9})",
					"m_user_id",EscapeFilterValue(AUserInfo.UserID),
					"m_app_id",EscapeFilterValue(AUserInfo.AppID),
					"m_process_id",EscapeFilterValue(AUserInfo.AppRole.ProcessID),
					"m_domainid",AppDomain.CurrentDomain.Id,
					"m_threadid",System.Threading.Thread.CurrentThread.ManagedThreadId));
				if(drArray.Length>0)
				{
					// Only the first matching row is removed. AcceptChanges commits the deletion
					// so the row leaves the table.
					drArray[0].Delete();
					m_PassportTable.AcceptChanges();
				}
			}
		}
		#endregion

		/// <summary>
		/// 同步锁对象
		/// </summary>
		private static readonly object m_Object=new object();
		/// <summary>
		/// 票据表
		/// </summary>
		private static ExDataTable m_PassportTable=null;
	}
	

}
