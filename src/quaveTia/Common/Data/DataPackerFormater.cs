/*
 * Turns an ExDataTable into a flat byte packet and rebuilds a table from such a packet, using
 * BitConverter in the machine's byte order for numbers and UTF-8 for text. DataPack first derives
 * a type code and a name list from the columns. It then encodes each row field by field into
 * scratch slots that CCommonOperation.CustomToArray flattens. Only after that does it write the
 * fixed header, because the header size and the total size depend on every encoded row.
 * lngDataUnPack reverses the process: it reads the header, recreates the columns from the type
 * codes and names, walks each record by its null flags and length prefixes, and reapplies each
 * row's recorded edit state. NetPackToBDP writes a reduced variant with the same per-field
 * encodings and fixed header fields but fewer sections, and all three keep their working header
 * values in the shared DataStruct field.
 */
namespace quaveTia.Common.Data
{
    using quaveTia.Common;
    using System;
    using System.Data;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Packs an ExDataTable into a byte packet and back. The DataPack layout is: a 20-byte fixed
    /// header, one type byte per field, the length-prefixed field names, the table name, optional
    /// attached data, then one record per row. Each record holds a state byte, an 8-byte field
    /// length and the encoded fields.
    /// </summary>
    [Serializable]
    public class DataPackerFormater : IDataPackerFormatter
    {
        private const byte c_bytArrFieldHeaderSize = 4;
        private const byte c_bytFieldHeaderSize = 2;
        private const byte c_bytImageFieldHeaderSize = 4;
        private const byte c_bytRecordHeaderSize = 8;
        /// <summary>
        /// Every pack and unpack call overwrites this shared structure, so calls on one instance
        /// must not overlap.
        /// </summary>
        private DataPackerStruct DataStruct = new DataPackerStruct();

        public DataPackerFormater()
        {
        }

        /// <summary>
        /// Returns true only for a Modified row whose value in column AIndex differs between its
        /// original and current versions. object.Equals compares boxed values, so two DBNulls or
        /// two equal numbers count as unchanged.
        /// </summary>
        private bool CheckModifyState(DataRow ARow, int AIndex)
        {
            bool isChanged = false;
            if (ARow.RowState == DataRowState.Modified)
            {
                // The comparison sits inside the Modified check because only Modified rows hold
                // both versions. An Added row has no Original version and a Deleted row has no
                // Current one, so reading either would throw.
                isChanged = !object.Equals(ARow[AIndex, DataRowVersion.Original], ARow[AIndex, DataRowVersion.Current]);
            }
            return isChanged;
        }

        /// <summary>
        /// Packs the table in the layout read by lngDataUnPack. p_EditState chooses every row
        /// (ds_All) or only the changes (ds_AllChanged).
        /// </summary>
        public byte[] DataPack(ref ExDataTable p_ExDataTable, EditState p_EditState)
        {
            // Running total of the encoded field bytes of the row being packed. It is reset at the
            // top of each row, because the 8-byte length written into that row's header covers its
            // own fields only.
            long fieldsLength = 0L;
            int tableNameLength = 0;
            int namesLength = 0;
            // Grows by fieldsLength + 9 for each row (fields, 8-byte length, state byte). After
            // the loop it is added to the header size to give the exact packet length.
            long rowsLength = 0L;
            // Holds one finished byte array per row, in row order. After the header is written,
            // CustomCopyTo copies them one after another behind it.
            byte[][] packedRows = new byte[p_ExDataTable.Rows.Count][];
            // Scratch slots reused for every row: slot 0 is the state byte, slot 1 the 8-byte row
            // length and slots 2 onward the fields. Each row overwrites every slot it uses before
            // the row is flattened.
            byte[][] rowParts = null;
            byte[] packet = null;
            DataRow row = null;
            StringBuilder builder = new StringBuilder();
            // Placeholder, built with a null formatter argument. The edit-state branches below
            // replace it with the change set or with the source table, and every later step packs
            // whatever table ends up here.
            ExDataTable table = new ExDataTable((IDataPackerFormatter)null);
            if (p_ExDataTable != null)
            {
                // Both sizes are cleared here and computed only after all rows are encoded, since
                // both depend on the total row bytes and on the optional attached data.
                this.DataStruct.PackerHeaderSize = 0;
                this.DataStruct.PackerSize = 0L;
                // Provisional count that covers every source row. The ds_AllChanged branch
                // replaces it with the change-set count so the header matches the records written.
                this.DataStruct.RowCount = p_ExDataTable.Rows.Count;
                // The m_object column is never packed. FieldsCount, the type bytes and the names
                // all leave it out.
                if (p_ExDataTable.Columns.Contains("m_object"))
                {
                    this.DataStruct.FieldsCount = p_ExDataTable.Columns.Count - 1;
                }
                else
                {
                    this.DataStruct.FieldsCount = p_ExDataTable.Columns.Count;
                }
                // Two slots in front of the fields hold the state byte and the row length. With 3
                // packed fields this gives 5 slots, indexes 0 to 4.
                rowParts = new byte[this.DataStruct.FieldsCount + 2][];
                // One type byte per packed field, written in the same order the names are
                // appended. The reader pairs type i with name i, so both lists must stay aligned.
                this.DataStruct.FieldsType = new byte[this.DataStruct.FieldsCount];
                this.DataStruct.FieldsName = null;
                // Separate from i because m_object is skipped. With columns A, m_object and B, the
                // type of B lands at index 1 while i is 2.
                int typeIndex = 0;
                // Type codes 0 to 0x11 must stay in step with the decoding table in lngDataUnPack.
                // The field names are appended in the same order as the type bytes.
                for (int i = 0; i < p_ExDataTable.Columns.Count; i++)
                {
                    if (!CCommonOperation.SameText(p_ExDataTable.Columns[i].ColumnName, "m_object"))
                    {
                        if (p_ExDataTable.Columns[i].DataType == typeof(bool))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 0;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(byte))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 1;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(char))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 2;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(DateTime))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 3;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(decimal))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 4;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(double))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 5;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(short))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 6;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(int))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 7;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(long))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 8;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(sbyte))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 9;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(float))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 10;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(string))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 11;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(TimeSpan))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 12;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(ushort))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 13;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(uint))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 14;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(ulong))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 15;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(byte[]))
                        {
                            // byte[] and object columns use the same 4-byte-length binary encoding
                            // below. They keep separate codes so the reader recreates each column
                            // with the CLR type it had.
                            this.DataStruct.FieldsType[typeIndex] = 0x10;
                        }
                        else if (p_ExDataTable.Columns[i].DataType == typeof(object))
                        {
                            this.DataStruct.FieldsType[typeIndex] = 0x11;
                        }
                        // Names are joined with ';', so a column name must not contain ';'.
                        builder.Append(p_ExDataTable.Columns[i].ColumnName);
                        // The separator is appended after every name, so the list always ends with
                        // one extra ';' that is cut off once the loop is done.
                        builder.Append(";");
                        // typeIndex advances only when a name is appended, which keeps the name
                        // count and the type-byte count equal to FieldsCount.
                        typeIndex++;
                    }
                }
                // Joined names, for example "Id;Name;Qty;" before the trailing separator is
                // removed.
                string s = builder.ToString();
                // Drops only the trailing separator; an empty name list stays empty and is sent as
                // a zero length.
                if (s.EndsWith(";"))
                {
                    s = s.Substring(0, s.Length - 1);
                }
                // This is a byte count, not a character count, since non-ASCII names take several
                // UTF-8 bytes. It goes in front of the names as a 4-byte int.
                namesLength = Encoding.UTF8.GetByteCount(s);
                // Four extra bytes hold the Int32 byte length in front of the text. For names
                // "A;B" this is a count of 3 and a 7-byte buffer.
                this.DataStruct.FieldsName = new byte[namesLength + 4];
                // The length goes at buffer offset 0 and the UTF-8 text at offset 4. In the packet
                // this puts the length right after the type bytes and the text 4 bytes later,
                // which is where lngDataUnPack looks for them.
                BitConverter.GetBytes(namesLength).CopyTo(this.DataStruct.FieldsName, 0);
                Encoding.UTF8.GetBytes(s).CopyTo(this.DataStruct.FieldsName, 4);
                // A blank or whitespace-only table name is sent as the single flag byte 1, with no
                // length or text. A name is sent as flag 0, a 16-bit byte length and the UTF-8
                // text. For example, "Orders" takes 1 + 2 + 6 = 9 bytes.
                if (p_ExDataTable.TableName.Trim().Equals(string.Empty))
                {
                    this.DataStruct.TableName = new byte[1];
                    this.DataStruct.TableName[0] = 1;
                }
                else
                {
                    // The byte count is taken from the untrimmed name; only the blank test above
                    // trims. A name with surrounding spaces is therefore sent with those spaces
                    // included.
                    tableNameLength = Encoding.UTF8.GetByteCount(p_ExDataTable.TableName);
                    this.DataStruct.TableName = new byte[tableNameLength + 3];
                    this.DataStruct.TableName[0] = 0;
                    // The count is narrowed to short, the same width the reader uses with
                    // BitConverter.ToInt16 when it reads the name length back.
                    BitConverter.GetBytes((short)tableNameLength).CopyTo(this.DataStruct.TableName, 1);
                    // The name text starts at buffer offset 3, after the flag byte and the 2-byte
                    // length.
                    Encoding.UTF8.GetBytes(p_ExDataTable.TableName).CopyTo(this.DataStruct.TableName, 3);
                }
                // Scratch buffers reassigned for every field. fieldBytes is the finished encoding
                // of one field, and it is what gets stored in rowParts.
                byte[] fieldBytes = null;
                byte[] valueBytes = null;
                // In this mode the packet holds only the change set from GetChanges. A null or
                // empty change set returns null instead of a packet.
                if (p_EditState == EditState.ds_AllChanged)
                {
                    // The change set comes from ExDataTable.GetChanges with the same EditState
                    // value. Rows are packed from it and not from the source table, so row k of
                    // the packet is row k of the change set.
                    table = p_ExDataTable.GetChanges(p_EditState);
                    if ((table == null) || (table.Rows.Count == 0))
                    {
                        return null;
                    }
                    if (table.Columns.Contains("m_object"))
                    {
                        // m_object is dropped from the change set as well, since it was left out
                        // of the names and types.
                        table.Columns.Remove("m_object");
                    }
                    // The source's primary key is applied to the change set, matching columns by
                    // name.
                    if (p_ExDataTable.PrimaryKey.Length > 0)
                    {
                        // Key columns are looked up in the change set by the source key's column
                        // names, so the change set must contain each key column under the same
                        // name.
                        DataColumn[] columnArray = new DataColumn[p_ExDataTable.PrimaryKey.Length];
                        for (int j = 0; j < p_ExDataTable.PrimaryKey.Length; j++)
                        {
                            columnArray[j] = table.Columns[p_ExDataTable.PrimaryKey[j].ColumnName];
                        }
                        table.PrimaryKey = columnArray;
                    }
                    // The row count in the header must equal the number of rows actually written,
                    // which here is the changes only.
                    this.DataStruct.RowCount = table.Rows.Count;
                }
                else if (p_EditState == EditState.ds_All)
                {
                    // ds_All packs the source table itself, every row included, Deleted ones too.
                    table = p_ExDataTable;
                }
                // Attached data is taken from the table being packed, which in ds_AllChanged mode
                // is the change set.
                this.DataStruct.AttachData = table.GetAttachData();
                // Each row is encoded into rowParts and then flattened into packedRows[k]. Row
                // order in the packet follows row order in the packed table.
                for (int k = 0; k < table.Rows.Count; k++)
                {
                    // Reset per row so the length written in slot 1 holds only this row's field
                    // bytes. Without the reset, later rows would claim lengths that include
                    // earlier rows and the reader would skip past real data.
                    fieldsLength = 0L;
                    int slot = 2;
                    row = table.Rows[k];
                    // Columns are walked by the packed table's own index, and m_object is skipped
                    // again. In ds_All mode the source table is packed directly, so the column can
                    // still be present here.
                    for (int m = 0; m < table.Columns.Count; m++)
                    {
                        if (!CCommonOperation.SameText(table.Columns[m].ColumnName, "m_object"))
                        {
                            // The column type picks the encoding and must agree with the type code
                            // written for the same column earlier. The reader decides how many
                            // bytes to consume from that code alone.
                            if (table.Columns[m].DataType == typeof(string))
                            {
                                // A null field is written as the single byte 1; a present value
                                // starts with flag 0.
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    string valueText = string.Empty;
                                    // ToString returns the string itself, and Trim then strips
                                    // surrounding whitespace. A value of "  x " therefore arrives
                                    // as "x", and a whitespace-only value arrives as an empty
                                    // string, not as null.
                                    valueText = this.GetFieldValue(row, m).ToString().Trim();
                                    valueBytes = Encoding.UTF8.GetBytes(valueText);
                                    // Text fields are flag 0, a 16-bit length and the UTF-8 bytes,
                                    // 3 + length in all; "abc" takes 6 bytes. The 16-bit prefix
                                    // can express at most 65535 bytes. Values are trimmed, so
                                    // leading and trailing whitespace does not survive.
                                    fieldBytes = new byte[2 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    // The length is cast to ushort and takes 2 bytes. For "abc" on
                                    // a little-endian machine the field is 0, 3, 0, then the three
                                    // letters.
                                    BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    // The text bytes start at field offset 3, after the flag and
                                    // the length.
                                    Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(bool))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    fieldBytes = new byte[2];
                                    fieldBytes[0] = 0;
                                    // True is sent as 1 and false as 0 after the flag.
                                    if ((bool)this.GetFieldValue(row, m))
                                    {
                                        fieldBytes[1] = 1;
                                    }
                                    else
                                    {
                                        fieldBytes[1] = 0;
                                    }
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(byte))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    fieldBytes = new byte[2];
                                    fieldBytes[0] = 0;
                                    // The boxed value is unboxed directly to byte, which works
                                    // because a byte column stores byte values.
                                    fieldBytes[1] = (byte)this.GetFieldValue(row, m);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(char))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // A char is sent as its two UTF-16 bytes after the flag.
                                    valueBytes = BitConverter.GetBytes(Convert.ToChar(this.GetFieldValue(row, m)));
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    // The two char bytes follow the flag, so a present char field
                                    // is 3 bytes long.
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(DateTime))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    string valueText = string.Empty;
                                    // DateTime, decimal, double, float and TimeSpan values are
                                    // sent as their ToString text in the current culture.
                                    // lngDataUnPack parses them with its own current culture, so
                                    // both ends need the same culture settings.
                                    valueText = this.GetFieldValue(row, m).ToString().Trim();
                                    valueBytes = Encoding.UTF8.GetBytes(valueText);
                                    fieldBytes = new byte[2 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(decimal))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    string valueText = string.Empty;
                                    // decimal.ToString keeps the value's scale, so 1.50 is sent as
                                    // "1.50", and decimal.Parse on the reading side restores that
                                    // scale.
                                    valueText = this.GetFieldValue(row, m).ToString().Trim();
                                    valueBytes = Encoding.UTF8.GetBytes(valueText);
                                    fieldBytes = new byte[2 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(double))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    string valueText = string.Empty;
                                    valueText = this.GetFieldValue(row, m).ToString().Trim();
                                    valueBytes = Encoding.UTF8.GetBytes(valueText);
                                    fieldBytes = new byte[2 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(short))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // Fixed-size numbers are written as raw BitConverter bytes
                                    // after the flag: 2 for short, 4 for int, 8 for long.
                                    valueBytes = BitConverter.GetBytes(Convert.ToInt16(this.GetFieldValue(row, m)));
                                    // A present short field is 3 bytes: the flag and the two
                                    // BitConverter bytes in machine order.
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(int))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // A present int field is 5 bytes; for example, 7 on a
                                    // little-endian machine is 0, 7, 0, 0, 0.
                                    valueBytes = BitConverter.GetBytes(Convert.ToInt32(this.GetFieldValue(row, m)));
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(long))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // A present long field is 9 bytes: the flag and 8 value bytes.
                                    valueBytes = BitConverter.GetBytes(Convert.ToInt64(this.GetFieldValue(row, m)));
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(sbyte))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // The sbyte is reinterpreted as its raw byte, so -1 is written
                                    // as 0xFF. The reader casts that byte back to sbyte and gets
                                    // -1 again.
                                    valueBytes = new byte[] { (byte)Convert.ToSByte(this.GetFieldValue(row, m)) };
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(float))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    string valueText = string.Empty;
                                    valueText = this.GetFieldValue(row, m).ToString().Trim();
                                    valueBytes = Encoding.UTF8.GetBytes(valueText);
                                    fieldBytes = new byte[2 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(TimeSpan))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    string valueText = string.Empty;
                                    // TimeSpan.ToString uses the constant format, for example
                                    // 1.02:03:04, which TimeSpan.Parse reads back.
                                    valueText = this.GetFieldValue(row, m).ToString().Trim();
                                    valueBytes = Encoding.UTF8.GetBytes(valueText);
                                    fieldBytes = new byte[2 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(ushort))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // ushort, uint and ulong follow the same raw layout as their
                                    // signed counterparts: 2, 4 and 8 value bytes after the flag.
                                    valueBytes = BitConverter.GetBytes(Convert.ToUInt16(this.GetFieldValue(row, m)));
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(uint))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    valueBytes = BitConverter.GetBytes(Convert.ToUInt32(this.GetFieldValue(row, m)));
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(ulong))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    valueBytes = BitConverter.GetBytes(Convert.ToUInt64(this.GetFieldValue(row, m)));
                                    fieldBytes = new byte[valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(byte[]))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // Binary values use a 32-bit length, so they are not held to
                                    // the 16-bit limit of text fields. The layout is flag, 4-byte
                                    // length, data; 10 bytes of data take 15.
                                    valueBytes = (byte[])this.GetFieldValue(row, m);
                                    fieldBytes = new byte[4 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    // The length is written as a 4-byte uint, which the reader
                                    // reads back with BitConverter.ToUInt32.
                                    BitConverter.GetBytes((uint)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    // The data starts at field offset 5, after the flag and the
                                    // 4-byte length. An empty array gives a 5-byte field whose
                                    // length is 0.
                                    Array.Copy(valueBytes, 0, fieldBytes, 5, valueBytes.Length);
                                }
                            }
                            else if (table.Columns[m].DataType == typeof(object))
                            {
                                if (Convert.IsDBNull(this.GetFieldValue(row, m)))
                                {
                                    fieldBytes = new byte[1];
                                    fieldBytes[0] = 1;
                                }
                                else
                                {
                                    // Values in an object column must be byte[] or DBNull;
                                    // anything else fails the cast.
                                    valueBytes = (byte[])this.GetFieldValue(row, m);
                                    fieldBytes = new byte[4 + valueBytes.Length + 1];
                                    fieldBytes[0] = 0;
                                    BitConverter.GetBytes((uint)valueBytes.Length).CopyTo(fieldBytes, 1);
                                    // CopyTo at offset 5 gives the same layout as the byte[]
                                    // branch, so the reader handles codes 0x10 and 0x11 the same
                                    // way.
                                    valueBytes.CopyTo(fieldBytes, 5);
                                }
                            }
                            // Slots 0 and 1 hold the state byte and the row length, so the packed
                            // fields fill the slots from 2 on.
                            rowParts[slot++] = fieldBytes;
                            // fieldsLength sums the full encoded sizes, so it already includes
                            // every field's flag byte and any length prefix. That total is what
                            // the reader adds to step to the next row.
                            fieldsLength += fieldBytes.Length;
                        }
                    }
                    // Each row is its field bytes plus an 8-byte length and a 1-byte state.
                    // Example: an int value (flag + 4 bytes) and a null string (1 byte) give fieldsLength =
                    // 6 and a 15-byte row.
                    rowsLength = rowsLength + fieldsLength + 8L + 1L;
                    // The state byte starts as 0, the Added code, and is overwritten for
                    // Unchanged, Deleted and Modified rows.
                    rowParts[0] = new byte[1];
                    //Unchanged_3, Added_0, Deleted_1, Modified_2
                    if (table.Rows[k].RowState == DataRowState.Unchanged)
                    {
                        rowParts[0][0] = 3;
                    }
                    else if (table.Rows[k].RowState == DataRowState.Added)
                    {
                        rowParts[0][0] = 0;
                    }
                    else if (table.Rows[k].RowState == DataRowState.Deleted)
                    {
                        // A Deleted row's values were read from its Original version by
                        // GetFieldValue, so state 1 travels with the values the row held before
                        // deletion.
                        rowParts[0][0] = 1;
                    }
                    else if (table.Rows[k].RowState == DataRowState.Modified)
                    {
                        rowParts[0][0] = 2;
                    }
                    // This counts the field bytes only, stored as an 8-byte long; the reader adds
                    // 9 to reach the next row.
                    rowParts[1] = BitConverter.GetBytes(fieldsLength);
                    // The row is assembled in slot order (state, length, fields), fieldsLength + 9 bytes in
                    // total.
                    packedRows[k] = CCommonOperation.CustomToArray(rowParts, fieldsLength + 8L + 1L);
                }
                // Write cursor into the packet. It advances by the size of each part, so the fixed
                // fields land at offsets 0, 4, 12 and 16 and the type bytes at 20, the offsets
                // lngDataUnPack reads from.
                long index = 0L;
                // The fixed part is 0x14 = 20 bytes: 4 for the header size, 8 for the packet size,
                // 4 for the row count and 4 for the field count. Example: columns "Id;Name;Qty"
                // take 11 bytes, or 15 with the prefix. Table name "Orders" takes 9 bytes with its
                // flag and length. Together they give 20 + 3 + 15 + 9 = 47 before any attached
                // data. The reader takes this value as the offset of the first row, so it must
                // cover every byte before the rows.
                this.DataStruct.PackerHeaderSize = (0x14 + this.DataStruct.FieldsType.Length) + this.DataStruct.FieldsName.Length + this.DataStruct.TableName.Length;
                if (this.DataStruct.AttachData != null)
                {
                    // Attached data is counted inside the header size. That is how the reader
                    // finds it: as whatever lies between the end of the table name and
                    // PackerHeaderSize.
                    this.DataStruct.PackerHeaderSize = this.DataStruct.PackerHeaderSize + this.DataStruct.AttachData.Length;
                }
                // Total packet size is the header plus every row, and the output array is
                // allocated to exactly this size.
                this.DataStruct.PackerSize = this.DataStruct.PackerHeaderSize + rowsLength;
                // PackerSize is a long, and the array is created with that length directly.
                packet = new byte[this.DataStruct.PackerSize];
                //这里是包头大小
                BitConverter.GetBytes(this.DataStruct.PackerHeaderSize).CopyTo(packet, 0);
                //偏移4byte 这里是包大小
                index += 4L;
                // PackerSize is a long and takes 8 bytes, which is why the row count that follows
                // starts at 12.
                BitConverter.GetBytes(this.DataStruct.PackerSize).CopyTo(packet, index);
                //偏移12byte 这是行数
                index += 8L;
                // RowCount is an int, 4 bytes. In ds_AllChanged mode it holds the change-set count
                // set earlier.
                BitConverter.GetBytes(this.DataStruct.RowCount).CopyTo(packet, index);
                //偏移16byte
                index += 4L;
                //这是列数
                BitConverter.GetBytes(this.DataStruct.FieldsCount).CopyTo(packet, index);
                //偏移20byte
                index += 4L;
                //这是字段类型
                this.DataStruct.FieldsType.CopyTo(packet, index);
                // After the type bytes the cursor sits at 20 + FieldsCount, which is where the
                // reader expects the 4-byte name length.
                index += this.DataStruct.FieldsType.Length;
                //这是字段名
                this.DataStruct.FieldsName.CopyTo(packet, index);
                // The cursor now points at the table-name flag, the offset the reader computes as
                // 24 + FieldsCount + name length.
                index += this.DataStruct.FieldsName.Length;
                //这是表名
                this.DataStruct.TableName.CopyTo(packet, index);
                index += this.DataStruct.TableName.Length;
                if (this.DataStruct.AttachData != null)
                {
                    // Attached bytes follow the table name with no length of their own; the header
                    // size alone marks where they end.
                    this.DataStruct.AttachData.CopyTo(packet, index);
                    index += this.DataStruct.AttachData.Length;
                }
                // Rows follow straight after the header and any attached data.
                if (table.Rows.Count > 0)
                {
                    // By this point index equals PackerHeaderSize, so the first row lands exactly
                    // where the reader starts reading records.
                    CCommonOperation.CustomCopyTo(packedRows, 0, ref packet, index);
                }
            }
            return packet;
        }

        /// <summary>
        /// Reads column AIndex of a row for packing. Both packers call it once for the DBNull test
        /// and again for the value itself.
        /// </summary>
        private object GetFieldValue(DataRow ARow, int AIndex)
        {
            // A Deleted row has no current version, and reading it throws. Deleted rows are
            // therefore packed with their original values.
            if (ARow.RowState == DataRowState.Deleted)
            {
                return ARow[AIndex, DataRowVersion.Original];
            }
            // Non-deleted rows use the default version: the proposed value while the row is being
            // edited, otherwise the current one.
            return ARow[AIndex];
        }

        /// <summary>
        /// Throws when count bytes from offset would run past the end of data, or when either value
        /// is negative. It is written as offset &gt; Length - count so the check cannot overflow
        /// for a huge count. Example: Length 100, offset 90, count 20 throws, since 90 &gt; 80.
        /// </summary>
        private static void CheckRange(byte[] data, long offset, long count)
        {
            if ((offset < 0L) || (count < 0L) || (offset > (data.Length - count)))
            {
                throw new ArgumentOutOfRangeException("count");
            }
        }

        /// <summary>
        /// Rebuilds p_ExDataTable from a DataPack packet: columns, table name, attached data, rows
        /// and their edit states. Returns 1 on success and -1 for null input or any failure.
        /// </summary>
        public long lngDataUnPack(byte[] p_DataArr, ref ExDataTable p_ExDataTable)
        {
            // Starts at -1, so a null packet or any exception leaves the failure result in place.
            long result = -1L;
            int tableNameLength = 0;
            int tableNameOffset = 0;
            int namesLength = 0;
            // A null packet skips all parsing and returns -1 without touching the table.
            if (p_DataArr != null)
            {
                try
                {
                    // Sort, filter and primary key refer to existing columns, so they are reset
                    // before the rows and columns are cleared. The table's previous content is
                    // gone even if the packet later fails to parse.
                    p_ExDataTable.DefaultView.Sort = "";
                    p_ExDataTable.DefaultView.RowFilter = "";
                    p_ExDataTable.PrimaryKey = null;
                    p_ExDataTable.Rows.Clear();
                    p_ExDataTable.Columns.Clear();
                    // BitConverter uses the machine's byte order, so the packing and unpacking
                    // sides must share it. Layout: header size at 0, packet size at 4, row count
                    // at 12, field count at 16, type bytes from 20.
                    this.DataStruct.PackerHeaderSize = BitConverter.ToInt32(p_DataArr, 0);
                    this.DataStruct.PackerSize = BitConverter.ToInt64(p_DataArr, 4);
                    // RowCount alone decides how many records the row loop reads. Any bytes after
                    // that many records are not looked at.
                    this.DataStruct.RowCount = BitConverter.ToInt32(p_DataArr, 12);
                    this.DataStruct.FieldsCount = BitConverter.ToInt32(p_DataArr, 16);
                    // The type bytes must lie inside the array before the name length after them
                    // is read; a negative field count also throws here.
                    CheckRange(p_DataArr, 20L, this.DataStruct.FieldsCount);
                    this.DataStruct.FieldsType = new byte[this.DataStruct.FieldsCount];
                    // The Int32 name length sits right after the type bytes; with 3 fields it is
                    // read from offset 23.
                    namesLength = BitConverter.ToInt32(p_DataArr, 20 + this.DataStruct.FieldsCount);
                    // 24 is the 20-byte fixed header plus the 4-byte name length.
                    CheckRange(p_DataArr, 24L + this.DataStruct.FieldsCount, namesLength);
                    // The names start at 24 + FieldsCount, offset 27 with 3 fields, and run for
                    // namesLength bytes.
                    this.DataStruct.FieldsName = new byte[namesLength];
                    Array.Copy(p_DataArr, 24 + this.DataStruct.FieldsCount, this.DataStruct.FieldsName, 0, namesLength);
                    // Names come back in packet order and are matched to the type bytes by
                    // position.
                    string namesText = Encoding.UTF8.GetString(this.DataStruct.FieldsName);
                    // The split result is indexed by field number when columns are built. A list
                    // with fewer names than FieldsCount makes that indexing throw, and the method
                    // then returns -1.
                    string[] fieldNames = CCommonOperation.CustomSplit(namesText, ";");
                    // This is the offset of the table-name flag: 20 fixed bytes, the type bytes,
                    // the 4-byte name length and the names. Example: 3 columns with 11 bytes of
                    // names gives 24 + 3 + 11 = 38.
                    tableNameOffset = (0x18 + this.DataStruct.FieldsCount) + namesLength;
                    // Flag 0 means a name follows. Any other value, which DataPack writes as 1,
                    // means none does. An offset past the end of the array throws here, and the
                    // method returns -1.
                    if (p_DataArr[tableNameOffset] == 0)
                    {
                        // The 16-bit name length is followed by the text, which starts at tableNameOffset +
                        // 3.
                        tableNameLength = BitConverter.ToInt16(p_DataArr, tableNameOffset + 1);
                        // Checks that the name text lies inside the array. A negative 16-bit
                        // length also throws here, since CheckRange rejects a negative count.
                        CheckRange(p_DataArr, tableNameOffset + 3L, tableNameLength);
                        this.DataStruct.TableName = new byte[tableNameLength];
                        Array.Copy(p_DataArr, tableNameOffset + 3, this.DataStruct.TableName, 0, tableNameLength);
                        p_ExDataTable.TableName = Encoding.UTF8.GetString(this.DataStruct.TableName);
                        // This moves only past the flag and the 2-byte length. The name text
                        // itself is skipped by adding tableNameLength in the attached-data
                        // calculation below.
                        tableNameOffset += 3;
                    }
                    else
                    {
                        // The packet carries no name, so the table keeps the TableName it already
                        // had.
                        tableNameOffset++;
                    }
                    // Whatever lies between the end of the table name and PackerHeaderSize is the
                    // attached data. With no table name, tableNameLength is still 0 and tableNameOffset already points
                    // past the flag byte. Example: header 47, three columns, 11 bytes of names and
                    // a 6-byte table name give tableNameOffset = 24 + 3 + 11 + 3 = 41. Then 47 - 41 - 6 = 0,
                    // so nothing is attached.
                    if (((this.DataStruct.PackerHeaderSize - tableNameOffset) - tableNameLength) > 0)
                    {
                        int attachOffset = tableNameOffset + tableNameLength;
                        int attachLength = this.DataStruct.PackerHeaderSize - attachOffset;
                        // The attached region must fit inside the array before it is copied out.
                        CheckRange(p_DataArr, attachOffset, attachLength);
                        byte[] data = new byte[attachLength];
                        Array.Copy(p_DataArr, attachOffset, data, 0, attachLength);
                        // SetAttachData is called only when bytes remain. A packet without
                        // attached data leaves whatever the table already held, since the clearing
                        // at the start does not touch it.
                        p_ExDataTable.SetAttachData(data);
                    }
                    // Columns are added in packet order, so column i of the rebuilt table matches
                    // field i of every record.
                    for (int i = 0; i < this.DataStruct.FieldsCount; i++)
                    {
                        // Type bytes are read straight from offset 20 + i; this range was checked
                        // before the name length was read.
                        this.DataStruct.FieldsType[i] = p_DataArr[20 + i];
                        if (this.DataStruct.FieldsType[i] == 0)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(bool));
                        }
                        else if (this.DataStruct.FieldsType[i] == 1)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(byte));
                        }
                        else if (this.DataStruct.FieldsType[i] == 2)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(char));
                        }
                        else if (this.DataStruct.FieldsType[i] == 3)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(DateTime));
                        }
                        else if (this.DataStruct.FieldsType[i] == 4)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(decimal));
                        }
                        else if (this.DataStruct.FieldsType[i] == 5)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(double));
                        }
                        else if (this.DataStruct.FieldsType[i] == 6)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(short));
                        }
                        else if (this.DataStruct.FieldsType[i] == 7)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(int));
                        }
                        else if (this.DataStruct.FieldsType[i] == 8)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(long));
                        }
                        else if (this.DataStruct.FieldsType[i] == 9)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(sbyte));
                        }
                        else if (this.DataStruct.FieldsType[i] == 10)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(float));
                        }
                        else if (this.DataStruct.FieldsType[i] == 11)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(string));
                        }
                        else if (this.DataStruct.FieldsType[i] == 12)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(TimeSpan));
                        }
                        else if (this.DataStruct.FieldsType[i] == 13)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(ushort));
                        }
                        else if (this.DataStruct.FieldsType[i] == 14)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(uint));
                        }
                        else if (this.DataStruct.FieldsType[i] == 15)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(ulong));
                        }
                        else if (this.DataStruct.FieldsType[i] == 0x10)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(byte[]));
                        }
                        else if (this.DataStruct.FieldsType[i] == 0x11)
                        {
                            p_ExDataTable.Columns.Add(fieldNames[i], typeof(object));
                        }
                    }
                    DataRow row = null;
                    // Rows begin at PackerHeaderSize, so that value must account for every byte
                    // before them.
                    long rowOffset = this.DataStruct.PackerHeaderSize;
                    // This initial value is replaced from the packet before it is first used.
                    byte rowState = 3;
                    for (int j = 0; j < this.DataStruct.RowCount; j++)
                    {
                        // State codes are 0 Added, 1 Deleted, 2 Modified and 3 Unchanged.
                        rowState = p_DataArr[rowOffset];
                        //这是列数据长度
                        long fieldsLength = BitConverter.ToInt64(p_DataArr, ((int)rowOffset) + 1);
                        // Only the row's declared length is range-checked here. The fields below
                        // are walked by their own flags and lengths, and fieldsLength is used again only
                        // to step to the next row.
                        CheckRange(p_DataArr, rowOffset + 9L, fieldsLength);
                        // NewRow returns a detached row whose freshly created columns default to
                        // DBNull. Fields sent with the null flag therefore need no assignment.
                        row = p_ExDataTable.NewRow();
                        // Field data starts after the state byte and the 8-byte length.
                        int index = 9;
                        for (int k = 0; k < this.DataStruct.FieldsCount; k++)
                        {
                            byte nullFlag;
                            byte[] dst;
                            if (this.DataStruct.FieldsType[k] == 0)
                            {
                                // Each field begins with its null flag at rowOffset + index. Flag
                                // 0 means a value follows, and any other value is treated as null
                                // and consumes just that one byte.
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[1];
                                    // The bool value byte sits right after the flag, at index + 1.
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 1L);
                                    // Only the byte 1 reads as true; any other value gives false.
                                    if (valueBytes[0] == 1)
                                    {
                                        row[k] = true;
                                    }
                                    else
                                    {
                                        row[k] = false;
                                    }
                                    // A present bool takes 2 bytes, the flag and the value, so
                                    // index moves by 2.
                                    index = (index + 1) + 1;
                                }
                                else
                                {
                                    // A null field is just its flag byte, and the column stays
                                    // DBNull.
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 1)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    dst = new byte[1];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), dst, 0L, 1L);
                                    // A present byte field is also 2 bytes: the flag and the value
                                    // itself.
                                    row[k] = dst[0];
                                    index = (index + 1) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 2)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 2L);
                                    // ToChar reads the two bytes back in machine byte order,
                                    // matching how BitConverter wrote them.
                                    row[k] = BitConverter.ToChar(valueBytes, 0);
                                    // A present char takes 3 bytes: the flag and two value bytes.
                                    index = (index + 2) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 3)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 2L);
                                    // For a text-encoded field, the 16-bit length is at index + 1,
                                    // the text at index + 3, and the next field at index + 3 +
                                    // length.
                                    ushort textLength = BitConverter.ToUInt16(lengthBytes, 0);
                                    dst = new byte[textLength];
                                    // (rowOffset + index + 2) + 1 is rowOffset + index + 3, the
                                    // start of the text after the flag and the 2-byte length.
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 2L)) + 1, dst, 0L, (long)textLength);
                                    // Parsed with the current culture, which must match the
                                    // culture the writer formatted with.
                                    row[k] = DateTime.Parse(Encoding.UTF8.GetString(dst));
                                    // For example, a 10-byte date text moves index forward by 13.
                                    index = ((textLength + 2) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 4)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 2L);
                                    ushort textLength = BitConverter.ToUInt16(lengthBytes, 0);
                                    dst = new byte[textLength];
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 2L)) + 1, dst, 0L, (long)textLength);
                                    // decimal.Parse also uses the current culture, so the decimal
                                    // separator must match the one the writer produced.
                                    row[k] = decimal.Parse(Encoding.UTF8.GetString(dst));
                                    index = ((textLength + 2) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 5)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 2L);
                                    ushort textLength = BitConverter.ToUInt16(lengthBytes, 0);
                                    dst = new byte[textLength];
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 2L)) + 1, dst, 0L, (long)textLength);
                                    // double.Parse uses the current culture, like the other
                                    // text-encoded numbers.
                                    row[k] = double.Parse(Encoding.UTF8.GetString(dst));
                                    index = ((textLength + 2) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 6)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 2L);
                                    // A present short advances index by 3: the flag and two value
                                    // bytes.
                                    row[k] = BitConverter.ToInt16(valueBytes, 0);
                                    index = (index + 2) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 7)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[4];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 4L);
                                    row[k] = BitConverter.ToInt32(valueBytes, 0);
                                    // A present int advances index by 5; a field starting at index
                                    // 9 leaves index at 14 for the next field.
                                    index = (index + 4) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 8)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[8];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 8L);
                                    row[k] = BitConverter.ToInt64(valueBytes, 0);
                                    // A present long advances index by 9.
                                    index = (index + 8) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 9)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[1];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 1L);
                                    // The raw byte is reinterpreted as sbyte, so 0xFF becomes -1.
                                    row[k] = (sbyte)valueBytes[0];
                                    index = (index + 1) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 10)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 2L);
                                    ushort textLength = BitConverter.ToUInt16(lengthBytes, 0);
                                    dst = new byte[textLength];
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 2L)) + 1, dst, 0L, (long)textLength);
                                    // float.Parse uses the current culture, matching the float
                                    // branch of the writer.
                                    row[k] = float.Parse(Encoding.UTF8.GetString(dst));
                                    index = ((textLength + 2) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 11)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 2L);
                                    ushort textLength = BitConverter.ToUInt16(lengthBytes, 0);
                                    dst = new byte[textLength];
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 2L)) + 1, dst, 0L, (long)textLength);
                                    // A zero length decodes to an empty string, which is distinct
                                    // from DBNull; DBNull is sent as flag 1 with no length.
                                    string text = Encoding.UTF8.GetString(dst);
                                    { row[k] = text; }
                                    index = ((textLength + 2) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 12)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 2L);
                                    ushort textLength = BitConverter.ToUInt16(lengthBytes, 0);
                                    dst = new byte[textLength];
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 2L)) + 1, dst, 0L, (long)textLength);
                                    // TimeSpan.Parse reads the text written by TimeSpan.ToString
                                    // on the packing side.
                                    row[k] = TimeSpan.Parse(Encoding.UTF8.GetString(dst));
                                    index = ((textLength + 2) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 13)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[2];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 2L);
                                    // ushort, uint and ulong are read back as raw 2, 4 and 8
                                    // bytes, mirroring their signed counterparts.
                                    row[k] = BitConverter.ToUInt16(valueBytes, 0);
                                    index = (index + 2) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 14)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[4];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 4L);
                                    row[k] = BitConverter.ToUInt32(valueBytes, 0);
                                    index = (index + 4) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 15)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] valueBytes = new byte[8];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), valueBytes, 0L, 8L);
                                    row[k] = BitConverter.ToUInt64(valueBytes, 0);
                                    index = (index + 8) + 1;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 0x10)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[4];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 4L);
                                    uint dataLength = BitConverter.ToUInt32(lengthBytes, 0);
                                    // The declared binary length is range-checked before its
                                    // buffer is allocated.
                                    CheckRange(p_DataArr, rowOffset + index + 5L, dataLength);
                                    // The buffer is sized by the declared length, which has just
                                    // been checked against the array.
                                    dst = new byte[dataLength];
                                    // (rowOffset + index + 4) + 1 is the data start: the flag and
                                    // the 4-byte length come before it.
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 4L)) + 1, dst, 0L, (long)dataLength);
                                    row[k] = dst;
                                    // Moves past the flag, the 4-byte length and the data; 10
                                    // bytes of data advance index by 15.
                                    index = ((((int)dataLength) + 4) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                            else if (this.DataStruct.FieldsType[k] == 0x11)
                            {
                                nullFlag = p_DataArr[((int)rowOffset) + index];
                                if (nullFlag == 0)
                                {
                                    byte[] lengthBytes = new byte[4];
                                    Array.Copy(p_DataArr, (int)(rowOffset + index + 1L), lengthBytes, 0L, 4L);
                                    uint dataLength = BitConverter.ToUInt32(lengthBytes, 0);
                                    // Object columns use the same range check and layout as byte[]
                                    // columns.
                                    CheckRange(p_DataArr, rowOffset + index + 5L, dataLength);
                                    dst = new byte[dataLength];
                                    Array.Copy(p_DataArr, ((int)(rowOffset + index + 4L)) + 1, dst, 0L, (long)dataLength);
                                    // Object columns get the raw byte[] back.
                                    row[k] = dst;
                                    index = ((((int)dataLength) + 4) + 1) + index;
                                }
                                else
                                {
                                    index++;
                                }
                            }
                        }
                        // The row enters as Added, and the recorded state is applied next.
                        p_ExDataTable.Rows.Add(row);
                        if (rowState == 2)
                        {
                            // SetModified is only allowed on an Unchanged row, hence AcceptChanges
                            // first. The packet carries one value per field, so the restored row's
                            // original version equals its current one.
                            p_ExDataTable.Rows[j].AcceptChanges();
                            p_ExDataTable.Rows[j].SetModified();
                        }
                        else if (rowState == 1)
                        {
                            // A row deleted while still Added would be dropped from the table
                            // outright. So it is accepted first and then deleted. It then stays in
                            // Rows as a Deleted row, which keeps Rows[j] pointing at the right row
                            // for every later record. Its values are the original ones the packing
                            // side read from its deleted row.
                            p_ExDataTable.Rows[j].AcceptChanges();
                            p_ExDataTable.Rows[j].Delete();
                        }
                        else if (rowState == 3)
                        {
                            // Unchanged rows are accepted; rows with state 0 stay Added.
                            p_ExDataTable.Rows[j].AcceptChanges();
                        }
                        // The next row starts after the state byte, the 8-byte length and fieldsLength
                        // field bytes.
                        rowOffset = (rowOffset + fieldsLength) + 8L + 1L;
                    }
                    // Reached only after every record has been read and its state applied; 1
                    // signals success.
                    result = 1L;
                }
                catch (Exception exception)
                {
                    // On any failure the method returns -1 after logging only the exception
                    // message. The table keeps whatever columns and rows were built before the
                    // error.
                    result = -1L;
                    // Makes sure a log folder exists under the application base directory.
                    var FPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");//创建日志目录
                    if (!System.IO.Directory.Exists(FPath))
                        System.IO.Directory.CreateDirectory(FPath);
                    //创建文件名
                    var fileName = System.IO.Path.Combine(FPath, "ErrorLog.txt");
                    //创建一个写入器
                    LogManagerHelper sw = new LogManagerHelper();
                    sw.WriteErrorLog(exception.Message, true);
                    sw = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Packs the table in a shorter layout than DataPack. There is no m_object handling, no
        /// name-length prefix, no table name, no attached data and no row-state byte. Each row is
        /// just a length followed by its fields.
        /// </summary>
        public byte[] NetPackToBDP(ref ExDataTable p_ExDataTable)
        {
            // Per-row field byte total, kept as an int here. It is widened to long when written as
            // the 8-byte row length.
            int fieldsLength = 0;
            long rowsLength = 0L;
            byte[][] packedRows = new byte[p_ExDataTable.Rows.Count][];
            // One slot for the row length plus one per column, since every column is packed in
            // this method.
            byte[][] rowParts = new byte[p_ExDataTable.Columns.Count + 1][];
            byte[] packet = null;
            DataRow row = null;
            StringBuilder builder = new StringBuilder();
            if (p_ExDataTable != null)
            {
                this.DataStruct.PackerHeaderSize = 0;
                this.DataStruct.PackerSize = 0L;
                // The row count is taken from the table as-is; there is no change-set mode here.
                this.DataStruct.RowCount = p_ExDataTable.Rows.Count;
                // FieldsCount is the full column count, because no column is left out in this
                // layout.
                this.DataStruct.FieldsCount = p_ExDataTable.Columns.Count;
                this.DataStruct.FieldsType = new byte[p_ExDataTable.Columns.Count];
                this.DataStruct.FieldsName = null;
                // Indexes by i directly since no column is skipped, so type i and name i both
                // refer to column i.
                for (int i = 0; i < p_ExDataTable.Columns.Count; i++)
                {
                    if (p_ExDataTable.Columns[i].DataType == typeof(bool))
                    {
                        this.DataStruct.FieldsType[i] = 0;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(byte))
                    {
                        this.DataStruct.FieldsType[i] = 1;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(char))
                    {
                        this.DataStruct.FieldsType[i] = 2;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(DateTime))
                    {
                        this.DataStruct.FieldsType[i] = 3;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(decimal))
                    {
                        this.DataStruct.FieldsType[i] = 4;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(double))
                    {
                        this.DataStruct.FieldsType[i] = 5;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(short))
                    {
                        this.DataStruct.FieldsType[i] = 6;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(int))
                    {
                        this.DataStruct.FieldsType[i] = 7;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(long))
                    {
                        this.DataStruct.FieldsType[i] = 8;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(sbyte))
                    {
                        this.DataStruct.FieldsType[i] = 9;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(float))
                    {
                        this.DataStruct.FieldsType[i] = 10;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(string))
                    {
                        this.DataStruct.FieldsType[i] = 11;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(TimeSpan))
                    {
                        this.DataStruct.FieldsType[i] = 12;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(ushort))
                    {
                        this.DataStruct.FieldsType[i] = 13;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(uint))
                    {
                        this.DataStruct.FieldsType[i] = 14;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(ulong))
                    {
                        this.DataStruct.FieldsType[i] = 15;
                    }
                    else if (p_ExDataTable.Columns[i].DataType == typeof(byte[]))
                    {
                        this.DataStruct.FieldsType[i] = 0x10;
                    }
                    builder.Append(p_ExDataTable.Columns[i].ColumnName);
                    // The separator goes only between names, so no trailing ';' needs removing.
                    if (i < (p_ExDataTable.Columns.Count - 1))
                    {
                        builder.Append(";");
                    }
                }
                // Names are stored without a length prefix; their extent is implied only by
                // PackerHeaderSize.
                this.DataStruct.FieldsName = Encoding.UTF8.GetBytes(builder.ToString());
                byte[] fieldBytes = null;
                byte[] valueBytes = null;
                // Rows carry no state byte, so their edit state is not recorded. Deleted rows are
                // still packed from their original values through GetFieldValue.
                for (int j = 0; j < p_ExDataTable.Rows.Count; j++)
                {
                    fieldsLength = 0;
                    row = p_ExDataTable.Rows[j];
                    // The loop bound is FieldsCount, which equals the column count set above.
                    for (int k = 0; k < this.DataStruct.FieldsCount; k++)
                    {
                        // The per-type encodings below match DataPack: flag byte 1 for null, flag
                        // 0 followed by raw bytes or a 16-bit-length UTF-8 text for a value.
                        if (p_ExDataTable.Columns[k].DataType == typeof(string))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                string valueText = string.Empty;
                                // The text is trimmed just as in DataPack, so surrounding
                                // whitespace does not survive.
                                valueText = this.GetFieldValue(row, k).ToString().Trim();
                                valueBytes = Encoding.UTF8.GetBytes(valueText);
                                fieldBytes = new byte[2 + valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(bool))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                fieldBytes = new byte[2];
                                fieldBytes[0] = 0;
                                if (((bool)this.GetFieldValue(row, k)))
                                {
                                    fieldBytes[1] = 1;
                                }
                                else
                                {
                                    fieldBytes[1] = 0;
                                }
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(byte))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                fieldBytes = new byte[2];
                                fieldBytes[0] = 0;
                                // The boxed byte is unboxed directly, as in DataPack.
                                fieldBytes[1] = (byte)(this.GetFieldValue(row, k));
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(char))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                // The char takes its two UTF-16 bytes after the flag.
                                valueBytes = BitConverter.GetBytes(Convert.ToChar(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(DateTime))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                string valueText = string.Empty;
                                // DateTime, decimal, double, float and TimeSpan are sent as
                                // current-culture text, as in DataPack.
                                valueText = this.GetFieldValue(row, k).ToString().Trim();
                                valueBytes = Encoding.UTF8.GetBytes(valueText);
                                fieldBytes = new byte[2 + valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(decimal))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                string valueText = string.Empty;
                                valueText = this.GetFieldValue(row, k).ToString().Trim();
                                valueBytes = Encoding.UTF8.GetBytes(valueText);
                                fieldBytes = new byte[2 + valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(double))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                string valueText = string.Empty;
                                valueText = this.GetFieldValue(row, k).ToString().Trim();
                                valueBytes = Encoding.UTF8.GetBytes(valueText);
                                fieldBytes = new byte[2 + valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(short))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                // Fixed-size numbers use raw BitConverter bytes after the flag, in
                                // machine byte order.
                                valueBytes = BitConverter.GetBytes(Convert.ToInt16(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(int))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                valueBytes = BitConverter.GetBytes(Convert.ToInt32(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(long))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                valueBytes = BitConverter.GetBytes(Convert.ToInt64(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(sbyte))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                // Here the sbyte is widened to short, so it takes 2 bytes after
                                // the flag instead of DataPack's single byte. -1 becomes 0xFF 0xFF
                                // on a little-endian machine.
                                valueBytes = BitConverter.GetBytes((short)Convert.ToSByte(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(float))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                string valueText = string.Empty;
                                valueText = this.GetFieldValue(row, k).ToString().Trim();
                                valueBytes = Encoding.UTF8.GetBytes(valueText);
                                fieldBytes = new byte[2 + valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(TimeSpan))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                string valueText = string.Empty;
                                valueText = this.GetFieldValue(row, k).ToString().Trim();
                                valueBytes = Encoding.UTF8.GetBytes(valueText);
                                fieldBytes = new byte[2 + valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                BitConverter.GetBytes((ushort)valueBytes.Length).CopyTo(fieldBytes, 1);
                                Array.Copy(valueBytes, 0, fieldBytes, 3, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(ushort))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                valueBytes = BitConverter.GetBytes(Convert.ToUInt16(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(uint))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                valueBytes = BitConverter.GetBytes(Convert.ToUInt32(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        else if (p_ExDataTable.Columns[k].DataType == typeof(ulong))
                        {
                            if (Convert.IsDBNull(this.GetFieldValue(row, k)))
                            {
                                fieldBytes = new byte[1];
                                fieldBytes[0] = 1;
                            }
                            else
                            {
                                valueBytes = BitConverter.GetBytes(Convert.ToUInt64(this.GetFieldValue(row, k)));
                                fieldBytes = new byte[valueBytes.Length + 1];
                                fieldBytes[0] = 0;
                                Array.Copy(valueBytes, 0, fieldBytes, 1, valueBytes.Length);
                            }
                        }
                        // Slot 0 holds the row length, so field k goes to slot k + 1.
                        rowParts[k + 1] = fieldBytes;
                        // fieldsLength includes every field's flag and any length prefix, just as
                        // in DataPack.
                        fieldsLength += fieldBytes.Length;
                    }
                    // Each row adds its fields plus the 8-byte length, with no state byte. An int
                    // and a null string give 6 + 8 = 14 bytes.
                    rowsLength = (rowsLength + fieldsLength) + 8L;
                    // The cast to long makes GetBytes produce 8 bytes rather than 4, matching the
                    // fieldsLength + 8 row size passed next.
                    rowParts[0] = BitConverter.GetBytes((long)fieldsLength);
                    // The row is flattened in slot order: the length, then each column's field
                    // bytes.
                    packedRows[j] = CCommonOperation.CustomToArray(rowParts, fieldsLength + 8);
                }
                packet = new byte[rowsLength];
                long index = 0L;
                // The header here is 20 fixed bytes, plus one type byte per column, plus the name
                // bytes.
                this.DataStruct.PackerHeaderSize = (0x14 + this.DataStruct.FieldsType.Length) + this.DataStruct.FieldsName.Length;
                // For example, an int column Id and a string column Name give 20 + 2 + 7 = 29
                // header bytes, so PackerSize is 29 plus all row bytes.
                this.DataStruct.PackerSize = this.DataStruct.PackerHeaderSize + rowsLength;
                packet = new byte[this.DataStruct.PackerSize];
                // The fixed fields use the same offsets as DataPack: header size at 0, packet size
                // at 4, row count at 12 and field count at 16.
                BitConverter.GetBytes(this.DataStruct.PackerHeaderSize).CopyTo(packet, 0);
                index += 4L;
                BitConverter.GetBytes(this.DataStruct.PackerSize).CopyTo(packet, index);
                index += 8L;
                BitConverter.GetBytes(this.DataStruct.RowCount).CopyTo(packet, index);
                index += 4L;
                BitConverter.GetBytes(this.DataStruct.FieldsCount).CopyTo(packet, index);
                index += 4L;
                // The type bytes start at 20, and the names follow them directly with no length
                // prefix or table name.
                this.DataStruct.FieldsType.CopyTo(packet, index);
                index += this.DataStruct.FieldsType.Length;
                this.DataStruct.FieldsName.CopyTo(packet, index);
                index += this.DataStruct.FieldsName.Length;
                if (p_ExDataTable.Rows.Count > 0)
                {
                    // Rows start at index, which now equals PackerHeaderSize, right after the
                    // names.
                    CCommonOperation.CustomCopyTo(packedRows, 0, ref packet, index);
                }
            }
            return packet;
        }
    }
}
