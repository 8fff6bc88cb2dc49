/*
 * Client-side managers for a brand's partition parameters and its part structures, plus the list
 * and container types they use. CBrandPartitionParamManager loads its parameter definitions lazily
 * from a service as a serialized table. For Add, Save and Remove it builds a one-row table with a
 * fixed schema (CreateSchema plus ObjectToRow) and sends it through CBrandPartitionParamCS, which
 * wraps the remote service together with its system-data exchange. Its local list changes only
 * after the service reports success. CConstPropertyList is the name-searchable list those
 * definitions live in. CPartStructManager creates, removes and saves structure items through a
 * structure service, and builds each part definition's structure model once, caching it on that
 * definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using MS.Script;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.PartModel
{
	#region 品牌管理类

	///<summary>
	/// 品牌分割参数管理类
	///</summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CBrandPartitionParamManager : quaveTia.Common.CBaseManagerEx, IPropertyAccess, IMSScriptObject, IBrandPartitionParamManager
	{
		/// <summary>
		/// Created on the first FindService call and reused after that.
		/// </summary>
		private CBrandPartitionParamCS m_Svc;
		
		///<summary>
		/// 参数名管理列表
		///</summary>
		protected CConstPropertyList<CConstPropertyDefine> m_PropertyDefines;
		
		///<summary>
		/// 构造函数
		///</summary>
		public CBrandPartitionParamManager() : base()
		{
			this.m_IsOutputLog = true;
			if (this.m_PropertyDefines == null)
			{
				this.m_PropertyDefines = new CConstPropertyList<CConstPropertyDefine>();
			}
		}
		
		///<summary>
		/// 构造函数
		///</summary>
		///<param name="ASysConfigRole">系统配置</param>
		///<param name="ABrandID">品牌</param>
		public CBrandPartitionParamManager(ISysConfigRole ASysConfigRole, string ABrandID) : base(ASysConfigRole, ABrandID, null)
		{
			this.m_IsOutputLog = true;
			if (this.m_PropertyDefines == null)
			{
				this.m_PropertyDefines = new CConstPropertyList<CConstPropertyDefine>();
			}
		}
		
		///<summary>
		/// 得到参数个数
		///</summary>
		public int Count
		{
			// Reading Count triggers the one-time load, so the indexer, RemoveAt, GetPropValue and
			// SetPropValue all implicitly load the list before using it.
			get
			{
				// 首先获取列表数据
				this.GetParamList();
				return this.m_PropertyDefines.Count;
			}
		}
		
		///<summary>
		/// 返回参数列表项
		///</summary>
		public IPropertyDefine this[int AIndex]
		{
			get
			{
				IPropertyDefine VDefine = null;
				// An out-of-range index or an empty list yields null instead of throwing; each
				// Count read here also re-runs the cheap loaded check.
				if (this.Count > 0)
				{
					// 数组在范围内
					if (AIndex >= 0 && AIndex < this.Count)
					{
						VDefine = this.m_PropertyDefines.Items(AIndex);
					}
						// 索引不在范围
					else
					{
						VDefine = null;
					}
				}

				return VDefine;
			}
		}
		
		protected bool m_IsEnableCache = true;
		protected string m_UserBrandDir = string.Empty;

		/// <summary>
		/// The directory is handed to the service only when FindService first creates it, so it
		/// must be set before the first load or save to have an effect.
		/// </summary>
		public void SetLocalBrandDir(string ADir)
		{
			this.m_UserBrandDir = ADir;
		}

		/// <summary>
		/// Builds the one-row payload table for Add, Save and Remove. Its column names are the ones
		/// InnerCreateProp reads back and ObjectToRow fills, and m_name is the key, matching the
		/// name-based lookups in the list.
		/// </summary>
		protected ExDataTable CreateSchema()
		{
			ExDataTable VTable = new ExDataTable();
			VTable = new ExDataTable();

			VTable.TableName = "T_Brand_Partition_Parameter";
			VTable.Columns.Add("m_rid", typeof(System.Int64));
			VTable.Columns.Add("m_brand_id", typeof(string));
			VTable.Columns.Add("m_name", typeof(string));
			VTable.Columns.Add("m_display_name", typeof(string));
			VTable.Columns.Add("m_default_value", typeof(string));
			VTable.Columns.Add("m_type", typeof(Int32));

			this.SetPrimaryKey(VTable, "m_name");
			return VTable;
		}
		
		///<summary>
		/// 查找CBasePartService服务
		///</summary>
		///<returns>CBasePartService服务</returns>
		private CBrandPartitionParamCS FindService()
		{
			if (this.m_Svc == null)
			{
				// The service gets the manager's config role and brand, and the directory stored
				// at this moment.
				this.m_Svc = new CBrandPartitionParamCS(this.m_SysConfigRole, this.BrandID);
				this.m_Svc.SetLocalBrandDir(this.m_UserBrandDir);
			}
			return this.m_Svc;
		}

		///<summary>
		/// 生成属性
		///</summary>
		///<returns>接口属性</returns>
		public IPropertyDefine CreatePropDefine()
		{
			CConstPropertyDefine Result = null;
			Common.Entity.CPropDefineEntity Entity = new Common.Entity.CPropDefineEntity();
			Result = new CConstPropertyDefine(Entity);
			return Result;
		}

		///<summary>
		/// 装载参数
		///</summary>
		///<param name="ARow">对象表</param>
		///<returns>目标对象</returns>
		private CConstPropertyDefine InnerCreateProp(DataRow ARow)
		{
			CConstPropertyDefine Result = null;
			Common.Entity.CPropDefineEntity Entity = new Common.Entity.CPropDefineEntity();
			Result = new CConstPropertyDefine(Entity);
			Result.RID = ExConvert.ToInt64(ARow["m_rid"]);
			Result.Name = ARow["m_name"].ToString();
			Result.DisplayName = ARow["m_display_name"].ToString();
			// The stored integer is cast to PartPropertyType, and the default value is converted
			// by type: with NUMBER, a stored "2.5" becomes the double 2.5. Types other than
			// NUMBER, BOOLEAN and STRING leave DefaultValue as the new entity left it.
			Result.PropertyType = (PartPropertyType)ExConvert.ToInt32(ARow["m_type"]);

			if (Result.PropertyType == PartPropertyType.NUMBER)
			{
				Result.DefaultValue = ExConvert.ToDouble(ARow["m_default_value"]);
			}
			else if (Result.PropertyType == PartPropertyType.BOOLEAN)
			{
				Result.DefaultValue = ExConvert.ToBoolean(ARow["m_default_value"]);
			}
			else if (Result.PropertyType == PartPropertyType.STRING)
			{
				Result.DefaultValue = ARow["m_default_value"].ToString();
			}

			return Result;
		}

		///<summary>
		/// 获取服务器上的参数值
		///</summary>
		public void GetParamList()
		{
			// Runs once per load cycle. Clear resets m_IsLoaded and starts a new cycle.
			if (this.m_IsLoaded == false)
			{
				if (this.m_PropertyDefines == null)
				{
					this.m_PropertyDefines = new CConstPropertyList<CConstPropertyDefine>();
				}
				else
				{
					// Emptied before refilling so that a reload after Clear does not duplicate
					// entries.
					this.m_PropertyDefines.Clear();
				}

				CBrandPartitionParamCS BrandParaService = this.FindService();
				if(BrandParaService != null)
				{
					byte[] VData = BrandParaService.GetParamList();
					if(VData != null)
					{
						ExDataTable Table = ExDataTable.SetData(VData);			
						if(Table != null && Table.Rows.Count > 0)
						{
							this.SetPrimaryKey(Table, "m_name");
							foreach(DataRow VRow in Table.Rows)
							{
								CConstPropertyDefine Prop = this.InnerCreateProp(VRow);
								this.m_PropertyDefines.Add(Prop);
							}
						}
					}
				}

				// Set even when the service or data was null or the table empty, so an empty
				// result is not fetched again until Clear is called.
				this.m_IsLoaded = true;
			}
		}

		///<summary>
		/// 将参数对象添加到列表
		///</summary>
		///<param name="APropDefine">接口参数</param>
		///<returns>是否成功</returns>
		public bool Add(IPropertyDefine APropDefine)
		{
			bool Result = false;
			if (APropDefine != null)
			{
				IPropertyDefine Prop = null;
				// 不存在
				if (!this.m_PropertyDefines.Find(APropDefine.Name, out Prop))
				{
					// The argument must really be a CConstPropertyDefine, for example one made by
					// CreatePropDefine; any other implementation makes this cast throw.
					CConstPropertyDefine TargetProp = (CConstPropertyDefine)APropDefine;
					ExDataTable Table = this.CreateSchema();
					DataRow VRow = Table.NewRow();

					// 列表项赋值给数据行
					this.ObjectToRow(TargetProp, ref VRow);
					Table.Rows.Add(VRow);
					Table.AcceptChanges();

					byte[] VSysData = Table.Vdata;
					CBrandPartitionParamCS BrandParaService = this.FindService();
					if(BrandParaService != null)
					{
						// The payload goes by ref because the service replaces it with a result
						// table. On success, the first row's m_NewRID becomes the definition's
						// RID, so the rows sent later by Save and Remove carry the server's ID.
						Result = BrandParaService.Add(ref VSysData);
						if(Result == true)
						{
							if(VSysData != null)
							{
								ExDataTable ResultDT = ExDataTable.SetData(VSysData);
								if(ResultDT != null && ResultDT.Rows.Count > 0)
								{
									TargetProp.RID = ExConvert.ToInt64(ResultDT.Rows[0]["m_NewRID"]);
								}
							}
							// 再添加参数定义
							this.m_PropertyDefines.Add(APropDefine);
						}
					}
				}
				// 已经存在则报错
				else
				{
					// 参数已存在
					this.ErrorTransact(this.GetLocalString("参数已存在"));
				}
			}

			return Result;
		}

		///<summary>
		/// 替换列表项
		///</summary>
		///<param name="APropDefine">属性定义</param>
		///<returns>是否成功</returns>
		public bool Save(IPropertyDefine APropDefine)
		{
			bool Result = false;
			if (APropDefine != null)
			{
				// Only the server is updated here. Callers such as SetPropValue change the list's
				// own object before saving, so the local copy already holds the new values.
				ExDataTable Table = this.CreateSchema();
				DataRow VRow = Table.NewRow();
				
				this.ObjectToRow((CConstPropertyDefine)APropDefine, ref VRow);
				Table.Rows.Add(VRow);
				Table.AcceptChanges();

				byte[]  VSysData = Table.Vdata;
				CBrandPartitionParamCS BrandParaService = this.FindService();
				if(BrandParaService != null)
				{
					Result = BrandParaService.Save(VSysData);
				}
			}

			return Result;
		}

		///<summary>
		/// 从列表中移除对象
		///</summary>
		///<param name="APropDefine">属性项对象</param>
		///<returns>是否成功</returns>
		public bool Remove(IPropertyDefine APropDefine)
		{
			bool Result = false;
			IPropertyDefine Prop = null;
			// The name must already exist in the local list, otherwise nothing is sent and false
			// is returned. A null argument throws at the Name access.
			if (this.m_PropertyDefines.Find(APropDefine.Name, out Prop))
			{
				ExDataTable Table = this.CreateSchema();
				DataRow VRow = Table.NewRow();
				
				this.ObjectToRow((CConstPropertyDefine)APropDefine, ref VRow);
				Table.Rows.Add(VRow);
				Table.AcceptChanges();

				byte[]  VSysData = Table.Vdata;
				CBrandPartitionParamCS BrandParaService = this.FindService();
				if(BrandParaService != null)
				{
					Result = BrandParaService.Remove(VSysData);
					if(Result == true)
					{
						// Local removal happens only after the server confirms, keeping the list
						// in step with the server.
						this.m_PropertyDefines.Delete(APropDefine);
					}
				}
			}
			return Result;
		}

		///<summary>
		/// 根据索引移除列表项
		///</summary>
		///<param name="AIndex">列表中下标指向的属性定义</param>
		///<returns>是否成功</returns>
		public bool RemoveAt(int AIndex)
		{
			bool Result = false;
			// Count loads the list first, so an index taken before any load is checked against the
			// freshly loaded contents.
			if (AIndex >= 0 && AIndex < this.Count)
			{
				IPropertyDefine Prop = this.m_PropertyDefines.Items(AIndex);
				Result = this.Remove(Prop);
			}
			return Result;
		}

		///<summary>
		/// 清空列表
		///</summary>
		protected void Clear()
		{
			// 清空列表
			this.m_PropertyDefines.Clear();
			// With the flag reset, the next Count read fetches the list from the service again.
			this.m_IsLoaded = false;
		}

		///<summary>
		/// 将接口参数数据转换为表中行
		///</summary>
		///<param name="APropDefine">接口属性对象</param>
		///<param name="ARow">对象表</param>
		private void ObjectToRow(CConstPropertyDefine APropDefine, ref DataRow ARow)
		{
			ARow["m_rid"] = APropDefine.RID;
			// The brand column comes from this manager's BrandID, not from the definition.
			ARow["m_brand_id"] = this.BrandID;
			ARow["m_name"] = APropDefine.Name;
			ARow["m_display_name"] = APropDefine.DisplayName;
			ARow["m_default_value"] = APropDefine.DefaultValue;
			ARow["m_type"] = (int)APropDefine.PropertyType;
		}

		///<summary>
		/// 获取品牌分割参数的值
		///</summary>
		///<param name="AName">参数名</param>
		///<param name="Value">返回参数值</param>
		///<returns>是否成功操作</returns>
		public bool GetPropValue(string AName, out object Value)
		{
			bool Result = false;
			Value = null;
			IPropertyDefine Prop = null;
			// Count loads the list first. A missing name or an empty list gives false with Value
			// set to null.
			if (this.Count > 0 && this.m_PropertyDefines != null)
			{
				if (this.m_PropertyDefines.Find(AName, out Prop) == true && Prop != null)
				{
					Value = ((IPropertyDefine)Prop).DefaultValue;
					Result = true;
				}
				else
				{
					Value = null;
					Result = false;
				}
			}
			return Result;
		}

		///<summary>
		/// 设置品牌分割参数的值
		///</summary>
		///<param name="AName">参数名</param>
		///<param name="Value">参数值</param>
		public void SetPropValue(string AName, object Value)
		{
			// When the loaded list is empty the call does nothing, so this method cannot create
			// the first parameter of a brand.
			if (this.Count > 0)
			{
				IPropertyDefine Prop = null;
				if (this.m_PropertyDefines.Find(AName, out Prop) && Prop != null)
				{
					// For an existing name the shared definition object is updated first and then
					// saved, so the local value changes even if the save fails.
					Prop.DefaultValue = Value;
					this.Save(Prop);
				}
				else
				{
					// For a new name a fresh definition carries only Name and DefaultValue, and
					// Add posts it. For example, SetPropValue("Width", 600.0) on a list that lacks
					// "Width" sends a row with that name and value and then stores the RID the
					// server returns.
					Prop = this.CreatePropDefine();
					Prop.Name = AName;
					Prop.DefaultValue = Value;
					// 添加到列表里
					this.Add(Prop);
				}
			}
		}
	}

	#endregion

	#region 品牌分割参数管理服务

	/// <summary>
	/// Thin wrapper over the brand partition parameter service. Each call fetches system data
	/// before the remote call and hands the returned system data to TransactSysData afterwards.
	/// </summary>
	internal class CBrandPartitionParamCS : CBasePartService
	{
		private Common.Interfaces.IBrandPartitionParamService m_Svc;
		
		///<summary>
		/// 特定对象类型
		///</summary>
		protected Type ObjType
		{
			get { return typeof(Common.Interfaces.IBrandPartitionParamService); }
		}
		
		///<summary>
		/// 构造函数
		///</summary>
		public CBrandPartitionParamCS(ISysConfigRole ASysConfigRole, string ABrandID) : base(ASysConfigRole, ABrandID)
		{
		}

		///<summary>
		/// 查找服务
		///</summary>
		///<returns>服务对象</returns>
		private Common.Interfaces.IBrandPartitionParamService FindService()
		{
			if (this.m_Svc == null)
			{
				// The service object is looked up once and cached for the wrapper's lifetime.
				this.m_Svc = (Common.Interfaces.IBrandPartitionParamService)this.GetServiceObject(typeof(Common.Interfaces.IBrandPartitionParamService));
			}
			return this.m_Svc;
		}

		///<summary>
		/// 添加属性定义
		///</summary>
		///<param name="AData">表对象数据</param>
		///<returns>是否成功操作</returns>
		public bool Add(ref byte[] AData)
		{
			bool ret = false;
			byte[] VSysData = null;
			IErrorMsg VErrSvc = this.GetErrorObj(ref this.m_ErrorObj);
			try
			{
				Common.Interfaces.IBrandPartitionParamService Svc = this.FindService();
				if (Svc != null)
				{
					// For WebOwner or Unknown app types no system data is sent. Otherwise system
					// data for ObjType is fetched and passed by ref, so the service can return
					// updated data.
					if (this.m_SysConfigRole.AppRole.AppType == EAppType.WebOwner || this.m_SysConfigRole.AppRole.AppType == EAppType.Unknown)
					{
						VSysData = null;
					}
					else
					{
						VSysData = this.GetSysData(this.ObjType);
					}
					ret = Svc.Add(ref AData, ref VSysData);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are not rethrown; they go to ErrorTransact and the method returns
				// false.
				this.ErrorTransact(ex, ref VErrSvc);
			}
			finally
			{
				// Runs even after an exception, so system data handed out before the call is
				// always processed, but only for the app types that fetched it.
				if(this.m_SysConfigRole.AppRole.AppType != EAppType.WebOwner && this.m_SysConfigRole.AppRole.AppType != EAppType.Unknown)
				{
					this.TransactSysData(this.ObjType, VSysData);
				}
			}
			return ret;
		}

		///<summary>
		/// 移除属性定义
		///</summary>
		///<param name="AData">表对象数据</param>
		///<returns>是否成功</returns>
		public bool Remove(byte[] AData)
		{
			bool Result = false;
			byte[] VSysData = null;
			IErrorMsg VErrSvc = this.GetErrorObj(ref this.m_ErrorObj);
			try
			{
				Common.Interfaces.IBrandPartitionParamService Svc = this.FindService();
				if (Svc != null)
				{
					// Same app-type rule as Add: no system data for WebOwner or Unknown.
					if (this.m_SysConfigRole.AppRole.AppType == EAppType.WebOwner || this.m_SysConfigRole.AppRole.AppType == EAppType.Unknown)
					{
						VSysData = null;
					}
					else
					{
						VSysData = this.GetSysData(this.ObjType);
					}
					Result = Svc.Remove(AData, ref VSysData);
				}
			}
			catch (Exception ex)
			{
				this.ErrorTransact(ex, ref VErrSvc);
			}
			finally
			{
				if(this.m_SysConfigRole.AppRole.AppType != EAppType.WebOwner && this.m_SysConfigRole.AppRole.AppType != EAppType.Unknown)
				{
					this.TransactSysData(this.ObjType, VSysData);
				}
			}
			return Result;
		}

		///<summary>
		/// 替换列表项
		///</summary>
		///<param name="AData">表对象数据</param>
		///<returns>是否成功</returns>
		public bool Save(byte[] AData)
		{
			bool Result = false;
			byte[] VSysData = null;
			IErrorMsg VErrSvc = this.GetErrorObj(ref this.m_ErrorObj);
			try
			{
				Common.Interfaces.IBrandPartitionParamService Svc = this.FindService();
				if (Svc != null)
				{
					// Same system-data pattern as Add and Remove.
					if (this.m_SysConfigRole.AppRole.AppType == EAppType.WebOwner || this.m_SysConfigRole.AppRole.AppType == EAppType.Unknown)
					{
						VSysData = null;
					}
					else
					{
						VSysData = this.GetSysData(this.ObjType);
					}
					Result = Svc.Save(AData, ref VSysData);
				}
			}
			catch (Exception ex)
			{
				this.ErrorTransact(ex, ref VErrSvc);
			}
			finally
			{
				if(this.m_SysConfigRole.AppRole.AppType != EAppType.WebOwner && this.m_SysConfigRole.AppRole.AppType != EAppType.Unknown)
				{
					this.TransactSysData(this.ObjType, VSysData);
				}
			}
			return Result;
		}

		///<summary>
		/// 获取当前品牌中的分割参数列表
		///</summary>
		///<returns>表对象数据</returns>
		public byte[] GetParamList()
		{
			byte[] ret = null;
			byte[] VSysData = null;
			IErrorMsg VErrSvc = this.GetErrorObj(ref this.m_ErrorObj);
			try
			{
				Common.Interfaces.IBrandPartitionParamService Svc = this.FindService();
				// Unlike Add, Remove and Save, system data is fetched and transacted whatever the
				// app type. A failure leaves the return value null, which the manager treats as an
				// empty list.
				VSysData = this.GetSysData(typeof(Common.Interfaces.IBrandPartitionParamService));
				if (Svc != null)
				{
					ret = Svc.GetParamList(this.BrandID,ref VSysData);
				}
			}
			catch (Exception ex)
			{
				this.ErrorTransact(ex, ref VErrSvc);
			}
			finally
			{
				this.TransactSysData(this.ObjType, VSysData);
				this.m_IsOutputLog = true;
			}
			return ret;
		}
	}

	#endregion

	#region 常量属性管理类

	///<summary>
	/// 属性列表类
	///</summary>
	public class CConstPropertyList<T> : quaveTia.Common.CBaseList, IPropertyDefineList where T : CPropertyDefine, new()
	{
		#region 应该从属性导出类实现
		///<summary>
		/// 加入属性
		///</summary>
		///<param name="item">属性</param> 
		public void Add(IPropertyDefine item)
		{
			// Appends without a duplicate check; callers such as the manager's Add check names
			// first.
			m_List.Add(item);
		}

		///<summary>
		/// 删除属性
		///</summary>
		///<param name="item">属性</param>
		public void Delete(IPropertyDefine item)
		{
			m_List.Remove(item);
		}

		///<summary>
		/// 模糊删除
		///</summary>
		///<param name="ABlurPropName">属性</param>
		public void BlurDeleteByPropName(string ABlurPropName)
		{
			// Returns early on null or empty input, because IndexOf with an empty string returns 0
			// for every name and would delete every item.
			if (ABlurPropName == null || ABlurPropName == string.Empty)
			{
				return;
			}
			
			IPropertyDefine VProp = null;
			// Walks backwards so that removing an item does not shift the items still to be
			// visited. With "Len", both "Length" and "PanelLen" are removed, since any substring
			// match counts.
			for(int i = m_List.Count - 1; i >= 0; i--)
			{
				VProp = (IPropertyDefine)m_List[i];
				if(VProp.Name.IndexOf(ABlurPropName) >= 0)
				{
					this.Delete(VProp);
				}
			}
		}
		
		///<summary>
		/// 按名称查找并返回指定索引
		///</summary>
		///<param name="AName">属性名</param>
		///<param name="AProp">属性</param>
		///<returns>是否查找到</returns>
		public bool Find(string AName, out IPropertyDefine AProp)
		{
			bool Result = false;
			AProp = null;
			// Returns the first item whose name matches by CCommonOperation.SameText, so later
			// items with an equal name are never found this way.
			foreach (IPropertyDefine proItem in this.m_List)
			{
				if (CCommonOperation.SameText(proItem.Name, AName))
				{
					AProp = proItem;
					Result = true;
					break;
				}
			}
			return Result;
		}

		///<summary>
		/// 按索引返回属性
		///</summary>
		///<param name="AIndex">索引号</param>
		///<returns>属性</returns>
		public IPropertyDefine Items(int AIndex)
		{
			IPropertyDefine Result = null;
			// Out-of-range indexes give null rather than an exception.
			if (AIndex >= 0 && AIndex < this.Count)
			{
				Result = (IPropertyDefine)base[AIndex];
			}
			return Result;
		}
		
		///<summary>
		/// 按名称返回属性
		///</summary>
		///<param name="AName">索引号</param>
		///<returns>属性</returns>
		public IPropertyDefine this[string AName]
		{
			get
			{
				IPropertyDefine Result = null;
				// Returns null when no item has the name.
				this.Find(AName, out Result);
				return Result;
			}
		}

		///<summary>
		/// 交换
		///</summary>
		///<param name="AIndex1">源索引号</param>
		///<param name="AIndex2">目标索引号</param>
		public void ExchangeAt(int AIndex1, int AIndex2)
		{
			if (AIndex1 >= 0 && AIndex2 < this.m_List.Count)
			{
				IPropertyDefine Item1 = (IPropertyDefine)this.m_List[AIndex1];
				IPropertyDefine Item2 = (IPropertyDefine)this.m_List[AIndex2];
				this.m_List[AIndex1] = Item2;
				this.m_List[AIndex2] = Item1;
			}
		}

		///<summary>
		/// 交换
		///</summary>
		///<param name="AItem1">源索引属性</param>
		///<param name="AItem2">目标索引属性</param>
		public void Exchange(IPropertyDefine AItem1, IPropertyDefine AItem2)
		{
		  if (CCommonOperation.CheckMethodParameters(AItem1, AItem2))
		  {
		    // Both items must be in the list; if either IndexOf returns -1, nothing is swapped.
		    int Index1 = this.m_List.IndexOf(AItem1);
		    int Index2 = this.m_List.IndexOf(AItem2);
		    if (Index1 >= 0 && Index2 >= 0)
		    {
		      this.ExchangeAt(Index1, Index2);
		    }
		  }
		}

		///<summary>
		/// 插入
		///</summary>
		///<param name="AIndex">源索引号</param>
		///<param name="AItem">属性</param>
		public void Insert(int AIndex, IPropertyDefine AItem)
		{
		  base.Insert(AIndex, AItem);
		}

		///<summary>
		/// 移动
		///</summary>
		///<param name="ASourceIndex">源索引号</param>
		///<param name="ATargetIndex">目标索引号</param>
		public void MoveAt(int ASourceIndex, int ATargetIndex)
		{
		  if (ASourceIndex >= 0 && ATargetIndex < this.m_List.Count)
		  {
		    // The target index applies to the list after removal. For [A,B,C], MoveAt(0,2) removes
		    // A to give [B,C] and inserts it at 2, giving [B,C,A].
		    IPropertyDefine Item = (IPropertyDefine)this.m_List[ASourceIndex];
		    this.m_List.Remove(Item);
		    this.m_List.Insert(ATargetIndex, Item);
		  }
		}
		///<summary>
		/// 移动
		///</summary>
		///<param name="ATargetIndex">目标索引号</param>
		///<param name="AItem">属性</param>
		public void Move(int ATargetIndex, IPropertyDefine AItem)
		{
		  if (ATargetIndex < this.m_List.Count)
		  {
		    // An item not in the list gives -1 here, which MoveAt's check rejects, so nothing
		    // moves.
		    int SourceIndex = this.m_List.IndexOf(AItem);
		    this.MoveAt(SourceIndex, ATargetIndex);
		  }
		}
		#endregion
	}

	#endregion

	#region 部件结构管理类

	///<summary>
	/// 部件结构管理类
	///</summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CPartStructManager : quaveTia.Common.CBaseManagerEx, IPartStructManager
	{
		/// <summary>
		/// Resolves element part IDs to definitions when GetPartStructModel builds a model.
		/// </summary>
		private CPartDefineManager m_PartDefineManager;
		private Common.Interfaces.IPartStructService m_PartStructServ;
		/// <summary>
		/// Shape service handed to every CPartStructItem this manager creates.
		/// </summary>
		private Common.Interfaces.IPartShapeDefineService m_ShapeServ;
		
		///<summary>
		/// 是否是服务器分割
		///</summary>
		private bool m_IsServerPartition = false;

		protected bool m_IsEnableCache = true;
		
		///<summary>
		/// 构造函数
		///</summary>
		public CPartStructManager()
		{

		}
		
		///<summary>
		///  构造函数
		///</summary>
		///<param name="ASysConfigRole">系统配置</param>
		///<param name="AUserInfo">用户信息</param>
		///<param name="APartDefineManager">部件类型集合</param>
		///<param name="ASvc">形状服务</param>
		///<param name="ABrandID">品牌标识</param>
		///<param name="ADataSvc">数据服务</param>
		public CPartStructManager(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, CPartDefineManager APartDefineManager, Common.Interfaces.IPartShapeDefineService ASvc, string ABrandID, IDataAccess ADataSvc)
			: base(ASysConfigRole, ABrandID, ADataSvc)
		{
			this.m_UserInfo = AUserInfo;
			this.m_PartDefineManager = APartDefineManager;
			this.m_ShapeServ = ASvc;
			this.ErrorTransact(this.m_ErrorObj);
		}

		private Common.Interfaces.IPartStructService FindService()
		{
			if (this.m_PartStructServ == null)
			{
				this.m_PartStructServ = (Common.Interfaces.IPartStructService)this.GetServiceObject(typeof(Common.Interfaces.IPartStructService));
				// The structure service is looked up once and initialized with the user, brand and
				// data service; later calls reuse it.
				this.m_PartStructServ.InitService(this.m_UserInfo, this.m_BrandID, this.m_DataSvc);
			}
			return m_PartStructServ;
		}
		
		///<summary>
		/// 设置为服务器分割
		///</summary>
		public void SetServerPartition()
		{
			this.m_IsServerPartition = true;
		}
		
		///<summary>
		/// 返回个数
		///</summary>
		public int Count
		{
			// Reads the cached list directly without loading, so it counts only items added
			// through Add while caching is on.
			get { return this.m_List.Count; }
		}

		///<summary>
		/// 数组操作
		///</summary>
		///<param name="AIndex">下标</param>
		///<returns>部件结构定义</returns>
		public IPartStructItem this[int AIndex]
		{
			// Unlike the parameter manager, an out-of-range index throws from the ArrayList
			// instead of returning null.
			get { return (CPartStructItem)this.m_List[AIndex]; }
		}

		protected System.Collections.ArrayList CreateList()
		{
			return new ArrayList();
		}

		///<summary>
		/// 刷新列表
		///</summary>
		public void Refresh()
		{
			// Clears the cache and resets the loaded flag so data is fetched again.
			if(this.m_List != null)
			{
				this.m_List.Clear();
			}	
			// 再重新获取信息
			this.m_IsLoaded = false;
		}

		///<summary>
		/// 加入
		///</summary>
		///<param name="ABrandID">品牌标识</param>
		///<param name="AName">结构项名称</param>
		///<param name="ADisplayName">显示名称</param>
		///<param name="APropName">值</param>
		///<param name="AParentDefine">父件部件类型</param>
		///<param name="AElementDefine">子件部件类型</param>
		///<returns>添加后的部件结构定义</returns>
		public IPartStructItem Add(string ABrandID, string AName, string ADisplayName, string APropName, IPartDefine AParentDefine, IPartDefine AElementDefine)
		{
			CPartStructItem RetStructItem = null;
			// The structure item's name, display name and property name go as a one-row table; the
			// parent and element definitions go as their entities.
			ExDataTable Table = new ExDataTable();
			Table.Columns.Add("m_name", typeof(string));
			Table.Columns.Add("m_display_name", typeof(string));
			Table.Columns.Add("m_prop_name", typeof(string));
			Table.Rows.Add(AName,ADisplayName,APropName);
			Table.AcceptChanges();
			byte[] VData = Table.Vdata;
            Common.Interfaces.IPartStructService VSrv = this.FindService();
            if (VSrv != null)
            {
                // Both definitions must be CPartDefine instances, or the casts throw. A null
                // entity from the service makes the method return null.
                Common.Entity.CPartStructItemEntity VEntity = VSrv.Add(ABrandID, VData, ((CPartDefine)AParentDefine).GetEntityItem(), ((CPartDefine)AElementDefine).GetEntityItem());
                if (VEntity != null)
                {
                    RetStructItem = new CPartStructItem(this.m_ShapeServ, (CPartDefine)AParentDefine, (CPartDefine)AElementDefine, VEntity);
                    // 设置属性表达式
                    this.SetPropExpression(ref RetStructItem, VEntity.PropExpressions);
                    // Cached only when caching is enabled.
                    if (this.m_IsEnableCache)
                    {
                        this.m_List.Add(RetStructItem);
                    }
                    // If the parent's structure model has already been built, the new item is
                    // added to it too, so the model stays current without a reload.
                    IPartStructModel VModel = ((CPartDefine)AParentDefine).PartStructModel;
                    if (VModel != null)
                    {
                        VModel.Add(RetStructItem);
                    }
                }
            }
			return RetStructItem;
		}
		
		///<summary>
		/// 添加属性表达式列表
		///</summary>
		///<param name="APartStructItem">结构项</param>
		///<param name="AExpList">表达式列表</param>
		private void SetPropExpression(ref CPartStructItem APartStructItem, Common.Entity.CPropertyExpressionListEntity AExpList)
		{
			CPropExpression NewExp = null;
			foreach (Common.Entity.CPropExpressionEntity VExpItem in AExpList)
			{
				// 创建属性表达式并添加到结构表达式项中
				NewExp = new CPropExpression(VExpItem.PropName);
				// Each condition and expression pair is added in the entity's order; NewExp is
				// re-created per property, so pairs never mix between properties.
				foreach (Common.Entity.CConditionExpressionEntity ConItem in VExpItem.ConditionExpressionList)
				{
					NewExp.Add(ConItem.Condition, ConItem.Expression);
				}
				APartStructItem.PropExpressions.Add(NewExp);
			}
		}
		
		/// <summary>
		/// 根据索引删除结构项
		/// </summary>
		/// <param name="AIndex">索引号</param>
		/// <returns>是否删除成功</returns>
		public bool RemoveAt(int AIndex)
		{
			bool Result = false;
			if (AIndex < this.m_List.Count && AIndex >= 0)
			{
				CPartStructItem StructItem = (CPartStructItem)this.m_List[AIndex];
				Result = this.Remove(StructItem);
			}
			return Result;
		}

		///<summary>
		/// 删除结构项
		///</summary>
		///<param name="APartStructItem">部件结构定义项</param>
		///<returns>是否删除成功</returns>
		public bool Remove(IPartStructItem APartStructItem)
		{
			bool Result = false;
			Common.Entity.CPartStructItemEntity VEntity = ((CPartStructItem)APartStructItem).GetEntityItem();
			Common.Interfaces.IPartStructService VSrv = this.FindService();
			if (VSrv != null)
			{
				// Local state changes only after the server removal succeeds; the item is then
				// dropped from the parent's model, if built, and from the cache.
				Result = VSrv.Remove(VEntity);
				if(Result == true)
				{
					IPartStructModel VModel = ((CPartDefine)APartStructItem.ParentDefine).PartStructModel;
					if(VModel != null)
					{
						VModel.Delete(APartStructItem);
					}
					this.m_List.Remove((CPartStructItem)APartStructItem);
				}
			}
			return Result;
		}

		///<summary>
		/// 保存部件结构项的改动
		///</summary>
		///<param name="APartStructItem">部件结构定义项</param>
		///<returns>是否成功</returns>
		public bool SaveStructItem(IPartStructItem APartStructItem)
		{
			bool Result = false;
			Common.Entity.CPartStructItemEntity VEntity = ((CPartStructItem)APartStructItem).GetEntityItem();
			Common.Interfaces.IPartStructService VSrv = this.FindService();
			if (VSrv != null)
			{
				// Sends the item's entity to the service for saving; the result reports only
				// success.
				Result = VSrv.SaveStructItem(ref VEntity);
			}
			return Result;
		}	
	
		///<summary>
		/// 取得部件结构定义集合
		///</summary>
		///<param name="APartDefine">部件类型</param>
		///<param name="AModel">部件结构</param>
		public virtual void GetPartStructModel(IPartDefine APartDefine, out IPartStructModel AModel)
		{
			AModel = null;

			// 如果有数据则先返回
			CPartDefine TempPart = (CPartDefine)APartDefine;
			// A model already cached on the part definition is returned as is, so the service is
			// asked once per definition.
			if(TempPart.PartStructModel != null)
			{
				AModel = TempPart.PartStructModel;
				return;
			}

			List<Common.Entity.CPartStructItemEntity> ModelEntity = null;
			Common.Interfaces.IPartStructService PartStructServ = this.FindService();
			if(PartStructServ != null)//模型初始化
			{
				PartStructServ.GetPartStructModel(((CPartDefine)APartDefine).GetEntityItem(), out ModelEntity);
				if(ModelEntity != null)
				{
					AModel = new CPartStructModel();
					IPartStructItem VStructItem = null;
					IPartDefine PartDefine = null;
					foreach(Common.Entity.CPartStructItemEntity VEntity in ModelEntity)
					{
						// An element part ID that the definition manager resolves yields a normal
						// item. Under the Unknown app type an unresolved ID still yields an item
						// with a null element definition; otherwise the entity is skipped.
						if (this.m_PartDefineManager.FindDefine(VEntity.ElementPartID, out PartDefine))
						{
							VStructItem = new CPartStructItem(this.m_ShapeServ, (CPartDefine)APartDefine, (CPartDefine)PartDefine, VEntity);
							AModel.Add(VStructItem);	
						}
                        // 支持没有子件定义即没有形状数据的情况
                        else if (this.AppRole.AppType == EAppType.Unknown)
						{
							VStructItem = new CPartStructItem(this.m_ShapeServ, (CPartDefine)APartDefine, null, VEntity);
							AModel.Add(VStructItem);	
						}
						// 针对可能的情况强抛出异常
						if (PartDefine == null && APartDefine.Visible == true && VEntity.IsShow == true && string.IsNullOrEmpty(VEntity.PropName) == true)
						{
							throw new Exception(this.GetLocalString( string.Format("部件定义({0})的结构项({1})需要画图，但找不到其部件定义({2})", APartDefine.Name, VEntity.Remark, VEntity.ElementPartID)));
						}
					}
				}
			}
			// Also stores null when the service is unavailable or returns no entities, and the
			// null check above then lets a later call try again.
			TempPart.PartStructModel = AModel;
		}
	}

	#endregion

	#region 部件形状参数列表

	///<summary>
	///  部件形状参数列表
	///</summary>
	public class CPartShapeParamList : IPartShapeParamList
	{
		/// <summary>
		/// Items keep insertion order; names are not checked for duplicates.
		/// </summary>
		private ArrayList m_ParamList = new ArrayList();

		///<summary>
		/// 参数数量
		///</summary>
		public int ParamCount
		{
			get { return this.m_ParamList.Count; }
		}

		///<summary>
		///  获得参数
		///</summary>
		///<param name="AIndex">索引号</param>
		///<returns>参数值</returns>
		public IPartShapeParamItem this[int AIndex]
		{
			get { return this.Params(AIndex); }
		}

		///<summary>
		/// 获得参数
		///</summary>
		///<param name="AIndex">索引号</param>
		///<returns>参数</returns>
		public IPartShapeParamItem Params(int AIndex)
		{
			// An out-of-range index throws from the ArrayList, and the indexer behaves the same
			// since it calls this.
			return (IPartShapeParamItem)this.m_ParamList[AIndex];
		}

		///<summary>
		/// 添加方法
		///</summary>
		///<param name="AName">名称</param>
		///<param name="AValue">值</param>
		public void Add(string AName, double AValue)
		{
			IPartShapeParamItem back = new CPartShapeParamItem(AName, AValue);
			m_ParamList.Add(back);
		}
	}

	#endregion
}
