/*
 * Client-side report service that loads the report list and answers report queries for the local
 * user. It builds a CReportCS proxy from the app role's config role and shares it with the
 * CReportList, so list loading and table queries go through the same proxy. AskTable fills in a
 * missing or empty organ_code parameter, sends the request and unpacks the returned bytes into a
 * data set. Before the tables are returned, two control tables are taken out of the set: the
 * global size settings are kept in m_ReportGlobalSetting, and the template row is either written
 * under the app's Report\temp directory or resolved under Report, then recorded as TemplatePath on
 * the matching list entry. Count, the indexer and FindReport all read the same CReportList view,
 * so a type passed to RegisterReportType limits what each of them sees.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Client.Common;

namespace TalbeRex
{
    /// <summary>
    /// Because the COM class interface type is None, COM callers reach this class only through
    /// IClientReportService and IRegisterReportType.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [CPlatformAttribute(EPlatformType.CS)]
    public abstract class CReportService : CBaseClientManager, IClientReportService, IRegisterReportType
    {
        /// <summary>
        /// Created lazily by FindSvc and handed to m_ReportList in the constructor.
        /// </summary>
        CReportCS m_ReportSvc;
        CReportList m_ReportList;

        /// <summary>
        /// Stays null until a query returns a T_ReportGlobalSetting table, and is replaced by a new
        /// object on each such query.
        /// </summary>
        CReportGlobalSetting m_ReportGlobalSetting;

        /// <summary>
        /// m_SysConfigRole must be set before FindSvc runs, because the proxy is built from it.
        /// </summary>
        public CReportService(IAppRole AppRole)
        {
            m_SysConfigRole = AppRole.PlatformConfigManager.QueryConfigRole(AppRole);
            this.m_ReportSvc = FindSvc();
            m_ReportList = new CReportList(m_SysConfigRole, m_ReportSvc);
            m_IsOutputLog = true;
        }

        /// <summary>
        /// Creates the proxy on the first call and returns the same instance on every later call.
        /// </summary>
        protected CReportCS FindSvc()
        {
            if (this.m_ReportSvc == null)
            {
                this.m_ReportSvc = new CReportCS(m_SysConfigRole);
            }
            return this.m_ReportSvc;
        }

        /// <summary>
        /// Returns null when there is no local user, no proxy, no returned buffer or no tables.
        /// Otherwise the result holds one entry per remaining table, with both control tables
        /// removed. The caller's AParams is changed in place: organ_code is added to it if absent.
        /// </summary>
        public IClientDataTableList AskTable(int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            CClientDataTableList Results = null;
            IUserInfo UserInfo = FindLocalUserInfo();
            if (UserInfo != null)
            {
                IExDataParameter ReportParameterIDOrgan = AParams.Find("organ_code");
                if (ReportParameterIDOrgan == null)
                {
                    ReportParameterIDOrgan = new CExDataParameter();
                    ReportParameterIDOrgan.ParameterName = "organ_code";
                    AParams.Add(ReportParameterIDOrgan);
                }
                string IDOrgan = ExConvert.ToString(ReportParameterIDOrgan.Value);
                // A non-empty organ_code from the caller is kept. For example, a missing parameter
                // is added with a null value, which is then replaced by the user's OrganCode.
                if (string.IsNullOrEmpty(IDOrgan))//organ为空时则用当前organ查询
                {
                    ReportParameterIDOrgan.Value = UserInfo.OrganCode;
                }
            }
            this.GetErrorObj(ref m_ErrorObj);
            AParams.GetDataPacker();
            if (UserInfo != null)
            {
                CReportCS _ReportSvc = FindSvc();
                if (_ReportSvc != null)
                {
                    // The user's own organ is always passed as a separate argument, apart from the
                    // organ_code parameter, which may name a different organ.
                    byte[] R = _ReportSvc.AskTable(UserInfo.OrganCode, AReportID, ARightObjectKey, AParams);
                    if (R != null)     // 返回的结果写入报表对象
                    {
                        ExDataSet ResultReport = ExDataSet.SetData(R);
                        if (ResultReport != null && ResultReport.Tables.Count > 0)
                        {
                            // Both control tables are removed before the loop, so only data tables
                            // are wrapped into Results. The template step needs AReportID to find
                            // the list entry that receives TemplatePath.
                            TransactReportSettingData(ResultReport);
                            TransactTemplateData(AReportID, ResultReport);
                            Results = new CClientDataTableList();
                            for (int i = 0; i < ResultReport.Tables.Count; i++)
                            {
                                DataTable ATable = ResultReport.Tables[i];
                                if (CCommonOperation.SameText(ATable.TableName, "master_data"))
                                {
                                    string A_organ_name = "m_organ_name";
                                    // The column is added only when the server did not send it,
                                    // and every row then gets the user's display name.
                                    // AcceptChanges marks those filled values as unchanged rather
                                    // than as edits.
                                    if (!ATable.Columns.Contains(A_organ_name)) //报表添加固定的m_organ_name列
                                    {
                                        ATable.Columns.Add(A_organ_name, typeof(string));
                                        foreach (DataRow aRow in ATable.Rows)
                                        {
                                            aRow[A_organ_name] = UserInfo.OrganDisplayName;
                                        }
                                        ATable.AcceptChanges();
                                    }
                                }
                                Results.Add(new CClientDataTable(ATable));
                            }
                        }
                    }
                }
            }
            return Results;
        }

        /// <summary>
        /// Takes the size settings out of the data set, so they are exposed through
        /// ReportGlobalSetting and not returned as a data table.
        /// </summary>
        private void TransactReportSettingData(ExDataSet AReportDataSet)
        {
            if (AReportDataSet.Tables.Contains("T_ReportGlobalSetting"))
            {
                DataTable AGlobalSetting = AReportDataSet.Tables["T_ReportGlobalSetting"];
                this.m_ReportGlobalSetting = new CReportGlobalSetting();
                m_ReportGlobalSetting.SetData(AGlobalSetting);
                AReportDataSet.Tables.Remove(AGlobalSetting);
            }
        }

        /// <summary>
        /// Reads only the first template row. With no m_data bytes, the file is expected under
        /// &lt;app&gt;\Report; with bytes and a non-empty m_file, it is saved under Report\temp.
        /// For example, m_file "bill.xls" with m_sheet_index 1 and data gives TemplatePath
        /// "&lt;app&gt;\Report\temp\bill.xls@1".
        /// </summary>
        private void TransactTemplateData(int AReportID, ExDataSet AReportDataSet)
        {
            if (AReportDataSet.Tables.Contains("T_ReportTemplate"))
            {
                try
                {
                    DataTable ATable = AReportDataSet.Tables["T_ReportTemplate"];
                    if (ATable != null && ATable.Rows.Count > 0)
                    {
                        DataRow ARow = ATable.Rows[0];
                        string BillTempFile = ARow["m_file"].ToString();//模板放入字节
                        int BillTempIndex = ExConvert.ToInt32(ARow["m_sheet_index"]);
                        byte[] TemplateData = ExConvert.ToBytes(ARow["m_data"]);

                        if (TemplateData == null)
                        {
                            string ADirReport = System.IO.Path.Combine(m_HelperContainer.SoftPathManger.GetAppPath(this.AppRole.AppName), "Report");
                            if (!string.IsNullOrEmpty(ADirReport))
                            {
                                BillTempFile = System.IO.Path.Combine(ADirReport, BillTempFile);
                                CReportInfo ReportInfo = (CReportInfo)(m_ReportList.FindReport(AReportID));
                                if (ReportInfo != null)
                                {
                                    ReportInfo.TemplatePath = string.Format("{0}@{1}", BillTempFile, BillTempIndex.ToString());
                                }
                            }
                        }
                        else if ((!string.IsNullOrEmpty(BillTempFile)) && SaveTemplate(ref BillTempFile, TemplateData))
                        {
                            CReportInfo ReportInfo = (CReportInfo)(m_ReportList.FindReport(AReportID));
                            if (ReportInfo != null)
                            {
                                ReportInfo.TemplatePath = string.Format("{0}@{1}", BillTempFile, BillTempIndex.ToString());
                            }
                        }
                    }
                }
                finally
                {
                    // In finally, so the template table is removed even when reading its columns
                    // throws.
                    AReportDataSet.Tables.Remove("T_ReportTemplate");
                }
            }
        }

        /// <summary>
        /// On success, AFileName is replaced with the combined path that the caller then stores. A
        /// name that resolves outside Report\temp, such as "..\x.xls", is not written and the
        /// method returns false. An existing file is overwritten, because FileMode.Create truncates
        /// it.
        /// </summary>
        private bool SaveTemplate(ref string AFileName, byte[] AFileData)
        {
            Boolean Result = false;
            string DirReport = _GetReportDirectory();
            if (!string.IsNullOrEmpty(DirReport))
            {
                AFileName = Path.Combine(DirReport, AFileName);
                if (AFileData == null)
                {
                    Result = true;
                }
                else if (IsUnderDirectory(AFileName, DirReport))
                {
                    // Needed when m_file contains subfolders, such as "sub\bill.xls", whose folder
                    // may not exist yet.
                    string ADataDir = Path.GetDirectoryName(AFileName);
                    if (!Directory.Exists(ADataDir))
                    {
                        Directory.CreateDirectory(ADataDir);
                    }
                    using (FileStream AFileStream = new FileStream(AFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        AFileStream.Write(AFileData, 0, AFileData.Length);
                        AFileStream.Flush();
                        AFileStream.Close();
                        Result = true;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// The trailing separator stops a sibling directory from matching: "C:\a\temp2\f" does not
        /// start with "C:\a\temp\". Both paths are made absolute first, so ".." segments are
        /// resolved, and the comparison ignores case.
        /// </summary>
        private static bool IsUnderDirectory(string AFileName, string ADir)
        {
            string ABase = Path.GetFullPath(ADir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(AFileName).StartsWith(ABase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates the directory whenever it is missing, so SaveTemplate can write into it without
        /// checking again.
        /// </summary>
        private string _GetReportDirectory()
        {
            string ADirReport = Path.Combine(m_HelperContainer.SoftPathManger.GetAppPath(this.AppRole.AppName), "Report\\temp");
            if (!Directory.Exists(ADirReport))
            {
                Directory.CreateDirectory(ADirReport);
            }
            return ADirReport;
        }

        #region IClientReportService 成员

        /// <summary>
        /// Reading the list's Count triggers its first load from the server.
        /// </summary>
        public virtual int Count
        {
            get
            {
                if (this.m_ReportList != null)
                {
                    return this.m_ReportList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// AIndex counts rows in the view filtered by report type, not rows in the whole table.
        /// </summary>
        public virtual IReportInfo this[int AIndex]
        {
            get
            {
                if (this.m_ReportList == null)
                {
                    return null;
                }
                return this.m_ReportList[AIndex];
            }
        }

        public virtual IReportGlobalSetting ReportGlobalSetting
        {
            get
            {
                return this.m_ReportGlobalSetting;
            }
        }

        /// <summary>
        /// Searches only the rows of the registered type, and returns null when no row matches.
        /// </summary>
        public virtual IReportInfo FindReport(int AReportID)
        {
            return this.m_ReportList.FindReport(AReportID);
        }

        #endregion

        #region IRegisterReportType 成员

        /// <summary>
        /// The type is stored and applied as a row filter on the list's view right away; Load
        /// applies it again after filling.
        /// </summary>
        public void RegisterReportType(string ARegisterType)
        {
            m_ReportList.SetReportType(ARegisterType);
        }

        #endregion
    }

    public class CClientBizReportService : CReportService
    {
        public CClientBizReportService(IAppRole AppRole)
            : base(AppRole)
        {

        }
    }
}
