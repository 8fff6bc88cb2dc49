/*
 * Client-side part-definition manager. It preloads every part definition for the brand from the
 * service into m_List, links each definition to its prototype and, optionally, attaches its
 * structure model. It also counts lookups made through GetDefine and GetDefineByCode.
 * PostUseFrequency later sends the changed counts back through SaveUseFrequency. Service calls
 * follow the same pattern: take system data with GetSysData, call Svc, pass exceptions to
 * ErrorTransact, and always return the system data through TransactSysData in finally.
 */
using System;
using System.Collections.Generic;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 零件管理器
    /// </summary>
    public class CClientPartDefineManager : CPartDefineManager
    {
        /// <summary>
        /// All arguments are passed straight to the base manager.
        /// </summary>
        public CClientPartDefineManager(ISysConfigRole ASysConfigRole,
                                     IUserInfo AUserInfo,
                                     IPartShapeDefineService AShapeServ,
                                     string ABrandID,
                                     IDataAccess ADataSvc)
            :base(ASysConfigRole,AUserInfo,AShapeServ,ABrandID,ADataSvc)
        {
        }

        /// <summary>
        /// 客户端提前从服务端获得零件方案
        /// </summary>
        public void BeforehandLoad()
        {
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            Type vType = typeof(IPartDefineService);
            byte[] vSysData = GetSysData(vType);
            try
            {
                // The list is cleared before PreLoad. If PreLoad throws, the manager is left with
                // an empty list and the error is only recorded.
                m_List.Clear();
                List<CPartDefine> vList = new List<CPartDefine>();
                CPartDefineEntity[] vPartDefineList = Svc.PreLoad(BrandID, ref vSysData);
                if (vPartDefineList != null)
                {
                    foreach (CPartDefineEntity item in vPartDefineList)
                    {
                        CPartDefine vPartDefine = CreatePartDefine(item, ref vErrorObj);
                        m_List.Add(vPartDefine);
                        vList.Add(vPartDefine);
                    }

                    // Prototypes are resolved in a second pass, after every loaded entity has been
                    // added to m_List. This GetDefine also raises CurrUseFrequency, so if three
                    // parts share prototype P, P's count rises by 3 during the load.
                    foreach (CPartDefine item in vList)
                    {
                        if (!string.IsNullOrEmpty(item.EntityPrototypeID))
                        {
                            item.Prototype = this.GetDefine(item.EntityPrototypeID, ref vErrorObj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorObj);
            }
            finally
            {
                TransactSysData(vType, vSysData);
            }
        }

        /// <summary>
        /// 客户端预加载所有的零件及Servers3D数据
        /// </summary>
        public void BeforehandLoad(IPartStructManager APartStructManager)
        {
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            Type vType = typeof(IPartDefineService);
            byte[] vSysData = GetSysData(vType);
            try
            {
                m_List.Clear();
                //获取所有零件 并将临时零件过滤掉
                List<CPartDefine> vList = new List<CPartDefine>();
                CPartDefineEntity[] vPartDefineList = Svc.PreLoad(BrandID,ref vSysData);
                if (vPartDefineList != null)
                {
                    foreach (CPartDefineEntity item in vPartDefineList)
                    {
                        CPartDefine vPartDefine = CreatePartDefine(item, ref vErrorObj);
                        m_List.Add(vPartDefine);
                        vList.Add(vPartDefine);
                    }
                    //获取零件的模型数据
                    IPartStructModel vPartStructModel = null;
                    foreach (CPartDefine item in vList)
                    {
                        if (!string.IsNullOrEmpty(item.EntityPrototypeID))
                        {
                            item.Prototype = this.GetDefine(item.EntityPrototypeID, ref vErrorObj);
                        }
                        // Only a non-null model is assigned, so a definition keeps its existing
                        // PartStructModel when none is found.
                        APartStructManager.GetPartStructModel(item, out vPartStructModel);
                        if (vPartStructModel != null)
                        {
                            item.PartStructModel = vPartStructModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorObj);
            }
            finally
            {
                TransactSysData(vType, vSysData);
            }
        }

        /// <summary>
        /// 获取零件
        /// </summary>
        /// <param name="AID">零件ID</param>
        /// <param name="AErrorObj">错误操作对象</param>
        /// <returns>零件接口</returns>
        public override IPartDefine GetDefine(string AID, ref IErrorMsg AErrorObj)
        {
            // Each successful lookup counts as one use. A null result leaves the counts unchanged
            // and is returned as is.
            CPartDefine vPartDefine = (CPartDefine)base.GetDefine(AID, ref AErrorObj);
            if (vPartDefine != null)
            {
                vPartDefine.CurrUseFrequency += 1;
            }
            return vPartDefine;
        }

        /// <summary>
        /// 通过零件代码获取零件
        /// </summary>
        /// <param name="ACode">零件代码</param>
        /// <param name="AErrorObj">错误接口</param>
        public override IPartDefine GetDefineByCode(string ACode, ref IErrorMsg AErrorObj)
        {
            // Lookup by code counts a use in the same way as lookup by ID.
            CPartDefine vPartDefine = (CPartDefine)base.GetDefineByCode(ACode, ref AErrorObj);
            if (vPartDefine != null)
            {
                vPartDefine.CurrUseFrequency += 1;
            }
            return vPartDefine;
        }

        /// <summary>
        /// 更新零件使用频率
        /// </summary>
        public bool PostUseFrequency()
        {
            bool vIsSuccessed = false;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            Type vType = typeof(IPartDefineService);
            byte[] vSysData = GetSysData(vType);
            try
            {
                byte[] vData = this.GetPartDefineList();
                if (vData != null)
                {
                    if (Svc != null)
                        vIsSuccessed = Svc.SaveUseFrequency(vData, ref vSysData);
                }
                else
                {
                    vIsSuccessed = true;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorObj);
            }
            finally
            {
                TransactSysData(vType, vSysData);
            }
            return vIsSuccessed;
        }

        /// <summary>
        /// 获取零件列表字节数据
        /// </summary>
        private byte[] GetPartDefineList()
        {
            byte[] vData = null;
            //获取零件描述元数据
            ExDataTable vExDataTable = this.GetPartDefineTableSchema();
            
            //加入零件定义列表
            foreach (CPartDefine item in m_List)
            {
                // Only definitions used more often than their stored count are sent. For example,
                // UseFrequency 5 and CurrUseFrequency 7 gives a row with m_use_frequency 7, the
                // new total rather than the difference of 2.
                if (item.CurrUseFrequency > item.UseFrequency)
                {
                    DataRow vRow = vExDataTable.NewRow();
                    this.ObjectToRow(item, ref vRow);
                    vExDataTable.Rows.Add(vRow);
                }
            }

            // Rows are committed before the table is serialised through Vdata.
            vExDataTable.AcceptChanges();
            //加入列表
            if (vExDataTable.Rows.Count > 0)
            {
                // Stays null when no row qualified, which PostUseFrequency treats as nothing to
                // send.
                vData = vExDataTable.Vdata;
            }
            return vData;
        }

        /// <summary>
        /// 更新零件使用频率
        /// </summary>
        private bool PostUseFrequency(CPartDefine APartDefine)
        {
            // BackgroundPost locks the same m_Obj again. Monitor lets the thread that already
            // holds it re-enter.
            lock (m_Obj)
            {
                BackgroundPost(APartDefine);
                return true;
            }
        }

        /// <summary>
        /// 异步post
        /// </summary>
        private void BackgroundPost(object AObj)
        {
            // m_Obj is static, so posts from every instance of this manager run one at a time.
            lock (m_Obj)
            {
                IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
                Type vType = typeof(IPartDefineService);
                byte[] vSysData = GetSysData(vType);
                try
                {
                    CPartDefine vPartDefine = (CPartDefine)AObj;
                    // Builds a one-row table for this definition. The result of SaveUseFrequency
                    // is not checked.
                    byte[] vData = ConvertPartDefineData(vPartDefine);
                    if (vData != null)
                    {
                        Svc.SaveUseFrequency(vData, ref vSysData);
                    }
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref vErrorObj);
                }
                finally
                {
                    TransactSysData(vType, vSysData);
                }
            }
        }

        /// <summary>
        /// Serialises one definition with the same schema and row layout as GetPartDefineList. With
        /// one row always added, the count check always passes.
        /// </summary>
        private byte[] ConvertPartDefineData(CPartDefine Obj)
        {
            byte[] vData = null;
            //获取零件描述元数据
            ExDataTable vExDataTable = this.GetPartDefineTableSchema();
            DataRow vRow = vExDataTable.NewRow();
            this.ObjectToRow(Obj, ref vRow);
            vExDataTable.Rows.Add(vRow);
            vExDataTable.AcceptChanges();
            //加入列表
            if (vExDataTable.Rows.Count > 0)
            {
                vData = vExDataTable.Vdata;
            }
            return vData;
        }

        /// <summary>
        /// Writes only brand, part ID and the current in-memory count. These are all the columns
        /// the schema defines.
        /// </summary>
        private void ObjectToRow(CPartDefine APartDefine, ref DataRow ARow)
        {
            ARow["m_brand_id"] = APartDefine.BrandID;
            ARow["m_partdefine_id"] = APartDefine.ID;
            ARow["m_use_frequency"] = APartDefine.CurrUseFrequency;
        }

        /// <summary>
        /// Builds an empty three-column table keyed by brand and part ID through SetPrimaryKey.
        /// AcceptChanges runs before the key is set.
        /// </summary>
        private ExDataTable GetPartDefineTableSchema()
        {
            ExDataTable vTable = new ExDataTable();
            vTable.Columns.Add("m_brand_id", typeof(string));
            vTable.Columns.Add("m_partdefine_id", typeof(string));
            vTable.Columns.Add("m_use_frequency", typeof(long));
            vTable.AcceptChanges();
            this.SetPrimaryKey(vTable, "m_brand_id", "m_partdefine_id");
            return vTable;
        }

        /// <summary>
        /// Lock object shared by every instance of this class.
        /// </summary>
        private static readonly object m_Obj = new object();
    }
}
