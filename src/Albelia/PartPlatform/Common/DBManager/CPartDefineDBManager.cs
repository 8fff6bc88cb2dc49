/*
 * Stores part definitions of a brand in T_Model_PartDefine and rebuilds them as CPartDefineEntity
 * objects. On write, SetDBValue flattens an entity's prototype, virtual flag and property
 * definitions into the shared dataset m_dsPartDefineInfo, and its Vdata goes into the m_partdefine
 * column. On read, that blob is loaded back as UTF-8 XML or through ExDataSet.SetData, and
 * GetDBValue rebuilds the property list. Most writes open a transaction on DataSvc, run one
 * statement, commit when a row was affected and cancel otherwise. Deletion only sets m_rec_state;
 * other methods sync client rows, count usage and preload the most used definitions.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.DBManager;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Data;
namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 零件数据库管理对象
    /// </summary>
    [Serializable(),ClassInterface(ClassInterfaceType.None)]
    public class CPartDefineDBManager : CBaseDBManager, IPartDefineService, IService
    {
        /// <summary>
        /// 最大预加载数
        /// </summary>
        private const int m_MaxPreLoadAmount = 100;
        /// <summary>
        /// 属性定义Table
        /// </summary>
        private ExDataTable m_dtbPropDefine;
        /// <summary>
        /// 零件定义Table
        /// </summary>
        private ExDataTable m_dtbPartDefine;
        /// <summary>
        /// 零件定义集合DataSet
        /// </summary>
        private ExDataSet m_dsPartDefineInfo;

        /// <summary>
        /// 构造方法
        /// </summary>
        public CPartDefineDBManager()
        {
            // CreateMatchTableSchema adds its columns unconditionally, and a DataTable throws when
            // the same column name is added twice. It must therefore run only once for a given
            // table, which the constructor guarantees.
            CreateMatchTableSchema(); //创建匹配对象列表架构
        }
        
        #region 初始化设置方法
        #region 匹配对象列表表结构
        /// <summary>
        /// 用于匹配用户授权对象的列表表结构
        /// </summary>
        private ExDataTable m_MatchTable;

        /// <summary>
        /// 创建匹配对象列表架构
        /// </summary>
        private void CreateMatchTableSchema()
        {
            // The table object is created once and kept. QueryDefineInfos later clears only its
            // rows, so the five columns defined here stay fixed for the life of the instance.
            if (m_MatchTable == null)
            {
                m_MatchTable = new ExDataTable();
            }
            // Column order matters: QueryDefineInfos adds rows positionally as BindID, BindIDType,
            // PicC, Name, Code, so inserting or reordering columns here shifts the values it
            // writes.
            m_MatchTable.Columns.Add("BindID", typeof(string));
            m_MatchTable.Columns.Add("BindIDType", typeof(string));
            m_MatchTable.Columns.Add("PicC", typeof(string));
            m_MatchTable.Columns.Add("Name", typeof(string));
            m_MatchTable.Columns.Add("Code", typeof(string));
        }
        #endregion 
        
        #region 公共设置数据库变量
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDBData()
        {
            // Builds the shared scratch dataset on first use, with T_PartDefine holding one row
            // (prototype and virtual flag) and T_PropDefine holding one row per property
            // definition; later calls only empty it. SetDBValue and ConvertPartDefineObject call
            // this first, so the dataset starts empty for each part they handle.
            if (m_dsPartDefineInfo == null)
            {
                //初始化各个Table
                m_dsPartDefineInfo = new ExDataSet();
                // GetDBValue looks these table names up by name, and the column names below must
                // match what SetDBValue writes and GetDBValue reads. If only one side is changed,
                // blobs written with the old names are no longer read into the entity.
                m_dtbPartDefine = new ExDataTable("T_PartDefine");
                m_dtbPropDefine = new ExDataTable("T_PropDefine");
                //零件定义架构
                m_dtbPartDefine.Columns.Add("m_Prototype", typeof(string));
                m_dtbPartDefine.Columns.Add("m_IsVirtual", typeof(bool));
                //属性定义架构
                m_dtbPropDefine.Columns.Add("m_Type", typeof(int));
                m_dtbPropDefine.Columns.Add("m_DefValue", typeof(string));
                m_dtbPropDefine.Columns.Add("m_Category", typeof(string));
                m_dtbPropDefine.Columns.Add("m_Name", typeof(string));
                m_dtbPropDefine.Columns.Add("m_DName", typeof(string));
                m_dtbPropDefine.Columns.Add("m_Visible", typeof(bool));
                m_dtbPropDefine.Columns.Add("m_RefPropName", typeof(string));
                m_dtbPropDefine.Columns.Add("m_PropEditorID", typeof(string));
                m_dtbPropDefine.Columns.Add("m_Formula", typeof(string));
                m_dtbPropDefine.Columns.Add("m_IsStyleProp", typeof(bool));
                m_dtbPropDefine.Columns.Add("m_IsReadOnly", typeof(bool));

                // Only the dataset holds both tables together, and its Vdata is what Add and Save
                // store in m_partdefine.
                m_dsPartDefineInfo.Tables.Add(m_dtbPartDefine);
                m_dsPartDefineInfo.Tables.Add(m_dtbPropDefine);
            }
            else
            {
                // Clear removes the rows of every table but keeps the schema.
                // ConvertPartDefineObject, GetList or PreLoad may have replaced m_dsPartDefineInfo
                // with a dataset from ExDataSet.SetData; in that case the replacement is cleared,
                // not the tables created above.
                m_dsPartDefineInfo.Clear();
            }
        }

        /// <summary>
        /// 将零件定义对象转换为DataSet对象
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <param name="p_ErrorObj"></param>
        private void SetDBValue(CPartDefineEntity APartDefine, ref IErrorMsg p_ErrorObj)
        {
            try
            {
                // A null entity returns without touching the dataset and without recording an
                // error.
                if (APartDefine == null)
                {
                    return;
                }
                //获取零件定义参数集
                InitDBData();

                //初始化零件数据架构Table
                DataRow row = m_dtbPartDefine.NewRow();
                // Exactly one part row is written, and GetDBValue reads only row 0 of this table.
                // Example: a part with three property definitions produces one T_PartDefine row
                // and three T_PropDefine rows.
                row["m_Prototype"] = APartDefine.PrototypeID;
                row["m_IsVirtual"] = APartDefine.IsVirtual;
                m_dtbPartDefine.Rows.Add(row);
                // AcceptChanges marks the new rows as unchanged, so they count as current data
                // rather than pending additions.
                m_dtbPartDefine.AcceptChanges();

                //初始化属性类型集合Table
                for (int index = 0; index < APartDefine.PropertyDefines.Count; index++)
                {
                    row = m_dtbPropDefine.NewRow();
                    CPropDefineEntity p_PropertyDefine = APartDefine.PropertyDefines[index];
                    // The enum is stored as its integer value, and GetDBValue parses it back with
                    // Int32.Parse and a cast. Renumbering PartPropertyType members would change
                    // the meaning of rows already stored.
                    row["m_Type"] = ((int)p_PropertyDefine.PropertyType);
                    row["m_DefValue"] = p_PropertyDefine.DefaultValue;
                    row["m_Category"] = p_PropertyDefine.Category;
                    row["m_Name"] = p_PropertyDefine.Name;
                    row["m_DName"] = p_PropertyDefine.DisplayName;
                    row["m_Visible"] = p_PropertyDefine.Visible;
                    row["m_RefPropName"] = p_PropertyDefine.ReferencePropName;
                    row["m_PropEditorID"] = p_PropertyDefine.PropEditorID;
                    row["m_Formula"] = p_PropertyDefine.Formula;
                    row["m_IsStyleProp"] = p_PropertyDefine.IsStyleProp;
                    row["m_IsReadOnly"] = p_PropertyDefine.IsReadOnly;
                    m_dtbPropDefine.Rows.Add(row);
                }

                m_dtbPropDefine.AcceptChanges();
            }
            catch (Exception e)
            {
                // A failure while filling the tables is reported into p_ErrorObj instead of being
                // thrown. Add and Save continue and still read m_dsPartDefineInfo.Vdata, which may
                // then hold only some of the rows.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "PartDefineManager.SetDBValue()", e.Message, ref e,
                                                        ref p_ErrorObj);
            }
        }

        /// <summary>
        /// 将数据库数据转化为数据结构转换为零件定义对象参数集的属性类型集合
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <param name="p_ErrorObj"></param>
        private void GetDBValue(CPartDefineEntity APartDefine, ref IErrorMsg p_ErrorObj)
        {
            try
            {
                // With no dataset, or one without tables, the entity is left as given: no property
                // definitions are added and no error is recorded.
                if (m_dsPartDefineInfo != null && m_dsPartDefineInfo.Tables.Count > 0)
                {
                    //获取数据架构Table
                    m_dtbPartDefine = (ExDataTable)m_dsPartDefineInfo.Tables["T_PartDefine"];
                    // The tables are looked up by name and assigned back to the fields, so the
                    // fields point into whatever dataset is current after a load replaced it; the
                    // copies are then read. If either table name is missing, the indexer returns
                    // null and the Copy call throws, which ends in the catch block.
                    ExDataTable p_dtbPartDefine = (ExDataTable)m_dtbPartDefine.Copy();
                    //获取类型定义集合Table
                    m_dtbPropDefine = (ExDataTable)m_dsPartDefineInfo.Tables["T_PropDefine"];
                    ExDataTable p_dtbPropDefine = (ExDataTable)m_dtbPropDefine.Copy();

                    DataRow row = null;
                    //填充零件原型ID和虚拟标志
                    if (p_dtbPartDefine != null && p_dtbPartDefine.Rows.Count > 0)
                    {
                        row = p_dtbPartDefine.Rows[0];
                        // DBNull maps to an empty prototype ID and to false for the virtual flag.
                        // A non-null flag goes through bool.Parse on its text, so only "True" or
                        // "False" in any letter case is accepted; anything else throws into the
                        // catch.
                        string prototypeID = Convert.IsDBNull(row["m_Prototype"]) ? string.Empty : row["m_Prototype"].ToString();
                        APartDefine.IsVirtual = Convert.IsDBNull(row["m_IsVirtual"]) ? false : (bool.Parse(row["m_IsVirtual"].ToString()));
                        APartDefine.PrototypeID = prototypeID;
                    }

                    //填充属性类型集合
                    for (int index = 0; index < p_dtbPropDefine.Rows.Count; index++)
                    {
                        // Definitions are appended to APartDefine.PropertyDefines; nothing already
                        // in it is removed, and every caller in this class passes a newly created
                        // entity. The order follows the rows of T_PropDefine, which is the order
                        // SetDBValue wrote them.
                        row = p_dtbPropDefine.Rows[index];
                        CPropDefineEntity p_PropertyDefine = new CPropDefineEntity();
                        // ToString turns DBNull into an empty string, so missing text columns read
                        // back as "" rather than null.
                        p_PropertyDefine.Category = row["m_Category"].ToString();
                        // The default value is copied as the raw cell object, so an empty cell
                        // yields DBNull.Value rather than text.
                        p_PropertyDefine.DefaultValue = row["m_DefValue"];
                        p_PropertyDefine.DisplayName = row["m_DName"].ToString();
                        p_PropertyDefine.Name = row["m_Name"].ToString();
                        p_PropertyDefine.ReferencePropName = row["m_RefPropName"].ToString();
                        p_PropertyDefine.Visible = Convert.IsDBNull(row["m_Visible"]) ? false : bool.Parse(row["m_Visible"].ToString());
                        // A missing type becomes 0 cast to PartPropertyType. A present value must
                        // parse as an integer, or the load stops in the catch with the definitions
                        // read so far already added to the entity.
                        p_PropertyDefine.PropertyType = (PartPropertyType)(Convert.IsDBNull(row["m_Type"]) ? 0 : Int32.Parse(row["m_Type"].ToString()));
                        p_PropertyDefine.PropEditorID = row["m_PropEditorID"].ToString();
                        p_PropertyDefine.Formula = row["m_Formula"].ToString();
                        // These two flags use ExConvert.ToBoolean on the raw cell, rather than the
                        // IsDBNull check and bool.Parse used for m_Visible.
                        p_PropertyDefine.IsStyleProp = ExConvert.ToBoolean(row["m_IsStyleProp"]);
                        p_PropertyDefine.IsReadOnly = ExConvert.ToBoolean(row["m_IsReadOnly"]);
                        APartDefine.PropertyDefines.Add(p_PropertyDefine);
                    }
                }
            }
            catch (Exception e)
            {
                // The error lands in p_ErrorObj while the entity stays partly filled;
                // ConvertPartDefineObject, GetList and PreLoad still return that entity.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "PartDefineManager.GetDBValue()", e.Message, ref e,
                                                        ref p_ErrorObj);
            }
        }
        #endregion
        #endregion 初始化设置方法

        #region 描述： 添加零件
        /// <summary>
        /// 添加零件
        /// </summary>
        /// <param name="APartDefSortID"></param>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        public bool Add(string APartDefSortID, CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            // Returns true only when the insert affected at least one row and the commit reported
            // no error. Every other path returns false, with details in AErrorObj.
            bool p_Return = false;
            long p_Num = 0;
            IDataParameter[] p_Params = null;
            IDataParameter p_Param = null;
            try
            {
                // The new GUID is written to the entity before anything else and is kept even if
                // the insert fails. After a false result, the entity therefore carries an ID with
                // no row behind it.
                APartDefine.ID = Guid.NewGuid().ToString();
                //创建数据参数
                DataSvc.CreateDBParameters(16, out p_Params);

                // Serializes the entity's prototype and property definitions into
                // m_dsPartDefineInfo. It must run before parameter 8 is filled, because that
                // parameter takes the dataset's Vdata.
                SetDBValue(APartDefine, ref AErrorObj);
                //设置内部参数
                p_Param = p_Params[0];
                p_Param.ParameterName = "m_brand_id";
                p_Param.DbType = DbType.String;
                // The brand comes from this manager's m_BrandID, not from APartDefine.BrandID.
                // Remove(CPartDefineEntity) deletes by the entity's BrandID, so both must agree
                // for a part added here to be removable through its entity.
                p_Param.Value = m_BrandID;

                p_Param = p_Params[1];
                p_Param.ParameterName = "m_partdefine_id";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.ID;

                p_Param = p_Params[2];
                p_Param.ParameterName = "m_sort_id";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefSortID;

                p_Param = p_Params[3];
                p_Param.ParameterName = "m_code";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.Code;

                p_Param = p_Params[4];
                p_Param.ParameterName = "m_name";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.Name;

                p_Param = p_Params[5];
                p_Param.ParameterName = "m_visible";
                p_Param.DbType = DbType.Boolean;
                p_Param.Value = APartDefine.Visible;

                p_Param = p_Params[6];
                p_Param.ParameterName = "m_pic_path";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.PicPath;

                p_Param = p_Params[7];
                p_Param.ParameterName = "m_remark";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.Remark;

                p_Param = p_Params[8];
                p_Param.ParameterName = "m_partdefine";
                p_Param.DbType = DbType.Binary;
                // The whole property-definition dataset is stored as one binary value. Readers
                // accept it back either as UTF-8 XML text or in the form ExDataSet.SetData reads.
                p_Param.Value = m_dsPartDefineInfo.Vdata;

                p_Param = p_Params[9];
                p_Param.ParameterName = "m_designer_id";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.DesignerID;

                p_Param = p_Params[10];
                p_Param.ParameterName = "m_catalog_id";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.ProductCatalogID;

                p_Param = p_Params[11];
                p_Param.ParameterName = "m_productkind";
                p_Param.DbType = DbType.Int16;
                p_Param.Value = APartDefine.ProductKind;

                p_Param = p_Params[12];
                p_Param.ParameterName = "m_isbizdetail";
                p_Param.DbType = DbType.Boolean;
                p_Param.Value = APartDefine.IsBizDetail;

                p_Param = p_Params[13];
                p_Param.ParameterName = "m_part_classname";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.PartClassName;

                p_Param = p_Params[14];
                p_Param.ParameterName = "m_is_graphics";
                p_Param.DbType = DbType.Boolean;
                p_Param.Value = APartDefine.IsGraphics;

                p_Param = p_Params[15];
                p_Param.ParameterName = "m_order";
                p_Param.DbType = DbType.Int32;
                p_Param.Value = APartDefine.Order;

                //开启事务真正执行插入
                using (DataSvc)
                {
                    // The insert runs inside its own transaction. If BeginTrans reports an error,
                    // nothing is inserted and the method returns false.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Zero affected rows counts as failure: the transaction is cancelled and
                        // the method returns false. A failed commit is likewise followed by
                        // CancelTrans.
                        p_Num = DataSvc.Insert("T_Model_PartDefine", p_Params, ref AErrorObj);
                        if (p_Num > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                p_Return = true;
                            }
                            else
                            {
                                p_Return = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            p_Return = false;
                        }
                    }
                    else
                    {
                        p_Return = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here cancels the transaction and records the error. This includes a
                // null APartDefine, which fails on the first line of the try. The error is then
                // handed to WriteErrorLog together with m_IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);

                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return p_Return;
        }
        #endregion

        #region 删除零件
        #region 根据零件定义删除零件
        /// <summary>
        /// 根据零件定义删除零件
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        public bool Remove(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            // Uses the brand and ID stored on the entity itself, whereas Add and Save key rows by
            // this manager's m_BrandID.
            return RemoveByID(APartDefine.BrandID, APartDefine.ID, ref AErrorObj);
        }
        #endregion

        #region 根据零件定义ID删除零件
        /// <summary>
        /// Marks one part definition deleted by setting m_rec_state to CBaseEntity.RecStatusDelete;
        /// no row is physically removed. Inside one open transaction it marks, in order, the
        /// structure rows whose m_parentdefine_id is this part, then its template rows, then the
        /// definition row. Each step succeeds only if it affects at least one row, so a part with
        /// no structure rows or no template rows ends in CancelTrans and a false result.
        /// </summary>
        public bool RemoveByID(string ABrandID, string APartDefineID, ref IErrorMsg AErrorObj)
        {
            bool p_Return = false;
            long p_Num = 0;
            // The two condition parameters receive only values, without names or types. They bind
            // to the '?' placeholders by position, so the order must stay brand first, then part
            // ID.
            string p_SetValueStr = "(m_brand_id = ?) and (m_partdefine_id = ?)";
            try
            {
                //设置更新参数
                IDataParameter[] p_NewParams = null;
                DataSvc.CreateDBParameters(1, out p_NewParams);
                p_NewParams[0].ParameterName = "m_rec_state";
                p_NewParams[0].DbType = DbType.String;
                p_NewParams[0].Value = CBaseEntity.RecStatusDelete; //记录标志

                IDataParameter[] p_Params = null;
                DataSvc.CreateDBParameters(2, out p_Params);
                p_Params[0].Value = ABrandID;
                p_Params[1].Value = APartDefineID;

                using (DataSvc)
                {
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        #region 得到零件结构表中的所有记录并循环调用删除子件函数
                        // The child tables are marked before the parent, while the transaction
                        // begun above is open. The helpers neither begin nor commit a transaction
                        // of their own.
                        p_Return = RemovePartStructByID(ABrandID, APartDefineID, ref AErrorObj);
                        if (p_Return)
                        {
                            p_Return = RemovePartTemplateByID(ABrandID, APartDefineID, ref AErrorObj);
                        }
                        #endregion
                        if (p_Return)
                        {
                            // A part ID not found under this brand affects zero rows, which
                            // cancels the transaction and returns false.
                            p_Num = DataSvc.Update("T_Model_PartDefine", p_SetValueStr, p_NewParams, p_Params, ref AErrorObj);
                            if (p_Num > 0)
                            {
                                DataSvc.CommitAndReserveService(ref AErrorObj);
                                if (AErrorObj.IsOK)
                                {
                                    p_Return = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref AErrorObj);
                                    p_Return = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                p_Return = false;
                            }
                        }
                        else
                        {
                            // p_Return is already false here, coming from whichever child step
                            // affected no rows.
                            DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                    else
                    {
                        p_Return = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return p_Return;
        }
        #endregion
        #region 删除零件结构表中的信息
        /// <summary>
        /// 删除零件结构信息
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        private bool RemovePartStruct(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            // Uses the entity's own BrandID and ID, as Remove(CPartDefineEntity) does.
            return RemovePartStructByID(APartDefine.BrandID, APartDefine.ID, ref AErrorObj);
        }
        /// <summary>
        /// 通过品牌ID，零件编号，删除零件结构中的信息
        /// </summary>
        /// <returns></returns>
        private bool RemovePartStructByID(string ABrandID, string APartDefineID, ref IErrorMsg AErrorObj)
        {
            bool p_Return = false;
            long p_Num = 0;
            // Structure rows are selected by m_parentdefine_id; the template table below is
            // matched on m_partdefine_id instead.
            string p_SetValueStr = string.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_parentdefine_id");
            try
            {
                //设置更新参数
                IDataParameter[] p_NewParams = null;
                DataSvc.CreateDBParameters(1, out p_NewParams);
                p_NewParams[0].ParameterName = "m_rec_state";
                p_NewParams[0].DbType = DbType.String;
                p_NewParams[0].Value = CBaseEntity.RecStatusDelete; //记录标志

                IDataParameter[] p_Params = null;
                DataSvc.CreateDBParameters(2, out p_Params);
                p_Params[0].Value = ABrandID;
                p_Params[1].Value = APartDefineID;

                using (DataSvc)
                {
                    // Returns true only when at least one row was marked. An update that affects
                    // nothing returns false without this method adding an error, and RemoveByID
                    // treats that as failure.
                    p_Num = DataSvc.Update("T_Model_PartStruct", p_SetValueStr, p_NewParams, p_Params, ref AErrorObj);
                    if (p_Num > 0)
                    {
                        p_Return = true;
                    }
                }
            }
            catch (Exception e)
            {
                // The catch cancels the transaction RemoveByID opened and reports the error;
                // RemoveByID then sees false and calls CancelTrans as well.
                DataSvc.CancelTrans(ref AErrorObj);
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return p_Return;
        }
        #endregion
        #region 删除零件模板表中的信息
        /// <summary>
        /// 删除零件模板中的信息
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        private bool RemovePartTemplate(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            // Uses the entity's own BrandID and ID.
            return RemovePartTemplateByID(APartDefine.BrandID, APartDefine.ID, ref AErrorObj);
        }
        /// <summary>
        /// 通过品牌ID，零件编号删除零件模板中的信息
        /// </summary>
        /// <returns></returns>
        private bool RemovePartTemplateByID(string ABrandID, string APartDefineID, ref IErrorMsg AErrorObj)
        {
            bool p_Return = false;
            long p_Num = 0;
            string p_SetValueStr = string.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_partdefine_id");
            try
            {
                //设置更新参数
                IDataParameter[] p_NewParams = null;
                DataSvc.CreateDBParameters(1, out p_NewParams);
                p_NewParams[0].ParameterName = "m_rec_state";
                p_NewParams[0].DbType = DbType.String;
                p_NewParams[0].Value = CBaseEntity.RecStatusDelete; //记录标志

                IDataParameter[] p_Params = null;
                DataSvc.CreateDBParameters(2, out p_Params);
                p_Params[0].Value = ABrandID;
                p_Params[1].Value = APartDefineID;

                using (DataSvc)
                {
                    // As with structure rows, zero affected rows yields false, which stops
                    // RemoveByID before the definition row is touched.
                    p_Num = DataSvc.Update("T_Model_PartTemplete", p_SetValueStr, p_NewParams, p_Params, ref AErrorObj);
                    if (p_Num > 0)
                    {
                        p_Return = true;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return p_Return;
        }
        #endregion

        /// <summary>
        /// 根据品牌ID和分类ID删除其下的所有零件定义信息
        /// 每次删除记录时记录状态设为1,由QMS提供定时删除记录功能去实际的物理删除
        /// 记录状态,0:正常,1:修改,2:已删除
        /// </summary>
        /// <param name="ASortID">零件分类ID</param>
        /// <returns>是否删除成功</returns>
        public bool Remove(string ASortID, ref IErrorMsg AErrorObj)
        {
            // Returns true only when every part definition in the sort was marked and the commit
            // succeeded. Otherwise the base class RollBack is called, or CancelTrans after a
            // failed commit.
            bool p_Return = false;
            try
            {
                //设置更新参数
                IDataParameter[] p_NewParams = null;
                DataSvc.CreateDBParameters(1, out p_NewParams);
                p_NewParams[0].ParameterName = "m_rec_state";
                p_NewParams[0].DbType = DbType.String;
                p_NewParams[0].Value = CBaseEntity.RecStatusDelete; //记录标志 

                IDataParameter[] p_Params = null;
                DataSvc.CreateDBParameters(2, out p_Params);

                // The brand is this manager's m_BrandID, which TradDeleteAllData passes on to
                // RemoveByID for every part.
                p_Params[0].Value = m_BrandID;
                p_Params[1].Value = ASortID;

                using (DataSvc)
                {
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // TradDeleteAllData runs while the transaction begun here is open. For
                        // each part it calls RemoveByID, which begins and commits a transaction of
                        // its own.
                        if (TradDeleteAllData(m_BrandID, ASortID, ref AErrorObj))
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                p_Return = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                p_Return = false;
                            }
                        }
                        else
                        {
                            // On failure the base class RollBack is called with null instead of
                            // CancelTrans, and p_Return stays false.
                            RollBack(null, ref AErrorObj);//调用基类的回滚方法
                        }
                    }
                    else
                    {
                        p_Return = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref m_ErrorObj, m_IsOutputLog);
            }
            return p_Return;
        }

        /// <summary>
        /// 根据品牌ID和分类ID真删除某类下零件定义中的数据
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ASortID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool TradDeleteAllData(string ABrandID, string ASortID, ref IErrorMsg AErrorObj)
        {
            // Returns false when the select reports no rows, so a sort without part definitions
            // makes Remove(ASortID) fail and roll back. Otherwise it returns true only if
            // RemoveByID succeeds for every listed ID, and the loop stops at the first failure.
            // Example: IDs A, B, C where B has no template rows; A succeeds, B fails, C is never
            // tried, and the result is false. Nothing here catches exceptions, so they reach the
            // caller's catch.
            bool p_Return = false;
            //设置查询参数
            string p_SetValueStr = string.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_sort_id");

            //使用事务查询是不需要使用AS语句将字段重命名
            CCommonOperation.TransactSQLString(ref p_SetValueStr);


            IDataParameter[] p_Params = null;
            DataSvc.CreateDBParameters(2, out p_Params);
            p_Params[0].Value = ABrandID;
            p_Params[1].Value = ASortID;
            //记录集
            DataTable p_PartDefineTable = null;

            string selectStr = string.Format("{0}",
                "m_partdefine_id");

            using (DataSvc)
            {
                // Only the m_partdefine_id column is selected, and this Select overload takes no
                // error object.
                if (DataSvc.Select("T_Model_PartDefine", selectStr,
                    p_SetValueStr, out p_PartDefineTable, p_Params) > 0)
                {
                    if ((p_PartDefineTable != null) && (p_PartDefineTable.Rows.Count > 0))
                    {
                        foreach (DataRow p_Temp in p_PartDefineTable.Rows)
                        {
                            string p_TempPartDefineID = p_Temp["m_partdefine_id"].ToString();
                            p_Return = RemoveByID(ABrandID, p_TempPartDefineID, ref AErrorObj);
                            if (!p_Return)
                            {
                                break;
                            }

                        }
                    }
                    else
                    {
                        // Reached when the select reports rows but the returned table is null or
                        // empty; that case counts as success.
                        p_Return = true;
                    }
                }
            }
            return p_Return;
        }
        #endregion

        #region 保存零件定义
        /// <summary>
        /// 保存零件
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        public bool Save(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            // Returns true only when the update matched a row under m_BrandID with the entity's ID
            // and the commit succeeded. A part never added, or added under another brand, gives
            // false. m_sort_id is not among the updated columns, so Save never moves a part
            // between sorts; UpdatePartDefineSort does that.
            bool p_Return = false;
            long p_Num = 0;
            //设置查询参数
            string p_SetValueStr = "(m_brand_id = ?) and (m_partdefine_id = ?)";
            try
            {
                // Must run before p_NewParams[5] is filled, because that parameter reads
                // m_dsPartDefineInfo.Vdata built here.
                SetDBValue(APartDefine, ref AErrorObj);  //将零件定义对象转换为DataSet对象

                IDataParameter[] p_Params = null;
                IDataParameter[] p_NewParams = null;

                // The thirteen SET parameters are the sixteen that Add writes minus brand ID, part
                // ID and sort ID, kept in the same relative order.
                DataSvc.CreateDBParameters(13, out p_NewParams);
                DataSvc.CreateDBParameters(2, out p_Params);

                //更新参数
                IDataParameter p_Param = p_NewParams[0];
                p_Param.ParameterName = "m_code";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.Code;

                p_Param = p_NewParams[1];
                p_Param.ParameterName = "m_name";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.Name;

                p_Param = p_NewParams[2];
                p_Param.ParameterName = "m_visible";
                p_Param.DbType = DbType.Boolean;
                p_Param.Value = APartDefine.Visible;

                p_Param = p_NewParams[3];
                p_Param.ParameterName = "m_pic_path";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.PicPath;

                p_Param = p_NewParams[4];
                p_Param.ParameterName = "m_remark";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.Remark;

                p_Param = p_NewParams[5];
                p_Param.ParameterName = "m_partdefine";
                p_Param.DbType = DbType.Binary;
                p_Param.Value = m_dsPartDefineInfo.Vdata;

                p_Param = p_NewParams[6];
                p_Param.ParameterName = "m_designer_id";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.DesignerID;

                p_Param = p_NewParams[7];
                p_Param.ParameterName = "m_catalog_id";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.ProductCatalogID;

                p_Param = p_NewParams[8];
                p_Param.ParameterName = "m_productkind";
                p_Param.DbType = DbType.Int16;
                p_Param.Value = APartDefine.ProductKind;

                p_Param = p_NewParams[9];
                p_Param.ParameterName = "m_isbizdetail";
                p_Param.DbType = DbType.Boolean;
                p_Param.Value = APartDefine.IsBizDetail;

                p_Param = p_NewParams[10];
                p_Param.ParameterName = "m_part_classname";
                p_Param.DbType = DbType.String;
                p_Param.Value = APartDefine.PartClassName;

                p_Param = p_NewParams[11];
                p_Param.ParameterName = "m_is_graphics";
                p_Param.DbType = DbType.Boolean;
                p_Param.Value = APartDefine.IsGraphics;

                p_Param = p_NewParams[12];
                p_Param.ParameterName = "m_order";
                p_Param.DbType = DbType.Int32;
                p_Param.Value = APartDefine.Order;

                // These values bind by position to "(m_brand_id = ?) and (m_partdefine_id = ?)";
                // unlike the SET parameters, they carry no names.
                p_Params[0].Value = m_BrandID;
                p_Params[1].Value = APartDefine.ID;
                using (DataSvc)
                {
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        p_Num = DataSvc.Update("T_Model_PartDefine", p_SetValueStr, p_NewParams, p_Params, ref AErrorObj);
                        if (p_Num > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                p_Return = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                p_Return = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            p_Return = false;
                        }
                    }
                    else
                    {
                        p_Return = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return p_Return;
        }
        #endregion

        #region 查询零件信息
        #region 根据代码查询零件
        /// <summary>
        /// 根据零件定义代码查询零件
        /// </summary>
        /// <param name="ACode">零件代码</param>
        /// <returns>零件定义对象</returns>
        public virtual CPartDefineEntity GetDefineByCode(string ACode, ref IErrorMsg AErrorObj)
        {
            // Only the first row of the result is converted. If several definitions under this
            // brand share the code, the one returned depends on the database's row order.
            DataTable p_PartDefineTable = GetPartDefineTableByCode(ACode, ref AErrorObj);
            return ConvertPartDefineObject(p_PartDefineTable, ref AErrorObj);
        }
        #endregion

        #region 根据ID查询零件
        /// <summary>
        /// 根据零件定义ID查询零件
        /// </summary>
        /// <param name="AID">零件定义ID</param>
        /// <returns>零件定义对象</returns>
        public virtual CPartDefineEntity GetDefine(string AID, ref IErrorMsg AErrorObj)
        {
            // Returns null when no row matches or the stored blob cannot be loaded; any error
            // details are in AErrorObj.
            DataTable p_PartDefineTable = GetPartDefineTableByID(AID, ref AErrorObj);
            return ConvertPartDefineObject(p_PartDefineTable, ref AErrorObj);
        }
        #endregion

        #region 根据零件ID获取零件数据记录集
        /// <summary>
        /// 根据零件ID获取零件数据记录集
        /// </summary>
        /// <param name="AID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected virtual DataTable GetPartDefineTableByID(string AID, ref IErrorMsg AErrorObj)
        {
            // Virtual so a subclass can change where the definition row comes from.
            // ConvertPartDefineObject needs only a table whose first row has an m_partdefine
            // byte-array column, plus whatever RowToObject reads.
            DataTable p_PartDefineTable = null;
            string p_SetValueStr = "(m_brand_id = ?) and (m_partdefine_id = ?)";

            //使用事务查询是不需要使用AS语句将字段重命名
            CCommonOperation.TransactSQLString(ref p_SetValueStr);

            IDataParameter[] p_Params = null;
            DataSvc.CreateDBParameters(2, out p_Params);
            p_Params[0].Value = m_BrandID;
            p_Params[1].Value = AID;
            string p_GetValueStr = "*";
            using (DataSvc)
            {
                // All columns are selected because ConvertPartDefineObject passes the whole row to
                // RowToObject, besides reading m_partdefine.
                DataSvc.Select("T_Model_PartDefine", p_GetValueStr,
                    p_SetValueStr, out p_PartDefineTable, p_Params, ref AErrorObj);
            }
            return p_PartDefineTable;
        }
        /// <summary>
        /// 根据零件代码获取零件数据记录集
        /// </summary>
        /// <param name="ACode"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected virtual DataTable GetPartDefineTableByCode(string ACode, ref IErrorMsg AErrorObj)
        {
            DataTable p_PartDefineTable = null;
            // Same as the ID query but filtered on m_code; the brand is again this manager's
            // m_BrandID.
            string p_SetValueStr = "(m_brand_id = ?) and (m_code = ?)";

            //使用事务查询是不需要使用AS语句将字段重命名
            CCommonOperation.TransactSQLString(ref p_SetValueStr);

            IDataParameter[] p_Params = null;
            DataSvc.CreateDBParameters(2, out p_Params);
            p_Params[0].Value = m_BrandID;
            p_Params[1].Value = ACode;
            string p_GetValueStr = "*";
            using (DataSvc)
            {
                DataSvc.Select("T_Model_PartDefine", p_GetValueStr,
                    p_SetValueStr, out p_PartDefineTable, p_Params, ref AErrorObj);
            }
            return p_PartDefineTable;
        }
        #endregion

        #region 根据零件定义由数据结构转换为零件定义对象
        /// <summary>
        /// 根据零件定义由数据结构转换为零件定义对象
        /// </summary>
        /// <param name="ATable"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private CPartDefineEntity ConvertPartDefineObject(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            CPartDefineEntity p_PartDefine = null;
            try
            {
                // A null or empty table yields null without an error entry.
                if (ATable != null && ATable.Rows.Count > 0)
                {
                    DataRow row = ATable.Rows[0];
                    //加载零件定义二进制数据为ExDataSet
                    InitDBData();
                    // The cast needs the cell to hold a byte array. A DBNull m_partdefine throws
                    // InvalidCastException, which is caught below, so the method records the error
                    // and returns null.
                    byte[] p_Value = (byte[])row["m_partdefine"];
                    if (p_Value != null)
                    {
                        // XML blobs are loaded into the dataset InitDBData just cleared, which
                        // keeps its tables. Any other bytes replace m_dsPartDefineInfo with a new
                        // dataset, and GetDBValue then points m_dtbPartDefine and m_dtbPropDefine
                        // at its tables.
                        if (IsXml(p_Value))
                        {
                            string p_XmlValue = System.Text.Encoding.UTF8.GetString(p_Value);
                            m_dsPartDefineInfo.LoadXmlData(p_XmlValue);
                        }
                        else
                        {
                            // If SetData returns null, the check below yields a null result. The
                            // next InitDBData call then builds a fresh dataset, because the field
                            // is null.
                            m_dsPartDefineInfo = ExDataSet.SetData(p_Value);
                        }
                    }
                    if (m_dsPartDefineInfo != null)
                    {
                        p_PartDefine = new CPartDefineEntity();
                        // RowToObject receives the full row first; GetDBValue then appends the
                        // property definitions taken from the blob.
                        p_PartDefine.RowToObject(row);
                        //获取零件定义数据所有属性集合
                        GetDBValue(p_PartDefine, ref AErrorObj);
                    }
                    else
                    {
                        p_PartDefine = null;
                    }
                }
                else
                {
                    p_PartDefine = null;
                }
            }
            catch (Exception e)
            {
                p_PartDefine = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return p_PartDefine;
        }
        #endregion
        #endregion

        #region 深化查询方法
        #region 根据零件定义查询包含零件定义
        /// <summary>
        /// 根据零件定义查询包含零件定义
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ASourceIDData">源ID列表数据</param>
        /// <param name="ASysData">系统数据</param>
        /// <returns>对象集合</returns>
        public byte[] QueryDefineInfos(string ABrandID, byte[] ASourceIDData, ref byte[] ASysData)
        {
            byte[] p_Return = null;

            IErrorMsg p_ErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                // m_MatchTable is instance state reused across calls. Its rows are cleared here
                // and refilled, so the returned bytes describe only this call's matches.
                m_MatchTable.Clear();
                ExDataTable p_SourceIDTable = new ExDataTable();
                // The caller's bytes are turned into a table through the Vdata setter; its rows
                // are read below through their BindID and BindIDType columns.
                p_SourceIDTable.Vdata = ASourceIDData;

                using (DataSvc)
                {
                    List<IDataParameter> p_ParamList = new List<IDataParameter>();

                    //参数数组
                    IDataParameter[] p_Params = null;
                    //条件SQL
                    StringBuilder p_SetValueStrBuilder = new StringBuilder("(m_brand_id = ?) ");
                    string p_TempConstrains = "";

                    //母件ID列表
                    DataRow[] p_PartIDList = null;

                    // The first parameter is the brand and binds to the leading "(m_brand_id =
                    // ?)". Each part ID then gets its own one-element array, whose parameter is
                    // appended to p_ParamList in the same order as its placeholder.
                    DataSvc.CreateDBParameters(1, out p_Params);
                    p_Params[0].Value = ABrandID;
                    p_ParamList.Add(p_Params[0]);

                    #region 获取可以查询到的母件记录
                    if (p_SourceIDTable.Rows.Count > 0)
                    {
                        // Only source rows whose BindIDType is "T_Model_PartDefine" are used. When
                        // there are none, the method returns null without querying.
                        p_PartIDList = GetPartDefinIDList(p_SourceIDTable);
                        if (p_PartIDList.Length > 0)
                        {
                            p_SetValueStrBuilder.Append(" and (");
                            p_Params[0].Value = ABrandID;
                            for (int i = 0; i < p_PartIDList.Length; i++)
                            {
                                // One clause is added per ID, joined by "or". Example: two rows
                                // with IDs X and Y give "(m_brand_id = ?)  and ((m_partdefine_id =
                                // ?) or (m_partdefine_id = ?)) " with the parameters brand, X, Y.
                                string p_SetValueStr = string.Format("({0} = ?)",
                                    "m_partdefine_id");
                                DataRow p_TempRow = p_PartIDList[i];
                                DataSvc.CreateDBParameters(1, out p_Params);
                                p_Params[0].Value = p_TempRow["BindID"].ToString();
                                p_ParamList.Add(p_Params[0]);

                                p_SetValueStrBuilder.Append(p_SetValueStr);
                                if (i < p_PartIDList.Length - 1)
                                {
                                    p_SetValueStrBuilder.Append(" or ");
                                }
                            }
                            p_SetValueStrBuilder.Append(") ");
                            p_TempConstrains = p_SetValueStrBuilder.ToString();
                            //使用事务查询是不需要使用AS语句将字段重命名
                            CCommonOperation.TransactSQLString(ref p_TempConstrains);

                            // The ordering is appended after TransactSQLString has processed the
                            // condition, the same sequence used by GetList and
                            // QueryPartDefineInfos. Results come back sorted by m_order, then
                            // m_code.
                            p_TempConstrains += " order by m_order,m_code asc";
                            //强化参数对象
                            p_Params = p_ParamList.ToArray();
                            //查询结果
                            DataTable p_ResultTable;
                            if (QueryIDInfo("T_Model_PartDefine", p_TempConstrains, p_Params,
                                out p_ResultTable, ref p_ErrorObj))
                            {
                                foreach (DataRow p_TempRow in p_ResultTable.Rows)
                                {
                                    // Values go by position into BindID, BindIDType, PicC, Name
                                    // and Code. BindIDType is always the table name, and PicC
                                    // takes m_pic_path.
                                    m_MatchTable.Rows.Add(
                                        p_TempRow["m_partdefine_id"],
                                        "T_Model_PartDefine",
                                        p_TempRow["m_pic_path"],
                                        p_TempRow["m_name"],
                                        p_TempRow["m_code"]);
                                }
                                m_MatchTable.AcceptChanges();
                                // Returned only when the query found rows; otherwise p_Return
                                // stays null.
                                p_Return = m_MatchTable.Vdata;
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                // Exceptions are recorded in p_ErrorObj instead of being thrown, so the caller
                // learns of them only through ASysData.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref p_ErrorObj);
            }
            finally
            {
                // Runs on every path, success included: the error object is added to DataWrapSvc,
                // and its serialized Vdata is handed back through ASysData.
                DataWrapSvc.AddError(p_ErrorObj);
                ASysData = DataWrapSvc.Vdata;
            }
            return p_Return;
        }

        /// <summary>
        /// 获取零件定义ID列表信息
        /// </summary>
        /// <param name="ASourceTabel">要从中取出母件定义ID的Table</param>
        /// <returns>母件定义ID构成的数组</returns>
        private DataRow[] GetPartDefinIDList(DataTable ASourceTabel)
        {
            // DataTable.Select with a filter expression returns an empty array, not null, when no
            // row matches. The Length check in QueryDefineInfos relies on that.
            return ASourceTabel.Select(string.Format("BindIDType = '{0}'",
                "T_Model_PartDefine"));
        }
        #endregion

        #region 根据ID查询信息QueryIDInfo

        /// <summary>
        /// 根据ID查询信息
        /// </summary>
        /// <param name="ATableName"></param>
        /// <param name="AConditionExp"></param>
        /// <param name="AParams"></param>
        /// <param name="AResultTable"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool QueryIDInfo(string ATableName, string AConditionExp,
            IDataParameter[] AParams, out DataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            string p_GetFieldStr = "*";
            long p_InfoCount;
            bool p_Return;
            using (DataSvc)
            {
                // The condition string arrives complete, order-by clause included, and AParams
                // must line up one to one with its placeholders.
                p_InfoCount = DataSvc.Select(ATableName, p_GetFieldStr, AConditionExp, out AResultTable, AParams, ref AErrorObj);
                // True only when the select reports at least one row.
                p_Return = (p_InfoCount > 0);
            }
            return p_Return;
        }
        #endregion
        #endregion

        #region 共用方法
        #region 是否是XML(是Xml:true,不是:false)
        /// <summary>
        /// 是否是XML
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        private bool IsXml(byte[] AData)
        {
            bool p_Return = false;
            try
            {
                if (AData != null)
                {
                    // Decodes the whole array as UTF-8 and checks for this exact declaration at
                    // the start. Example: a blob beginning with an encoding of "utf-16", an
                    // uppercase "UTF-8" or single quotes returns false, and the callers treat it
                    // as binary.
                    string p_XmlValue = System.Text.Encoding.UTF8.GetString(AData);
                    if (p_XmlValue.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>"))
                    {
                        p_Return = true;
                    }
                }
            }
            catch
            {
                // Any exception yields false, so the callers fall back to ExDataSet.SetData.
                p_Return = false;
            }
            return p_Return;
        }
        #endregion
        #endregion

        #region 获取列表
        /// <summary>
        /// 获取列表信息
        /// </summary>
        /// <param name="ASortID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public CPartDefineEntity[] GetList(string ASortID, ref IErrorMsg AErrorObj)
        {
            CPartDefineEntity[] p_Return = null;
            long p_DataCount = 0;
            try
            {
                IDataParameter[] p_Params = null;
                // Lists the definitions of one sort under m_BrandID, sorted by m_order, then
                // m_code.
                string p_SetValueStr = "(m_brand_id = ?) and (m_sort_id = ?) ";
                //使用事务查询是不需要使用AS语句将字段重命名
                CCommonOperation.TransactSQLString(ref p_SetValueStr);

                p_SetValueStr += " order by m_order,m_code asc";
                using (DataSvc)
                {
                    DataSvc.CreateDBParameters(2, out p_Params);
                    p_Params[0].Value = m_BrandID;
                    p_Params[1].Value = ASortID;
                    string p_GetValueStr = "*";
                    DataTable p_Table = null;

                    p_DataCount = DataSvc.Select("T_Model_PartDefine", p_GetValueStr,
                        p_SetValueStr, out p_Table, p_Params, ref AErrorObj);
                    if (p_DataCount > 0)
                    {
                        if (p_Table != null && p_Table.Rows.Count > 0)
                        {
                            DataRow row = null;
                            // Builds exactly one entity per returned row, in query order; zero
                            // rows returns null, not an empty array.
                            p_Return = new CPartDefineEntity[p_Table.Rows.Count];
                            // The dataset is reset once before the loop, not per row. Each non-XML
                            // row replaces m_dsPartDefineInfo, while XML rows are loaded into the
                            // current dataset.
                            InitDBData();
                            CPartDefineEntity p_PartDefine = null;
                            for (int index = 0; index < p_Table.Rows.Count; index++)
                            {
                                row = p_Table.Rows[index];
                                //获取零件定义二进制数据
                                byte[] p_Value = (byte[])row["m_partdefine"];

                                if (p_Value != null)
                                {
                                    if (IsXml(p_Value))
                                    {
                                        string p_XmlValue = System.Text.Encoding.UTF8.GetString(p_Value);
                                        m_dsPartDefineInfo.LoadXmlData(p_XmlValue);
                                    }
                                    else
                                    {
                                        m_dsPartDefineInfo = ExDataSet.SetData(p_Value);
                                    }
                                }
                                // Each entity is filled by RowToObject from its row and then by
                                // GetDBValue from the dataset as loaded for that row.
                                p_PartDefine = new CPartDefineEntity();
                                p_PartDefine.RowToObject(row);
                                GetDBValue(p_PartDefine, ref AErrorObj);
                                p_Return[index] = p_PartDefine;
                            }
                        }
                        else
                        {
                            p_Return = null;
                        }
                    }
                    else
                    {
                        p_Return = null;
                    }
                }
            }
            catch (Exception e)
            {
                p_Return = null;
                // Any exception discards the whole list and returns null. For example, a DBNull
                // m_partdefine cell fails the byte-array cast.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "PartDefineManager.GetList", e.Message, ref e, ref AErrorObj);
            }
            return p_Return;
        }
        #endregion

        #region 查询零件定义信息QueryPartDefineInfos

        /// <summary>
        /// 查询零件定义信息
        /// </summary>
        /// <param name="APartDefineIDList"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public byte[] QueryPartDefineInfos(string ABrandID, List<string> APartDefineIDList, ref IErrorMsg AErrorObj)
        {
            byte[] p_Return = null;
            try
            {
                //参数数组
                IDataParameter[] p_Params = null;
                //条件SQL
                StringBuilder p_SetValueStrBuilder = new StringBuilder("(m_brand_id = ?) ");

                // An empty list returns null without touching DataSvc. A null list throws inside
                // the try, which also returns null and records the error.
                if (APartDefineIDList.Count > 0 && APartDefineIDList.Count > 0)
                {
                    using (DataSvc)
                    {
                        p_SetValueStrBuilder.Append(" and (");
                        // Parameter 0 is the caller's ABrandID, not m_BrandID, and parameter index
                        // + 1 holds the list entry at index. Example: IDs a, b, c give four
                        // parameters (brand, a, b, c) against "(m_brand_id = ?)  and
                        // ((m_partdefine_id = ?) or (m_partdefine_id = ?) or (m_partdefine_id =
                        // ?))".
                        DataSvc.CreateDBParameters(APartDefineIDList.Count + 1, out p_Params);
                        p_Params[0].Value = ABrandID;
                        for (int index = 0; index < APartDefineIDList.Count; index++)
                        {
                            string p_SetValueStr = string.Format("({0} = ?)",
                                "m_partdefine_id");
                            p_Params[index + 1].Value = APartDefineIDList[index];
                            p_SetValueStrBuilder.Append(p_SetValueStr);
                            if (index < APartDefineIDList.Count - 1)
                            {
                                p_SetValueStrBuilder.Append(" or ");
                            }
                        }
                        p_SetValueStrBuilder.Append(")");

                        string p_TempConstrains = p_SetValueStrBuilder.ToString();
                        //使用事务查询是不需要使用AS语句将字段重命名
                        CCommonOperation.TransactSQLString(ref p_TempConstrains);

                        p_TempConstrains += " order by m_order,m_code asc";

                        //查询结果
                        ExDataTable p_ResultTable = null;
                        string p_GetValueStr = "*";
                        long p_DataCount = DataSvc.Select("T_Model_PartDefine", p_GetValueStr,
                            p_TempConstrains, out p_ResultTable, p_Params, ref AErrorObj);
                        if (p_DataCount > 0)
                        {
                            // Returns all columns of the matching rows, serialized through Vdata
                            // and ordered by m_order, then m_code; no rows gives null.
                            p_Return = p_ResultTable.Vdata;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                p_Return = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
            }
            return p_Return;
        }
        #endregion

        #region 零件定义在客户端更新

        /// <summary>
        /// 检查服务器端零件定义表是否存在此记录
        /// </summary>
        /// <param name="APartDefineID">零件定义ID</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>true：存在，false：不存在</returns>
        private bool CheckIsPartDefineExist(string APartDefineID, string ABrandID)
        {
            bool p_Return = false;
            try
            {
                IDataParameter[] p_Params = null;
                // The placeholders are ID first, brand second, and the parameters below follow
                // that order.
                string p_SetValueStr = "(m_partdefine_id = ?) and (m_brand_id = ?)";

                //使用事务查询是不需要使用AS语句将字段重命名
                CCommonOperation.TransactSQLString(ref p_SetValueStr);

                using (DataSvc)
                {
                    DataSvc.CreateDBParameters(2, out p_Params);
                    p_Params[0].Value = APartDefineID;
                    p_Params[1].Value = ABrandID;
                    string p_GetValueStr = "*";
                    DataTable p_Table = null;
                    long p_DataCount = DataSvc.Select("T_Model_PartDefine", p_GetValueStr,
                        p_SetValueStr, out p_Table, p_Params, ref m_ErrorObj);
                    // True only when the select reports rows and the table holds at least one.
                    // Errors go to the shared m_ErrorObj, not to a caller's object, and read as
                    // "does not exist".
                    p_Return = ((p_DataCount > 0) && (p_Table.Rows.Count > 0)) ? true : false;
                }
            }
            catch (Exception e)
            {
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    e.Message, e, ref m_ErrorObj);
            }
            return p_Return;
        }

        /// <summary>
        /// 根据客户端传过来的数据表更新服务器端零件定义表
        /// </summary>
        /// <param name="APartDefineDataTable">客户端传过来的零件定义数据表</param>
        /// <returns>true:成功 false:失败</returns>
        public bool UpdateClientPartDefineByDateTable(ExDataTable APartDefineDataTable)
        {
            bool p_Return = false;
            try
            {
                IDataParameter[] p_Params = null;
                IDataParameter p_Param = null;
                // Each client row is written in its own transaction, so a later failure does not
                // cancel rows already committed; the method just reports false. Example: three
                // rows where the second insert affects nothing; row one is committed, row two
                // cancelled, row three still processed, and the result is false.
                bool AllRowsStored = true;
                using (DataSvc)
                {
                    foreach (DataRow voTempRow in APartDefineDataTable.Rows)
                    {
                        // A fresh set of nine parameters is built per row, and base.SetValue is
                        // given the column name, DbType and row for each. The same array serves as
                        // the insert values and as the update's SET list.
                        DataSvc.CreateDBParameters(9, out p_Params);
                        p_Param = p_Params[0];
                        base.SetValue("m_brand_id", DbType.String, voTempRow, ref p_Param);
                        p_Param = p_Params[1];
                        base.SetValue("m_code", DbType.String, voTempRow, ref p_Param);
                        p_Param = p_Params[2];
                        base.SetValue("m_name", DbType.String, voTempRow, ref p_Param);
                        p_Param = p_Params[3];
                        base.SetValue("m_partdefine", DbType.Binary, voTempRow, ref p_Param);
                        p_Param = p_Params[4];
                        base.SetValue("m_partdefine_id", DbType.String, voTempRow, ref p_Param);
                        p_Param = p_Params[5];
                        base.SetValue("m_pic_path", DbType.String, voTempRow, ref p_Param);

                        p_Param = p_Params[6];
                        base.SetValue("m_remark", DbType.String, voTempRow, ref p_Param);

                        p_Param = p_Params[7];
                        base.SetValue("m_visible", DbType.Boolean, voTempRow, ref p_Param);
                        //用于更新或插入条件
                        p_Param = p_Params[8];
                        p_Param.DbType = DbType.Int64;
                        p_Param.ParameterName = "m_time";
                        // m_time arrives as a byte array and is converted to an Int64 by
                        // CCommonOperation.GetRowVersion. A DBNull cell fails the byte-array cast
                        // and ends the whole loop in the catch.
                        p_Param.Value = CCommonOperation.GetRowVersion((byte[])voTempRow["m_time"]);
                        DataSvc.BeginTrans(ref m_ErrorObj);
                        if (m_ErrorObj.IsOK)
                        {
                            // The existence check keys on the row's own m_brand_id, not on
                            // m_BrandID, and queries while this row's transaction is open.
                            if (!CheckIsPartDefineExist(voTempRow["m_partdefine_id"].ToString(), voTempRow["m_brand_id"].ToString()))
                            {
                                long p_NumReturn = DataSvc.Insert("T_Model_PartDefine", p_Params, ref m_ErrorObj);
                                if (p_NumReturn > 0)
                                {
                                    DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                    if (!m_ErrorObj.IsOK)
                                    {
                                        AllRowsStored = false;
                                        DataSvc.CancelTrans(ref m_ErrorObj);
                                    }
                                }
                                else
                                {
                                    AllRowsStored = false;
                                    DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                //更新参数
                                string p_SetValueStr = "(m_brand_id = ?) and (m_partdefine_id = ?)";

                                //使用事务查询是不需要使用AS语句将字段重命名
                                CCommonOperation.TransactSQLString(ref p_SetValueStr);

                                IDataParameter[] p_ParamsTemp = null;
                                DataSvc.CreateDBParameters(2, out p_ParamsTemp);
                                p_ParamsTemp[0].Value = voTempRow["m_brand_id"].ToString();
                                p_ParamsTemp[1].Value = voTempRow["m_partdefine_id"].ToString();
                                // Updates by brand and ID taken from the row. The SET list
                                // rewrites all nine columns, including the key columns with their
                                // same values.
                                long p_NumReturn = DataSvc.Update("T_Model_PartDefine", p_SetValueStr, p_Params, p_ParamsTemp, ref m_ErrorObj);
                                if (p_NumReturn > 0)
                                {
                                    DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                    if (!m_ErrorObj.IsOK)
                                    {
                                        AllRowsStored = false;
                                        DataSvc.CancelTrans(ref m_ErrorObj);
                                    }
                                }
                                else
                                {
                                    AllRowsStored = false;
                                    DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                        }
                        else
                            AllRowsStored = false;
                    }
                }
                // False if any row failed to begin, insert, update or commit; an empty input table
                // gives true.
                p_Return = AllRowsStored;
            }
            catch (Exception e)
            {
                p_Return = false;
                DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    e.Message, e, ref m_ErrorObj);
            }
            return p_Return;
        }

        #endregion

        #region 服务器端零件结构数据更新

        /// <summary>
        /// 检查服务器端零件结构表是否存在此记录
        /// </summary>
        /// <param name="APartStructID">零件结构ID</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>true：存在，false：不存在</returns>
        private bool CheckIsPartStructExist(long APartStructID, string ABrandID)
        {
            bool p_Return = false;
            try
            {
                IDataParameter[] p_Params = null;
                // Structure rows are identified by the numeric m_element_id together with the
                // brand.
                string p_SetValueStr = "(m_element_id = ?) and (m_brand_id = ?)";

                //使用事务查询是不需要使用AS语句将字段重命名
                CCommonOperation.TransactSQLString(ref p_SetValueStr);

                using (DataSvc)
                {
                    DataSvc.CreateDBParameters(2, out p_Params);
                    p_Params[0].Value = APartStructID;
                    p_Params[1].Value = ABrandID;
                    string p_GetValueStr = "*";
                    DataTable p_Table = null;
                    long p_DataCount = DataSvc.Select("T_Model_PartStruct", p_GetValueStr,
                        p_SetValueStr, out p_Table, p_Params, ref m_ErrorObj);
                    p_Return = ((p_DataCount > 0) && (p_Table.Rows.Count > 0)) ? true : false;
                }
            }
            catch (Exception e)
            {
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    e.Message, e, ref m_ErrorObj);
            }
            return p_Return;
        }

        /// <summary>
        /// 根据客户端传过来的数据表更新服务器端零件结构表
        /// </summary>
        /// <param name="APartStuctTable">客户端传过来的零件结构数据表</param>
        /// <returns>true:成功 false:失败</returns>
        public bool UpdateClientPartStructDataByDataTable(ExDataTable APartStuctTable)
        {
            bool p_Return = false;
            try
            {
                IDataParameter[] p_Params = null;
                IDataParameter p_Param = null;
                bool AllRowsStored = true;
                using (DataSvc)
                {
                    foreach (DataRow voTempRow in APartStuctTable.Rows)
                    {
                        // Seven parameters per row, used both as insert values and as SET list, as
                        // in the part-definition sync.
                        DataSvc.CreateDBParameters(7, out p_Params);
                        p_Param = p_Params[0];
                        base.SetValue("m_brand_id", DbType.String, voTempRow, ref p_Param);

                        p_Param = p_Params[1];
                        base.SetValue("m_elementdefine_id", DbType.String, voTempRow, ref p_Param);

                        p_Param = p_Params[2];
                        base.SetValue("m_struct_obj", DbType.Binary, voTempRow, ref p_Param);

                        p_Param = p_Params[3];
                        base.SetValue("m_element_id", DbType.Int64, voTempRow, ref p_Param);

                        p_Param = p_Params[4];
                        base.SetValue("m_name", DbType.String, voTempRow, ref p_Param);

                        p_Param = p_Params[5];
                        base.SetValue("m_parentdefine_id", DbType.String, voTempRow, ref p_Param);

                        p_Param = p_Params[6];
                        base.SetValue("m_remark", DbType.String, voTempRow, ref p_Param);


                        DataSvc.BeginTrans(ref m_ErrorObj);
                        if (m_ErrorObj.IsOK)
                        {
                            // The element ID is read as text and converted with Convert.ToInt64. A
                            // non-numeric value throws and stops the loop in the catch, while rows
                            // committed earlier remain.
                            if (!CheckIsPartStructExist(Convert.ToInt64(voTempRow["m_element_id"].ToString()), voTempRow["m_brand_id"].ToString()))
                            {
                                long p_NumReturn = DataSvc.Insert("T_Model_PartStruct", p_Params, ref m_ErrorObj);
                                if (p_NumReturn > 0)
                                {
                                    DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                    if (!m_ErrorObj.IsOK)
                                    {
                                        AllRowsStored = false;
                                        DataSvc.CancelTrans(ref m_ErrorObj);
                                    }
                                }
                                else
                                {
                                    AllRowsStored = false;
                                    DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                //更新参数
                                string p_SetValueStr = "(m_brand_id = ?) and (m_element_id = ?)";

                                //使用事务查询是不需要使用AS语句将字段重命名
                                CCommonOperation.TransactSQLString(ref p_SetValueStr);

                                IDataParameter[] p_ParamsTemp = null;
                                DataSvc.CreateDBParameters(2, out p_ParamsTemp);
                                p_ParamsTemp[0].Value = voTempRow["m_brand_id"].ToString();
                                // The update condition passes the element ID in string form, while
                                // the existence check above passes it as Int64.
                                p_ParamsTemp[1].Value = voTempRow["m_element_id"].ToString();
                                long p_NumReturn = DataSvc.Update("T_Model_PartStruct", p_SetValueStr, p_Params, p_ParamsTemp, ref m_ErrorObj);
                                if (p_NumReturn > 0)
                                {
                                    DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                    if (!m_ErrorObj.IsOK)
                                    {
                                        AllRowsStored = false;
                                        DataSvc.CancelTrans(ref m_ErrorObj);
                                    }
                                }
                                else
                                {
                                    AllRowsStored = false;
                                    DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                        }
                        else
                            AllRowsStored = false;
                    }
                }
                // Same outcome rule as the part-definition sync: false if any row failed, true for
                // an empty table.
                p_Return = AllRowsStored;
            }
            catch (Exception e)
            {
                p_Return = false;
                DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    e.Message, e, ref m_ErrorObj);
            }
            return p_Return;
        }

        #endregion

        #region 检查某个零件定义在当前时间戳是否被修改

        /// <summary>
        /// 检查某个零件定义是否存在
        /// </summary>
        /// <param name="APartDefineID">零件定义编辑</param>
        /// <param name="ATimeStamp">隐含时间戳字段</param>
        /// <returns>true：存在且修改时间戳相同，false：不存在</returns>
        public bool CheckIsClientPartDefineExist(string APartDefineID, long ATimeStamp)
        {
            bool p_Return = false;
            try
            {
                IDataParameter[] p_Params = null;
                // True only when a row exists for this ID under m_BrandID with exactly this
                // m_time. Example: stored m_time 5 and ATimeStamp 4 give false, just as a missing
                // row would, so the caller cannot tell the two cases apart.
                string p_SetValueStr = "(m_partdefine_id = ?) and (m_brand_id = ?) and (m_time = ?)";

                //使用事务查询是不需要使用AS语句将字段重命名
                CCommonOperation.TransactSQLString(ref p_SetValueStr);

                using (DataSvc)
                {
                    DataSvc.CreateDBParameters(3, out p_Params);
                    p_Params[0].Value = APartDefineID;
                    p_Params[1].Value = m_BrandID;
                    p_Params[2].Value = ATimeStamp;
                    string p_GetValueStr = "*";
                    DataTable p_Table = null;
                    long p_DataCount = DataSvc.Select("T_Model_PartDefine", p_GetValueStr,
                        p_SetValueStr, out p_Table, p_Params, ref m_ErrorObj);
                    p_Return = ((p_DataCount > 0) && (p_Table.Rows.Count > 0)) ? true : false;
                }
            }
            catch (Exception e)
            {
                p_Return = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    e.Message, e, ref m_ErrorObj);
            }
            return p_Return;
        }
        #endregion

        #region 服务器端零件定义数据回滚

        /// <summary>
        /// 将某个零件定义的时间戳设置为0，通知客户端重发数据
        /// </summary>
        /// <param name="APartDefineIDList"></param>
        public void RollBackPartDefineTable(List<string> APartDefineIDList)
        {
            // A null list returns at once, with nothing reported.
            if (APartDefineIDList == null)
            {
                return;
            }
            try
            {
                using (DataSvc)
                {
                    // For each listed ID under m_BrandID, m_time is set to 0, so a later
                    // CheckIsClientPartDefineExist with the client's nonzero stamp returns false
                    // for those parts. Each ID is committed or cancelled on its own; an ID with no
                    // row only triggers CancelTrans.
                    foreach (object vo in APartDefineIDList)
                    {
                        //更新记录参数
                        IDataParameter[] p_ParamsSet = null;
                        DataSvc.CreateDBParameters(1, out p_ParamsSet);
                        IDataParameter p_ParamSet = p_ParamsSet[0];
                        p_ParamSet.ParameterName = "m_time";
                        p_ParamSet.DbType = DbType.Int64;
                        p_ParamSet.Value = 0;

                        //过滤参数
                        IDataParameter[] p_ParamsCondition = null;
                        string p_SetValueStr = "(m_partdefine_id = ?) and (m_brand_id = ?)";

                        //使用事务查询是不需要使用AS语句将字段重命名
                        CCommonOperation.TransactSQLString(ref p_SetValueStr);

                        DataSvc.CreateDBParameters(2, out p_ParamsCondition);
                        // The list item binds to the first placeholder, the part ID, and m_BrandID
                        // to the second.
                        p_ParamsCondition[0].Value = vo;
                        p_ParamsCondition[1].Value = m_BrandID;
                        long p_DataCount = DataSvc.Update("T_Model_PartDefine", p_SetValueStr,
                            p_ParamsSet, p_ParamsCondition, ref m_ErrorObj);
                        if (p_DataCount > 0)
                        {
                            DataSvc.CommitAndReserveService(ref m_ErrorObj);
                            if (!m_ErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref m_ErrorObj);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Nothing is returned; errors are only recorded in m_ErrorObj.
                DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    e.Message, e, ref m_ErrorObj);
            }
        }
        #endregion

        #region 修改零件的分类
        /// <summary>
        /// Moves one part definition to another sort by overwriting m_sort_id. The condition
        /// matches only brand and part ID, so the row moves whatever sort it is currently in.
        /// Returns true only when the update affected a row and the commit succeeded; errors come
        /// back in ASysData, not as exceptions.
        /// </summary>
        public bool UpdatePartDefineSort(string ABrandID, string APartDefineID, string AOldSortID, string ANewSortID, ref byte[] ASysData)
        {
            bool p_Return = false;
            IErrorMsg p_ErrorObj = GetErrorObj(ref m_ErrorObj);
            // The incoming system data is loaded into DataWrapSvc first, so the finally block can
            // add this call's errors to it and return the combined bytes.
            DataWrapSvc.SystemData = ASysData;
            try
            {
                string p_SetValueStr = string.Format("({0} = ?) and ({1} = ?)",
                    "m_brand_id",
                    "m_partdefine_id");
                //更新记录参数
                IDataParameter[] p_ParamsSet = null;
                IDataParameter[] p_ParamsCondition = null;
                IDataParameter p_ParamSet = null;
                using (DataSvc)
                {
                    // The single SET parameter is named m_sort_id; the condition parameters carry
                    // only values, bound by position to brand, then part ID.
                    DataSvc.CreateDBParameters(1, out p_ParamsSet);
                    p_ParamSet = p_ParamsSet[0];
                    p_ParamSet.ParameterName = "m_sort_id";
                    p_ParamSet.DbType = DbType.String;
                    p_ParamSet.Value = ANewSortID;
                    //过滤条件设置
                    DataSvc.CreateDBParameters(2, out p_ParamsCondition);
                    p_ParamsCondition[0].Value = ABrandID;
                    p_ParamsCondition[1].Value = APartDefineID;

                    DataSvc.BeginTrans(ref p_ErrorObj);
                    if (p_ErrorObj.IsOK)
                    {
                        p_Return = DataSvc.Update("T_Model_PartDefine", p_SetValueStr,
                              p_ParamsSet, p_ParamsCondition, ref p_ErrorObj) > 0;
                        if (p_Return)
                        {
                            DataSvc.CommitAndReserveService(ref p_ErrorObj);
                            if (!p_ErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref p_ErrorObj);
                                p_Return = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref p_ErrorObj);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref p_ErrorObj);
            }
            finally
            {
                // Runs on every path: the errors are added to DataWrapSvc, the error object is
                // cleared, and DataWrapSvc.SystemData replaces ASysData.
                DataWrapSvc.AddError(p_ErrorObj);
                m_ErrorManager.ClearAllError(ref p_ErrorObj);
                ASysData = DataWrapSvc.SystemData;
            }
            return p_Return;
        }
        #endregion

        #region 保存零件使用频率
        /// <summary>
        ///保存零件使用频率 
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool SaveUseFrequency(byte[] AData, ref byte[] ASysData)
        {
            bool p_Return = false;
            IErrorMsg p_ErrorObj = GetErrorObj(ref m_ErrorObj);
            // BeginTransactSystemData takes the caller's system data. EndTransactSystemData in the
            // finally block returns it with p_ErrorObj's errors, so ASysData is rewritten on every
            // path.
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    if (AData != null)
                    {
                        // A null AData, or bytes that SetData turns into null, leaves the result
                        // false without an error.
                        ExDataTable p_TemTable = ExDataTable.SetData(AData);
                        if (p_TemTable != null)
                        {
                            // SaveUseFrequencyToDB neither begins nor commits a transaction.
                            p_Return = SaveUseFrequencyToDB(p_TemTable);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref p_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(p_ErrorObj);
            }
            return p_Return;
        }

        /// <summary>
        /// 保存零件使用频率
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private bool SaveUseFrequencyToDB(DataTable ATable)
        {
            bool p_Return = false;
            // Returns true only when every row updated at least one definition. An empty table
            // returns false, and the loop stops at the first row that matches nothing.
            if (ATable != null)
            {
                string p_SetValueStr = string.Format("({0} = ?) and ({1} = ?)",
                    "m_brand_id",
                    "m_partdefine_id");
                IDataParameter[] p_ParamsSet = null;
                IDataParameter[] p_ParamsCondition = null;
                IDataParameter p_ParamSet = null;
                // The same two parameter arrays are reused for every row, with their values
                // overwritten row by row.
                DataSvc.CreateDBParameters(1, out p_ParamsSet);
                DataSvc.CreateDBParameters(2, out p_ParamsCondition);
                foreach (DataRow row in ATable.Rows)
                {
                    p_ParamSet = p_ParamsSet[0];
                    // The new count comes from the row's m_use_frequency column. The brand and
                    // part ID for the condition are taken from the row too, not from m_BrandID.
                    base.SetValue("m_use_frequency", DbType.Int64,
                        row, ref p_ParamSet);

                    p_ParamsCondition[0].Value = row["m_brand_id"];
                    p_ParamsCondition[1].Value = row["m_partdefine_id"];

                    if (DataSvc.Update("T_Model_PartDefine", p_SetValueStr,
                        p_ParamsSet, p_ParamsCondition) > 0)
                    {
                        p_Return = true;
                    }
                    else
                    {
                        // Example: three rows where the second names a part not in the table; the
                        // first row's update runs, the second affects nothing, the third is never
                        // tried, and the result is false.
                        p_Return = false;
                        break;
                    }
                }
            }
            return p_Return;
        }
        #endregion

        #region 获取常用零件定义
        /// <summary>
        /// 获取常用零件定义
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public CPartDefineEntity[] PreLoad(string ABrandID, ref byte[] ASysData)
        {
            CPartDefineEntity[] p_Return = null;
            IErrorMsg p_ErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    // Returns at most m_MaxPreLoadAmount definitions with a positive usage count,
                    // most used first; none gives null.
                    DataTable p_Table = PreLoadFromDB(ABrandID);
                    if ((p_Table != null
                        && (p_Table.Rows.Count > 0)))
                    {
                        DataRow row = null;
                        // Entities are built as in GetList: one per row, filled by RowToObject and
                        // then by GetDBValue from the dataset loaded from that row's blob.
                        p_Return = new CPartDefineEntity[p_Table.Rows.Count];
                        InitDBData();
                        CPartDefineEntity p_PartDefine = null;
                        for (int index = 0; index < p_Table.Rows.Count; index++)
                        {
                            row = p_Table.Rows[index];
                            byte[] p_Value = (byte[])row["m_partdefine"];
                            if (p_Value != null)
                            {
                                if (IsXml(p_Value))
                                {
                                    string p_XmlValue = System.Text.Encoding.UTF8.GetString(p_Value);
                                    m_dsPartDefineInfo.LoadXmlData(p_XmlValue);
                                }
                                else
                                {
                                    m_dsPartDefineInfo = ExDataSet.SetData(p_Value);
                                }
                            }
                            p_PartDefine = new CPartDefineEntity();
                            p_PartDefine.RowToObject(row);
                            GetDBValue(p_PartDefine, ref p_ErrorObj);
                            p_Return[index] = p_PartDefine;
                        }
                    }
                    else
                    {
                        p_Return = null;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref p_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(p_ErrorObj);
            }
            return p_Return;
        }

        /// <summary>
        /// Builds a whole SQL statement rather than a condition and runs it through GetDataTable.
        /// Before processing it reads "select top 100 * from T_Model_PartDefine where (m_brand_id =
        /// ?) and (m_use_frequency &gt; 0) ", and " order by m_use_frequency desc" is appended
        /// after TransactSQLString. Rows whose usage count is zero, negative or NULL never preload.
        /// </summary>
        private ExDataTable PreLoadFromDB(string ABrandID)
        {
            ExDataTable p_Return = null;
            string p_TempConstrains = string.Format("select top {0} * from {1} where ({2} = ?) and ({3} > 0) ",
                m_MaxPreLoadAmount,
                "T_Model_PartDefine",
                "m_brand_id",
                "m_use_frequency");

            CCommonOperation.TransactSQLString(ref p_TempConstrains);

            p_TempConstrains += string.Format(" order by {0} desc",
                "m_use_frequency");
            IDataParameter[] p_Params = null;
            DataSvc.CreateDBParameters(1, out p_Params);
            p_Params[0].Value = ABrandID;
            // The single brand parameter binds to the only placeholder, and the result comes back
            // through the ref argument.
            DataSvc.GetDataTable(p_TempConstrains, ref p_Return, p_Params);
            return p_Return;
        }
        #endregion

        /// <summary>
        /// Explicit implementation of IService.Nothing that forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
