/*
 * Reads product catalog rows and returns them as entities, a yes/no answer or a byte payload. Load
 * and the ID, code and key lookups build a filter text from the brand ID given at construction and
 * an optional value, pass each value through EscapeFilterValue, and query through the data engine;
 * matching rows are mapped with RowToObject. QueryProductCatalog instead runs a parameterised
 * select through DataSvc and returns the table's Vdata bytes. The engine-based methods catch
 * exceptions, record them in the error object, log them through the error manager, and return null
 * or false.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 产品目录的数据库实现查询类。
    /// </summary>
    public class CProductCatalogQuery : CBaseDBManager, Albelia.PartPlatform.Common.Interfaces.IProductCatalogServiceV2, Albelia.PartPlatform.Common.Interfaces.IProductCatalogService, quaveTia.Common.IService
    {
        /// <summary>
        /// Data engine taken once, in the constructor, from
        /// CProductCatalogDataFactoryV2.GetInstance. Load, QueryCatalogByID, QueryCatalogByCode,
        /// QueryCatalogByKey and IsHasBrand all use it, while QueryProductCatalog goes through
        /// DataSvc instead.
        /// </summary>
        private CProductCatalogDataEngineV2 m_DataEngine;

        /// <summary>
        /// 构造函数私有
        /// </summary>
        private CProductCatalogQuery()
        {
            // m_IsOutputLog is set to false here and is the value passed to every WriteErrorLog
            // call in this class.
            this.m_IsOutputLog = false;
            m_DataEngine = CProductCatalogDataFactoryV2.GetInstance();
        }

        /// <summary>
        /// 构造函数，需要品牌ID参数，通过服务器端会话传递，详情见facade层说明
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        public CProductCatalogQuery(string ABrandID) : this()
        {
            // The brand ID is stored after the chained private constructor has set up the data
            // engine. Load and the three lookup methods filter on it. IsHasBrand and
            // QueryProductCatalog take a brand ID argument instead.
            this.m_BrandID = ABrandID;
        }

        /// <summary>
        /// 对拼接到过滤条件中的值进行单引号转义
        /// </summary>
        /// <param name="AValue">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeFilterValue(string AValue)
        {
            // Each single quote is doubled so the value stays inside the quoted literal of the
            // filter. For example, a'b becomes a''b, and the filter condition reads = 'a''b'. Null
            // comes back as null, and string.Format writes it as nothing between the quotes.
            return AValue == null ? null : AValue.Replace("'", "''");
        }

        #region IProductCatalogService 成员

        /// <summary>
        /// 加载产品目录。在调用本方法之前请先对品牌ID进行设置，否则只能获取平台级的产品目录。
        /// </summary>
        /// <param name="AErrorObj">错误描述对象</param>
        /// <returns>返回产品目录实体集合</returns>
        public Albelia.PartPlatform.Common.Entity.CProductCatalogEntity[] Load(ref IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CProductCatalogEntity[] oResult = null;
            try
            {
                // The filter is on brand only, so every catalog row of the current brand is read.
                // A null m_BrandID is formatted as nothing between the quotes.
                string oFilter = string.Format("{0} = '{1}' ",
                    Albelia.PartPlatform.Common.Entity.CProductCatalogEntity.Fields.m_brand_id,
                    EscapeFilterValue(m_BrandID));

                System.Data.DataTable oTable = null;
                // When GetTable returns false, oTable is not read and the method moves to the else
                // branch, which logs the error object that GetTable was given.
                if (m_DataEngine.GetTable(oFilter, quaveTia.Common.TableType.T_ProductCatalog.ToString(), out oTable, ref AErrorObj))
                {
                    // The array is sized from Rows.Count and filled in DefaultView order. An empty
                    // table gives an empty array, not null, which is how the caller can tell "no
                    // catalogs" from a failure.
                    oResult = new Entity.CProductCatalogEntity[oTable.Rows.Count];
                    Albelia.PartPlatform.Common.Entity.CProductCatalogEntity oItem = null;
                    System.Data.DataRowView oRow = null;
                    // Sorting the view orders the entities by catalog path, then by index within
                    // the same path, both ascending. For example, rows (B,1), (A,2), (A,1) come
                    // out as A/1, A/2, B/1.
                    oTable.DefaultView.Sort =
                        string.Format("{0},{1} asc",
                        Albelia.PartPlatform.Common.Entity.CProductCatalogEntity.Fields.m_catalog_path,
                        Albelia.PartPlatform.Common.Entity.CProductCatalogEntity.Fields.m_index);

                    for (int i = 0; i < oTable.DefaultView.Count; i++)
                    {
                        oRow = oTable.DefaultView[i];
                        oItem = new Entity.CProductCatalogEntity();
                        // RowToObject is given the underlying DataRow of the view entry, not the
                        // DataRowView itself.
                        oItem.RowToObject(oRow.Row);

                        oResult[i] = oItem;

                    }

                    // ClearData receives the same filter and table name that GetTable used. It
                    // runs only after every row has been copied into an entity, so nothing is read
                    // from oTable after it.
                    m_DataEngine.ClearData(oFilter, quaveTia.Common.TableType.T_ProductCatalog.ToString());
                }
                else
                {
                    oResult = null;

                    // The error object filled by GetTable is logged, and Load returns null.
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }

            }
            catch (System.Exception error)
            {
                oResult = null;

                // Any exception is stored in AErrorObj under Error_SysException, with its message
                // and the exception itself, and is then logged. The caller sees null and must read
                // AErrorObj to tell this case from an empty result.
                m_ErrorManager.SetDynamicErrorMsgEntity(
                    quaveTia.Common.Systems.CCommErrCodes.Error_SysException,
                    error.Message,
                    error,
                    ref AErrorObj);

                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return oResult;
        }

        /// <summary>
        /// 根据产品目录的ID查询产品目录实体。在调用本方法之前请先对品牌ID进行设置，否则只能获取平台级的产品目录。
        /// </summary>
        /// <param name="AID">产品目录的ID</param>
        /// <param name="AErrorObj">错误描述</param>
        /// <returns></returns>
        public Albelia.PartPlatform.Common.Entity.CProductCatalogEntity QueryCatalogByID(string AID, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CProductCatalogEntity oResult = null;

            try
            {
                // The ID goes through CCommonOperation.CheckString before it is escaped. The code
                // lookup has no such step, and the key lookup swaps null for an empty string
                // itself.
                AID = quaveTia.Common.CCommonOperation.CheckString(AID);
                // Brand and catalog ID must both match, because the two bracketed conditions are
                // joined with and.
                string oFilter =
                    string.Format(
                        "({0} = '{1}') and ({2} = '{3}')",
                        Entity.CProductCatalogEntity.Fields.m_brand_id,
                        EscapeFilterValue(m_BrandID),
                        Entity.CProductCatalogEntity.Fields.m_catalog_id,
                        EscapeFilterValue(AID));

                System.Data.DataTable oDataTable = null;

                if (m_DataEngine.GetTable(oFilter, quaveTia.Common.TableType.T_ProductCatalog.ToString(), out oDataTable, ref AErrorObj))
                {
                    // When several rows match, only the first is mapped. Zero rows leave oResult
                    // null without any error being logged, so a null result can mean either no
                    // match or a failure.
                    if (oDataTable.Rows.Count > 0)
                    {
                        System.Data.DataRow oDataRow = oDataTable.Rows[0];
                        oResult = new Entity.CProductCatalogEntity();
                        oResult.RowToObject(oDataRow);
                    }
                }
                else
                {
                    oResult = null;

                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }
            }
            catch (System.Exception error)
            {
                oResult = null;

                m_ErrorManager.SetDynamicErrorMsgEntity(
                    quaveTia.Common.Systems.CCommErrCodes.Error_SysException,
                    error.Message,
                    error,
                    ref AErrorObj);

                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return oResult;

        }

        /// <summary>
        /// 根据产品目录的Code值查询产品目录实体，一般来讲此种前提是可以通过其他字段值确定Code值的、其他服务器端方法中可以使用的方式。
        /// 在调用本方法之前请先对品牌ID进行设置，否则只能获取平台级的产品目录。
        /// </summary>
        /// <param name="ACode">产品目录Code</param>
        /// <param name="AErrorObj">错误描述</param>
        /// <returns>上述说明中的句法意义上的Code的产品目录实体</returns>
        public Albelia.PartPlatform.Common.Entity.CProductCatalogEntity QueryCatalogByCode(string ACode, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CProductCatalogEntity oResult = null;

            try
            {
                // Same shape as the ID lookup, but on the code field and without the CheckString
                // step on ACode.
                string oFilter =
                    string.Format(
                        "({0} = '{1}') and ({2} = '{3}')",
                        Entity.CProductCatalogEntity.Fields.m_brand_id,
                        EscapeFilterValue(m_BrandID),
                        Entity.CProductCatalogEntity.Fields.m_code,
                        EscapeFilterValue(ACode));

                System.Data.DataTable oDataTable = null;

                if (m_DataEngine.GetTable(oFilter, quaveTia.Common.TableType.T_ProductCatalog.ToString(), out oDataTable, ref AErrorObj))
                {
                    if (oDataTable.Rows.Count > 0)
                    {
                        System.Data.DataRow oDataRow = oDataTable.Rows[0];
                        oResult = new Entity.CProductCatalogEntity();
                        oResult.RowToObject(oDataRow);
                    }
                }
                else
                {
                    oResult = null;
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }
            }
            catch (System.Exception error)
            {
                oResult = null;

                m_ErrorManager.SetDynamicErrorMsgEntity(
                    quaveTia.Common.Systems.CCommErrCodes.Error_SysException,
                    error.Message,
                    error,
                    ref AErrorObj);

                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return oResult;

        }

        /// <summary>
        /// 根据产品目录的Key值查询单个产品目录实体对象。
        /// 在调用本方法之前请先对品牌ID进行设置，否则只能获取平台级的产品目录。
        /// </summary>
        /// <param name="Akey">key值。</param>
        /// <param name="AErrorObj">错误描述</param>
        /// <returns>根据上述说明，返回指定key的产品实体对象。</returns>
        public Albelia.PartPlatform.Common.Entity.CProductCatalogEntity QueryCatalogByKey(string Akey, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CProductCatalogEntity oResult = null;

            try
            {
                // A null key becomes an empty string before escaping, so the key condition always
                // holds a quoted value.
                if (Akey == null)
                {
                    Akey = string.Empty;
                }

                string oFilter = string.Format("({0} = '{1}') and ({2} = '{3}')",
                    Entity.CProductCatalogEntity.Fields.m_brand_id,
                    EscapeFilterValue(m_BrandID),
                    Entity.CProductCatalogEntity.Fields.m_key,
                    EscapeFilterValue(Akey));

                System.Data.DataTable oDataTable = null;

                if (m_DataEngine.GetTable(oFilter, quaveTia.Common.TableType.T_ProductCatalog.ToString(), out oDataTable, ref AErrorObj))
                {
                    // Unlike the ID and code lookups, this one also guards against a null table
                    // after a successful GetTable.
                    if (oDataTable != null && oDataTable.Rows.Count > 0)
                    {
                        System.Data.DataRow oDataRow = oDataTable.Rows[0];
                        oResult = new Entity.CProductCatalogEntity();
                        oResult.RowToObject(oDataRow);
                    }
                    else
                    {
                        oResult = null;
                    }
                }
                else
                {
                    oResult = null;
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }

            }
            catch (System.Exception error)
            {
                oResult = null;

                m_ErrorManager.SetDynamicErrorMsgEntity(
                    quaveTia.Common.Systems.CCommErrCodes.Error_SysException,
                    error.Message,
                    error,
                    ref AErrorObj);

                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return oResult;

        }


        /// <summary>
        /// 新增一个产品目录
        /// </summary>
        /// <param name="AProductCatalog">欲新增的产品目录对象</param>
        /// <param name="AErrorObj">错误描述对象</param>
        /// <returns>是否操作成功</returns>
        public bool Add(ref Albelia.PartPlatform.Common.Entity.CProductCatalogEntity AProductCatalog, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 增加设计模块
        /// </summary>
        /// <param name="ACatalogID"></param>
        /// <param name="AProductDesigner"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool AddDesigner(string ACatalogID, Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesigner, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 增加搜索引擎
        /// </summary>
        /// <param name="ASearchEngineDefine"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool AddSearchEngine(Albelia.PartPlatform.Common.Entity.CSearchEngineDefineEntity ASearchEngineDefine, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// 删除一个产品目录
        /// </summary>
        /// <param name="AProductCatalog">欲删除的产品目录对象</param>
        /// <param name="AErrorObj">错误描述对象</param>
        /// <returns>是否操作成功</returns>
        public bool Remove(Albelia.PartPlatform.Common.Entity.CProductCatalogEntity AProductCatalog, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 删除设计模块
        /// </summary>
        /// <param name="ACatalogID"></param>
        /// <param name="AProductDesigner"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemoveDesigner(string ACatalogID, Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesigner, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 删除搜索引擎
        /// </summary>
        /// <param name="ASearchEngine"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemoveSearchEngine(Albelia.PartPlatform.Common.Entity.CSearchEngineDefineEntity ASearchEngine, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 保存一个产品目录
        /// </summary>
        /// <param name="AProductCatalog">欲保存的产品目录</param>
        /// <param name="AErrorObj">欲保存的产品目录</param>
        /// <returns>是否操作成功</returns>
        public bool Save(Albelia.PartPlatform.Common.Entity.CProductCatalogEntity AProductCatalog, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 保存搜索引擎
        /// </summary>
        /// <param name="ASearchEngine"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool SaveSearchEngine(Albelia.PartPlatform.Common.Entity.CSearchEngineDefineEntity ASearchEngine, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IProductCatalogServiceV2 成员

        /// <summary>
        /// 查询出独立站点的产品目录数组信息：用于定制化升级的页面化管理平台
        /// 返回内容包括T_ProductCatalog中的，m_rec_state不为1的所有字段
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AEditorData">描述产品目录字段的数据，目前总是返回null</param>
        /// <param name="AErrorObj">错误描述对象</param>
        /// <returns>产品目录表数据</returns>
        public byte[] QueryProductCatalog(string ABrandID,ref byte[] AEditorData, ref IErrorMsg AErrorObj)
        {
            byte[] result = null;
            IErrorMsg errMsg = AErrorObj;

            IDataParameter[] oParams = null;
            quaveTia.Common.Data.ExDataTable oTable = null;

            // oDataSvc holds DataSvc and is disposed when the block ends. The calls inside go
            // through this.DataSvc.
            using (quaveTia.Common.IDataAccess oDataSvc = DataSvc)
            {
                // The brand ID is bound to the single ? placeholder instead of being formatted
                // into the text. Rows with a null m_rec_state are kept together with those whose
                // value is anything other than 1. The order by clause is appended to the where
                // text and gives the same path-then-index order that Load uses.
                string oWhereSql = string.Format("({0} = ?) and (({1} is null) or ({2} <> 1) )  order by {3},{4} asc",
                    Entity.CProductCatalogEntity.Fields.m_brand_id,
                    Entity.CProductCatalogEntity.Fields.m_rec_state,
                    Entity.CProductCatalogEntity.Fields.m_rec_state,
                    Entity.CProductCatalogEntity.Fields.m_catalog_path,
                    Entity.CProductCatalogEntity.Fields.m_index);

                // One parameter is created to match the single ? in the where text, and it is
                // filled by position.
                this.DataSvc.CreateDBParameters(1, out oParams);
                oParams[0].Value = ABrandID;

                //构造返回数据字段

                string oField = "*";

                // All columns of T_ProductCatalog are selected. Errors go into the local errMsg,
                // which starts as the same object the caller passed in AErrorObj.
                long oRtnCode = this.DataSvc.Select(quaveTia.Common.TableType.T_ProductCatalog.ToString(), oField, oWhereSql, out oTable, oParams, ref errMsg);
                // Only a positive return code counts as success. Otherwise the result stays null
                // and AEditorData keeps whatever the caller passed.
                if (oRtnCode > 0)
                {
                    // The table is named after T_ProductCatalog before its Vdata bytes are taken
                    // as the result.
                    oTable.TableName = TableType.T_ProductCatalog.ToString();
                    AEditorData = null;
                    result = oTable.Vdata;
                }
            }
            return result;
        }

        /// <summary>
        /// 判断品牌ID是否产品目录中存在
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>是否存在</returns>
        public bool IsHasBrand(string ABrandID)
        {
            bool oResult = false;

            // IsHasBrand has no error parameter, so it works on the object that GetErrorObj
            // returns for m_ErrorObj.
            IErrorMsg oErrMsg = GetErrorObj(ref m_ErrorObj);

            try
            {
                //SQL
                string oWhereSQL = string.Format("{0} = '{1}' ",
                Albelia.PartPlatform.Common.Entity.CProductCatalogEntity.Fields.m_brand_id,
                EscapeFilterValue(ABrandID));

                System.Data.DataTable oTable = null;

                if (m_DataEngine.GetTable(oWhereSQL, quaveTia.Common.TableType.T_ProductCatalog.ToString(), out oTable, ref oErrMsg))
                {
                    if (oTable != null)
                    {
                        // The result is true as soon as one row exists for the brand. A failed
                        // query or an exception leaves oResult false, so false does not tell an
                        // absent brand from a failed lookup.
                        oResult = oTable.Rows.Count > 0;
                    }
                }
                else
                {
                    m_ErrorManager.WriteErrorLog(ref oErrMsg, m_IsOutputLog);
                }
            }
            catch (System.Exception error)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity(
                    quaveTia.Common.Systems.CCommErrCodes.Error_SysException,
                    error.Message,
                    error,
                    ref oErrMsg);

                m_ErrorManager.WriteErrorLog(ref oErrMsg, m_IsOutputLog);
            }

            return oResult;
        }


        /// <summary>
        /// 按照模块保存设计器的信息
        /// </summary>
        /// <param name="ACatalogID">目录id</param>
        /// <param name="AProductDesigner">设计器定义</param>
        /// <param name="AErrorObj">错误描述</param>
        /// <returns>true-成功，反之不成功</returns>
        public bool SaveDesigner(string ACatalogID, Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesigner, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion

        #region IService 成员

        /// <summary>
        /// Explicit interface implementation, reachable only through an IService reference. It
        /// forwards to the base class Nothing and returns its value unchanged.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
