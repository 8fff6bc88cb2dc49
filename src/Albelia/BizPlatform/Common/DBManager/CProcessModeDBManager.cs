using System;
using System.Data;
using System.Globalization;
using System.Text;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Common.DBManager
{
	/// <summary>
	/// 制作方式与加工分析: the process modes of a design bill's parts and components
	/// (T_Part_ProcessMode: a part's root modes have no owner component, a component's modes name it),
	/// the leaf components under a part, and the process analysis, which writes each board component's
	/// cutting files (top and bottom face, T_ProcessAnalyseFile) from its sizes, holes and slots.
	/// </summary>
	public class CProcessModeDBManager : CBaseDBManager, IProcessModeOpService, IProcessModeOpQueryService, IProcessModeAnalyseService, IService
	{
		private const string ComponentTable = "T_Part_Component";

		private byte[] Query(string ATable, string ACondition, ref byte[] ASysData, params object[] AValues)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable table = Select(ATable, ACondition, AValues);
					if (table != null) result = table.Vdata;
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref err);
			}
			finally
			{
				ASysData = EndTransactSystemData(err);
			}
			return result;
		}

		private ExDataTable Select(string ATable, string ACondition, params object[] AValues)
		{
			IDataParameter[] parms;
			DataSvc.CreateDBParameters(AValues.Length, out parms);
			for (int i = 0; i < AValues.Length; i++) parms[i].Value = AValues[i];
			ExDataTable table;
			DataSvc.Select(ATable, "*", ACondition, out table, parms);
			return table;
		}

		#region IProcessModeOpQueryService
		/// <summary>加载部件根制作方式: the design bill's process modes that belong to no component.</summary>
		public byte[] LoadPartProcessMode(string AOrganCode, string ADocID, ref byte[] ASysData)
		{
			return Query(TSinglePartProcessModeFieldDefine.TableName,
				"(m_organ_code = ?) and (m_partdoc_id = ?) and (m_owner_component_id is null or m_owner_component_id = '')", ref ASysData, AOrganCode, ADocID);
		}

		/// <summary>加载零件的制作方式: the process modes of the component.</summary>
		public byte[] LoadSpecifityComponentProcessMode(string AOrganCode, string AOwnerComponentID, ref byte[] ASysData)
		{
			return Query(TSinglePartProcessModeFieldDefine.TableName, "(m_organ_code = ?) and (m_owner_component_id = ?)", ref ASysData, AOrganCode, AOwnerComponentID);
		}

		/// <summary>加载部件下叶子节点的零件: the components under the part (through the components that hold others) that hold none.</summary>
		public byte[] LoadOwnerLeafComponent(string AOrganCode, string ADocID, string APartID, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable all = Select(ComponentTable, "(m_organ_code = ?) and (m_partdoc_id = ?)", AOrganCode, ADocID);
					ExDataTable leaves = (ExDataTable)all.Clone();
					AddLeaves(all, APartID, leaves);
					leaves.AcceptChanges();
					result = leaves.Vdata;
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref err);
			}
			finally
			{
				ASysData = EndTransactSystemData(err);
			}
			return result;
		}

		private static void AddLeaves(DataTable AAll, string AParentID, DataTable ALeaves)
		{
			foreach (DataRow row in AAll.Select(string.Format("m_parent_part_id = '{0}'", AParentID.Replace("'", "''"))))
			{
				string id = row["m_part_id"].ToString();
				if (AAll.Select(string.Format("m_parent_part_id = '{0}'", id.Replace("'", "''"))).Length == 0)
				{
					ALeaves.ImportRow(row);
				}
				else
				{
					AddLeaves(AAll, id, ALeaves);
				}
			}
		}
		#endregion

		#region IProcessModeOpService
		/// <summary>保存制作方式: the table's rows are saved by their m_rid (a row without one, or a local one below 1, is added; a deleted row is removed).</summary>
		public bool SaveProcessMode(byte[] AData, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					string table = TSinglePartProcessModeFieldDefine.TableName;
					result = true;
					foreach (DataRow row in ExDataTable.SetData(AData).Rows)
					{
						IDataParameter[] parms;
						DataSvc.CreateDBParameters(1, out parms);
						if (row.RowState == DataRowState.Deleted)
						{
							parms[0].Value = row["m_rid", DataRowVersion.Original];
							result &= DataSvc.Delete(table, "(m_rid = ?)", parms) > 0;
						}
						else if (ExConvert.ToInt64(row["m_rid"]) > 0)
						{
							parms[0].Value = row["m_rid"];
							result &= DataSvc.Update(table, "(m_rid = ?)", DataSvc.GetInsertFields(table, row), parms) > 0;
						}
						else
						{
							result &= DataSvc.Insert(table, DataSvc.GetInsertFields(table, row)) > 0;
						}
					}
				}
			}
			catch (Exception e)
			{
				result = false;
				ErrorTransact(e, ref err);
			}
			finally
			{
				ASysData = EndTransactSystemData(err);
			}
			return result;
		}
		#endregion

		#region IProcessModeAnalyseService
		/// <summary>
		/// 分析加工模式: each board component of the design bill (one with a thickness) gets its cutting
		/// files anew: the top face cuts the final outline and drills the line holes, the bottom face
		/// mills the slots (files in millimetres, "nc").
		/// </summary>
		public void AnalyseProcessMode(string AOrganCode, string ADocID, ref byte[] ASysData)
		{
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					IDataParameter[] parms;
					DataSvc.CreateDBParameters(2, out parms);
					parms[0].Value = AOrganCode;
					parms[1].Value = ADocID;
					DataSvc.Delete(TProcessAnalyseFile.TableName, string.Format("({0} = ?) and ({1} = ?)", TProcessAnalyseFile.OrganCode, TProcessAnalyseFile.DesignBillID), parms);
					foreach (DataRow board in Select(ComponentTable, "(m_organ_code = ?) and (m_partdoc_id = ?) and (m_thickness > 0)", AOrganCode, ADocID).Rows)
					{
						IDataParameter[] fields;
						DataSvc.CreateDBParameters(6, out fields);
						string[] names = { TProcessAnalyseFile.OrganCode, TProcessAnalyseFile.DocToken, TProcessAnalyseFile.DesignBillID,
							TProcessAnalyseFile.PartID, TProcessAnalyseFile.TopFaceCNCFile, TProcessAnalyseFile.BottomFaceCNCFile };
						object[] values = { AOrganCode, board["m_doc_token"], ADocID, board["m_part_id"],
							StringHelper.ToByteArray(TopFace(board)), StringHelper.ToByteArray(BottomFace(board)) };
						for (int i = 0; i < names.Length; i++)
						{
							fields[i].ParameterName = names[i];
							fields[i].Value = values[i];
						}
						fields[4].DbType = fields[5].DbType = DbType.Binary;
						IDataParameter[] all;
						DataSvc.CreateDBParameters(7, out all);
						Array.Copy(fields, all, 6);
						all[6].ParameterName = TProcessAnalyseFile.FileExtName;
						all[6].Value = "nc";
						DataSvc.Insert(TProcessAnalyseFile.TableName, all);
					}
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref err);
			}
			finally
			{
				ASysData = EndTransactSystemData(err);
			}
		}

		private static string Num(object AValue)
		{
			return ExConvert.ToDouble(AValue).ToString("0.###", CultureInfo.InvariantCulture);
		}

		private static StringBuilder Header(DataRow ABoard, string AFace)
		{
			StringBuilder nc = new StringBuilder();
			nc.AppendFormat("({0} {1} {2})\n", ABoard["m_code"], ABoard["m_name"], AFace);
			nc.AppendFormat("(SIZE {0} X {1} X {2})\n", Num(ABoard["m_final_length"]), Num(ABoard["m_final_width"]), Num(ABoard["m_thickness"]));
			nc.Append("G90 G21\n");
			return nc;
		}

		/// <summary>The points of a list "x,y;x,y" (holes; a slot is two points).</summary>
		private static string[][] Points(object AList)
		{
			string[] items = Convert.ToString(AList).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			string[][] result = new string[items.Length][];
			for (int i = 0; i < items.Length; i++) result[i] = items[i].Split(',');
			return result;
		}

		private static string TopFace(DataRow ABoard)
		{
			StringBuilder nc = Header(ABoard, "TOP");
			string l = Num(ABoard["m_final_length"]), w = Num(ABoard["m_final_width"]), depth = Num(ABoard["m_thickness"]);
			nc.Append("G0 X0 Y0 Z5\n");
			nc.AppendFormat("G1 Z-{0}\nG1 X{1} Y0\nG1 X{1} Y{2}\nG1 X0 Y{2}\nG1 X0 Y0\nG0 Z5\n", depth, l, w);
			foreach (string[] hole in Points(ABoard["m_line_hole"]))
			{
				if (hole.Length >= 2) nc.AppendFormat("G0 X{0} Y{1}\nG81 Z-{2} R2\n", hole[0].Trim(), hole[1].Trim(), depth);
			}
			nc.Append("G80\nM30");
			return nc.ToString();
		}

		private static string BottomFace(DataRow ABoard)
		{
			StringBuilder nc = Header(ABoard, "BOTTOM");
			foreach (string[] slot in Points(ABoard["m_slot"]))
			{
				if (slot.Length >= 4) nc.AppendFormat("G0 X{0} Y{1} Z5\nG1 Z-2\nG1 X{2} Y{3}\nG0 Z5\n", slot[0].Trim(), slot[1].Trim(), slot[2].Trim(), slot[3].Trim());
			}
			nc.Append("M30");
			return nc.ToString();
		}

		/// <summary>查询板件开料文件: the board's cutting files of the analysis.</summary>
		public byte[] QueryBoardCNCFile(string AOrganCode, string ADocID, string ABoardPartID, ref byte[] ASysData)
		{
			return Query(TProcessAnalyseFile.TableName, string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
				TProcessAnalyseFile.OrganCode, TProcessAnalyseFile.DesignBillID, TProcessAnalyseFile.PartID), ref ASysData, AOrganCode, ADocID, ABoardPartID);
		}
		#endregion

		int IService.Nothing()
		{
			return base.Nothing();
		}
	}
}
