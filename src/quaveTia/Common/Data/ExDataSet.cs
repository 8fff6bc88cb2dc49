/*
 * DataSet extended with byte packing, a flat XML format and loading through its tables. An
 * IDataSetPackerFormatter turns the set into bytes: Vdata packs every row and Delta only changed
 * rows, and setting either clears the tables and unpacks the bytes into this set.
 * ExDataConvertToXml and LoadXmlData write and read a Root/Table/DataRow layout in which column
 * values are attributes. Several members cast tables to ExDataTable, so every table is expected to
 * be one.
 */
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Xml;

namespace quaveTia.Common.Data
{
    /// <summary>
    /// 扩展DataSet类，添加序列化和反序列化功能。
    /// </summary>
    public class ExDataSet : DataSet
    {
        /// <summary>
        /// Packer for Vdata and Delta; the constructors set it and the setters recreate the default
        /// one if it is null.
        /// </summary>
        private IDataSetPackerFormatter m_IDataSetPackFormater;
        /// <summary>
        /// Bytes from the most recent pack or unpack.
        /// </summary>
        protected byte[] m_bytOriginalityDataArr;
        /// <summary>
        /// Shared error object that BaseContainerClass fills and clears in its ErrorTransact
        /// overloads.
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);//是否输出错误日志。

        /// <summary>
        /// Packs the whole set with EditState.ds_All; the setter clears every table before
        /// unpacking, so nothing from the previous content survives.
        /// </summary>
        public byte[] Vdata
        {
            get
            {
                ExDataSet ds = this;
                if (this.m_IDataSetPackFormater == null)
                {
                    this.m_IDataSetPackFormater = new DataSetFormater();
                }
                m_bytOriginalityDataArr = m_IDataSetPackFormater.DataPack(ref ds, EditState.ds_All);
                return m_bytOriginalityDataArr;
            }
            set
            {
                if (this.m_IDataSetPackFormater == null)
                {
                    this.m_IDataSetPackFormater = new DataSetFormater();
                }
                m_bytOriginalityDataArr = value;
                ExDataSet ds = this;
                this.Tables.Clear();
                this.lngOPResult = this.m_IDataSetPackFormater.lngDataUnPack(this.m_bytOriginalityDataArr, ref ds);
            }
        }

        /// <summary>
        /// Packs only changed rows (ds_AllChanged) for sending back modifications; the setter
        /// replaces the content just as Vdata's does.
        /// </summary>
        public byte[] Delta
        {
            get
            {
                ExDataSet ds = this;
                m_bytOriginalityDataArr = m_IDataSetPackFormater.DataPack(ref ds, EditState.ds_AllChanged);
                return m_bytOriginalityDataArr;
            }
            set
            {
                if (this.m_IDataSetPackFormater == null)
                {
                    this.m_IDataSetPackFormater = new DataSetFormater();
                }
                m_bytOriginalityDataArr = value;
                ExDataSet ds = this;
                this.Tables.Clear();
                this.lngOPResult = this.m_IDataSetPackFormater.lngDataUnPack(m_bytOriginalityDataArr, ref ds);
            }
        }

        /// <summary>
        /// Typed access by position; a table that is not an ExDataTable throws
        /// InvalidCastException.
        /// </summary>
        public ExDataTable this[int AIndex]
        {
            get
            {
                return (ExDataTable)this.Tables[AIndex];
            }
        }

        /// <summary>
        /// Result of the last unpack; stays -1 until one of the setters has run.
        /// </summary>
        private long lngOPResult = -1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExDataSet()
            : base()
        {
            this.m_IDataSetPackFormater = new DataSetFormater();
        }

        public ExDataSet(System.ComponentModel.IContainer container)
            : base()
        {
            // Registers the set with the component container before setting the packer.
            container.Add(this);
            this.m_IDataSetPackFormater = new DataSetFormater();
        }

        public ExDataSet(IDataSetPackerFormatter AIDataSetPackFormater)
            : base()
        {
            // A null formatter falls back to the default DataSetFormater, so the packer field is
            // never left null here.
            if (AIDataSetPackFormater == null)
            {
                this.m_IDataSetPackFormater = new DataSetFormater();
                return;
            }
            this.m_IDataSetPackFormater = AIDataSetPackFormater;
        }

        public ExDataSet(string ADataSetName, IDataSetPackerFormatter AIDataSetPackFormater)
            : this(AIDataSetPackFormater)
        {
            // An empty name keeps the DataSet default name.
            if (!ADataSetName.Equals(string.Empty))
            {
                this.DataSetName = ADataSetName;
            }
        }

        /// <summary>
        /// 将DataSet数据写入XML，剪除Schema部分.20110312
        /// </summary>
        /// <returns></returns>
        public string ExDataConvertToXml()
        {
            // Produces <Root><Table Name="..."><DataRow Col="value" .../></Table></Root>. For
            // example, a row with Id=1 and a DBNull Name becomes <DataRow Id="1" />, because
            // DBNull columns are omitted. The schema is not written.
            string tmpResult = string.Empty;
            MemoryStream tmpMemoryStream = new MemoryStream();
            XmlWriter tmpXmlWriter = XmlWriter.Create(tmpMemoryStream);
            tmpXmlWriter.Flush();
            //根以头部开始
            tmpXmlWriter.WriteStartElement("Root");

            //循环输出DataTable数据
            for (int i = 0; i < Tables.Count; i++)
            {
                //表的开始
                tmpXmlWriter.WriteStartElement("Table");
                ExDataTable exDataTable = (ExDataTable)this.Tables[i];

                //输出表名
                tmpXmlWriter.WriteAttributeString("Name", exDataTable.TableName);

                //输出DataTable的Xml数据
                exDataTable.ExDataConvertToXml();

                #region 输出DataTable的正文内容
                if (exDataTable.Rows.Count > 0)
                {
                    for (int j = 0; j < exDataTable.Rows.Count; j++)
                    {
                        // Deleted rows are skipped; reading their Current version would throw.
                        if (exDataTable.Rows[j].RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        tmpXmlWriter.WriteStartElement("DataRow");
                        DataRow dataRow = exDataTable.Rows[j];

                        //循环输出字段值.
                        for (int k = 0; k < exDataTable.Columns.Count; k++)
                        {
                            if (!Convert.IsDBNull(dataRow[k, DataRowVersion.Current]))
                            {
                                tmpXmlWriter.WriteAttributeString(exDataTable.Columns[k].ColumnName, dataRow[k, DataRowVersion.Current].ToString());
                            }
                        }
                        tmpXmlWriter.WriteEndElement();//Row的结束
                    }
                }
                #endregion 输出DataTable的正文内容

                tmpXmlWriter.WriteEndElement();//表的结束
            }

            //结束
            tmpXmlWriter.WriteEndElement();//根的结束
            tmpXmlWriter.Close();

            #region 转为string字符串
            // The writer is closed first so everything is flushed into the stream;
            // XmlWriter.Create writes UTF-8 by default, which is why the bytes are decoded as
            // UTF-8.
            byte[] t_ByteArr = tmpMemoryStream.ToArray();
            tmpResult = Encoding.UTF8.GetString(t_ByteArr);
            #endregion 转为string字符串

            return tmpResult;
        }

        /// <summary>
        /// 从Xml字符串载入数据.
        /// </summary>
        /// <param name="AXmlData"></param>
        /// <returns></returns>
        public bool LoadXmlData(string AXmlData)
        {
            // Reads the layout written by ExDataConvertToXml into tables that already exist. Null
            // or empty input returns false with the data untouched.
            bool blnResult = false;
            if (string.IsNullOrEmpty(AXmlData))
            {
                return blnResult;
            }
            else
            {
                AXmlData = AXmlData.Trim();
            }

            #region 将字符串转为二进制
            byte[] t_ByteArr = StringHelper.ToByteArray(AXmlData);
            #endregion 将字符串转为二进制

            MemoryStream tmpMemoryStream = new MemoryStream(t_ByteArr);
            XmlReader tmpXmlReader = XmlReader.Create(tmpMemoryStream);

            // Clears rows in all tables but keeps their schema, since rows are matched to existing
            // columns by name.
            this.Clear();
            try
            {
                while (tmpXmlReader.Read())
                {
                    #region 读入表数据
                    // Each named table must already be in the set; only IOException and
                    // XmlException become false, and any other exception propagates after the
                    // finally block.
                    if (tmpXmlReader.NodeType == XmlNodeType.Element
                        && tmpXmlReader.Name.Equals("Table", StringComparison.OrdinalIgnoreCase))
                    {
                        #region 检查Table属性.
                        if (tmpXmlReader.HasAttributes)
                        {
                            string tableName = tmpXmlReader.GetAttribute("Name");
                            ExDataTable dt = (ExDataTable)Tables[tableName];
                            dt.Clear();

                            // A self-closing <Table/> has no rows, so the inner loop is skipped.
                            bool isEmptyTable = tmpXmlReader.IsEmptyElement;
                            // Rows are written as empty elements with no end tag, so the first
                            // EndElement seen here is </Table>.
                            while (!isEmptyTable && tmpXmlReader.Read())
                            {
                                //读表中行数据.
                                if (tmpXmlReader.NodeType == XmlNodeType.Element
                                    && tmpXmlReader.Name.Equals("DataRow", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (tmpXmlReader.HasAttributes)
                                    {
                                        DataRow br = dt.NewRow();
                                        for (int c = 0; c < dt.Columns.Count; c++)
                                        {
                                            string value = tmpXmlReader.GetAttribute(dt.Columns[c].ColumnName);
                                            if (value != null)
                                            {
                                                // The attribute string is assigned to the column,
                                                // and the DataRow converts it to the column's type;
                                                // missing attributes leave the column default.
                                                br[dt.Columns[c].ColumnName] = value;
                                            }
                                        }
                                        dt.Rows.Add(br);
                                    }
                                }
                                else if (tmpXmlReader.NodeType == XmlNodeType.EndElement)
                                {
                                    break;
                                }
                            }
                            // Loaded rows become Unchanged, so a following Delta does not include
                            // them.
                            dt.AcceptChanges();
                        }
                        #endregion 检查Table属性.
                    }
                    #endregion 读入表数据

                    #region 读入所有表完成
                    else if (tmpXmlReader.NodeType == XmlNodeType.EndElement
                        && tmpXmlReader.Name.Equals("Root", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    #endregion 读入所有表完成
                }
                blnResult = true;
            }
            catch (IOException)
            {
                blnResult = false;
                return blnResult;
            }
            catch (XmlException)
            {
                blnResult = false;
                return blnResult;
            }
            finally
            {
                tmpMemoryStream.Close();
                tmpXmlReader.Close();
                // Runs on success and on failure, so whatever was loaded is accepted either way.
                AcceptChanges();
            }
            return blnResult;
        }

        /// <summary>
        /// Hides DataSet.ReadXml rather than overriding it, so a call through a DataSet reference
        /// reaches the base method. It reads into a temporary set and adds a copy of each table as
        /// a new ExDataTable; existing tables are kept, and a name already present makes Tables.Add
        /// throw.
        /// </summary>
        public XmlReadMode ReadXml(string fileName, XmlReadMode mode)
        {
            XmlReadMode tmpXmlReadMode = mode;

            DataSet tmpData = new DataSet();
            tmpXmlReadMode = tmpData.ReadXml(fileName, mode);
            try
            {
                if (tmpData.Tables.Count > 0)
                {
                    for (int i = 0; i < tmpData.Tables.Count; i++)
                    {
                        ExDataTable tmpExDataTable = new ExDataTable((IDataPackerFormatter)null);
                        
                        //这里使用自定义copy,不加会发生错误.20070630.
                        tmpExDataTable.CustomCopy(tmpData.Tables[i]);

                        tmpExDataTable.TableName=tmpData.Tables[i].TableName;
                        this.Tables.Add(tmpExDataTable);
                    }
                }
            }
            finally
            {
                tmpData.Dispose();
            }
            return tmpXmlReadMode;
        }

        /// <summary>
        /// 该方法返回一个布尔值，如果读取取数据成功完成,则返回True,否者返回False.
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            // A set with no tables throws. Every exception, including that one, is rethrown as a
            // plain Exception with only the original message, so the original type and stack trace
            // are lost.
            bool tmpResult = false;
            try
            {
                if (this.Tables.Count > 0)
                {
                    //调用虚方法,执行相应的序列化通信.
                    tmpResult = GetList();
                }
                else
                {
                    tmpResult = false;
                    throw new Exception("Table count is 0 !");
                }
            }
            catch (Exception objEx)
            {
                tmpResult = false;
                throw new Exception(objEx.Message);//处理异常
            }
            return tmpResult;
        }

        /// <summary>
        /// 虚方法,逐个载入表数据,子类可重写该方法.
        /// </summary>
        /// <returns></returns>
        protected virtual bool GetList()
        {
            // Calls Load on each table in index order through the ExDataTable indexer.
            bool blnResult = false;
            for (int tableIndex = 0; tableIndex < this.Tables.Count; tableIndex++)
            {
                this[tableIndex].Load();
            }
            return blnResult;
        }

        /// <summary>
        /// Returns null when the parameter check on AData fails; otherwise it returns a new set
        /// filled through the Vdata setter.
        /// </summary>
        public static ExDataSet SetData(byte[] AData)
        {
            ExDataSet tmpResult = null;
            if (CCommonOperation.CheckMethodParameters(AData))
            {
                tmpResult = new ExDataSet();
                tmpResult.Vdata = AData;
            }
            return tmpResult;
        }
    }
}
