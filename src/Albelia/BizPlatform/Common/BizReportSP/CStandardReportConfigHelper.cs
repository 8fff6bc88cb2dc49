/*
 * Supplies report configuration from a "Report" folder under the current application's path.
 * GetTemplateData returns only the template's file name and sheet index, without the file's
 * contents. It finds the report through the base class's _GetReportNode, which matches both the
 * report ID and the right-object key. QueryReportList reads the report list from a ReportList.dat
 * XML file in the same directory instead of from a database.
 */
namespace Albelia.BizPlatform.Common.BizReportSP {
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Data;
    using System.Xml;
    using System.IO;
    
    /// <summary>
    /// 标准报表设置帮助类
    /// </summary>
    public class CStandardReportConfigHelper : CReportConfigHelper {
        
        /// <summary>
        /// 构造对象
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CStandardReportConfigHelper(ISysConfigRole ASysConfigRole) : 
                base(ASysConfigRole) {
        }
        
        /// <summary>
        /// 获得报表存储目录
        /// </summary>
        /// <returns></returns>
        protected override string _GetReportDirectory() {
            // The application name from AppRole picks which application's folder holds
            // Report.Config and ReportList.dat.
            return System.IO.Path.Combine(this.m_HelperContainer.SoftPathManger.GetAppPath(this.AppRole.AppName), "Report");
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
            XmlNode reportNode = this._GetReportNode(AReportID, ARightObjectKey);
            if ((reportNode != null)) {
                templateNode = this.GetNode(reportNode, "template");
                if ((templateNode != null)) {
                    result = this.CreateTemplateTable();
                    DataRow cRow = result.NewRow();
                    // The file attribute is required, or reading Value throws. Unlike the factory
                    // variant, no bytes are loaded, so m_data stays DBNull.
                    string templateFile = templateNode.Attributes["file"].Value;
                    cRow["m_file"] = templateFile;
                    templateFile = templateNode.Attributes["sheet_index"].Value;
                    int sheetIndex = 0;
                    // An unparsable sheet_index falls back to 0.
                    Int32.TryParse(templateFile, out sheetIndex);
                    cRow["m_sheet_index"] = sheetIndex;
                    result.Rows.Add(cRow);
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
            // ReportList.dat must exist and be DataSet XML, because ReadXml throws on a missing or
            // malformed file.
            string tempFileName = System.IO.Path.Combine(this._GetReportDirectory(), "ReportList.dat");
            ExDataSet cTempDataSet = new ExDataSet();
            cTempDataSet.ReadXml(tempFileName);
            // If the file has no T_ReportList table, the method returns null rather than an empty
            // table.
            if (cTempDataSet.Tables.Contains("T_ReportList")) {
                result = new ExDataTable();
                // The rows go into a new ExDataTable, so the returned table is not the one held by
                // the temporary DataSet.
                result.CustomCopy(cTempDataSet.Tables["T_ReportList"]);
            }
            return result;
        }
    }
}
