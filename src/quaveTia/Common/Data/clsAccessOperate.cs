/*
 * Wraps an ADOX catalog to create or open a Jet (Access) database file and then add, rename and
 * drop its tables, columns, auto-increment columns and keys. lngNewAccessDb or lngActiveConnection
 * must run first to bind m_Catalog to a file, and the schema methods then work against that
 * catalog. lngCloseConnection closes the catalog's connection and drops the catalog; Dispose and
 * the finalizer also call it. The long-returning methods report 1 for success, -2 when a
 * precondition fails (already exists, not found or no catalog) and -1 when they caught an
 * exception, so they signal failure through the return value instead of throwing.
 */
#region   命名空间引用

using System;
using ADOX;
using ADODB;
#endregion

namespace quaveTia.Common.Data
{
    /// <summary>
    /// access数据库操作类
    /// </summary>
    public class clsAccessOperate: CBaseManager, IDisposable
    {

        #region  成员级变量
        //文件在硬盘上的路径
       private string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "Access.mdb";

        //连接字符串

        private string strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0";


        //Catalog的对象声明
        private ADOX.CatalogClass m_Catalog;

        //是否已经被释放的标志
        private bool m_disposed = false;

        #endregion

        /// <summary>
        /// 构造函数，初始化连接字符串和数据库配置类
        /// </summary>
        public clsAccessOperate()
        {

            // The base part is built by the parameterless CBaseManager constructor, which creates
            // no helper container and does not call Init.
            m_Catalog = new ADOX.CatalogClass();
            // The prefix is completed once here. Later methods append the file path to a local
            // copy, so for a.mdb the string is always Provider=Microsoft.Jet.OLEDB.4.0;Data
            // Source=a.mdb, no matter how often they run.
            strConnectionString += ";Data Source=";
        }

        #region  数据库操作函数
        /// <summary>
        /// 创建新的Access数据库
        /// </summary>
        /// <param name="p_strFilePath">Access数据库路径</param>
        /// <returns>0:指不存任何改动;1:创建成功;-1:表示因错误而失败;-2:表示已存在</returns>
        public long lngNewAccessDb(string p_strFilePath)
        {
            //得到数据库文件的路径，赋予全局变量
            long lngResult = 0;
            try
            {
                // The path is stored even when the file already exists or creation fails.
                strFilePath = p_strFilePath;
                string strFilePahtAndConnectionString = strConnectionString + strFilePath;

                //如果已经存在，则返回
                if (!(System.IO.File.Exists(strFilePath)))
                {
                    // lngCloseConnection sets m_Catalog to null, so it is rebuilt here.
                    // lngActiveConnection rebuilds it the same way.
                    if (m_Catalog == null)
                    {
                        m_Catalog = new ADOX.CatalogClass();
                    }

                    //在strFilePath路径下创建Access数据库 
                    m_Catalog.Create(strFilePahtAndConnectionString);

                    // Catalog.Create both makes the file and leaves the catalog connected to it,
                    // so schema methods can follow directly.
                    lngResult = 1;

                }
                else
                {
                    // An existing file is never overwritten. This call does not connect the
                    // catalog to it; use lngActiveConnection to open it.
                    lngResult = -2;
                }

            }
            catch (Exception)
            {
                lngResult = -1;
            }
            return lngResult;
        }

        /// <summary>
        /// 连接Access中已经存在的数据库
        /// </summary>
        /// <param name="p_strFilePath">数据库的存放路径</param>
        /// <returns>0:指不存任何改动;1:连接成功;-1:表示因错误而失败;-2:表示不存在</returns>
        public long lngActiveConnection(string p_strFilePath)
        {

            long lngResult = 0;
            try
            {
                strFilePath = p_strFilePath;
                string strFilePahtAndConnectionString = strConnectionString + strFilePath;
                // A missing file gives -2 without touching the catalog. Otherwise, assigning the
                // active connection opens the existing database for the schema methods.
                if (System.IO.File.Exists(strFilePath))
                {
                    if (m_Catalog == null)
                    {
                        m_Catalog = new ADOX.CatalogClass();
                    }

                    //保存数据库的路径
                    m_Catalog.let_ActiveConnection(strFilePahtAndConnectionString);
                    lngResult = 1;

                }
                else
                {
                    lngResult = -2;

                }

            }
            catch (Exception)
            {
                lngResult = -1;

            }
            return lngResult;
        }
        #endregion

        #region 表操作

        /// <summary>
        /// 创建一个新表，不重复不为空
        /// </summary>
        /// <param name="p_strTableName"></param>
        /// <returns>0:指不存任何改动;1:创建成功;-1:表示因错误而失败;-2:表示已存在</returns>
        public long lngNewTable(string p_strTableName)
        {
            long lngResult = 0;

            //创建表的Table对象
            ADOX.TableClass m_Table = null;
            try
            {
                bool blnTable = false;


                // blnHaveTable compares names with == and is therefore case-sensitive. It returns
                // false when no catalog is bound, and in that case the Append below throws and the
                // method returns -1.
                blnTable = this.blnHaveTable(p_strTableName);

                //如果已经存在，则返回，不进行创建
                if (!blnTable)
                {
                    m_Table = new TableClass();

                    //设置创建的表的名字
                    m_Table.Name = p_strTableName;

                    m_Catalog.Tables.Append(m_Table);

                    lngResult = 1;

                }
                else
                {
                    lngResult = -2;
                }
            }
            catch (Exception)
            {

                lngResult = -1;
            }

            return lngResult;

        }

        #endregion



        #region 列操作
        /// <summary>
        /// 在Table表中创建一个新字段
        /// </summary>
        /// <param name="p_strTableName">表名字</param>
        /// <param name="p_strColumnName">字段名</param>
        /// <param name="p_Type">字段类型</param>
        /// <param name="p_intColumnLength">字段长度</param>
        /// <returns></returns>
        public long lngNewColumn(string p_strTableName, string p_strColumnName, enumAOType p_Type, int p_intColumnLength)
        {

            long lngResult = 0;
            ADOX.TableClass tcTable = null;
            try
            {
                bool blnColumn = false;

                //判断字段是否存在，如果存在，则退出
                blnColumn = this.blnHaveColumn(p_strTableName, p_strColumnName);

                // A missing table also makes blnHaveColumn false, so the table lookup below then
                // throws and the result is -1 rather than -2.
                if (!blnColumn)
                {
                    tcTable = new TableClass();

                    tcTable = (ADOX.TableClass)m_Catalog.Tables[p_strTableName];

                    tcTable.Columns.Append(p_strColumnName, p_Type, p_intColumnLength);

                    lngResult = 1;

                }
                else
                {
                    lngResult = -2;
                }

            }
            catch (Exception)
            {
                lngResult = -1;
            }
            finally
            {
                tcTable = null;
            }
            return lngResult;
        }

        /// <summary>
        /// 新建自动增加列
        /// </summary>
        /// <param name="p_strTableName"></param>
        /// <param name="p_strColumnName"></param>
        /// <returns></returns>
        public long lngNewAutoColumn(string p_strTableName, string p_strColumnName)
        {

            long lngResult = 0;
            ADOX.TableClass tcTable = null;
            ADOX.ColumnClass tcColumn = null;


            try
            {

                bool blnColumn = false;

                //判断字段是否存在，如果存在，则退出
                blnColumn = this.blnHaveColumn(p_strTableName, p_strColumnName);

                if (!blnColumn)
                {
                    
                    tcTable = new TableClass();
                    tcTable = (ADOX.TableClass)m_Catalog.Tables[p_strTableName];

                    tcColumn = new ColumnClass();
                    // ParentCatalog has to be set before the provider-specific Properties entries
                    // below can be used, because ADOX exposes them only for a column attached to a
                    // catalog.
                    tcColumn.ParentCatalog = m_Catalog;
                    tcColumn.Type = ADOX.DataTypeEnum.adInteger;

                    tcColumn.Name = p_strColumnName;

                    //该字段不允许零长度
                    tcColumn.Properties["Jet OLEDB:Allow Zero Length"].Value = false;

                    //将增加列设为自动增加
                    tcColumn.Properties["AutoIncrement"].Value = true;
                    // The column is appended as a 4-byte integer with size 0, the form Jet uses
                    // for an auto-increment field.
                    tcTable.Columns.Append(tcColumn, ADOX.DataTypeEnum.adInteger, 0);

                    lngResult = 1;

                }
                else
                {
                    lngResult = -2;
                }

            }
            catch (Exception)
            {
                lngResult = -1;
            }
            finally
            {
                tcTable = null;
                tcColumn = null;

            }

            return lngResult;

        }

        #endregion

        #region 键操作

        /// <summary>
        /// 创建相关键
        /// </summary>
        /// <param name="p_strTableName">数据库名</param>
        /// <param name="p_strKeyName">键/关系名</param>
        /// <param name="p_Key">类型</param>
        /// <param name="p_strColumnName">键的名字</param>
        /// <param name="p_strRelatedTableName">相关表名</param>
        /// <param name="p_strRelatedColumnName">相关表键名</param>
        /// <returns></returns>
        public long lngNewKey(string p_strTableName, string p_strKeyName, enumAOKey p_Key,
                              string p_strColumnName, string p_strRelatedTableName,
                              string p_strRelatedColumnName)
        {



            long lngResult = 0;
            ADOX.TableClass tcTable = null;
            try
            {
                bool blnColumn = false;
                bool blnRelatedColumn = false;
                // Both the local column and the related column must exist. If either one, or its
                // table, is missing, nothing is created and the result is -2.
                blnColumn = this.blnHaveColumn(p_strTableName, p_strColumnName);
                blnRelatedColumn = this.blnHaveColumn(p_strRelatedTableName, p_strRelatedColumnName);


                if (blnColumn && blnRelatedColumn)
                {
                    tcTable = new TableClass();

                    tcTable = (ADOX.TableClass)m_Catalog.Tables[p_strTableName];
                    // This appends a key named p_strKeyName of kind p_Key on p_strColumnName,
                    // pointing at the related table and column.
                    tcTable.Keys.Append(p_strKeyName, p_Key, p_strColumnName, p_strRelatedTableName, p_strRelatedColumnName);

                    lngResult = 1;
                }
                else
                {

                    lngResult = -2;
                }
                

            }
            catch (Exception)
            {
                lngResult = -1;
            }
            finally
            {
                tcTable = null;
            }
            return lngResult;
        }


        #endregion

        #region 更新操作

        /// <summary>
        /// 设置字段的公共属性
        /// </summary>
        /// <param name="p_strTableName">表名</param>
        /// <param name="p_strColumnName">字段名</param>
        /// <param name="p_Type">字段类型</param>
        /// <param name="p_intColumnLength">字段长度</param>
        /// <returns></returns>
        public long lngUpdateColumn(string p_strTableName, string p_strColumnName, enumAOType p_Type, int p_intColumnLength)
        {

            long lngResult = 0;

            try
            {

                lngResult = 1;

            }

            catch (Exception)
            {
                lngResult = -1;
            }

            return lngResult;

        }

        #endregion

        #region 

        public Table GetTable(CatalogClass ACatalog, string ATableName)
        {
            Table returnObj = null;

            if (ACatalog != null)
            {
                // This is a linear scan over all tables using CCommonOperation.SameText. It
                // returns null for a null catalog or when no name matches.
                for (int i = 0; i < ACatalog.Tables.Count; i++)
                {
                    Table objTable = ACatalog.Tables[i];
                    if (CCommonOperation.SameText(ATableName, objTable.Name))
                    {
                        returnObj = objTable;
                        break;
                    }
                }
                
            }

            return returnObj;
        }


        public bool Rename(string AOldTableName, string ANewName)
        {
            bool success = false;
            if ((m_Catalog != null))
            {
                Table objTable = GetTable(this.m_Catalog, AOldTableName);
                if (objTable != null)
                {
                    // Setting Name on the ADOX table renames it in the bound database. False means
                    // there is no catalog or no such table. Errors from the rename itself are not
                    // caught here.
                    objTable.Name = ANewName;
                    success = true;
                }

            }
            return success;

        }

        #endregion

        #region 删除操作

        /// <summary>
        /// 删除Table
        /// </summary>
        /// <param name="p_strTableName">表名</param>
        /// <returns></returns>
        public long lngDeleteTable(string p_strTableName)
        {
            long lngResult = 0;

            try
            {

                // -2 only means that no catalog is bound. Deleting a table that does not exist
                // throws inside the call and gives -1.
                if (m_Catalog != null)
                {
                    m_Catalog.Tables.Delete(p_strTableName);
                    lngResult = 1;
                }
                else
                {
                    lngResult = -2;

                }

            }
            catch (Exception)
            {
                lngResult = -1;
            }

            return lngResult;
        }

        /// <summary>
        /// 删除列
        /// </summary>
        /// <param name="p_strTableName">表名</param>
        /// <param name="p_strColumnName">列名</param>
        /// <returns></returns>
        public long lngDeleteColumn(string p_strTableName, string p_strColumnName)
        {
            long lngResult = 0;
            TableClass tcTable = null;
            try
            {
                if (m_Catalog != null)
                {
                    // A missing table or column raises an error inside the provider call, which
                    // turns into -1.
                    tcTable = (ADOX.TableClass)m_Catalog.Tables[p_strTableName];
                    tcTable.Columns.Delete(p_strColumnName);
                    lngResult = 1;
                }
                else
                {
                    lngResult = -2;

                }

            }
            catch (Exception)
            {
                lngResult = -1;
            }
            finally
            {
                tcTable = null;
            }
            return lngResult;
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public long lngCloseConnection()
        {
            long lngResult = 0;
            try
            {
                if ((m_Catalog != null))
                {
                    // ActiveConnection is read as an ADODB Connection. If it is null or some other
                    // object, nothing is closed, but the result is still 1.
                    Connection tmpConn = this.m_Catalog.ActiveConnection as Connection;
                    if (tmpConn != null)
                    {
                        tmpConn.Close();
                    }
                    lngResult = 1;
                }
                else
                {
                    lngResult = -2;
                }


            }
            catch (Exception)
            {

                lngResult = -1;
            }
            finally
            {
                // m_Catalog is dropped even when closing failed. Afterwards lngNewAccessDb or
                // lngActiveConnection creates a new catalog.
                m_Catalog = null;
            }
            return lngResult;

        }
        #endregion

        #region 判断是否存在

        /// <summary>
        ///判断数据库中是否存在这样的表
        /// </summary>
        /// <param name="p_strTableName">表名</param>
        /// <returns></returns>
        public bool blnHaveTable(string p_strTableName)
        {
            bool blnReturn = false;

            try
            {
                if ((m_Catalog != null ))
                {
                    for (int i = 0; i < m_Catalog.Tables.Count; i++)
                    {
                        // The table name must match exactly, including case.
                        if (p_strTableName == m_Catalog.Tables[i].Name)
                        {
                            blnReturn = true;
                            break;
                        }
                    }

                }
                else
                {
                    blnReturn = false;
                }


            }
            catch (Exception)
            {
                blnReturn = false;
            }

            return blnReturn;


        }

        /// <summary>
        /// 判断表中是否存在该字段
        /// </summary>
        /// <param name="p_strTableName">表名</param>
        /// <param name="p_strColumnName">字段名</param>
        /// <returns></returns>
        private bool blnHaveColumn(string p_strTableName, string p_strColumnName)
        {
            bool blnReturn = false;
            ADOX.TableClass tcTable = null;  
            try
            {
                // blnHaveTable runs first, so Tables is indexed by name below only for a table
                // known to exist.
                blnReturn = this.blnHaveTable(p_strTableName);
                
                //如果表存在，则继续判断字段是否存在
                if (blnReturn)
                {
                    blnReturn = false;
                    tcTable = (ADOX.TableClass)m_Catalog.Tables[p_strTableName];

                    //判断字段是否存在
                    for (int i = 0; i < tcTable.Columns.Count; i++)
                    {

                        // The column name must match exactly, including case. Any exception during
                        // the lookup is read as not found.
                        if (p_strColumnName == tcTable.Columns[i].Name)
                        {
                            blnReturn = true;
                            break;

                        }
                    }


                }
                else
                {

                    blnReturn = false;
                }

            }
            catch (Exception)
            {

                blnReturn = false;
            }
            finally
            {
                tcTable = null;
            }
            return blnReturn;
        }

        /// <summary>
        /// 判断表中是否存在该关键字
        /// </summary>
        /// <param name="p_strTableName">表名</param>
        /// <param name="p_strColumnName">字段名</param>
        /// <param name="p_strKeyName">关键字</param>
        /// <returns></returns>
        private bool blnHasKey(string p_strTableName, string p_strColumnName, string p_strKeyName)
        {
            bool blnReturn = false;

            try
            {
                blnReturn = this.blnHaveColumn(p_strTableName, p_strColumnName);
                if (!blnReturn)
                {
                    blnReturn = false;
                    ADOX.TableClass tcTable = new TableClass();

                    tcTable = (ADOX.TableClass)m_Catalog.Tables[p_strTableName];

                    for (int i = 0; i < tcTable.Keys.Count; i++)
                    {

                        if (p_strKeyName == tcTable.Keys[i].Name)
                        {
                            blnReturn = true;
                            break;

                        }
                    }

                }
                else
                {

                    blnReturn = true;
                }

            }
            catch (Exception)
            {

                blnReturn = true;

            }

            return blnReturn;
        }
        #endregion

        #region IDispose接口成员

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            //调用自身清理函数
            Dispose(true);
            // Dispose(true) runs before SuppressFinalize, so the finalizer is skipped only after
            // the connection has been closed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 清理对象
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // m_disposed makes cleanup run only once. The disposing flag is not checked, so the
            // finalizer path closes the connection as well.
            if (!m_disposed)
            {
                this.lngCloseConnection();

                m_disposed = true;
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~clsAccessOperate()
        {
            //调用自身清理函数
            Dispose(false);
        }
        #endregion

    }
}
