/*
 * Keeps a set of named, typed values plus one row of system data, and turns the whole thing to and
 * from a single byte array. Named values live in the "T_Data" table of m_UserDataSet, keyed by
 * m_Name, each row holding a type name and the value encoded by GetBytes; the "T_SystemData" table
 * holds one row with Passport, ErrorData, LoginInfo and Property byte columns. Named system
 * properties sit in the separate table m_SysDataProperty, which is not in the data set: the Vdata
 * and SystemData getters first write its bytes into the Property column, and the Vdata and
 * SystemData setters read them back out. Values go in through Add, AddSysDataProperty, AddError,
 * AddPassport and AddLoginInfo and come out through ToValue, the typed To* readers and the Get*
 * methods, which decode bytes by the stored type name. The m_Name primary key of T_Data and of the
 * property table is set again after each load because Rows.Find and Rows.Contains need it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using quaveTia.Common.Data;
namespace quaveTia.Common
{
    /// <summary>
    /// 通用数据操作类
    /// CommonDataWrap包装类
    /// </summary>
    [Serializable]
    public class CDataWrapHelper
    {
        /// <summary>
        /// Holds both the T_Data and T_SystemData tables; its byte form is what Vdata reads and
        /// writes.
        /// </summary>
        private ExDataSet m_UserDataSet;
        /// <summary>
        /// Named system properties, with the same four columns as T_Data and keyed by m_Name; it is
        /// never added to m_UserDataSet, so it reaches the byte form only as bytes in the Property
        /// column of the system row.
        /// </summary>
        private ExDataTable m_SysDataProperty;
        /// <summary>
        /// 系统数据标识：ErrorData,Passport
        /// </summary>

        public byte[] SystemData
        {
            // Refreshes the Property column from m_SysDataProperty before serializing, so the
            // returned bytes carry properties added since the last load; as a side effect an empty
            // system row is added when there is none.
            get
            {
                SetSystemDataProopertyField();
                ExDataTable SysDataTable = (ExDataTable)m_UserDataSet.Tables["T_SystemData"];
                return SysDataTable.Vdata;
            }
            set
            {
                // A null value only empties the system table; m_SysDataProperty keeps its rows in
                // that case.
                ExDataTable SysDataTable = (ExDataTable)m_UserDataSet.Tables["T_SystemData"];
                SysDataTable.Clear();
                if (value != null)
                {
                    SysDataTable.Vdata = value;
                    // Called after loading so that system data whose table has no columns, or
                    // lacks the Property column, gets the missing columns before Property is read
                    // below.
                    CreateSysDataTable(m_UserDataSet);              //创建系统数据表
                    if (SysDataTable.Rows.Count > 0)
                    {
                        DataRow SysDataPropertyRow = SysDataTable.Rows[0];
                        // Rebuilds the property table from the first system row's Property bytes;
                        // the key is then set again so Find and Contains by m_Name keep working.
                        this.m_SysDataProperty.Vdata = ExConvert.ToBytes(SysDataPropertyRow["Property"]);
                        if (m_SysDataProperty != null && m_SysDataProperty.Columns.Count > 0)
                        {
                            DataColumn[] Primary = new DataColumn[1];
                            Primary[0] = m_SysDataProperty.Columns["m_Name"];
                            m_SysDataProperty.PrimaryKey = Primary;
                        }
                    }
                    else
                    {
                        // With no system row, both the system table and the property table end up
                        // empty, so properties held from before the load are dropped.
                        CreateSysDataTable(m_UserDataSet);              //创建系统数据表
                        SysDataTable.Clear();
                        m_SysDataProperty.Clear();
                    }
                }
            }
        }

        public byte[] UserData
        {
            get
            {
                // Serializes only T_Data; the system row and the properties are not included,
                // unlike Vdata.
                ExDataTable dtUserData = (ExDataTable)m_UserDataSet.Tables["T_Data"];
                return dtUserData.Vdata;
            }
            set
            {
                // Clears T_Data and, for non-null bytes, loads them into that table, then restores
                // the m_Name key that Rows.Find needs; null leaves T_Data empty.
                ExDataTable dtUserData = (ExDataTable)m_UserDataSet.Tables["T_Data"];
                dtUserData.Clear();
                if (value != null)
                {
                    dtUserData.Vdata = value;
                    if (dtUserData != null && dtUserData.Columns.Count > 0)
                    {
                        DataColumn[] Primary = new DataColumn[1];
                        Primary[0] = dtUserData.Columns["m_Name"];
                        dtUserData.PrimaryKey = Primary;
                    }
                }
            }
        }
        /// <summary>
        /// CommonDataWrap包装类数据
        /// </summary>
        public byte[] Vdata
        {
            get
            {
                // Property bytes are written into the system row first, so the whole-set bytes
                // carry the current properties.
                SetSystemDataProopertyField();
                return m_UserDataSet.Vdata;

            }
            set
            {
                // Clears the rows of every table in the set before loading; a null value leaves
                // both tables empty while the separate property table keeps its rows.
                m_UserDataSet.Clear();
                if (value != null)
                {
                    m_UserDataSet.Vdata = value;
                    Data.ExDataTable dtUserData = (ExDataTable)m_UserDataSet.Tables["T_Data"];
                    if (dtUserData != null && dtUserData.Columns.Count > 0)
                    {
                        DataColumn[] Primary = new DataColumn[1];
                        Primary[0] = dtUserData.Columns["m_Name"];
                        dtUserData.PrimaryKey = Primary;
                    }
                    // Ensures the system table and its columns exist even when the loaded bytes
                    // held no system table.
                    this.CreateSysDataTable(m_UserDataSet);            //创建系统数据表
                    Data.ExDataTable dtSysData = (ExDataTable)m_UserDataSet.Tables["T_SystemData"];
                    // When the loaded system table has no rows, m_SysDataProperty is left as it
                    // was, unlike the SystemData setter, which empties it.
                    if (dtSysData != null && dtSysData.Rows.Count > 0)
                    {
                        DataRow SysDataPropertyRow = dtSysData.Rows[0];
                        this.m_SysDataProperty.Vdata = ExConvert.ToBytes(SysDataPropertyRow["Property"]);
                        if (m_SysDataProperty != null && m_SysDataProperty.Columns.Count > 0)
                        {
                            DataColumn[] Primary = new DataColumn[1];
                            Primary[0] = m_SysDataProperty.Columns["m_Name"];
                            m_SysDataProperty.PrimaryKey = Primary;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Merges and clears error objects for MergeError and TransactSystemData.
        /// </summary>
        ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper();

        /// <summary>
        /// CDataWrapHelper包装类
        /// </summary>
        public CDataWrapHelper()
        {
            // Builds the empty schema so every other member can index T_Data and T_SystemData
            // without null checks.
            this.CreateSchema();
        }

        private void Init()
        {
        }
        /// <summary>
        /// 创建正文格式
        /// </summary>
        private void CreateSchema()
        {
            // CreateSysDataTable below adds T_SystemData before T_Data is added, so the system
            // table comes first in the set.
            if (m_UserDataSet == null)
            {
                m_UserDataSet = new Data.ExDataSet();
            }
            Data.ExDataTable dtUserData = new ExDataTable("T_Data", null);
            dtUserData.Columns.Add("m_rid", typeof(Int64));
            dtUserData.Columns.Add("m_Name", typeof(String));
            dtUserData.Columns.Add("m_DataTypeName", typeof(String));
            dtUserData.Columns.Add("m_Data", typeof(Byte[]));
            DataColumn[] Primary = new DataColumn[1];
            Primary[0] = dtUserData.Columns["m_Name"];
            // The m_Name key keeps names unique in T_Data; adding a duplicate name through
            // Rows.Add would throw a ConstraintException, which is why AddData checks Contains
            // first.
            dtUserData.PrimaryKey = Primary;




            CreateSysDataTable(m_UserDataSet);              //创建系统数据表


            m_UserDataSet.Tables.Add(dtUserData);
        }
        /// <summary>
        /// 创建系统数据表
        /// </summary>
        private ExDataTable CreateSysDataTable(ExDataSet AUserDataSet)
        {
            ExDataTable dtSysData = null;
            // Can be called repeatedly: it reuses an existing T_SystemData and adds only missing
            // columns, so many members call it before touching the system or property table.
            if (AUserDataSet.Tables.Contains("T_SystemData"))
            {
                dtSysData = (ExDataTable)AUserDataSet.Tables["T_SystemData"];
            }
            else
            {
                dtSysData = new ExDataTable("T_SystemData", null);
                AUserDataSet.Tables.Add(dtSysData);
            }

            // A table with no columns gets all four byte columns; one that already has columns
            // only gets Property if it is missing, and no other missing column is added.
            if (dtSysData.Columns.Count == 0)
            {

                dtSysData.Columns.Add("Passport", typeof(Byte[]));
                dtSysData.Columns.Add("ErrorData", typeof(Byte[]));
                dtSysData.Columns.Add("LoginInfo", typeof(Byte[]));
                dtSysData.Columns.Add("Property", typeof(Byte[]));
            }
            else
            {
                //旧版本缺少Property字段时添加该字段
                if (!dtSysData.Columns.Contains("Property"))
                {
                    dtSysData.Columns.Add("Property", typeof(Byte[]));
                }
            }
            // Also makes sure m_SysDataProperty exists and is keyed, which is why members that
            // only touch the property table still call CreateSysDataTable.
            CreateSysDataPropertyTable();
            return dtSysData;
        }
        void CreateSysDataPropertyTable()
        {
            // Created once and then reused; only the key is set again on later calls.
            if (m_SysDataProperty == null)
            {
                m_SysDataProperty = new Data.ExDataTable("T_Data", null);
                m_SysDataProperty.Columns.Add("m_rid", typeof(Int64));
                m_SysDataProperty.Columns.Add("m_Name", typeof(String));
                m_SysDataProperty.Columns.Add("m_DataTypeName", typeof(String));
                m_SysDataProperty.Columns.Add("m_Data", typeof(Byte[]));
            }
            // The key is applied on every call, so Rows.Contains and Rows.Find by name work
            // whenever CreateSysDataTable has run.
            DataColumn[] Primary = new DataColumn[1];
            Primary[0] = m_SysDataProperty.Columns["m_Name"];
            m_SysDataProperty.PrimaryKey = Primary;
        }
        /// <summary>
        /// 移除某一项
        /// </summary>
        public void RemoveData(string AName)
        {
            DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
            // Looks up by the m_Name key; an unknown name removes nothing and raises no error.
            DataRow Row = dtUserData.Rows.Find(AName);
            if (Row != null)
                dtUserData.Rows.Remove(Row);


        }
        /// <summary>
        /// 全部清空
        /// </summary>
        public void ClearAll()
        {
            // Empties the rows of both tables but keeps their columns; m_SysDataProperty is not
            // cleared, so the next Vdata or SystemData read writes its properties into a new
            // system row.
            this.m_UserDataSet.Clear();
        }
        /// <summary>
        /// 清空正文数据表
        /// </summary>
        public void ClearUserData()
        {
            DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
            // Removes only the named values; the system row and the properties stay.
            dtUserData.Clear();
        }
        /// <summary>
        /// 清空系统数据标识表
        /// </summary>
        public void ClearSystemData()
        {
            DataTable dtSystemData = m_UserDataSet.Tables["T_SystemData"];
            // Removes the system row and with it Passport, ErrorData and LoginInfo; properties in
            // m_SysDataProperty are untouched.
            dtSystemData.Clear();
        }

        /// <summary>
        /// 清空错误数据
        /// </summary>
        public void ClearErrorData()
        {
            DataTable m_UserDataSet = this.m_UserDataSet.Tables["T_SystemData"];
            // Only the first system row is touched, and with no row nothing happens; the change is
            // not accepted here, unlike in AddSysData.
            if (m_UserDataSet.Rows.Count > 0)
            {
                DataRow Row = m_UserDataSet.Rows[0];
                Row["ErrorData"] = null;
            }
        }
        /// <summary>
        /// 清空身份验证信息
        /// </summary>
        public void ClearPassport()
        {
            // Clears only the Passport cell of the first system row; with no row nothing changes.
            DataTable m_UserDataSet = this.m_UserDataSet.Tables["T_SystemData"];
            if (m_UserDataSet.Rows.Count > 0)
            {
                DataRow Row = m_UserDataSet.Rows[0];
                Row["Passport"] = null;
            }
        }

        /// <summary>
        /// 获取Name的原始数据
        /// </summary>
        public byte[] GetOriginalData(string AName)
        {
            byte[] bOriginData = null;
            DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
            // Returns the stored bytes as they are, without decoding by type name; null when the
            // name is absent.
            DataRow Row = dtUserData.Rows.Find(AName);
            if (Row != null)
            {
                bOriginData = ExConvert.ToBytes(Row["m_Data"]);
            }
            return bOriginData;
        }
        /// <summary>
        /// 获取第AIndex的原始数据
        /// </summary>
        public byte[] GetOriginalData(int AIndex)
        {
            byte[] bOriginData = null;
            DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
            // An index out of range gives null instead of an exception; indexes follow the row
            // order of T_Data.
            if (AIndex >= 0 && AIndex < dtUserData.Rows.Count)
            {
                DataRow Row = dtUserData.Rows[AIndex];
                if (Row != null)
                {
                    bOriginData = ExConvert.ToBytes(Row["m_Data"]);
                }
            }
            return bOriginData;
        }
        /// <summary>
        /// 获取登录信息
        /// </summary>

        public byte[] GetLoginInfo()
        {
            byte[] bLoginInfo = null;

            DataTable dtSysData = m_UserDataSet.Tables["T_SystemData"];
            // Login, passport and error bytes are read from the first system row only; with no row
            // each of these getters returns null.
            if(dtSysData.Rows.Count>0)
            {
                DataRow Row = dtSysData.Rows[0];
                bLoginInfo = ExConvert.ToBytes(Row["LoginInfo"]);
            }
            return bLoginInfo;
        }

        /// <summary>
        /// 取得身份验证值
        /// </summary>
        public byte[] GetPassport()
        {
            byte[] bPassport = null;
            DataTable m_UserDataSet = this.m_UserDataSet.Tables["T_SystemData"];
            if (m_UserDataSet.Rows.Count > 0)
            {
                DataRow Row = m_UserDataSet.Rows[0];
                bPassport = ExConvert.ToBytes(Row["Passport"]);
            }
            return bPassport;
        }
        /// <summary>
        /// 获取系统数据属性类型值
        /// </summary>
        public object GetSysDataProperty(string AName)
        {
            object oValue = null;
            // Makes sure the property table exists and is keyed before the lookup.
            this.CreateSysDataTable(m_UserDataSet);
            if (this.m_SysDataProperty.Rows.Contains(AName))
            {
                DataRow Row = this.m_SysDataProperty.Rows.Find(AName);
                if (Row != null)
                {
                    byte[] Data = ExConvert.ToBytes(Row["m_Data"]);
                    string DataTypeName = Row["m_DataTypeName"].ToString();
                    // GetValue decodes only Boolean, Byte[] and String, so a property stored as
                    // another type comes back as null; AddSysDataProperty("n", 5) stores type name
                    // Int32, and GetSysDataProperty("n") then returns null.
                    oValue = GetValue(DataTypeName, Data);
                }
            }

            return oValue;
        }
        /// <summary>
        /// 清除系统属性值
        /// </summary>
        public void ClearSysDataProperty(string AName)
        {
            // Delete followed by AcceptChanges removes the row outright; an unknown name is
            // ignored.
            if (this.m_SysDataProperty.Rows.Contains(AName))
            {
                DataRow Row = this.m_SysDataProperty.Rows.Find(AName);
                if (Row != null)
                {
                    Row.Delete();
                    this.m_SysDataProperty.AcceptChanges();
                }
            }
        }
        /// <summary>
        /// 得到错误数据
        /// </summary>
        public byte[] GetErrorData()
        {
            byte[] bErrorData = null;
            DataTable m_UserDataSet = this.m_UserDataSet.Tables["T_SystemData"];
            if (m_UserDataSet.Rows.Count > 0)
            {
                DataRow Row = m_UserDataSet.Rows[0];
                bErrorData = ExConvert.ToBytes(Row["ErrorData"]);
            }
            return bErrorData;
        }
        /// <summary>
        /// 得到错误数据对象实例
        /// </summary>
        public IErrorMsg GetErrorObj()
        {
            IErrorMsg Result = null;
            byte[] ErrorData = this.GetErrorData();
            // Deserializes whatever GetErrorData returns, null included when there is no system
            // row; MergeError treats the result as the existing error.
            Result = CCommonOperation.DeserializeErrorObj(ErrorData);
            return Result;
        }
        #region 数据转换操作
        /// <summary>
        /// 转为类型值
        /// </summary>
        public object ToValue(int AIndex)
        {
            object oResult = null;
            try
            {
                DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
                // No range check here: an out-of-range index throws, and the catch below rethrows
                // it as a plain Exception with the same message, so the original exception type
                // and stack trace are not kept.
                DataRow Row = dtUserData.Rows[AIndex];
                if (Row != null)
                {
                    string DataTypeName = Row["m_DataTypeName"].ToString();
                    byte[] Data = ExConvert.ToBytes(Row["m_Data"]);
                    // Null data gives null rather than being passed into the static ToValue.
                    if (Data != null)
                    {
                        oResult = ToValue(DataTypeName, Data);
                    }
                }
            }
            catch (Exception ex)
            {
                oResult = null;
                throw new Exception(ex.Message);
            }
            return oResult;
        }
        public object ToValue(string ADataName)
        {
            object oResult = null;
            try
            {
                DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
                // A missing name gives null; the stored type name picks the decoder in the static
                // ToValue(string, byte[]).
                DataRow Row = dtUserData.Rows.Find(ADataName);
                if (Row != null)
                {
                    string DataTypeName = Row["m_DataTypeName"].ToString();
                    byte[] Data = ExConvert.ToBytes(Row["m_Data"]);
                    if (Data != null)
                    {
                        oResult = ToValue(DataTypeName, Data);
                    }
                }
            }
            catch (Exception ex)
            {
                oResult = null;
                throw new Exception(ex.Message);
            }
            return oResult;
        }
        /// <summary>
        /// 返回指定序号的数据值
        /// </summary>
        public byte[] ToBytes(int AIndex)
        {
            byte[] bResult = null;
            try
            {
                DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
                // Range-checked, so a bad index gives null, and the typed readers built on this
                // call then return their default value.
                if (AIndex >= 0 && AIndex < dtUserData.Rows.Count)
                {
                    DataRow Row = dtUserData.Rows[AIndex];
                    bResult = ExConvert.ToBytes(Row["m_Data"]);
                }
            }
            catch (Exception ex)
            {
                bResult = null;
                throw new Exception(ex.Message);
            }
            return bResult;
        }

        public byte[] ToBytes(string AName)
        {
            byte[] bResult = null;
            try
            {
                DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
                // Raw bytes of the named row, or null when the name is absent; the typed readers
                // below all start from this call.
                DataRow Row = dtUserData.Rows.Find(AName);
                if (Row != null)
                {
                    bResult = ExConvert.ToBytes(Row["m_Data"]);
                }
            }
            catch (Exception ex)
            {
                bResult = null;
                throw new Exception(ex.Message);
            }
            return bResult;
        }
        /// <summary>
        /// 转换为字符串
        /// </summary>
        public string ToString(string ADataName)
        {
            string strResult = string.Empty;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // An absent name gives an empty string rather than null.
                    strResult = StringHelper.ToString(bResult);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return strResult;
        }
        /// <summary>
        /// 转换为字符串
        /// </summary>
        public string ToString(int AIndex)
        {
            string strResult = string.Empty;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    strResult = StringHelper.ToString(bResult);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return strResult;
        }
        /// <summary>
        /// 转为布尔值
        /// </summary>
        public Boolean ToBoolean(string ADataName)
        {
            Boolean Result = false;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // BitConverter.ToBoolean tests only the first byte, so any non-zero first byte
                    // reads as true; an empty array throws and is rethrown as a plain Exception.
                    Result = BitConverter.ToBoolean(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为布尔值
        /// </summary>
        public Boolean ToBoolean(int AIndex)
        {
            Boolean Result = false;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    Result = BitConverter.ToBoolean(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        public byte ToByte(string ADataName)
        {
            byte Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // Takes the first byte whatever type the value was stored as: an Int32 of 300,
                    // stored as 2C 01 00 00 on a little-endian machine, reads back as 44.
                    Result = bResult[0];
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        public byte ToByte(int AIndex)
        {
            byte Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    Result = bResult[0];
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为整数
        /// </summary>
        public short ToInt16(string ADataName)
        {
            short Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // Reads two bytes from offset 0 in machine byte order; an Int32 300 (2C 01 00
                    // 00) reads back as 300, but a one-byte Boolean or Byte value is too short and
                    // throws.
                    Result = BitConverter.ToInt16(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为整数
        /// </summary>
        public short ToInt16(int AIndex)
        {
            short Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    Result = BitConverter.ToInt16(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为整数
        /// </summary>
        public int ToInt32(string ADataName)
        {
            int Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // Needs at least four bytes: values stored as Boolean, Byte or Char throw, and
                    // an Int64 is cut to its first four bytes.
                    Result = BitConverter.ToInt32(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为整数
        /// </summary>
        public int ToInt32(int AIndex)
        {
            int Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    Result = BitConverter.ToInt32(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为整数
        /// </summary>
        public long ToInt64(string ADataName)
        {
            long Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // Needs eight bytes; Int64, Double and Decimal values are eight bytes long,
                    // while shorter stored data such as an Int32 throws.
                    Result = BitConverter.ToInt64(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为整数
        /// </summary>
        public long ToInt64(int AIndex)
        {
            long Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    Result = BitConverter.ToInt64(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为浮点数
        /// </summary>
        public decimal ToDecimal(int AIndex)
        {
            decimal Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    // GetBytes stores a Decimal as a double, so this reads eight bytes as a double
                    // and converts back; Convert.ToDecimal keeps at most 15 significant digits, so
                    // 1.2345678901234567m comes back as 1.23456789012346.
                    Result = Convert.ToDecimal(BitConverter.ToDouble(bResult, 0));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为浮点数
        /// </summary>
        public decimal ToDecimal(string ADataName)
        {
            decimal Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    // A stored NaN or infinity makes Convert.ToDecimal throw an OverflowException,
                    // which is rethrown here as a plain Exception.
                    Result = Convert.ToDecimal(BitConverter.ToDouble(bResult, 0));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为浮点数
        /// </summary>
        public double ToDouble(int AIndex)
        {
            double Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(AIndex);
                if (bResult != null)
                {
                    // Reads eight bytes in machine order with no type-name check, so a stored
                    // Int64 is reinterpreted bit for bit rather than converted.
                    Result = BitConverter.ToDouble(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 转为浮点数
        /// </summary>
        public double ToDouble(string ADataName)
        {
            double Result = 0;
            try
            {
                byte[] bResult = this.ToBytes(ADataName);
                if (bResult != null)
                {
                    Result = BitConverter.ToDouble(bResult, 0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return Result;
        }
        #endregion
        #region 更新系统数据
        /// <summary>
        /// 添加ErrorData
        /// </summary>
        public void ParseErrorData(byte[] ASysData)
        {
            // The passport is read before the system data is replaced and written back after, so
            // the current passport overrides the one in ASysData; if the current one is null,
            // AddPassport skips it and the passport from ASysData stays.
            byte[] bPassport = this.GetPassport();            //避免原始的安全性验证信息被冲掉
            // Setting SystemData also reloads m_SysDataProperty from the incoming Property bytes.
            this.SystemData = ASysData;
            this.AddPassport(bPassport);
        }

        /// <summary>
        /// 添加错误信息
        /// </summary>
        public void AddError(IErrorMsg AErrorObj)
        {
            MergeError(AErrorObj);
        }

        /// <summary>
        /// 添加错误信息
        /// </summary>
        public void AddError(byte[] AData)
        {
            // Null bytes are ignored; otherwise they are deserialized and merged with the error
            // already stored.
            if (AData != null)
            {
                CErrorMsg ErrorMsg = CCommonOperation.DeserializeErrorObj(AData);
                MergeError(ErrorMsg);
            }

        }


        /// <summary>
        /// Reads the stored error, merges the new one into it through m_ErrorManager, serializes
        /// the result and stores it via Add, whose ErrorData name routes the bytes to the system
        /// row rather than T_Data.
        /// </summary>
        private void MergeError(IErrorMsg AErrorObj)
        {
            //获取已有的错误信息
            IErrorMsg OriErrorObj = this.GetErrorObj();

            //合并设置错误消息
            IErrorMsg ResError = m_ErrorManager.MergeError(AErrorObj, OriErrorObj);

            //序列化错误消息
            byte[] ErrorData = CCommonOperation.SerializeErrorObj(ResError);

            // A null serialization result leaves the stored error unchanged.
            if (ErrorData != null)
            {
                this.Add("ErrorData", ErrorData);
            }
        }
        /// <summary>
        /// 添加passport
        /// </summary>
        public void AddPassport(byte[] AData)
        {
            // Null is ignored, so a passport cannot be removed this way; ClearPassport does that.
            if (AData != null)
            {
                this.AddSysData("Passport", AData);
            }
        }
        /// <summary>
        /// 添加登录用户信息
        /// </summary>
        public void AddLoginInfo(byte[] AData)
        {
            if (AData != null)
            {
                this.AddSysData("LoginInfo", AData);
            }
        }
        
       
        /// <summary>
        /// 添加系统属性值，比如错误消息，标识等
        /// </summary>
        public void AddSysDataProperty(string AName, object AData)
        {
            // Null values are ignored; the stored type name is the runtime type's short name, and
            // GetBytes returns null for types outside its list, such as Int16 or DateTime. The
            // property reaches the byte form only on the next Vdata or SystemData read.
            if (AData != null)
            {
                Type dataType = AData.GetType();
                byte[] bData = GetBytes(AData);
                this._AddSysDataProperty(AName, dataType.Name, bData);
            }
        }
        /// <summary>
        /// 按名称添加非裸露的类型数据
        /// </summary>
        public bool Add(string AName, object AData)
        {
            bool bSucceed = false;
            byte[] bData = null;
            Type dataType = null;
            // Null is stored as an empty string, so it comes back as "" with type String, not as
            // null.
            if (AData == null)
            {
                AData = "";
            }
            bData = GetBytes(AData);
            dataType = AData.GetType();
            // Only ErrorData and Passport go to the system row, and that path always reports true;
            // LoginInfo and every other name go to T_Data.
            if (CCommonOperation.StringEquals(AName, "ErrorData") || CCommonOperation.StringEquals(AName, "Passport"))
            {
                this.AddSysData(AName, bData);
                bSucceed = true;
            }
            else
            {
                // AddData returns true only for a new name; replacing an existing value returns
                // false even though the value changed: Add("a", 1) gives true, then Add("a", 2)
                // gives false and "a" now holds 2.
                bSucceed = this.AddData(AName, dataType.Name, bData);
            }
            return bSucceed;
        }

        public void MergeUserData(byte[] AData)
        {
            // Because T_Data is keyed by m_Name, an incoming row with an existing name is merged
            // onto that row instead of being duplicated, and m_rid values come from the incoming
            // rows; a null or row-less result changes nothing.
            ExDataTable dtData = ExDataTable.SetData(AData);
            if (dtData != null && dtData.Rows.Count > 0)
            {
                m_UserDataSet.Tables["T_Data"].Merge(dtData);
            }

        }
        /// <summary>
        /// 系统数据，如错误信息等
        /// </summary>
        private void AddSysData(string AName, byte[] ASysData)
        {
            // Ensures the system table and its columns exist before a column is written.
            this.CreateSysDataTable(m_UserDataSet);              //创建系统数据表
            ExDataTable dtSysData = (ExDataTable)m_UserDataSet.Tables["T_SystemData"];
            DataRow Row;
            // Keeps exactly one system row: with none a new row is added, more than one are all
            // cleared and replaced by a single empty row, dropping their values, and a single row
            // is reused.
            if (dtSysData.Rows.Count != 1)
            {
                if (dtSysData.Rows.Count > 1)
                {
                    dtSysData.Clear();
                }
                Row = dtSysData.NewRow();
                dtSysData.Rows.Add(Row);
            }
            else
            {
                Row = dtSysData.Rows[0];
            }
            // Names other than ErrorData, Passport and LoginInfo write nothing, though the single
            // row has still been ensured.
            if (CCommonOperation.StringEquals(AName, "ErrorData"))
            {
                Row["ErrorData"] = ASysData;
            }
            else if (CCommonOperation.StringEquals(AName, "Passport"))
            {
                Row["Passport"] = ASysData;
            }
            else if (CCommonOperation.StringEquals(AName, "LoginInfo"))
            {
                Row["LoginInfo"] = ASysData;
            }
            // Marks the row as unchanged once the value is written.
            dtSysData.AcceptChanges();

        }
        private void _AddSysDataProperty(string AName, string ATypeName, byte[] ASysData)
        {
            // Inserts or updates by name in m_SysDataProperty only; the Property column of the
            // system row is updated later, when Vdata or SystemData is read.
            this.CreateSysDataTable(m_UserDataSet);              //创建系统数据表
            DataRow Row;
            if (this.m_SysDataProperty.Rows.Contains(AName))
            {
                Row = this.m_SysDataProperty.Rows.Find(AName);
            }
            else
            {
                Row = m_SysDataProperty.NewRow();
                Row["m_Name"] = AName;
                m_SysDataProperty.Rows.Add(Row);
            }
            Row["m_DataTypeName"] = ATypeName;
            Row["m_Data"] = ASysData;
            m_SysDataProperty.AcceptChanges();
        }
        /// <summary>
        /// 添加裸露的类型数据
        /// </summary>
        private bool AddData(string AName, string ADataTypeName, byte[] AData)
        {
            bool bSucceed = false;
            try
            {
                ExDataTable dtUserData = (ExDataTable)m_UserDataSet.Tables["T_Data"];
                // Contains is checked first because adding a duplicate m_Name would break the
                // primary key.
                if (!dtUserData.Rows.Contains(AName))
                {
                    // New rows take their m_rid from ExDataTable.GetNewID; an existing row keeps
                    // its m_rid when its value is replaced.
                    Int64 lRid = dtUserData.GetNewID("m_rid");
                    //该功能后端不判断数据类型，纯裸数据
                    DataRow Row = dtUserData.Rows.Add(lRid, AName, ADataTypeName, AData);
                    Row.AcceptChanges();
                    bSucceed = true;
                }
                else
                {
                    DataRow Row = dtUserData.Rows.Find(AName);
                    Row["m_DataTypeName"] = ADataTypeName;
                    Row["m_Data"] = AData;
                    Row.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return bSucceed;
        }
        #endregion


        /// <summary>
        /// 系统数据转换
        /// </summary>
        public byte[] TransactSystemData(byte[] ASysData, IErrorMsg AErrorObj)
        {
            // Loads ASysData while keeping the current passport, merges AErrorObj into whatever
            // error it carried, then passes the caller's error object by reference to
            // ClearAllError after its content has been copied in; the returned bytes include the
            // current properties because the SystemData getter refreshes Property first.
            this.ParseErrorData(ASysData);
            if (AErrorObj != null)
            {
                byte[] bError = CCommonOperation.SerializeErrorObj(AErrorObj);
                this.AddError(bError);
                m_ErrorManager.ClearAllError(ref AErrorObj);
            }
            return this.SystemData;

        }


        

        private bool CheckDataType(Type AType, DataRow ARow)
        {
            string strType = ARow["m_DataTypeName"].ToString();
            return CCommonOperation.StringEquals(AType.Name, strType);

        }

        #region 转为类型值
        /// <summary>
        /// 转字节数据
        /// </summary>
        public static byte[] GetBytes(object AValue)
        {
            byte[] bData = null;
            // The encoding is chosen by the runtime type's short name, so a null AValue throws
            // here; Add and AddSysDataProperty filter out null before calling.
            string strTypeName = AValue.GetType().Name;
            switch (strTypeName)
            {
                case "Boolean":
                    bool bValue = (bool)AValue;
                    bData = BitConverter.GetBytes(bValue);
                    break;
                case "Byte":
                    bData = new byte[1];
                    bData[0] = (byte)AValue;
                    break;
                // A byte array is returned as the same array, not a copy.
                case "Byte[]":
                    bData = (byte[])AValue;
                    break;
                // A Char becomes two bytes in machine order.
                case "Char":
                    char cValue = (char)AValue;
                    bData = BitConverter.GetBytes(cValue);
                    break;
                case "Int32":
                    int iValue = (int)AValue;
                    bData = BitConverter.GetBytes(iValue);
                    break;
                case "Int64":
                    long lValue = (long)AValue;
                    bData = BitConverter.GetBytes(lValue);
                    break;
                // A Decimal is stored as an eight-byte double, so precision beyond what a double
                // holds is lost; ToDecimal reverses the conversion.
                case "Decimal":
                    double dValue1 = Convert.ToDouble(AValue);
                    bData = BitConverter.GetBytes(dValue1);
                    break;
                case "Double":
                    double dValue = (double)AValue;
                    bData = BitConverter.GetBytes(dValue);
                    break;
                case "String":
                    {
                        bData = StringHelper.ToByteArray((string)AValue);
                    }
                    break;
            }
            // Types not listed, such as Int16, Single or DateTime, give null.
            return bData;
        }
        /// <summary>
        /// 转为类型数据
        /// </summary>
        public static object ToValue(string ATypeName, byte[] AValue)
        {
            object oResult = null;
            object[] oTemp = { AValue };
            // Decoding runs only when CCommonOperation.CheckMethodParameters accepts the
            // one-element array holding AValue; otherwise, and for an unknown type name, the
            // result is null.
            if (CCommonOperation.CheckMethodParameters(oTemp))
            {
                switch (ATypeName)
                {
                    case "Boolean":
                        // Boolean, Byte, Char, Int32 and Int64 decode directly and throw on data
                        // that is too short, while Decimal and Double go through helpers that
                        // return 0 instead.
                        oResult = BitConverter.ToBoolean(AValue, 0);
                        break;
                    case "Byte":
                        oResult = AValue[0];
                        break;
                    case "Byte[]":
                        oResult = AValue;
                        break;
                    case "Char":
                        oResult = BitConverter.ToChar(AValue, 0);
                        break;
                    case "Int32":
                        oResult = BitConverter.ToInt32(AValue, 0);
                        break;
                    case "Int64":
                        oResult = BitConverter.ToInt64(AValue, 0);
                        break;
                    case "Decimal":
                        oResult = ToDecimal(AValue);
                        break;
                    case "Double":
                        oResult = ToDouble(AValue);
                        break;
                    case "String":
                        oResult = StringHelper.ToString(AValue);
                        break;
                }
            }
            return oResult;
        }
        #endregion
        /// <summary>
        /// 判断DataName是否存在
        /// </summary>
        public bool Contains(string AName)
        {
            bool bResult = false;
            DataTable dtUserData = m_UserDataSet.Tables["T_Data"];
            // Looks only at T_Data; system names such as Passport are not found here.
            bResult = dtUserData.Rows.Contains(AName);
            return bResult;
        }
        /// <summary>
        /// 获取系统属性结果
        /// </summary>
        private object GetValue(string ATypeName, byte[] AData)
        {
            object oResult = null;
            // Short or null data decodes to false or an empty string here, because the Boolean and
            // String helpers catch decoding errors.
            switch (ATypeName)
            {
                case "Boolean":
                    oResult = ToBoolean(AData);
                    break;
                case "Byte[]":
                    oResult = AData;
                    break;
                case "String":
                    oResult = ToString(AData);
                    break;
            }
            return oResult;
        }

        #region 字节转换逻辑
        /// <summary>
        /// 将返回值转换为bool类型
        /// </summary>
        private static bool ToBoolean(byte[] AData)
        {
            bool ret = false;
            try
            {
                // Null or empty data gives false: null is skipped, and the exception from an empty
                // array is caught.
                if (AData != null)
                {
                    ret = BitConverter.ToBoolean(AData, 0);
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// 将返回值转换为string类型
        /// </summary>
        public static string ToString(byte[] AData)
        {
            string ret = string.Empty;
            try
            {
                // Null data or a decoding failure gives an empty string.
                if (AData != null)
                {
                    ret = StringHelper.ToString(AData);
                }
            }
            catch
            {
                ret = string.Empty;
            }
            return ret;
        }
        /// <summary>
        /// 将返回值转换为short类型
        /// </summary>
        public static short ToInt16(byte[] AData)
        {
            short ret = 0;
            try
            {
                // Fewer than two bytes make BitConverter throw, which is turned into 0.
                if (AData != null)
                {
                    ret = BitConverter.ToInt16(AData, 0);
                }
            }
            catch
            {
                ret = 0;
            }
            return ret;
        }
        /// <summary>
        /// 将返回值转换为decimal类型
        /// </summary>
        public static decimal ToDecimal(byte[] AData)
        {
            decimal ret = 0;
            try
            {
                if (AData != null)
                {
                    ret = Convert.ToDecimal(ToDouble(AData));
                }
            }
            catch
            {
                ret = 0;
            }
            return ret;
        }
        /// <summary>
        /// 将返回值转换为double类型
        /// </summary>
        public static double ToDouble(byte[] AData)
        {
            double ret = 0;
            try
            {
                if (AData != null)
                {
                    // Needs eight bytes; anything shorter returns 0.
                    ret = BitConverter.ToDouble(AData, 0);
                }
            }
            catch
            {
                ret = 0;
            }
            return ret;
        }
        #endregion

        #region
        /// <summary>
        /// 设置系统数据属性列
        /// </summary>
        private void SetSystemDataProopertyField()
        {
            //先设置系统字段的属性
            ExDataTable dtSysData = (ExDataTable)this.m_UserDataSet.Tables["T_SystemData"];
            // Creates the system table if it is missing, so callers need not ensure it first.
            if (dtSysData == null)
            {
                dtSysData = this.CreateSysDataTable(m_UserDataSet);
            }
            if (dtSysData != null)
            {
                DataRow Row = null;
                // With no system row one is added, so reading Vdata or SystemData leaves at least
                // one system row, even right after ClearAll or ClearSystemData.
                if (dtSysData.Rows.Count > 0)
                {
                    Row = dtSysData.Rows[0];
                }
                else
                {
                    Row = dtSysData.NewRow();
                    dtSysData.Rows.Add(Row);

                }
                // Writes the whole property table as bytes into the first row and accepts the
                // change; this is the only place where properties enter the system data.
                Row["Property"] = this.m_SysDataProperty.Vdata;
                Row.AcceptChanges();
            }
        }
        #endregion

    }

}
