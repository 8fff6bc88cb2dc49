/*
 * Client for the process-mode analysis service. It asks the server to analyse a document and
 * fetches the CNC cutting files of a board part, saving them as text files under the application
 * folder. Both public methods use the same wrapper: the service is looked up once and cached,
 * system data for its type is read before the call and handed back to TransactSysData in finally,
 * and exceptions go to ErrorTransact. The caller supplies the organization code; the local user is
 * only checked to exist. QueryBoardCNCFile reads the first row of the reply and calls
 * _CreateLocalCNCFile once per face, getting back the written path or an empty string.
 */
using System;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;
using System.Data;
using System.IO;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 加工模式分析业务信息处理类 - 实现接口:IProcessModeAnalyseService
    /// </summary>
    public class CProcessModeAnalyseCS : CBaseClientManager
    {
        /// <summary>
        /// 加工工艺管理服务
        /// </summary>
        private IProcessModeAnalyseService m_ManagerService;

        /// <summary>
        /// 加工工艺管理服务类型
        /// </summary>
        private Type MangerServiceType
        {
            get
            {
                return typeof(IProcessModeAnalyseService);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统角色信息</param>
        public CProcessModeAnalyseCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }

        /// <summary>
        /// 寻找加工工艺管理服务
        /// </summary>
        /// <returns>加工工艺管理服务</returns>
        protected IProcessModeAnalyseService FindManagerService()
        {
            if (m_ManagerService == null)
            {
                // A null lookup is not cached, so it is retried on the next call, and the public
                // methods do nothing until a service is found.
                m_ManagerService = (IProcessModeAnalyseService)this.GetServiceObject(MangerServiceType);
            }

            return m_ManagerService;
        }

        /// <summary>
        /// 分析加工模式
        /// </summary>
        /// <param name="AOrganCode">组织机构标识</param>
        /// <param name="ADocID">单据标识</param>
        public void AnalyseProcessMode(string AOrganCode, string ADocID)
        {
            IProcessModeAnalyseService svc = FindManagerService();
            if (svc != null)
            {
                IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysDatas = GetSysData(MangerServiceType);
                try
                {
                    IUserInfo aUserInfo = FindLocalUserInfo();
                    if (aUserInfo != null)
                    {
                        svc.AnalyseProcessMode(AOrganCode, ADocID, ref sysDatas);

                        // Shown only after the service call returns without throwing;
                        // MessageBox.Show is modal and blocks until the user dismisses it.
                        System.Windows.Forms.MessageBox.Show(GetLocalString("加工分析完成！"));
                    }
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref aErrorObj);
                }
                finally
                {
                    TransactSysData(MangerServiceType, sysDatas);
                }
            }
        }

        /// <summary>
        /// 查询板件开料文件
        /// </summary>
        /// <param name="AOrganCode">组织机构标识</param>
        /// <param name="ADocID">单据标识</param>
        /// <param name="ABoardPartID">板件构件标识</param>
        /// <param name="ATopCNCFile">开料文件(水平面)内容</param>
        /// <param name="ABottomCNCFile">开料文件(垂直面)内容</param>
        public void QueryBoardCNCFile(string AOrganCode, string ADocID, string ABoardPartID,
         out string ATopCNCFile, out string ABottomCNCFile)
        {
            // Both outputs start empty, so every path that skips or fails the query still leaves
            // them assigned.
            ATopCNCFile = string.Empty;
            ABottomCNCFile = string.Empty;

            IProcessModeAnalyseService svc = FindManagerService();
            if (svc != null)
            {
                IErrorMsg aErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysDatas = GetSysData(MangerServiceType);
                try
                {
                    IUserInfo aUserInfo = FindLocalUserInfo();
                    if (aUserInfo != null)
                    {
                        byte[] aVData = svc.QueryBoardCNCFile(AOrganCode, ADocID, ABoardPartID, ref sysDatas);

                        if (aVData != null)
                        {
                            ExDataTable aTable = ExDataTable.SetData(aVData);
                            // Only the first row is used, and both faces come from that same row.
                            if (aTable != null && aTable.Rows.Count > 0)
                            {
                                // Each call writes a file and returns its path; the top face is
                                // written before the bottom face.
                                ATopCNCFile = _CreateLocalCNCFile(aTable.Rows[0], "TopCNCFile");
                                ABottomCNCFile = _CreateLocalCNCFile(aTable.Rows[0], "BottomCNCFile");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorTransact(ex, ref aErrorObj);
                }
                finally
                {
                    TransactSysData(MangerServiceType, sysDatas);
                }
            }
        }        
 
        /// <summary>
        /// 生成本地的CNC文件
        /// </summary>
        /// <param name="ARow">板件开料文件</param>
        /// <param name="AFileName">开料文件名</param>
        /// <returns>CNC文件路径</returns>
        private string _CreateLocalCNCFile(DataRow ARow, string AFileName)
        {
            string result = string.Empty;

            // Returns an empty string without touching the disk when the row is null, the name is
            // empty, or no application path is found.
            if (ARow != null && !string.IsNullOrEmpty(AFileName))
            {
                string path = m_HelperContainer.SoftPathManger.GetAppPath(m_SysConfigRole.AppName);
                if (!string.IsNullOrEmpty(path))
                {
                    // 保存到本地
                    string dirPath = Path.Combine(path, "cnc\\mp4");
                    // Directory.CreateDirectory also creates any missing parent folders.
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }

                    // Example: with m_file_ext_name "nc", the top face is written to <app
                    // path>\cnc\mp4\TopCNCFile.nc.
                    result = Path.Combine(dirPath, string.Format("{0}.{1}", AFileName, ARow["m_file_ext_name"].ToString()));
                    if (File.Exists(result))
                    {
                        // A file left from an earlier query under the same name is removed first,
                        // so each query replaces the previous output.
                        File.Delete(result);
                    }

                    byte[] aContent = null;
                    // Only a name that CCommonOperation.SameText matches to TopCNCFile reads the
                    // top-face column; any other name reads the bottom-face column.
                    if(CCommonOperation.SameText(AFileName,"TopCNCFile"))
                    {
                        aContent = ExConvert.ToBytes(ARow["m_topface_cnc_file"]);
                    }
                    else
                    {
                        aContent = ExConvert.ToBytes(ARow["m_bottom_face_cnc_file"]);
                    }

                    string fileContent = StringHelper.ToString(aContent);
                    // Every LF is turned into CRLF before writing.
                    fileContent =fileContent.Replace("\n", "\r\n");
                    FileInfo aFileInfo = new FileInfo(result);
                    StreamWriter stream = aFileInfo.CreateText();
                    // WriteLine adds one more line terminator after the content.
                    stream.WriteLine(fileContent);
                    stream.Flush();
                    stream.Close();
                }
            }

            return result;
        }
    }
}
