/*
 * Reads report definitions from an XML Report.Config file in a directory chosen by each subclass,
 * and turns them into SQL lists, parameter lists, page settings and template rows. Each lookup
 * calls _GetReportConfig and then walks the children of the report_configs node. Report elements
 * are matched on report_id and right_object_id, and the first globals element supplies page size
 * and margins. GetMasterSQL and GetChildSQL share one routine that differs only in whether it
 * reads master_data or detail_data, and both build parameters from the report's params element.
 * Subclasses supply the directory, the template loading and the source of the report list.
 */
namespace Albelia.BizPlatform.Common.BizReportSP {
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Xml;
    
    /// <summary>
    /// 报表配置文件帮助类
    /// </summary>
    public abstract class CReportConfigHelper : CBaseManagerEx, IReportConfigHelper {
        
        /// <summary>
        /// 报表XML节点名
        /// </summary>
        protected struct SReportAttribKey {
            public const string NodeName = "report";
            
            public const string Caption = "caption";
            
            public const string ReportID = "report_id";
            
            public const string Visible = "visible";
            
            public const string RightObjectID = "right_object_id";
        }
        
        /// <summary>
        /// 报表参数XML节点名
        /// </summary>
        protected struct SReportParamAttribKey {
            public const string NodeName = "param";
            
            public const string Name = "name";
            
            public const string Value = "value";
            
            public const string Type = "type";
        }
        
        /// <summary>
        /// 报表模板XML节点关键字
        /// </summary>
        protected struct SReportTemplateAttribKey {
            public const string NodeName = "template";
            
            public const string TemplateFile = "file";
            
            public const string SheetIndex = "sheet_index";
        }
        
        /// <summary>
        /// 构造对象
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CReportConfigHelper(ISysConfigRole ASysConfigRole) : 
                base(ASysConfigRole) {
        }
        
        /// <summary>
        /// 获得报表存储目录,由子类实现
        /// </summary>
        /// <returns></returns>
        protected abstract string _GetReportDirectory();
        
        /// <summary>
        /// 查询报表列表
        /// </summary>
        /// <returns>报表列表</returns>
        public abstract ExDataTable QueryReportList(string AOrganCode);
        
        /// <summary>
        /// 获得报表配置文件
        /// </summary>
        private XmlDocument _GetReportConfig() {
            // The config path is the subclass's report directory plus "Report.Config"; loading and
            // parsing are left to the configuration manager.
            string xmlFileName = System.IO.Path.Combine(this._GetReportDirectory(), "Report.Config");
            return this.m_HelperContainer.ConfigurationManager.Load(xmlFileName);
        }
        
        /// <summary>
        /// 获得指定报表节点
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <returns>报表配置节点</returns>
        protected XmlNode _GetReportNode(int AReportID, string ARightObjectKey) {
            XmlNode result = null;
            XmlDocument xmlConfig = this._GetReportConfig();
            string reportIDValue = string.Empty;
            string rightObjectID = string.Empty;
            XmlNode node;
            // reportListNode is dereferenced without a null check, so the config must contain the
            // report_configs node.
            XmlNode reportListNode = this.GetAppNode(xmlConfig, "report_configs");
            if ((reportListNode.ChildNodes.Count > 0)) {
                // 取出报表列表中所有报表定义节点
                for (int i = 0; (i < reportListNode.ChildNodes.Count); i = (i + 1)) {
                    node = reportListNode.ChildNodes[i];
                    // Children with other names, such as the globals element, are passed over
                    // here.
                    if (CCommonOperation.SameText(node.Name, "report")) {
                        // Every report element must carry both attributes, because a missing
                        // attribute gives null and reading Value then throws.
                        reportIDValue = node.Attributes["report_id"].Value;
                        rightObjectID = node.Attributes["right_object_id"].Value;
                        // Both attributes must be non-empty, and the ID is compared as decimal
                        // text; for example, AReportID 12 matches report_id "12". The loop stops
                        // at the first match, so a later duplicate with the same ID and key is
                        // never reached.
                        if ((string.IsNullOrEmpty(reportIDValue) == false) 
                                    && (string.IsNullOrEmpty(rightObjectID) == false) 
                                    && (CCommonOperation.SameText(reportIDValue, AReportID.ToString()) == true) 
                                    && (CCommonOperation.SameText(rightObjectID, ARightObjectKey) == true)) {
                            result = node;
                            break;
                        }
                    }
                }
            }
            // Returns null when no report element matches; callers treat that as an unknown
            // report.
            return result;
        }
        
        /// <summary>
        /// 获得选项设置
        /// </summary>
        /// <returns></returns>
        private XmlNode _GetReportSettingNode() {
            XmlNode result = null;
            XmlDocument xmlConfig = this._GetReportConfig();
            XmlNode node;
            XmlNode reportListNode = this.GetAppNode(xmlConfig, "report_configs");
            if ((reportListNode.ChildNodes.Count > 0)) {
                for (int i = 0; (i < reportListNode.ChildNodes.Count); i = (i + 1)) {
                    node = reportListNode.ChildNodes[i];
                    // Only the first globals child is used; any later ones are ignored.
                    if (CCommonOperation.SameText(node.Name, "globals")) {
                        result = node;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// 得到报表参数串
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="AParamList">参数列表</param>
        /// <returns>报表SQL串</returns>
        private List<string> _GetSQLString(int AReportID, string ARightObjectKey, out IDataParameterList AParamList, bool AIsMaster) {
            // The list is never null; an unknown report or a missing data section gives an empty
            // list.
            List<string> result = new List<string>();
            // AParamList stays null when no report matches, and is a list, possibly empty,
            // whenever the report exists.
            AParamList = null;
            XmlNode dataRootNode;
            XmlNode paramRootNode;
            XmlNode reportNode = this._GetReportNode(AReportID, ARightObjectKey);
            if ((reportNode != null)) {
                // The flag picks the master_data section for GetMasterSQL and the detail_data
                // section for GetChildSQL.
                if (AIsMaster) {
                    dataRootNode = this.GetNode(reportNode, "master_data");
                }
                else {
                    dataRootNode = this.GetNode(reportNode, "detail_data");
                }
                if ((dataRootNode != null)) {
                    for (int i = 0; (i < dataRootNode.ChildNodes.Count); i = (i + 1)) {
                        // Each child of the data section contributes the value of its own first
                        // child node, which is the SQL text held in a text or CDATA node. The
                        // statements are kept in document order. A child with no content yields
                        // null here and is skipped.
                        XmlNode cDataNode = dataRootNode.ChildNodes[i].ChildNodes[0];
                        if ((cDataNode != null)) {
                            result.Add(cDataNode.Value);
                        }
                    }
                }
                // Parameters are read even when the data section is missing, so both SQL accessors
                // return the same parameter set for a report.
                paramRootNode = this.GetNode(reportNode, "params");
                AParamList = this._GetParams(paramRootNode);
            }
            return result;
        }
        
        /// <summary>
        /// 产生参数
        /// </summary>
        /// <param name="AParamRootNode">参数节点</param>
        /// <returns>参数</returns>
        private IDataParameterList _GetParams(XmlNode AParamRootNode) {
            // A null params node gives an empty list, not null.
            CDataParameterList result = new CDataParameterList();
            if ((AParamRootNode != null)) {
                // Every child node becomes a parameter, whatever its element name.
                for (int i = 0; (i < AParamRootNode.ChildNodes.Count); i = (i + 1)) {
                    XmlNode cNodeParam = AParamRootNode.ChildNodes[i];
                    CExDataParameter cDataParam = new CExDataParameter();
                    XmlAttribute cAttrib = cNodeParam.Attributes["name"];
                    // A missing name, type or value attribute leaves that property at the
                    // parameter's default. The value is stored as the attribute's string, and the
                    // type is passed on only as the DbTypeName text.
                    if (cAttrib != null) {
                        cDataParam.ParameterName = cAttrib.Value;
                    }
                    cAttrib = cNodeParam.Attributes["type"];
                    if (cAttrib != null) {
                        cDataParam.DbTypeName = cAttrib.Value;
                    }
                    cAttrib = cNodeParam.Attributes["value"];
                    if (cAttrib != null) {
                        cDataParam.Value = cAttrib.Value;
                    }
                    result.Add(cDataParam);
                }
            }
            return result;
        }
        
        /// <summary>
        /// 得到报表主SQL串
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="AParamList">参数列表</param>
        /// <returns>报表主SQL串</returns>
        public List<string> GetMasterSQL(int AReportID, string ARightObjectKey, out IDataParameterList AParamList) {
            // Returns the master_data statements and fills AParamList from the report's params
            // element.
            return this._GetSQLString(AReportID, ARightObjectKey, out AParamList, true);
        }
        
        /// <summary>
        /// 得到报表从SQL串
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="ARightObjectKey">权限对象键</param>
        /// <param name="AParamList">参数列表</param>
        /// <returns>报表从SQL串</returns>
        public List<string> GetChildSQL(int AReportID, string ARightObjectKey, out IDataParameterList AParamList) {
            // Same as GetMasterSQL, but reads the detail_data section; the parameter list comes
            // from the same params element.
            return this._GetSQLString(AReportID, ARightObjectKey, out AParamList, false);
        }
        
        /// <summary>
        /// 建立模板数据表
        /// </summary>
        /// <returns>模板数据表</returns>
        protected ExDataTable CreateTemplateTable() {
            // This schema is shared by both subclasses' GetTemplateData. m_data is filled only
            // when a subclass reads the template file's bytes.
            ExDataTable result = new ExDataTable();
            result.TableName = "T_ReportTemplate";
            result.Columns.Add("m_file", typeof(string));
            result.Columns.Add("m_sheet_index", typeof(int));
            result.Columns.Add("m_data", typeof(byte[]));
            return result;
        }
        
        /// <summary>
        /// 获得报表选项
        /// </summary>
        /// <returns></returns>
        public ExDataTable GetReportGlobalSetting() {
            // Returns null when there is no globals element, or when it has neither page_size nor
            // page_margins.
            ExDataTable result = null;
            XmlNode pageSizeNode;
            XmlNode reportSettingNode = this._GetReportSettingNode();
            if ((reportSettingNode != null)) {
                pageSizeNode = this.GetNode(reportSettingNode, "page_size");
                if ((pageSizeNode != null)) {
                    // The table is created on first need, so either section alone still produces a
                    // table.
                    if ((result == null)) {
                        result = this.CreateReportSettingTable();
                    }
                    DataRow cRow = result.NewRow();
                    // Each setting becomes one name/type/value row with the value left as a
                    // string; for example, width="210" gives the row ("width", "Double", "210").
                    // No parsing happens here.
                    result.Rows.Add(cRow);
                    // page_size must carry both width and height attributes, or reading Value
                    // throws.
                    string positionAttribute = pageSizeNode.Attributes["width"].Value;
                    cRow["m_name"] = "width";
                    cRow["m_type"] = "Double";
                    cRow["m_value"] = positionAttribute;
                    cRow = result.NewRow();
                    result.Rows.Add(cRow);
                    positionAttribute = pageSizeNode.Attributes["height"].Value;
                    cRow["m_name"] = "height";
                    cRow["m_type"] = "Double";
                    cRow["m_value"] = positionAttribute;
                    result.AcceptChanges();
                }
                // Margin rows follow the page-size rows in the same table, in the order left,
                // right, top, bottom, for at most six rows in all.
                pageSizeNode = this.GetNode(reportSettingNode, "page_margins");
                if ((pageSizeNode != null)) {
                    if ((result == null)) {
                        result = this.CreateReportSettingTable();
                    }
                    DataRow cRow = result.NewRow();
                    result.Rows.Add(cRow);
                    // page_margins must carry all four attributes, for the same reason as
                    // page_size.
                    string positionAttribute = pageSizeNode.Attributes["left"].Value;
                    cRow["m_name"] = "left";
                    cRow["m_type"] = "Double";
                    cRow["m_value"] = positionAttribute;
                    cRow = result.NewRow();
                    result.Rows.Add(cRow);
                    positionAttribute = pageSizeNode.Attributes["right"].Value;
                    cRow["m_name"] = "right";
                    cRow["m_type"] = "Double";
                    cRow["m_value"] = positionAttribute;
                    cRow = result.NewRow();
                    result.Rows.Add(cRow);
                    positionAttribute = pageSizeNode.Attributes["top"].Value;
                    cRow["m_name"] = "top";
                    cRow["m_type"] = "Double";
                    cRow["m_value"] = positionAttribute;
                    cRow = result.NewRow();
                    result.Rows.Add(cRow);
                    positionAttribute = pageSizeNode.Attributes["bottom"].Value;
                    cRow["m_name"] = "bottom";
                    cRow["m_type"] = "Double";
                    cRow["m_value"] = positionAttribute;
                    // As for page size, AcceptChanges leaves the returned rows with no pending
                    // changes.
                    result.AcceptChanges();
                }
            }
            return result;
        }
        
        /// <summary>
        /// 建立参数数据表
        /// </summary>
        /// <returns>参数数据表</returns>
        private ExDataTable CreateReportSettingTable() {
            // All three columns are strings; m_type only labels how a consumer should interpret
            // m_value.
            ExDataTable result = new ExDataTable();
            result.TableName = "T_ReportGlobalSetting";
            result.Columns.Add("m_name", typeof(string));
            result.Columns.Add("m_type", typeof(string));
            result.Columns.Add("m_value", typeof(string));
            return result;
        }
        
        /// <summary>
        /// 获得报表模板数据
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="ARightObjectKey">权限对象键</param>
        /// <returns>报表模板数据</returns>
        public abstract ExDataTable GetTemplateData(int AReportID, string ARightObjectKey);
    }
}
