/*
 * Extends DataTable so a table can travel as bytes through a pluggable packer. Beside it sits a
 * side table that lists which column of which keyed row changed, stored as the named byte property
 * ModifiedFields. GetChanges and CustomCopy rebuild rows with their Added, Deleted or Modified
 * state and original values intact, and fill that list. GetModifiedField and GetInsertField then
 * turn rows into OleDb parameters. The list must be built by CreateModifiedFieldInfo, GetChanges,
 * CustomCopy, AddProperty or an unpack before GetModifiedField returns anything. Other members
 * import rows and schemas, write and read attribute-style XML, and derive IDs and sequence numbers
 * from column aggregates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Collections;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace quaveTia.Common.Data {
    public partial class ExDataTable : DataTable {
        #region private Member
        /// <summary>
        /// Packs and unpacks this table for Vdata, Delta and GetChangeData. Every constructor path
        /// assigns it, and a new DataPackerFormater is used when no formatter or a null one is
        /// passed.
        /// </summary>
        private IDataPackerFormatter m_IDataPackFormater;
        /// <summary>
        /// Holds the byte array from the most recent Vdata or Delta get or set; each such access
        /// overwrites it.
        /// </summary>
        protected byte[] m_bytOriginalityDataArr;
        /// <summary>
        /// Side table with columns m_fk (row key) and m_col (column index), one row per changed
        /// cell. It is created lazily by the setters, AddProperty or CreateModifiedFieldInfo, and
        /// read by GetModifiedField.
        /// </summary>
        private ExDataTable m_ModifiedFieldTable;

        /// <summary>
        /// Named byte-array properties that travel with the table, including the packed
        /// ModifiedFields side table; created on first use through PropertyManager.
        /// </summary>
        private CDataPropertyManager m_PropertyManager;
        #endregion private Member

        #region public Property
        /// <summary>
        /// The getter packs every row (ds_All). The setter replaces the contents from packed bytes
        /// and, when the unpack result is positive, reloads the side table from the ModifiedFields
        /// property so GetModifiedField works on the received data.
        /// </summary>
        public Byte[] Vdata {
            get {
                // this cannot be passed by ref, so a local copy of the reference is handed to the
                // formatter; anything the formatter assigns back to that local is discarded.
                ExDataTable tmpTable = this;
                m_bytOriginalityDataArr = this.m_IDataPackFormater.DataPack(ref tmpTable, EditState.ds_All);
                return m_bytOriginalityDataArr;
            }
            set {
                m_bytOriginalityDataArr = value;
                ExDataTable tmpTable = this;
                lngOPResult = this.m_IDataPackFormater.lngDataUnPack(m_bytOriginalityDataArr, ref tmpTable);
                // A result of zero or less (lngOPResult starts at -1) leaves the side table with
                // whatever it held before.
                if (lngOPResult > (long)0) {
                    if (m_ModifiedFieldTable == null) {
                        m_ModifiedFieldTable = GetModifiedFieldTable();
                    }
                    m_ModifiedFieldTable.Vdata = this.PropertyManager.GetPropertyValue("ModifiedFields");
                }
            }
        }

        /// <summary>
        /// Same as Vdata except that the getter packs only changed rows (ds_AllChanged); the setter
        /// unpacks exactly as Vdata's does.
        /// </summary>
        public virtual Byte[] Delta {
            get {
                ExDataTable tmpTable = this;
                this.m_bytOriginalityDataArr = this.m_IDataPackFormater.DataPack(ref tmpTable, EditState.ds_AllChanged);
                return this.m_bytOriginalityDataArr;
            }
            set {
                m_bytOriginalityDataArr = value;
                ExDataTable tmpTable = this;
                lngOPResult = this.m_IDataPackFormater.lngDataUnPack(m_bytOriginalityDataArr, ref tmpTable);
                if (lngOPResult > (long)0) {
                    if (this.m_ModifiedFieldTable == null) {
                        m_ModifiedFieldTable = GetModifiedFieldTable();
                    }
                    m_ModifiedFieldTable.Vdata = this.PropertyManager.GetPropertyValue("ModifiedFields");
                }
            }
        }

        protected CDataPropertyManager PropertyManager {
            get {
                if (m_PropertyManager == null) {
                    m_PropertyManager = new CDataPropertyManager();
                }
                return m_PropertyManager;
            }
        }
        #endregion public Property

        /// <summary>
        /// Error holder for the catch blocks below: CreateModifiedFieldInfo, CustomCopy and the
        /// string LoadXmlData record failures here instead of throwing.
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();
        protected ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);

        /// <summary>
        /// Result of the last unpack; only a positive value makes the Vdata and Delta setters
        /// reload the side table.
        /// </summary>
        private long lngOPResult = -1;

        #region Constructor

        public ExDataTable() {
            m_IDataPackFormater = new DataPackerFormater();
        }
        public ExDataTable(IDataPackerFormatter AIDataPackFormater) {
            if (AIDataPackFormater == null) {
                m_IDataPackFormater = new DataPackerFormater();
            } else {
                m_IDataPackFormater = AIDataPackFormater;
            }
        }
        public ExDataTable(String ATableName)
            : this(ATableName, null) {
        }
        /// <summary>
        /// ATableName must not be null, since Equals is called on it. An empty name leaves the
        /// default TableName.
        /// </summary>
        public ExDataTable(String ATableName, IDataPackerFormatter AIDataPackFormater)
            : this(AIDataPackFormater) {
            if (ATableName.Equals(String.Empty) == false) {
                this.TableName = ATableName;
            }
        }
        #endregion Constructor

        #region Method for create exdatatable

        /// <summary>
        /// Builds a table from packed bytes through the Vdata setter, using the default formatter.
        /// Returns null when CCommonOperation.CheckMethodParameters rejects AData.
        /// </summary>
        public static ExDataTable SetData(Byte[] AData) {
            ExDataTable empTable = null;

            if (CCommonOperation.CheckMethodParameters(new object[] { AData })) {
                empTable = new ExDataTable();
                empTable.Vdata = AData;
            }

            return empTable;
        }
        #endregion Method for create exdatatable

        #region protected method
        public Byte[] GetAttachData() {
            return this.PropertyManager.GetAllDataProperty();
        }

        public void SetAttachData(Byte[] AData) {
            this.PropertyManager.SetDataProperty(AData);
        }

        public Byte[] GetDataPropertyValue(string AName) {
            return this.PropertyManager.GetPropertyValue(AName);
        }

        /// <summary>
        /// Besides storing the property, a ModifiedFields entry is unpacked straight into the side
        /// table, so a packed change list received here is usable by GetModifiedField at once. The
        /// name is matched with CCommonOperation.StringEquals.
        /// </summary>
        public void AddProperty(string AName, Byte[] AData) {
            this.PropertyManager.AddProperty(AName, AData);

            if (CCommonOperation.StringEquals("ModifiedFields", AName)) {
                if (m_ModifiedFieldTable == null) {
                    m_ModifiedFieldTable = new ExDataTable();
                }
                m_ModifiedFieldTable.Vdata = AData;
            }

        }

        public void RemoveProperty(string AName) {
            this.PropertyManager.RemoveProperty(AName);
        }

        public Boolean FindProperty(string AName) {
            return this.PropertyManager.FindProperty(AName);
        }

        /// <summary>
        /// Rebuilds the side table from rows now in Modified state, adding one entry per column
        /// whose Original and Current values differ by object.Equals, then stores it as the
        /// ModifiedFields property. The first primary key column supplies m_fk. Example: a Modified
        /// row with key 7 whose columns 2 and 5 changed adds (7,2) and (7,5).
        /// </summary>
        public void CreateModifiedFieldInfo() {

            DataRow dtr = null;
            if (m_ModifiedFieldTable == null) {
                m_ModifiedFieldTable = GetModifiedFieldTable();
            } else {
                // Reusing the table means old entries are cleared, so each call reflects only the
                // present edits.
                m_ModifiedFieldTable.Clear();
            }

            try {

                for (int index = 0; index < Rows.Count; index++) {
                    dtr = Rows[index];
                    if (dtr.RowState == DataRowState.Modified) {
                        for (int i = 0; i < this.Columns.Count; i++) {
                            if (object.Equals(dtr[i, DataRowVersion.Original], dtr[i, DataRowVersion.Current]) == false) {
                                DataRow r = m_ModifiedFieldTable.NewRow();
                                // With no primary key, PrimaryKey[0] throws and the catch below
                                // runs.
                                r["m_fk"] = dtr[this.PrimaryKey[0].ColumnName];
                                r["m_col"] = i;
                                m_ModifiedFieldTable.Rows.Add(r);
                                r.AcceptChanges();
                            }
                        }

                    }
                }
                // The property is written only when something changed, so an older ModifiedFields
                // property stays in place when no cell differs.
                if (m_ModifiedFieldTable.Rows.Count > 0) {
                    this.AddProperty("ModifiedFields", m_ModifiedFieldTable.Vdata);
                }
            } catch (Exception err) {
                // On any failure this table's rows and columns are discarded, and the error is
                // recorded rather than rethrown.
                this.Rows.Clear();
                this.Columns.Clear();
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", err.Message, err, ref m_ErrorObj);
            }
        }

        /// <summary>
        /// Builds an empty side table: m_fk, a long, holds the row key and m_col, an int, holds the
        /// column index.
        /// </summary>
        public ExDataTable GetModifiedFieldTable() {
            ExDataTable tmpTable = new ExDataTable();

            tmpTable = new ExDataTable();
            tmpTable.Columns.Add("m_fk", typeof(long));
            tmpTable.Columns.Add("m_col", typeof(int));

            return tmpTable;
        }

        /// <summary>
        /// Turns the side-table entries for one key into OleDb parameters named after the changed
        /// columns, carrying ARow's current values. m_col indexes ARow's table, so ARow must have
        /// the column order the entries were recorded with. Example: entries (5,2) and (5,4) with
        /// AKey 5 give two parameters, for columns 2 and 4. An empty side table, or no matching
        /// entry, yields an empty array.
        /// </summary>
        public IDataParameter[] GetModifiedField(DataRow ARow, long AKey) {
            List<IDataParameter> parArr = new List<IDataParameter>();
            // The filter reads, for example, m_fk = 5; the key is a long, so no quoting is needed.
            string strFilter = string.Format("{0} = {1}", "m_fk", AKey.ToString());
            if (m_ModifiedFieldTable != null && m_ModifiedFieldTable.Rows.Count > 0) {
                DataRow[] rows = m_ModifiedFieldTable.Select(strFilter);
                if (rows.Length > 0) {
                    int seq;
                    IDataParameter par;
                    foreach (DataRow r in rows) {
                        seq = ExConvert.ToInt32(r["m_col"]);
                        par = new OleDbParameter();
                        par.ParameterName = ARow.Table.Columns[seq].ColumnName;
                        par.Value = ARow[seq, DataRowVersion.Current];
                        parArr.Add(par);
                    }
                }
            }
            return parArr.ToArray();
        }

        /// <summary>
        /// Builds one OleDb parameter per column of ARow's table except ARID_Name, with current
        /// values and a DbType looked up by the lowercased .NET type name, for example int32 for
        /// Int32. A type missing from that map throws KeyNotFoundException from the dictionary
        /// indexer.
        /// </summary>
        public IDataParameter[] GetInsertField(DataRow ARow, string ARID_Name) {
            List<IDataParameter> parArr = new List<IDataParameter>();
            Dictionary<string, DbType> DataTypeTable = CCommonOperation.GetDataTableTypeTable();

            IDataParameter par;
            foreach (DataColumn dc in ARow.Table.Columns) {
                if (CCommonOperation.StringEquals(dc.ColumnName, ARID_Name) == false) {
                    par = new OleDbParameter();
                    par.ParameterName = dc.ColumnName;
                    par.Value = ARow[dc, DataRowVersion.Current];
                    par.DbType = DataTypeTable[dc.DataType.Name.ToLower()];
                    // DateTime columns are sent with the String type instead.
                    if (par.DbType == DbType.DateTime) {
                        par.DbType = DbType.String;
                    }
                    parArr.Add(par);
                }
            }
            return parArr.ToArray();
        }

        /// <summary>
        /// Replaces this table's schema and rows with a copy of ASourceTable that keeps each row's
        /// state and original values, and records changed cells in a new ModifiedFields property.
        /// Only column names and types are copied, and only the first primary key column.
        /// </summary>
        public void CustomCopy(DataTable ASourceTable) {
            DataRow tmpDtr = null;
            DataRow curDtr = null;
            // Collects changed cells for the whole copy; it becomes the ModifiedFields property at
            // the end.
            ExDataTable tmpModifiedFieldTable = GetModifiedFieldTable();

            try {
                this.Rows.Clear();
                this.Columns.Clear();

                if (ASourceTable != null) {
                    this.TableName = ASourceTable.TableName;
                    for (int i = 0; i < ASourceTable.Columns.Count; i++) {
                        this.Columns.Add(ASourceTable.Columns[i].ColumnName, ASourceTable.Columns[i].DataType);
                    }

                    if (ASourceTable.Rows.Count > 0) {
                        for (int index = 0; index < ASourceTable.Rows.Count; index++) {
                            curDtr = ASourceTable.Rows[index];

                            tmpDtr = this.NewRow();
                            // The row is attached first; _CopyModifiedRow then sets its values,
                            // accepts them and reapplies the source state.
                            this.Rows.Add(tmpDtr);
                            if (curDtr.RowState != DataRowState.Unchanged) {
                                _CopyModifiedRow(curDtr, tmpDtr, tmpModifiedFieldTable);
                            }
                            else {
                                // Unchanged rows are copied by position and accepted, so they also
                                // read Unchanged here.
                                _CopyUnChangedRow(curDtr, tmpDtr);
                                tmpDtr.AcceptChanges();
                            }
                        }

                        // The key and the attached properties are carried over only when the
                        // source has rows; an empty source leaves just the columns.
                        if (ASourceTable.PrimaryKey != null && ASourceTable.PrimaryKey.Length > 0) {
                            if (this.PrimaryKey == null || this.PrimaryKey.Length == 0) {
                                DataColumn[] dcArr = new DataColumn[1];
                                // Only the first source key column is used, looked up by name, so
                                // a composite key becomes single-column.
                                dcArr[0] = this.Columns[ASourceTable.PrimaryKey[0].ColumnName];
                                this.PrimaryKey = dcArr;
                            }
                        }

                        if (ASourceTable is ExDataTable) {
                            this.SetAttachData(((ExDataTable)ASourceTable).GetAttachData());
                        }

                        if (tmpModifiedFieldTable.Rows.Count > 0) {
                            this.AddProperty("ModifiedFields", tmpModifiedFieldTable.Vdata);
                        }
                    }
                }

            } catch (Exception err) {
                this.Rows.Clear();
                this.Columns.Clear();
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", err.Message, err, ref m_ErrorObj);
            }
        }

        /// <summary>
        /// Extracts changed rows into a new ExDataTable built by CustomClone, keeping each row's
        /// state and original values and attaching a fresh ModifiedFields list. Returns null when
        /// AEditState is none of the four handled values (for example ds_All) or when no row
        /// matches.
        /// </summary>
        public ExDataTable GetChanges(EditState AEditState) {
            ExDataTable rtn = null;
            System.Data.DataTable tmpChangeTable = null;
            // ds_AllChanged maps to the base GetChanges() with no filter, which covers Added,
            // Modified and Deleted rows.
            if (AEditState == EditState.ds_AllChanged) {
                tmpChangeTable = base.GetChanges();
            } else if (AEditState == EditState.ds_Delete) {
                tmpChangeTable = base.GetChanges(DataRowState.Deleted);
            } else if (AEditState == EditState.ds_Modified) {
                tmpChangeTable = base.GetChanges(DataRowState.Modified);
            } else if (AEditState == EditState.ds_New) {
                tmpChangeTable = base.GetChanges(DataRowState.Added);
            }

            if (tmpChangeTable != null && tmpChangeTable.Rows.Count > 0) {
                // The clone has the same columns in the same order as tmpChangeTable, which
                // _CopyModifiedRow depends on because it copies by index.
                rtn = this.CustomClone();
                ExDataTable tmpModifiedFieldTable = GetModifiedFieldTable();

                DataRow newDtr = null;
                try {
                    foreach (DataRow curDtr in tmpChangeTable.Rows) {
                        if (curDtr.RowState != DataRowState.Unchanged) {
                            newDtr = rtn.NewRow();
                            rtn.Rows.Add(newDtr);
                            _CopyModifiedRow(curDtr, newDtr, tmpModifiedFieldTable);
                        }
                    }
                    // Copies this table's properties over the clone's; the new ModifiedFields list
                    // is then added when any cell changed.
                    rtn.SetAttachData(this.GetAttachData());
                    if (tmpModifiedFieldTable != null && tmpModifiedFieldTable.Rows.Count > 0) {
                        rtn.AddProperty("ModifiedFields", tmpModifiedFieldTable.Vdata);
                    }
                } catch (Exception err) {
                    // Callers see a plain Exception that carries only the original message.
                    throw new Exception(err.Message);
                }
            }
            return rtn;
        }

        /// <summary>
        /// Copies values by index, so the target needs at least as many columns, in the same order.
        /// </summary>
        private void _CopyUnChangedRow(DataRow ASourceRow, DataRow ATargetRow) {
            DataTable tmpDT = ASourceRow.Table;
            for (int i = 0; i < tmpDT.Columns.Count; i++) {
                ATargetRow[i] = ASourceRow[i];
            }
        }

        /// <summary>
        /// Recreates ASourceRow in ATargetRow with the same state. The values written first are
        /// accepted so they become the target's Original version, then the state is rebuilt: Added
        /// through SetAdded, Deleted through Delete, Modified by writing the current values over
        /// the accepted originals. Example: a Modified source with name Original "A" and Current
        /// "B" gives the target "A", accepts it, then writes "B", ending Modified with the same
        /// pair.
        /// </summary>
        private void _CopyModifiedRow(DataRow ASourceRow, DataRow ATargetRow, ExDataTable AModifiedFieldTable) {
            DataTable tmpDT = ASourceRow.Table;
            for (int i = 0; i < tmpDT.Columns.Count; i++) {
                if (!CCommonOperation.SameText(tmpDT.Columns[i].ColumnName, "m_object")) {
                    if (ASourceRow.RowState == DataRowState.Added) {
                        ATargetRow[i] = ASourceRow[i];
                    } else if (ASourceRow.RowState == DataRowState.Deleted) {
                        // A deleted row has no Current version, so only the Original values can be
                        // read.
                        ATargetRow[i] = ASourceRow[i, DataRowVersion.Original];
                    } else if (ASourceRow.RowState == DataRowState.Modified) {
                        // Only Modified rows add entries to the side table; Added and Deleted rows
                        // are carried by their state alone.
                        _MakeModifiedFieldTable(ASourceRow, i, AModifiedFieldTable);
                        ATargetRow[i] = ASourceRow[i, DataRowVersion.Original];
                    }
                }
            }


            // Accepting here makes the copied values the Original version, which the Deleted and
            // Modified branches below rely on.
            ATargetRow.AcceptChanges();
            if (ASourceRow.RowState == DataRowState.Added) {
                ATargetRow.SetAdded();
            } else if (ASourceRow.RowState == DataRowState.Deleted) {
                ATargetRow.Delete();
            } else if (ASourceRow.RowState == DataRowState.Modified) {
                for (int i = 0; i < tmpDT.Columns.Count; i++) {
                    // This pass includes m_object, so a Modified row gets its current value even
                    // though the first pass skipped it; for Added and Deleted rows m_object stays
                    // unset.
                    ATargetRow[i] = ASourceRow[i, DataRowVersion.Current];
                }
            }
        }

        /// <summary>
        /// The key is taken from this table's first primary key column, looked up by name on ARow.
        /// Without a primary key it falls back to the first primary key column of ARow's own table,
        /// then an "m_rid" column, then an "m_id" column, and
        /// throws when none exists. Only columns whose Original and Current values differ by
        /// object.Equals are recorded.
        /// </summary>
        private void _MakeModifiedFieldTable(DataRow ARow, int ACol, ExDataTable AModifiedFieldTable) {
            DataTable tmpDataTable = ARow.Table;
            if (!CCommonOperation.SameText(tmpDataTable.Columns[ACol].ColumnName, "m_object")) {
                if (!object.Equals(ARow[ACol, DataRowVersion.Original], ARow[ACol, DataRowVersion.Current])) {
                    DataRow r = AModifiedFieldTable.NewRow();
                    if (this.PrimaryKey != null && this.PrimaryKey.Length > 0) {
                        r["m_fk"] = ARow[this.PrimaryKey[0].ColumnName];
                    } else if (tmpDataTable.PrimaryKey != null && tmpDataTable.PrimaryKey.Length > 0) {
                        r["m_fk"] = ARow[tmpDataTable.PrimaryKey[0].ColumnName];
                    } else if (tmpDataTable.Columns.Contains("m_rid")) {
                        r["m_fk"] = ARow["m_rid"];
                    } else if (tmpDataTable.Columns.Contains("m_id")) {
                        r["m_fk"] = ARow["m_id"];
                    } else {
                        // In CustomCopy this exception lands in the catch that records the error;
                        // in GetChanges it is rethrown.
                        throw new Exception(string.Format("表{0}没有主键", this.TableName));
                    }
                    r["m_col"] = ACol;
                    AModifiedFieldTable.Rows.Add(r);
                    r.AcceptChanges();
                }
            }
        }


        #endregion protected method


        /// <summary>
        /// Replaces this table with the rows of dtbSource that match p_strFilter, using dtbSource's
        /// schema; an empty filter takes all rows. Returns 1 on success. Returns -1 when dtbSource
        /// is null or anything throws, including a null filter, whose Equals call fails. Imported
        /// rows end Unchanged.
        /// </summary>
        public Int64 GetTable(string p_strFilter, System.Data.DataTable dtbSource) {
            Int64 llngResult = -1;
            DataRow[] drFind = null;
            // Clear runs before the null check, so a null source still empties this table.
            this.Clear();

            try {
                if (dtbSource != null) {

                    if (p_strFilter.Equals(string.Empty)) {
                        drFind = dtbSource.Select();
                    }
                    else {
                        drFind = dtbSource.Select(p_strFilter);
                    }

                    CustomImportRow(dtbSource.Columns, drFind);

                    llngResult = 1;
                }
            }
            catch {
                llngResult = -1;
            }
            return llngResult;
        }

        /// <summary>
        /// Copies only column names and types plus the attached properties into a new table with
        /// the default formatter. Table name, key, constraints and rows are not copied. Returns
        /// null if copying fails.
        /// </summary>
        public ExDataTable CustomClone() {
            ExDataTable rtn = new ExDataTable((IDataPackerFormatter)null);

            try {
                for (int i = 0; i < this.Columns.Count; i++) {
                    rtn.Columns.Add(this.Columns[i].ColumnName, this.Columns[i].DataType);
                }

                rtn.SetAttachData(this.GetAttachData());

            } catch {
                rtn = null;
            }

            return rtn;
        }

        /// <summary>
        /// Replaces the rows with copies of ARows matched by column name, and replaces the whole
        /// schema too when AColumns is non-empty; source columns absent here are skipped.
        /// AcceptChanges then leaves every imported row Unchanged. Any failure empties the table.
        /// </summary>
        public void CustomImportRow(DataColumnCollection AColumns, DataRow[] ARows) {
            DataRow tmpRow = null;
            DataRow tmpSourceRow = null;

            try {
                this.Rows.Clear();

                if (AColumns != null && AColumns.Count > 0) {
                    this.PrimaryKey = null;
                    this.Columns.Clear();

                    for (int i = 0; i < AColumns.Count; i++) {
                        this.Columns.Add(AColumns[i].ColumnName, AColumns[i].DataType);
                    }
                }

                for (int index = 0; index < ARows.Length; index++) {
                    tmpSourceRow = ARows[index];
                    tmpRow = this.NewRow();
                    for (int i = 0; i < tmpSourceRow.Table.Columns.Count; i++) {
                        string strColName = tmpSourceRow.Table.Columns[i].ColumnName;
                        if (this.Columns.Contains(strColName)) {
                            tmpRow[strColName] = tmpSourceRow[strColName];
                        }
                    }

                    this.Rows.Add(tmpRow);
                }

                this.AcceptChanges();
            } catch {
                this.Rows.Clear();
                this.Columns.Clear();
            }
        }

        /// <summary>
        /// Appends one row copied by column name without clearing existing rows; AColumns defines
        /// the schema only when this table has no columns yet. Only the new row is accepted, so
        /// other rows keep their states, but a failure clears the whole table, earlier rows
        /// included.
        /// </summary>
        public void CustomImportRow(DataColumnCollection AColumns, DataRow ARow) {
            DataRow tmpRow = null;
            try {
                if (AColumns != null && AColumns.Count > 0) {
                    if (this.Columns == null || this.Columns.Count == 0) {
                        for (int i = 0; i < AColumns.Count; i++) {
                            this.Columns.Add(AColumns[i].ColumnName, AColumns[i].DataType);
                        }
                    }
                }

                tmpRow = this.NewRow();
                for (int i = 0; i < ARow.Table.Columns.Count; i++) {
                    string strColName = ARow.Table.Columns[i].ColumnName;
                    if (this.Columns.Contains(strColName)) {
                        tmpRow[strColName] = ARow[strColName];
                    }
                }

                this.Rows.Add(tmpRow);

                tmpRow.AcceptChanges();
            } catch {
                this.Rows.Clear();
                this.Columns.Clear();
            }
        }

        public void CustomCreateSchema(DataTable ASchemaTable) {
            
        }

        /// <summary>
        /// Resets the table to no rows and the given column names and types; a null or empty
        /// collection leaves no columns.
        /// </summary>
        public void CustomCreateSchema(DataColumnCollection p_dataColumns) {
            try {
                this.Rows.Clear();
                this.Columns.Clear();

                if (p_dataColumns != null && p_dataColumns.Count > 0) {
                    for (int i = 0; i < p_dataColumns.Count; i++) {
                        this.Columns.Add(p_dataColumns[i].ColumnName, p_dataColumns[i].DataType);
                    }
                }
            } catch {
                this.Rows.Clear();
                this.Columns.Clear();
            }
        }

        /// <summary>
        /// Returns an XML-style string for the rows in one state: Added for ds_New, Deleted for
        /// ds_Delete, Modified for ds_Modified. ds_UnModified and any other value return an empty
        /// string. p_hasFields is used only for deletions.
        /// </summary>
        public string GetChange(Hashtable p_hasFields, EditState p_UpdateStatus) {
            StringBuilder sbRecord = new StringBuilder();
            switch (p_UpdateStatus) {
                case EditState.ds_New:
                    sbRecord = this.GetNewRecord();

                    break;
                case EditState.ds_Delete:
                    sbRecord = this.GetDeletedRecord(p_hasFields);

                    break;
                case EditState.ds_Modified:
                    sbRecord = this.GetUpdateRecord();

                    break;
                case EditState.ds_UnModified:
                    break;
            }
            return sbRecord.ToString();
        }

        /// <summary>
        /// Emits one datarow element per Added row, with an attribute for each non-null column.
        /// Values are escaped with SecurityElement.Escape and wrapped in single quotes; column
        /// names are written as they are. Example: id 3 and name A&amp;B give &lt;datarow id='3'
        /// name='A&amp;amp;B'  /&gt;. With no rows the result is the header plus
        /// &lt;root&gt;&lt;/root&gt;.
        /// </summary>
        private StringBuilder GetNewRecord() {
            StringBuilder sbResult = new StringBuilder(@"<?xml version=""1.0"" encoding=""GB2312""?><root>");
            if (this.Rows.Count > 0) {
                for (int i = 0; i < this.Rows.Count; i++) {
                    DataRow drTemp = this.Rows[i];
                    DataRowState drRowState = drTemp.RowState;
                    switch (drRowState) {
                        case DataRowState.Added:
                            sbResult.Append("<datarow ");
                            for (int j = 0; j < this.Columns.Count; j++) {
                                if (!Convert.IsDBNull(drTemp[j, DataRowVersion.Current])) {
                                    sbResult.Append(this.Columns[j].ColumnName + "=");
                                    sbResult.Append("'" + System.Security.SecurityElement.Escape(drTemp[j, DataRowVersion.Current].ToString()) + "' ");
                                }

                            }
                            sbResult.Append(" />");

                            break;
                    }
                }
                sbResult.Append("</root>");
            } else {
                sbResult.Append("</root>");
            }
            return sbResult;
        }

        /// <summary>
        /// Uses the same layout with Original values, since deleted rows have no Current version. A
        /// non-empty p_hasFields limits the attributes to columns whose names are keys in it; an
        /// empty one includes every non-null column.
        /// </summary>
        private StringBuilder GetDeletedRecord(Hashtable p_hasFields) {
            StringBuilder sbResult = new StringBuilder(@"<?xml version=""1.0"" encoding=""GB2312""?><root>");
            if (this.Rows.Count > 0) {
                for (int i = 0; i < this.Rows.Count; i++) {
                    DataRow drTemp = this.Rows[i];
                    DataRowState drRowState = drTemp.RowState;
                    switch (drRowState) {
                        case DataRowState.Deleted:
                            sbResult.Append("<datarow ");
                            for (int j = 0; j < this.Columns.Count; j++) {
                                if (p_hasFields.Count > 0) {
                                    if (!Convert.IsDBNull(drTemp[j, DataRowVersion.Original]) && p_hasFields.ContainsKey(this.Columns[j].ColumnName)) {
                                        sbResult.Append(this.Columns[j].ColumnName + "=");
                                        sbResult.Append("'" + System.Security.SecurityElement.Escape(drTemp[j, DataRowVersion.Original].ToString()) + "' ");
                                    }
                                }
                                else {
                                    if (!Convert.IsDBNull(drTemp[j, DataRowVersion.Original])) {
                                        sbResult.Append(this.Columns[j].ColumnName + "=");
                                        sbResult.Append("'" + System.Security.SecurityElement.Escape(drTemp[j, DataRowVersion.Original].ToString()) + "' ");
                                    }
                                }
                            }
                            sbResult.Append(" />");

                            break;
                    }
                }
                sbResult.Append("</root>");
            } else {
                sbResult.Append("</root>");
            }
            return sbResult;
        }

        /// <summary>
        /// Uses the same layout for Modified rows, with the Current values of every non-null
        /// column, not only the changed ones.
        /// </summary>
        private StringBuilder GetUpdateRecord() {
            StringBuilder sbResult = new StringBuilder(@"<?xml version=""1.0"" encoding=""GB2312""?><root>");
            if (this.Rows.Count > 0) {
                for (int i = 0; i < this.Rows.Count; i++) {
                    DataRow drTemp = this.Rows[i];
                    DataRowState drRowState = drTemp.RowState;
                    switch (drRowState) {
                        case DataRowState.Modified:
                            sbResult.Append("<datarow ");
                            for (int j = 0; j < this.Columns.Count; j++) {
                                if (!Convert.IsDBNull(drTemp[j, DataRowVersion.Current])) {
                                    sbResult.Append(this.Columns[j].ColumnName + "=");
                                    sbResult.Append("'" + System.Security.SecurityElement.Escape(drTemp[j, DataRowVersion.Current].ToString()) + "' ");
                                }
                            }
                            sbResult.Append(" />");
                            break;
                    }
                }
                sbResult.Append("</root>");
            } else {
                sbResult.Append("</root>");
            }
            return sbResult;
        }

        /// <summary>
        /// Uses the same layout for Unchanged rows, with their Current values.
        /// </summary>
        private StringBuilder GetUnModifyRecord() {
            StringBuilder sbResult = new StringBuilder(@"<?xml version=""1.0"" encoding=""GB2312""?><root>");
            if (this.Rows.Count > 0) {
                for (int i = 0; i < this.Rows.Count; i++) {
                    DataRow drTemp = this.Rows[i];
                    DataRowState drRowState = drTemp.RowState;
                    switch (drRowState) {
                        case DataRowState.Unchanged:
                            sbResult.Append("<datarow ");
                            for (int j = 0; j < this.Columns.Count; j++) {
                                if (!Convert.IsDBNull(drTemp[j, DataRowVersion.Current])) {
                                    sbResult.Append(this.Columns[j].ColumnName + "=");
                                    sbResult.Append("'" + System.Security.SecurityElement.Escape(drTemp[j, DataRowVersion.Current].ToString()) + "' ");
                                }
                            }
                            sbResult.Append(" />");
                            break;
                    }
                }
                sbResult.Append("</root>");
            } else {
                sbResult.Append("</root>");
            }
            return sbResult;
        }

        public string ToXml() {
            return ExDataConvertToXml();
        }

        /// <summary>
        /// Writes a Root element holding one DataRow element per non-deleted row, with an attribute
        /// for each non-null current value, and returns the buffer decoded as UTF-8. This is the
        /// shape LoadXmlData(string) reads back. Column names must be valid XML names, or
        /// WriteAttributeString throws.
        /// </summary>
        public string ExDataConvertToXml() {
            string strResult = String.Empty;
            System.IO.MemoryStream msResult = new System.IO.MemoryStream();
            XmlWriter xmlWr = XmlWriter.Create(msResult);
            xmlWr.Flush();
            if (this.Rows.Count > 0) {
                xmlWr.WriteStartElement("Root");
                for (int i = 0; i < this.Rows.Count; i++) {
                    if (this.Rows[i].RowState == DataRowState.Deleted) {
                        continue;
                    }
                    xmlWr.WriteStartElement("DataRow");
                    DataRow drTemp = this.Rows[i];
                    for (int j = 0; j < this.Columns.Count; j++) {
                        if (!Convert.IsDBNull(drTemp[j, DataRowVersion.Current])) {
                            xmlWr.WriteAttributeString(this.Columns[j].ColumnName, drTemp[j, DataRowVersion.Current].ToString());
                        }
                    }
                    xmlWr.WriteEndElement();
                }
                xmlWr.WriteEndElement();
                // Closing flushes the writer into msResult, which has to happen before ToArray
                // reads the buffer.
                xmlWr.Close();
            }
            byte[] buf = msResult.ToArray();
            strResult = System.Text.Encoding.UTF8.GetString(buf);
            return strResult;
        }

        /// <summary>
        /// Loads rows from a string in the ExDataConvertToXml shape into the existing columns. Each
        /// DataRow element (case-insensitive) with attributes becomes one row, each column filled
        /// from the attribute of the same name. The table is cleared first and the rows are
        /// accepted at the end. An IOException or XmlException is logged and cleared, and false is
        /// returned. Other exceptions, such as a value that does not convert to its column type,
        /// propagate after the finally block.
        /// </summary>
        public bool LoadXmlData(string p_XmlData) {
            bool blnResult = false;
            byte[] buf = System.Text.Encoding.UTF8.GetBytes(p_XmlData);
            MemoryStream msTempFile = new MemoryStream(buf);
            XmlReader xmlRd = XmlReader.Create(msTempFile);
            this.Clear();
            try {
                while (xmlRd.Read()) {
                    if (xmlRd.NodeType == XmlNodeType.Element && xmlRd.Name.Equals("DataRow", StringComparison.OrdinalIgnoreCase)) {
                        if (xmlRd.HasAttributes) {
                            DataRow dtrNewItem = this.NewRow();
                            for (int i = 0; i < this.Columns.Count; i++) {
                                dtrNewItem[this.Columns[i].ColumnName] = xmlRd.GetAttribute(this.Columns[i].ColumnName);
                            }
                            this.Rows.Add(dtrNewItem);
                        }
                    } else if (xmlRd.NodeType == XmlNodeType.EndElement) {
                        // Reading stops at the first end tag. ExDataConvertToXml writes
                        // self-closing DataRow elements, so that tag is </Root>; a DataRow with a
                        // separate closing tag would end the load after that row.
                        break;
                    }
                }
                this.AcceptChanges();
                blnResult = true;
            } catch (IOException err) {
                blnResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", err.Message, err, ref this.m_ErrorObj);
                m_ErrorManager.WriteErrorLog(ref this.m_ErrorObj);
                m_ErrorManager.ClearAllError(ref this.m_ErrorObj);
            } catch (XmlException err) {
                blnResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", err.Message, err, ref this.m_ErrorObj);
                m_ErrorManager.WriteErrorLog(ref this.m_ErrorObj);
                m_ErrorManager.ClearAllError(ref this.m_ErrorObj);
            } finally {
                msTempFile.Close();
                xmlRd.Close();
            }
            return blnResult;
        }

        /// <summary>
        /// Reads the whole file into memory, then adds an accepted row for every element named
        /// p_RootNodeName (case-insensitive) that has attributes, filling columns from same-named
        /// attributes. Existing rows are kept. The file is opened outside the try, so a missing
        /// file throws directly; XML and IO errors during reading go to
        /// m_ErrorManager.RaiseException.
        /// </summary>
        public bool LoadXmlData(string p_ConfigFileName, string p_RootNodeName) {
            bool blnResult = false;

            FileStream fsTempFile = new FileStream(p_ConfigFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] fileData = new byte[fsTempFile.Length];
            // The length is converted back through a string into an int, so the file size must fit
            // in an int.
            fsTempFile.Read(fileData, 0, int.Parse(fsTempFile.Length.ToString()));
            fsTempFile.Close();
            MemoryStream msTempFile = new MemoryStream(fileData);
            XmlReader xmlRd = XmlReader.Create(msTempFile);
            try {
                while (xmlRd.Read()) {
                    if (xmlRd.NodeType == XmlNodeType.Element && xmlRd.Name.Equals(p_RootNodeName, StringComparison.OrdinalIgnoreCase)) {
                        if (xmlRd.HasAttributes) {
                            DataRow dtrNewItem = this.NewRow();
                            String colName = String.Empty;
                            for (int i = 0; i < this.Columns.Count; i++) {
                                colName = this.Columns[i].ColumnName;
                                dtrNewItem[colName] = xmlRd.GetAttribute(colName);
                            }
                            this.Rows.Add(dtrNewItem);
                            dtrNewItem.AcceptChanges();
                        }
                    }
                }
                blnResult = true;
            } catch (IOException err) {
                blnResult = false;
                m_ErrorManager.RaiseException(err.Message);
            } catch (XmlException err) {
                blnResult = false;
                m_ErrorManager.RaiseException(err.Message);
            } finally {
                msTempFile.Close();
                xmlRd.Close();
            }
            return blnResult;
        }

        /// <summary>
        /// Finds the first p_RootNodeName element, then the first later element named
        /// p_ElementName, adds at most that one row, and stops. If the root is never found, the
        /// method still returns true with nothing loaded.
        /// </summary>
        public bool LoadXmlData(string p_ConfigFileName, string p_RootNodeName, string p_ElementName) {
            bool blnResult = false;

            FileStream fsTempFile = new FileStream(p_ConfigFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] fileData = new byte[fsTempFile.Length];
            fsTempFile.Read(fileData, 0, int.Parse(fsTempFile.Length.ToString()));
            fsTempFile.Close();
            MemoryStream msTempFile = new MemoryStream(fileData);
            XmlReader xmlRd = XmlReader.Create(msTempFile);
            try {
                while (xmlRd.Read()) {
                    if (xmlRd.NodeType == XmlNodeType.Element && xmlRd.Name.Equals(p_RootNodeName, StringComparison.OrdinalIgnoreCase)) {
                        while (xmlRd.Read()) {
                            // The inner read continues past the root's own end tag, so the match
                            // need not be a child of the root.
                            if (xmlRd.NodeType == XmlNodeType.Element && xmlRd.Name.Equals(p_ElementName, StringComparison.OrdinalIgnoreCase)) {
                                if (xmlRd.HasAttributes) {
                                    DataRow dtrNewItem = this.NewRow();
                                    String colName = String.Empty;
                                    for (int i = 0; i < this.Columns.Count; i++) {
                                        colName = this.Columns[i].ColumnName;
                                        dtrNewItem[colName] = xmlRd.GetAttribute(colName);
                                    }
                                    this.Rows.Add(dtrNewItem);
                                    dtrNewItem.AcceptChanges();
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
                blnResult = true;
            } catch (IOException err) {
                blnResult = false;
                m_ErrorManager.RaiseException(err.Message);
            } catch (XmlException err) {
                blnResult = false;
                m_ErrorManager.RaiseException(err.Message);
            } finally {
                msTempFile.Close();
                xmlRd.Close();
            }
            return blnResult;
        }

        /// <summary>
        /// Packs the rows selected by AEditState with this table's formatter. Vdata and Delta do
        /// the same with fixed states, but also keep the result in m_bytOriginalityDataArr.
        /// </summary>
        public Byte[] GetChangeData(EditState AEditState) {
            ExDataTable tmpDataTable = this;
            return this.m_IDataPackFormater.DataPack(ref tmpDataTable, AEditState);
        }

        /// <summary>
        /// Clears the table and fills it through GetList, which returns false unless a subclass
        /// overrides it. Errors are rethrown as a plain Exception carrying only the message.
        /// </summary>
        public bool Load() {
            bool blnResult = false;
            try {
                this.Clear();
                blnResult = GetList();
            } catch (Exception err) {
                blnResult = false;
                throw new Exception(err.Message);
            }
            return blnResult;
        }

        public virtual bool GetList() {
            return false;
        }

        /// <summary>
        /// Returns the p_IDFieldName value of the first row matching p_ConditionExpression plus
        /// one, or 1 when the table is empty or nothing matches. Example: a condition such as id =
        /// Max(id) over ids 2 and 8 gives 9. The value goes through int.Parse on its string, so a
        /// DBNull or non-integer value throws FormatException.
        /// </summary>
        public virtual int GetNewID(string p_IDFieldName, string p_ConditionExpression) {
            int intResult = 0;
            if (this.Rows.Count > 0) {
                DataRow[] drTemp = this.Select(p_ConditionExpression);
                if (drTemp.Length > 0) {
                    intResult = int.Parse(drTemp[0][p_IDFieldName].ToString()) + 1;
                } else {
                    intResult = 1;
                }
            } else {
                intResult = 1;
            }
            return intResult;
        }

        /// <summary>
        /// Produces the next negative ID below the current minimum: a minimum of -3 gives -4, 0
        /// gives -1, and any positive minimum gives -1. An empty table also gives -1.
        /// </summary>
        public virtual int GetNewID(string p_IDFieldName) {
            int intResult = 0;
            if (this.Rows.Count > 0) {
                // Builds a filter such as id = Min(id), which selects the row or rows holding the
                // column minimum.
                string strTemp = p_IDFieldName + " = Min(" + p_IDFieldName + ")";
                DataRow[] drTemp = this.Select(strTemp);
                if (drTemp.Length > 0) {
                    intResult = ExConvert.ToInt32(drTemp[0][p_IDFieldName]);
                    if (intResult > 0) {
                        intResult = -1;
                    } else {
                        intResult = -(Math.Abs(intResult) + 1);
                    }
                } else {
                    intResult = -1;
                }
                if (intResult == 0) {
                    intResult = -1;
                }
            } else {
                intResult = -1;
            }
            return intResult;
        }

        /// <summary>
        /// Returns one more than the absolute value of the column maximum: 9 gives 10, and -2 gives
        /// 3. A value that does not parse as an int leaves 0 and gives 1, as does an empty table.
        /// </summary>
        public virtual int GetSn(string AIDFieldName) {
            int intResult = 0;
            if (this.Rows.Count > 0) {
                string strTemp = AIDFieldName + " = Max(" + AIDFieldName + ")";
                DataRow[] drTemp = this.Select(strTemp);
                if (drTemp.Length > 0) {
                    // When several rows tie on the maximum, the last matched row is read; they all
                    // hold the same value.
                    string strValue = drTemp[drTemp.Length - 1][AIDFieldName].ToString();

                    int.TryParse(strValue, out intResult);

                    intResult = Math.Abs(intResult) + 1;
                } else {
                    intResult = 1;
                }

                if (intResult == 0) {
                    intResult = 1;
                }
            } else {
                intResult = 1;
            }
            return intResult;
        }

        /// <summary>
        /// Returns ARow's position in Rows, -1 when it is not in them, and 0 for null, which is the
        /// same as the first row's index.
        /// </summary>
        public virtual int GetSn(DataRow ARow) {
            int intResult = 0;

            if (ARow != null) {
                intResult = this.Rows.IndexOf(ARow);
            }

            return intResult;
        }

        /// <summary>
        /// Numbers the rows matching p_ConditionExpression 1, 2, 3 and so on in p_Sort order,
        /// writing the number into p_ColName. Each row is accepted right after, so the numbering
        /// does not mark it Modified. Any other pending edits on that row are committed too, and
        /// Added rows become Unchanged.
        /// </summary>
        public void BuildSN(string p_ColName, string p_ConditionExpression, string p_Sort) {
            DataRow drTemp = null;
            DataRow[] drFind = this.Select(p_ConditionExpression, p_Sort);
            for (int i = 0; i < drFind.Length; i++) {
                drTemp = drFind[i];
                if (drTemp != null) {
                    drTemp[p_ColName] = i + 1;
                    drTemp.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Relaxes every column so it allows nulls and drops its unique constraint.
        /// </summary>
        public void ResetColumns() {
            if (this.Columns.Count > 0) {
                foreach (DataColumn dc in this.Columns) {
                    dc.AllowDBNull = true;
                    dc.Unique = false;
                }
            }
        }
    }
}
