/*
 * Builds, per instance, a set of small in-memory lookup tables that map the client's enum values
 * to display text. The enums cover account state, object type, service type, platform, server
 * kind, server type, verify mode and availability mode. The tables fill FlexCell and WinForms
 * combo boxes and read selections back from them. The constructor fills every table once, and each
 * table has ID, Name and DisplayName columns keyed on ID. Combo items are added in table row
 * order, so a combo index equals a row index: the Get...(index) methods turn a selection into an
 * enum through that row's ID, and the IndexOf... methods go the other way. Two static helpers read
 * a grid's active row and apply one shared grid style.
 */
using System;

using System.Data;
using System.Windows.Forms;
using System.Drawing;
using quaveTia.Common.Data;
using FlexCell;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 对程序进行帮助和一些固定的操作
    /// </summary>
    public class CAppHelper
    {
        /// <summary>
        /// Holds every lookup table of this instance under the table-name fields below; each
        /// CAppHelper builds its own copy, and GetTable reads from it by name.
        /// </summary>
        ExDataSet m_IDDataSet = new ExDataSet();

        #region Table Names
        /// <summary>
        /// 账号状态的表名
        /// </summary>
        string m_StateTableName = "T_AssociatorState";
        /// <summary>
        /// 对象类型的表名
        /// </summary>
        string m_ObjectTypeTableName = "T_ObjectType";
        /// <summary>
        /// 服务器类型的表名
        /// </summary>
        string m_ServerTypeTableName = "T_ServerType";
        /// <summary>
        /// 服务类型的表名
        /// </summary>
        string m_ServerKindTableName = "T_ServerKind";
        /// <summary>
        /// 服务类型的表名
        /// </summary>
        string m_ServiceTypeTableName = "T_ServiceType";
        /// <summary>
        /// 平台类型的表名
        /// </summary>
        string m_PlatformTypeTableName = "T_PlatformType";
        /// <summary>
        /// 验证模式的表名
        /// </summary>
        string m_VerifyModeTableName = "T_VerifyMode";
        /// <summary>
        /// 可用性模式的表名
        /// </summary>
        string m_AvailabilityModeTableName = "T_AvailabilityMode";
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public CAppHelper()
        {
            // The tables must exist before any public method runs, since every Get, IndexOf and
            // Set method reads them through GetTable.
            Init();
        }

        /// <summary>
        /// Fills the eight tables; they are independent, so their order doesn't matter, but each
        /// Fill runs once, because a second run would add IDs the primary key already holds and
        /// Rows.Add would throw.
        /// </summary>
        private void Init()
        {
            FillStateTable();

            FillObjectTypeTable();

            FillServerTypeTable();

            FillServerKindTable();

            FillServiceTypeTable();

            FillPlatformTypeTable();

            FillVerifyModeTable();
            FillAvailabilityModeTable();
        }

        /// <summary>
        /// The name must be one of the table-name fields; only tables created in Init are present
        /// in the data set.
        /// </summary>
        private ExDataTable GetTable(string ATableName)
        {
            return (ExDataTable)m_IDDataSet.Tables[ATableName];
        }

        /// <summary>
        /// Gives every lookup table the same ID/Name/DisplayName layout, so GetID,
        /// GetIDDisplayNameByID, SetCombox and IndexOfID work on any of them.
        /// </summary>
        private ExDataTable CreateIDTable(string ATableName)
        {
            ExDataTable dtTable = null;
            // Checked by name so a repeat call returns the existing table instead of adding a
            // second one, which the data set would reject with a duplicate-name error.
            if (!m_IDDataSet.Tables.Contains(ATableName))
            {
                dtTable = new ExDataTable(ATableName);
                // ID holds the integer value of an enum member (availability mode excepted), and
                // Rows.Find in GetIDDisplayNameByID and IndexOfID searches this column.
                dtTable.Columns.Add(IDTableFieldDefine.ID, typeof(Int32));
                dtTable.Columns.Add(IDTableFieldDefine.Name, typeof(String));
                dtTable.Columns.Add(IDTableFieldDefine.DisplayName, typeof(String));

                // A one-column key on ID makes Rows.Find possible and makes Rows.Add throw a
                // ConstraintException if two rows share an ID.
                DataColumn[] columns = new DataColumn[1];
                columns[0] = dtTable.Columns[IDTableFieldDefine.ID];
                dtTable.PrimaryKey = columns;
                m_IDDataSet.Tables.Add(dtTable);
            }
            else
            {
                // The existing table comes back with its rows, so a caller adds to it rather than
                // starting empty.
                dtTable = (ExDataTable)m_IDDataSet.Tables[ATableName];
            }
            return dtTable;
        }

        /// <summary>
        /// Turns a row position, which equals a combo index, into that row's ID. A negative index,
        /// such as -1 from an empty selection, returns -1 without reading the table. An index at or
        /// past the row count makes the Rows indexer throw. Example: index 2 in the account-state
        /// table is the third row added, so the result is (int)EAccountState.Stop.
        /// </summary>
        private Int32 GetID(ExDataTable ATable, Int32 AIndex)
        {
            Int32 nID = -1;
            if (AIndex >= 0)
            {
                DataRow dr = ATable.Rows[AIndex];
                if (dr != null)
                {
                    nID = ExConvert.ToInt32(dr[IDTableFieldDefine.ID]);
                }
            }
            return nID;
        }

        /// <summary>
        /// Finds the row by primary key and returns its DisplayName; an ID with no row gives an
        /// empty string instead of throwing.
        /// </summary>
        private string GetIDDisplayNameByID(ExDataTable ATable, Int32 AID)
        {
            string sDisplayName = string.Empty;
            DataRow row = ATable.Rows.Find(AID);
            if (row != null)
            {
                sDisplayName = row[IDTableFieldDefine.DisplayName].ToString();
            }
            return sDisplayName;
        }

        /// <summary>
        /// Replaces the items of a FlexCell combo with each row's DisplayName in row order; this
        /// order is what lets GetID and IndexOfID treat a combo index as a row index.
        /// </summary>
        private void SetCombox(ExDataTable ATabel, FlexCell.ComboBox ACombox)
        {
            ACombox.Items.Clear();
            foreach (DataRow row in ATabel.Rows)
            {
                ACombox.Items.Add(row[IDTableFieldDefine.DisplayName].ToString());
            }
        }

        /// <summary>
        /// Same filling for a WinForms ComboBox, so both kinds of combo get the same items at the
        /// same indexes.
        /// </summary>
        private void SetCombox(ExDataTable ATabel, System.Windows.Forms.ComboBox ACombox)
        {
            ACombox.Items.Clear();
            foreach (DataRow row in ATabel.Rows)
            {
                ACombox.Items.Add(row[IDTableFieldDefine.DisplayName].ToString());
            }
        }

        /// <summary>
        /// Reverse of GetID: finds the row whose ID matches and returns its position, or -1 when no
        /// row has that ID. Example: (int)EAccountState.Frozen in the account-state table gives 3,
        /// since Frozen is the fourth row added.
        /// </summary>
        private Int32 IndexOfID(ExDataTable ATable, Int32 AID)
        {
            Int32 iIndex = -1;
            DataRow row = ATable.Rows.Find(AID);
            if (row != null)
            {
                iIndex = ATable.Rows.IndexOf(row);
            }
            return iIndex;
        }

        #region Account State

        /// <summary>
        /// The states are added in the order Normal, Pause, Stop, Frozen, which fixes their combo
        /// indexes at 0 to 3; EAccountState.UnKnow has no row, so its display name is empty and its
        /// index is -1.
        /// </summary>
        private void FillStateTable()
        {
            ExDataTable dtTable = CreateIDTable(m_StateTableName);
            DataRow r = dtTable.NewRow();
            // Values follow column order: the enum's integer as ID, the member name as Name, and a
            // Chinese label passed through CCommonOperation.LanguageConvert as DisplayName.
            dtTable.Rows.Add((int)EAccountState.Normal, EAccountState.Normal.ToString(), CCommonOperation.LanguageConvert("正常"));
            dtTable.Rows.Add((int)EAccountState.Pause, EAccountState.Pause.ToString(), CCommonOperation.LanguageConvert("暂停"));
            dtTable.Rows.Add((int)EAccountState.Stop, EAccountState.Stop.ToString(), CCommonOperation.LanguageConvert("停用"));
            dtTable.Rows.Add((int)EAccountState.Frozen, EAccountState.Frozen.ToString(), CCommonOperation.LanguageConvert("冻结"));
            // Marks the added rows as unchanged, so the table holds no pending edits.
            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取账号状态
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public EAccountState GetAccountState(Int32 AIndex)
        {
            // The UnKnow initial value is overwritten on every path, so a negative index gives the
            // enum whose underlying value is -1, and a valid index gives the ID stored in that
            // row.
            EAccountState AccountState = EAccountState.UnKnow;
            ExDataTable dtTable = GetTable(m_StateTableName);
            AccountState = (EAccountState)GetID(dtTable, AIndex);
            return AccountState;
        }

        /// <summary>
        /// 获取账号状态
        /// </summary>
        /// <param name="AccountState"></param>
        /// <returns></returns>
        public string GetAccountState(EAccountState AccountState)
        {
            // Returns the display text, or an empty string for a state with no row, such as
            // UnKnow.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_StateTableName);
            name = GetIDDisplayNameByID(dtTable, (int)AccountState);
            return name;
        }

        /// <summary>
        /// 设置状态的Combox的数据
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetAccountStateCombox(FlexCell.ComboBox ACombox)
        {
            // The refilled items line up with the indexes used by GetAccountState(Int32) and
            // IndexOfState.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_StateTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 账号状态的索引
        /// </summary>
        /// <param name="AccountState"></param>
        /// <returns></returns>
        public Int32 IndexOfState(EAccountState AccountState)
        {
            // Gives the combo index to select for a state, or -1 when the state has no row.
            ExDataTable dtTable = GetTable(m_StateTableName);

            return IndexOfID(dtTable, (Int32)AccountState);
        }
        #endregion

        #region Object Type

        /// <summary>
        /// 填充对象类型的表格
        /// </summary>
        private void FillObjectTypeTable()
        {
            // Local, Remote and UnKnow are added in that order, so UnKnow has a row here at index
            // 2 and a non-empty display name.
            ExDataTable dtTable = CreateIDTable(m_ObjectTypeTableName);
            DataRow r = dtTable.NewRow();
            dtTable.Rows.Add((int)ServiceComponentType.Local, ServiceComponentType.Local.ToString(), CCommonOperation.LanguageConvert("本地对象"));
            dtTable.Rows.Add((int)ServiceComponentType.Remote, ServiceComponentType.Remote.ToString(), CCommonOperation.LanguageConvert("远程对象"));
            dtTable.Rows.Add((int)ServiceComponentType.UnKnow, ServiceComponentType.UnKnow.ToString(), CCommonOperation.LanguageConvert("未知"));
            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取对象类型的值
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public ServiceComponentType GetObjectType(Int32 AIndex)
        {
            // As with account states, a negative index gives -1 cast to ServiceComponentType,
            // overwriting the UnKnow default.
            ServiceComponentType ObjectType = ServiceComponentType.UnKnow;
            ExDataTable dtTable = GetTable(m_ObjectTypeTableName);
            ObjectType = (ServiceComponentType)GetID(dtTable, AIndex);
            return ObjectType;
        }

        /// <summary>
        /// 获取对象类型
        /// </summary>
        /// <param name="AObjectType"></param>
        /// <returns></returns>
        public string GetObjectType(ServiceComponentType AObjectType)
        {
            // Does the same lookup as GetObjectTypeName; both return the display text, or empty
            // for an ID with no row.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_ObjectTypeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AObjectType);
            return name;
        }

        /// <summary>
        /// 获取对象类型
        /// </summary>
        /// <param name="AObjectType"></param>
        /// <returns></returns>
        public string GetObjectTypeName(ServiceComponentType AObjectType)
        {
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_ObjectTypeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AObjectType);
            return name;
        }

        /// <summary>
        /// 设务对象类型的Combox
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetObjectTypeCombox(FlexCell.ComboBox ACombox)
        {
            // After filling, indexes 0, 1 and 2 correspond to Local, Remote and UnKnow.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_ObjectTypeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 取对象类型的索引
        /// </summary>
        /// <param name="AObjectType"></param>
        /// <returns></returns>
        public Int32 IndexOfObjectType(ServiceComponentType AObjectType)
        {
            // Returns -1 only for a ServiceComponentType whose value was not added in
            // FillObjectTypeTable.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_ObjectTypeTableName);
            iIndex = IndexOfID(dtTable, (Int32)AObjectType);
            return iIndex;
        }
        #endregion

        #region Service Type

        /// <summary>
        /// The rows Local, Remote and Unknow, in that order, give EServiceType combo indexes 0, 1
        /// and 2.
        /// </summary>
        private void FillServiceTypeTable()
        {
            ExDataTable dtTable = CreateIDTable(m_ServiceTypeTableName);
            DataRow r = dtTable.NewRow();
            dtTable.Rows.Add((int)EServiceType.Local, EServiceType.Local.ToString(), CCommonOperation.LanguageConvert("本地服务"));
            dtTable.Rows.Add((int)EServiceType.Remote, EServiceType.Remote.ToString(), CCommonOperation.LanguageConvert("远程服务"));
            dtTable.Rows.Add((int)EServiceType.Unknow, EServiceType.Unknow.ToString(), CCommonOperation.LanguageConvert("未知"));
            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取服务类型
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public EServiceType GetServiceType(Int32 AIndex)
        {
            // A negative index gives -1 cast to EServiceType, overwriting the Unknow default.
            EServiceType ServiceType = EServiceType.Unknow;
            ExDataTable dtTable = GetTable(m_ServiceTypeTableName);
            ServiceType = (EServiceType)GetID(dtTable, AIndex);
            return ServiceType;
        }

        /// <summary>
        /// 获取服务类型名称
        /// </summary>
        /// <param name="AServiceType"></param>
        /// <returns></returns>
        public string GetServiceTypeName(EServiceType AServiceType)
        {
            // Returns an empty string when the service type has no row.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_ServiceTypeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AServiceType);
            return name;
        }

        /// <summary>
        /// 设置服务类型的Combox
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetServiceTypeCombox(FlexCell.ComboBox ACombox)
        {
            // The list order here matches the indexes used by GetServiceType and
            // IndexOfServiceType.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_ServiceTypeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 服务类型的索引
        /// </summary>
        /// <param name="AServiceType"></param>
        /// <returns></returns>
        public Int32 IndexOfServiceType(EServiceType AServiceType)
        {
            // Example: EServiceType.Remote gives 1.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_ServiceTypeTableName);
            iIndex = IndexOfID(dtTable, (Int32)AServiceType);
            return iIndex;
        }
        #endregion

        #region Platform Type

        /// <summary>
        /// There are four platform rows, Application, BizPlatform, PartPlatform and Unkonw, at
        /// indexes 0 to 3.
        /// </summary>
        private void FillPlatformTypeTable()
        {
            ExDataTable dtTable = CreateIDTable(m_PlatformTypeTableName);
            DataRow r = dtTable.NewRow();
            dtTable.Rows.Add((int)EPlatformType.Application, EPlatformType.Application.ToString(), CCommonOperation.LanguageConvert("应用平台"));
            dtTable.Rows.Add((int)EPlatformType.BizPlatform, EPlatformType.BizPlatform.ToString(), CCommonOperation.LanguageConvert("业务平台"));
            dtTable.Rows.Add((int)EPlatformType.PartPlatform, EPlatformType.PartPlatform.ToString(), CCommonOperation.LanguageConvert("部件平台"));
            dtTable.Rows.Add((int)EPlatformType.Unkonw, EPlatformType.Unkonw.ToString(), CCommonOperation.LanguageConvert("未知"));
            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取平台类型
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public EPlatformType GetPlatformType(Int32 AIndex)
        {
            // Example: index 1 reads the second row's ID, so the result is
            // EPlatformType.BizPlatform.
            EPlatformType PlatformType = EPlatformType.Unkonw;
            ExDataTable dtTable = GetTable(m_PlatformTypeTableName);
            PlatformType = (EPlatformType)GetID(dtTable, AIndex);
            return PlatformType;
        }

        /// <summary>
        /// 获取平台类型名称
        /// </summary>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        public string GetPlatformTypeName(EPlatformType APlatformType)
        {
            // Returns the display text of the platform, or empty when the value has no row.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_PlatformTypeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)APlatformType);
            return name;
        }

        /// <summary>
        /// 设置平台类型的Combox
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetPlatformTypeCombox(FlexCell.ComboBox ACombox)
        {
            // Combo items end up in the same order as the platform rows.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_PlatformTypeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 平台类型的索引
        /// </summary>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        public Int32 IndexOfPlatformType(EPlatformType APlatformType)
        {
            // Example: EPlatformType.Unkonw gives 3, the last row.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_PlatformTypeTableName);
            iIndex = IndexOfID(dtTable, (Int32)APlatformType);
            return iIndex;
        }
        #endregion

        #region Server Kind
        /// <summary>
        /// Only two kinds are listed, Lan_Server at index 0 and Web_Server at index 1; any other
        /// EServerKind value has no row.
        /// </summary>
        private void FillServerKindTable()
        {
            ExDataTable dtTable = CreateIDTable(m_ServerKindTableName);
            DataRow r = dtTable.NewRow();
            dtTable.Rows.Add((int)EServerKind.Lan_Server, EServerKind.Lan_Server.ToString(), CCommonOperation.LanguageConvert("企业局域网服务器"));
            dtTable.Rows.Add((int)EServerKind.Web_Server, EServerKind.Web_Server.ToString(), CCommonOperation.LanguageConvert("Web服务器"));
            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 服务类型的组合框的数据类型
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetServerKindCombox(FlexCell.ComboBox ACombox)
        {
            // Fills the combo with just the two server-kind labels.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_ServerKindTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 获取服务类型
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public EServerKind GetServerKind(Int32 AIndex)
        {
            // The Lan_Server default is overwritten: a negative index gives -1 cast to
            // EServerKind, and an index of 2 or more throws from the Rows indexer.
            EServerKind ServerType = EServerKind.Lan_Server;
            ExDataTable dtTable = GetTable(m_ServerKindTableName);
            ServerType = (EServerKind)GetID(dtTable, AIndex);
            return ServerType;
        }

        /// <summary>
        /// 获取服务类型名称
        /// </summary>
        /// <param name="AServerKind"></param>
        /// <returns></returns>
        public string GetServerKindName(EServerKind AServerKind)
        {
            // Returns an empty string for a server kind with no row.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_ServerKindTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AServerKind);
            return name;
        }

        /// <summary>
        /// 获取服务类型的索引
        /// </summary>
        /// <param name="AServerKind"></param>
        /// <returns></returns>
        public Int32 IndexOfServerKind(EServerKind AServerKind)
        {
            // Returns -1 for any kind other than the two added in FillServerKindTable.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_ServerKindTableName);
            iIndex = IndexOfID(dtTable, (Int32)AServerKind);
            return iIndex;
        }
        #endregion

        #region Server Type
        /// <summary>
        /// There are four server types, MiddleWare, WebService, Both and UnKnow, at indexes 0 to 3.
        /// </summary>
        private void FillServerTypeTable()
        {
            ExDataTable dtTable = CreateIDTable(m_ServerTypeTableName);
            DataRow r = dtTable.NewRow();
            dtTable.Rows.Add((int)ServerType.MiddleWare, ServerType.MiddleWare.ToString(), CCommonOperation.LanguageConvert("企业应用服务器"));
            dtTable.Rows.Add((int)ServerType.WebService, ServerType.WebService.ToString(), CCommonOperation.LanguageConvert("Web服务器"));
            dtTable.Rows.Add((int)ServerType.Both, ServerType.Both.ToString(), CCommonOperation.LanguageConvert("全部"));
            dtTable.Rows.Add((int)ServerType.UnKnow, ServerType.UnKnow.ToString(), CCommonOperation.LanguageConvert("未知"));
            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取服务类型
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public ServerType GetServerType(Int32 AIndex)
        {
            // The local variable shares its name with the enum type; C# still reads
            // ServerType.UnKnow and the cast below as the enum.
            ServerType ServerType = ServerType.UnKnow;
            ExDataTable dtTable = GetTable(m_ServerTypeTableName);
            ServerType = (ServerType)GetID(dtTable, AIndex);
            return ServerType;
        }

        /// <summary>
        /// 获取服务类型名称
        /// </summary>
        /// <param name="AServerType"></param>
        /// <returns></returns>
        public string GetServerTypeName(ServerType AServerType)
        {
            // Returns the display text, or an empty string for a type with no row.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_ServerTypeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AServerType);
            return name;
        }

        /// <summary>
        /// 服务类型的组合框的数据类型
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetServerTypeCombox(FlexCell.ComboBox ACombox)
        {
            // Combo indexes 0 to 3 follow the row order of FillServerTypeTable.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_ServerTypeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 获取服务类型的索引
        /// </summary>
        /// <param name="AServerType"></param>
        /// <returns></returns>
        public Int32 IndexOfServerType(ServerType AServerType)
        {
            // Example: ServerType.Both gives 2.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_ServerTypeTableName);
            iIndex = IndexOfID(dtTable, (Int32)AServerType);
            return iIndex;
        }
        #endregion

        #region Verify Mode

        /// <summary>
        /// There are three verify modes, Access, Instrument and Unknow, at indexes 0, 1 and 2.
        /// </summary>
        private void FillVerifyModeTable()
        {
            ExDataTable dtTable = CreateIDTable(m_VerifyModeTableName);
            DataRow r = dtTable.NewRow();
            dtTable.Rows.Add((int)Verify_Mode.Access, Verify_Mode.Access.ToString(), CCommonOperation.LanguageConvert("用户数"));
            dtTable.Rows.Add((int)Verify_Mode.Instrument, Verify_Mode.Instrument.ToString(), CCommonOperation.LanguageConvert("设备"));
            dtTable.Rows.Add((int)Verify_Mode.Unknow, Verify_Mode.Unknow.ToString(), CCommonOperation.LanguageConvert("未知"));

            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取验证模式
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public Verify_Mode GetVerifyMode(Int32 AIndex)
        {
            // Unlike the other index lookups, this one checks for a negative index itself, so an
            // empty selection returns Verify_Mode.Unknow rather than -1 cast to the enum.
            Verify_Mode Mode = Verify_Mode.Unknow;
            if (AIndex >= 0)
            {
                ExDataTable dtTable = GetTable(m_VerifyModeTableName);
                Mode = (Verify_Mode)GetID(dtTable, AIndex);
            }
            return Mode;
        }

        /// <summary>
        /// 获取验证模式名称
        /// </summary>
        /// <param name="AVerifyMode"></param>
        /// <returns></returns>
        public string GetVerifyModeName(Verify_Mode AVerifyMode)
        {
            // Returns an empty string when the mode has no row.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_VerifyModeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AVerifyMode);
            return name;
        }

        /// <summary>
        /// 验证模式的组合框的数据类型
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetVerifyModeCombox(FlexCell.ComboBox ACombox)
        {
            // The WinForms overload below fills the same labels in the same order.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_VerifyModeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 验证模式的组合框的数据类型
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetVerifyModeCombox(System.Windows.Forms.ComboBox ACombox)
        {
            // Gives a WinForms ComboBox the same items and indexes as the FlexCell combo.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_VerifyModeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 获取验证模式的索引
        /// </summary>
        /// <param name="AVerifyMode"></param>
        /// <returns></returns>
        public Int32 IndexOfVerifyMode(Verify_Mode AVerifyMode)
        {
            // Example: Verify_Mode.Instrument gives 1.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_VerifyModeTableName);
            iIndex = IndexOfID(dtTable, (Int32)AVerifyMode);
            return iIndex;
        }

        /// <summary>
        /// 设置验证模式的选择值
        /// </summary>
        /// <param name="ACombox"></param>
        /// <param name="AMode"></param>
        public void SetVerifyModeComboxSelectIndex(FlexCell.ComboBox ACombox, Verify_Mode AMode)
        {
            // Picks the item matching the mode; this holds only if the combo was filled by
            // SetVerifyModeCombox, so that item order matches the rows. A mode with no row sets
            // -1.
            ACombox.SelectedIndex = IndexOfVerifyMode(AMode);
        }

        /// <summary>
        /// 设置验证模式的选择值
        /// </summary>
        /// <param name="ACombox"></param>
        /// <param name="AMode"></param>
        public void SetVerifyModeComboxSelectIndex(System.Windows.Forms.ComboBox ACombox, Verify_Mode AMode)
        {
            // For a WinForms ComboBox, setting -1 leaves no item selected.
            ACombox.SelectedIndex = IndexOfVerifyMode(AMode);
        }

        #endregion

        #region Availability Mode
        /// <summary>
        /// Unlike the other tables, the IDs here are the literals 1 and 2, not enum values cast to
        /// int, so VM_Count sits at index 0 with ID 1 and VM_Usefullife at index 1 with ID 2.
        /// </summary>
        private void FillAvailabilityModeTable()
        {
            ExDataTable dtTable = CreateIDTable(m_AvailabilityModeTableName);
            DataRow r = dtTable.NewRow();
            // Name comes from the enum member while ID is the fixed number; lookups by enum match
            // these rows only if the members' underlying values are 1 and 2.
            dtTable.Rows.Add(1, EAvailabilityMode.VM_Count.ToString(), CCommonOperation.LanguageConvert("按使用次数"));
            dtTable.Rows.Add(2, EAvailabilityMode.VM_Usefullife.ToString(), CCommonOperation.LanguageConvert("按时间"));

            dtTable.AcceptChanges();
        }

        /// <summary>
        /// 获取可用性模式
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public EAvailabilityMode GetAvailabilityMode(Int32 AIndex)
        {
            // Returns the stored ID cast to the enum: index 0 gives (EAvailabilityMode)1 and index
            // 1 gives (EAvailabilityMode)2, while a negative index gives -1 cast, overwriting the
            // VM_Usefullife default.
            EAvailabilityMode Mode = EAvailabilityMode.VM_Usefullife;
            ExDataTable dtTable = GetTable(m_AvailabilityModeTableName);
            Mode = (EAvailabilityMode)GetID(dtTable, AIndex);
            return Mode;
        }

        /// <summary>
        /// 获取可用性模式名称
        /// </summary>
        /// <param name="AAvailabilityMode"></param>
        /// <returns></returns>
        public string GetAvailabilityModeName(EAvailabilityMode AAvailabilityMode)
        {
            // Searches by the enum's integer value, so it finds a row only when that value is 1 or
            // 2.
            string name = string.Empty;
            ExDataTable dtTable = GetTable(m_AvailabilityModeTableName);
            name = GetIDDisplayNameByID(dtTable, (Int32)AAvailabilityMode);
            return name;
        }

        /// <summary>
        /// 可用性模式的组合框的数据类型
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetAvailabilityModeCombox(FlexCell.ComboBox ACombox)
        {
            // Adds the two labels in ID order, 1 then 2.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_AvailabilityModeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 可用性模式的组合框的数据类型
        /// </summary>
        /// <param name="ACombox"></param>
        public void SetAvailabilityModeCombox(System.Windows.Forms.ComboBox ACombox)
        {
            // Fills a WinForms ComboBox with the same items and indexes.
            ACombox.Items.Clear();
            ExDataTable dtTable = GetTable(m_AvailabilityModeTableName);
            SetCombox(dtTable, ACombox);
        }

        /// <summary>
        /// 获取可用性模式的索引
        /// </summary>
        /// <param name="AAvailabilityMode"></param>
        /// <returns></returns>
        public Int32 IndexOfAvailabilityMode(EAvailabilityMode AAvailabilityMode)
        {
            // Returns 0 for the underlying value 1, 1 for the value 2, and -1 for any other value.
            Int32 iIndex = -1;
            ExDataTable dtTable = GetTable(m_AvailabilityModeTableName);
            iIndex = IndexOfID(dtTable, (Int32)AAvailabilityMode);
            return iIndex;
        }

        /// <summary>
        /// 设置可用性模式的选择值
        /// </summary>
        /// <param name="ACombox"></param>
        /// <param name="AMode"></param>
        public void SetAvailabilityModeComboxSelectIndex(FlexCell.ComboBox ACombox, EAvailabilityMode AMode)
        {
            // Relies on the combo having been filled by SetAvailabilityModeCombox, so item order
            // matches the rows.
            ACombox.SelectedIndex = IndexOfAvailabilityMode(AMode);
        }

        /// <summary>
        /// 设置可用性模式的选择值
        /// </summary>
        /// <param name="ACombox"></param>
        /// <param name="AMode"></param>
        public void SetAvailabilityModeComboxSelectIndex(System.Windows.Forms.ComboBox ACombox, EAvailabilityMode AMode)
        {
            // Does the same for a WinForms ComboBox, where -1 clears the selection.
            ACombox.SelectedIndex = IndexOfAvailabilityMode(AMode);
        }

        #endregion

        #region Row

        /// <summary>
        /// 获取Grid的当前行
        /// </summary>
        /// <param name="AGrid"></param>
        /// <returns></returns>
        public static FlexCell.Row GetRow(FlexCell.Grid AGrid)
        {
            // Reads the row number of the grid's active cell and returns that row object.
            return AGrid.Row(AGrid.ActiveCell.Row);
        }

        #endregion

        /// <summary>
        /// 统一设置FlexCell.Grid的颜色
        /// </summary>
        /// <param name="AGrid"></param>
        public static void SetGridColor(FlexCell.Grid AGrid)
        {
            // Applies one shared look to any grid, starting with a 9-point regular Arial font.
            AGrid.DefaultFont = new System.Drawing.Font("Arial", 9, FontStyle.Regular);

            // These are the print settings: a top margin of 1.5, a horizontally centred page, and
            // printed grid lines and fixed row.
            AGrid.PageSetup.TopMargin = 1.5F;
            AGrid.PageSetup.CenterHorizontally = true;
            AGrid.PageSetup.PrintGridLines = true;
            AGrid.PageSetup.PrintFixedRow = true;

            // Stretches the last column to the grid's width and shows the row arrow.
            AGrid.ExtendLastCol = true;
            AGrid.DisplayRowArrow = true;

            // All colours are fixed values, so every grid passed here gets the same scheme.
            AGrid.BackColorFixedSel = Color.FromArgb(110, 180, 230);
            AGrid.BackColorBkg = Color.Gainsboro;
            AGrid.BackColor1 = Color.FromArgb(231, 235, 247);
            AGrid.BackColor2 = Color.FromArgb(239, 243, 255);
            AGrid.CellBorderColorFixed = Color.Black;
            AGrid.GridColor = Color.FromArgb(148, 190, 231);
        }
    }
}
