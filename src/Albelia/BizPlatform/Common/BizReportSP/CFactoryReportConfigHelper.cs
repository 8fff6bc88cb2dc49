/*
 * Supplies report configuration for the factory setting: the report directory is a "Report" folder
 * under the server path, templates come back with their file bytes, and the report list is read
 * from the database. GetTemplateData relies on the base class's _GetReportNode, which finds the
 * report element in Report.Config by report ID and right-object key. It then fills the single row
 * of the base class's template table with the file name, the file contents and the sheet index.
 * QueryReportList reads every column of the T_ReportList table through the data service.
 */
namespace Albelia.BizPlatform.Common.BizReportSP {
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Data;
    using System.Xml;
    using System.IO;
    
    /// <summary>
    /// 产品报表设置帮助类/工厂使用
    /// </summary>
    public class CFactoryReportConfigHelper : CReportConfigHelper {
        
        /// <summary>
        /// 构造对象
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CFactoryReportConfigHelper(ISysConfigRole ASysConfigRole) : 
                base(ASysConfigRole) {
        }
        
        /// <summary>
        /// 获得报表存储目录
        /// </summary>
        /// <returns></returns>
        protected override string _GetReportDirectory() {
            // Report.Config and every template file named in it are resolved relative to this
            // directory, so changing it moves both.
            return System.IO.Path.Combine(this.m_HelperContainer.SoftPathManger.GetServerPath(), "Report");
        }
        
        /// <summary>
        /// 获得报表模板数据
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="ARightObjectKey">权限对象键</param>
        /// <returns>报表模板数据</returns>
        public override ExDataTable GetTemplateData(int AReportID, string ARightObjectKey) {
            ExDataTable result = null;
            XmlNode templateNode;
            // A null node means no report matched both the ID and the key, and the method then
            // returns null rather than an empty table.
            XmlNode reportNode = this._GetReportNode(AReportID, ARightObjectKey);
            if ((reportNode != null)) {
                templateNode = this.GetNode(reportNode, "template");
                if ((templateNode != null)) {
                    result = this.CreateTemplateTable();
                    DataRow cRow = result.NewRow();
                    // The template element must carry a file attribute; if it is absent the
                    // indexer yields null and reading Value throws.
                    string templateFile = templateNode.Attributes["file"].Value;
                    cRow["m_file"] = templateFile;
                    string tempFileName;
                    // With an empty file name, m_data stays DBNull and no file is read.
                    if ((string.IsNullOrEmpty(templateFile) == false)) {
                        tempFileName = System.IO.Path.Combine(this._GetReportDirectory(), templateFile);
                        cRow["m_data"] = CCommonOperation.FileToBytes(tempFileName);
                    }
                    templateFile = templateNode.Attributes["sheet_index"].Value;
                    int sheetIndex = 0;
                    // A sheet_index that does not parse falls back to 0; for example "2" gives 2
                    // and "abc" gives 0.
                    Int32.TryParse(templateFile, out sheetIndex);
                    cRow["m_sheet_index"] = sheetIndex;
                    result.Rows.Add(cRow);
                    // AcceptChanges marks the added row as unchanged, so the table is handed out
                    // with no pending changes.
                    result.AcceptChanges();
                }
            }
            return result;
        }
        
        /// <summary>
        /// 查询报表列表
        /// </summary>
        /// <returns>报表列表</returns>
        public override ExDataTable QueryReportList(string AOrganCode) {
            ExDataTable result = null;
            using (IDataAccess dbService = this.DataSvc) {
                string filter = string.Empty;
                IDataParameter[] parameters = null;
                if ((this.DataSvc != null)) {
                    string fields = "*";
                    // Selects all columns of T_ReportList with an empty filter and no parameters;
                    // if DataSvc is null, result stays null.
                    this.DataSvc.Select("T_ReportList", fields, filter, out result, parameters);
                }
            }
            return result;
        }
    }
}
