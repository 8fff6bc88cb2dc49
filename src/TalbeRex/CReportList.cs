/*
 * Client-side list of report entries, held in an ExDataTable and loaded lazily from the server for
 * the local user's organ. Count, the indexer and FindReport all read m_DataTable.DefaultView,
 * whose RowFilter keeps only rows of the registered report type. Fill clears that filter, and Load
 * then applies the stored type again. Rows are handed out as CReportInfo objects through
 * GetObject.
 */
using System;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Common.Data;

namespace TalbeRex
{
    //系统业务报表组
    public class CReportList : CBaseManagerTemplateEx<CReportInfo>
    {
        /// <summary>
        /// Must be set before Load runs; only the two-argument constructor sets it.
        /// </summary>
        CReportCS m_Svc;
        /// <summary>
        /// The first read loads the list. The count covers filtered rows only.
        /// </summary>
        public override int Count
        {
            get
            {
                if (!m_IsLoaded)
                {
                    Load();
                }
                return m_DataTable.DefaultView.Count;
            }
        }

        /// <summary>
        /// Does not trigger a load, so the list must already be loaded, for example by reading
        /// Count first.
        /// </summary>
        public IReportInfo this[int AIndex]
        {
            get
            {
                return this.GetObject(m_DataTable.DefaultView[AIndex].Row);
            }
        }

        /// <summary>
        /// Until a type is registered, the filter after Load is "m_report_type = ''", which shows
        /// only rows whose type is an empty string.
        /// </summary>
        string m_ReportType = string.Empty;

        public CReportList()
        {
        }

        public CReportList(ISysConfigRole ASysConfigRole, CReportCS AReportSvc)
            : base("", ASysConfigRole)
        {
            this.m_Svc = AReportSvc;
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }
            m_DataTable.Columns.Add("m_rid", typeof(System.Int64));
            m_DataTable.Columns.Add("m_sn", typeof(System.Int64));
            m_DataTable.Columns.Add("m_report_type", typeof(string));
            m_DataTable.Columns.Add("m_reportid", typeof(System.Int32));
            m_DataTable.Columns.Add("m_caption", typeof(string));
            m_DataTable.Columns.Add("m_title", typeof(string));
            m_DataTable.Columns.Add("m_rightobject_id", typeof(string));
            m_DataTable.Columns.Add("m_right_id", typeof(string));
            m_DataTable.Columns.Add("m_template_path", typeof(string));
            m_DataTable.Columns.Add("m_visible", typeof(System.Boolean));
            // m_rid is the primary key, so each row needs a distinct value.
            base.SetPrimaryKey(m_DataTable, "m_rid");
        }

        /// <summary>
        /// Gives the new row the next m_rid and m_sn values before it is added to the table.
        /// </summary>
        protected override CReportInfo CreateCtrlItem()//数据表添加新行，初始化为默认值
        {
            CReportInfo result = new CReportInfo();
            this.NewItem(result);
            result.RID = GetNewID("m_rid");
            result.SN = GetSn("m_sn");
            this.AddItem(result);
            return result;
        }

        protected void Load()//初始化所有的报表
        {
            if (!m_IsLoaded)
            {
                IUserInfo UserInfo = FindLocalUserInfo();
                if (UserInfo != null)
                {
                    byte[] NewRel = this.m_Svc.QueryReportList(UserInfo.OrganCode);//获取服务器端报表列表的序列化结果
                    if (NewRel != null)
                    {
                        ExDataTable ATable = ExDataTable.SetData(NewRel);
                        this.Fill(ATable);
                        SetReportType(m_ReportType);
                    }
                }
                // Set even when there is no user or the server returns null, so a failed load is
                // not retried.
                m_IsLoaded = true;
            }
        }

        public void Fill(ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                this.FillData(ATable, null);//无列映射
            }
            // Clears the filter so that callers see all rows until a type is applied.
            m_DataTable.DefaultView.RowFilter = string.Empty;
        }

        internal void SetReportType(string AReportType)
        {
            m_ReportType = AReportType;
            // Single quotes are doubled for the filter expression: "Sales's" becomes
            // "m_report_type = 'Sales''s'".
            m_DataTable.DefaultView.RowFilter = string.Format("{0} = '{1}'", "m_report_type", (AReportType ?? string.Empty).Replace("'", "''"));
        }

        /// <summary>
        /// Returns the first matching row in the filtered view, or null. It does not trigger a
        /// load.
        /// </summary>
        internal IReportInfo FindReport(int AReportID)
        {
            IReportInfo Result = null;
            int RowReportID;
            foreach (DataRowView R in m_DataTable.DefaultView)
            {
                RowReportID = ExConvert.ToInt32(R.Row["m_reportid"]);
                if (RowReportID == AReportID)
                {
                    Result = this.GetObject(R.Row);
                    break;
                }
            }
            return Result;
        }
    }
}
