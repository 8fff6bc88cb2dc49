/*
 * Resolves resource IDs to files under the platform's Resource folder and fetches missing ones in
 * the background from a web address. GetResourceFile returns at once: a file already on disk is
 * reported as found, otherwise CWorkThread starts a download thread and the call returns false.
 * Each request is tracked in CResourceStateManager under the download thread's managed ID. When
 * that thread ends, OnReceiveCompleted records the local path and marshals to the hidden message
 * form's thread. There OnSinkReceiveCompleted passes the handle, ID and path to every registered
 * IResourceEventSink. Paths built from IDs are checked with IsInsideFolder so nothing is written
 * outside the Resource folder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime.Remoting.Messaging;
using quaveTia.Common;
using quaveTia.Client.Common;

using Albelia.PartPlatform.Client;
using Albelia.Common.AppServices;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CResourceManager : CBaseClientManager, IResourceManager
    {
        private const string m_ConfigFileName = "PartPlatform.config";

        /// <summary>
        /// Created on the first SinkResourceEvent call; while it is null, completions notify
        /// nobody.
        /// </summary>
        private List<IResourceEventSink> ResEventSinkList;
        /// <summary>
        /// Maps each download thread's ID to its resource ID and state; CWorkThread reaches it
        /// through CreateState and QueryResourceID.
        /// </summary>
        private CResourceStateManager m_StateManager = null;
        /// <summary>
        /// Set to the platform path plus Resource on each GetResourceFile call and handed to the
        /// work thread when it is created.
        /// </summary>
        private string m_ResourcePath = string.Empty;
        private string m_RegPlatformPath = string.Empty;
        /// <summary>
        /// Base URL for downloads; on first use WriteWebResourceURL replaces it when a logged-in
        /// local user exists.
        /// </summary>
        private string m_URLAddress = string.Empty;

        private IErrorMsg m_ErrorObj = new CErrorMsg();

        /// <summary>
        /// Hidden form whose thread receives completion notices; only the three-argument
        /// constructor creates it.
        /// </summary>
        private frmMessageReceive m_MessageView = null;
        private IntPtr m_Handle = (IntPtr)0;
        private DranoMexPathConfigHelper m_SoftPathConfigSvc = new DranoMexPathConfigHelper();

        #region 构造函数.
        /// <summary>
        /// Builds only the state manager; paths, URL and the message form stay unset.
        /// </summary>
        public CResourceManager()
        {
            m_StateManager = new CResourceStateManager();
        }

        /// <summary>
        /// A null or empty ARegPlatformPath falls back to the helper's part-platform path.
        /// </summary>
        public CResourceManager(ISysConfigRole ASysConfigRole, string ARegPlatformPath, string AURLAddress)
        {
            if (string.IsNullOrEmpty(ARegPlatformPath))
            {
                m_RegPlatformPath = m_HelperContainer.SoftPathManger.GetPartPlatformPath();
            }
            else
            {
                m_RegPlatformPath = ARegPlatformPath;
            }
            m_URLAddress = AURLAddress;
            m_StateManager = new CResourceStateManager();
            m_SysConfigRole = ASysConfigRole;
            if (m_MessageView == null)
            {
                m_MessageView = new frmMessageReceive(this);
                // Reading Handle forces the form's window to be created on the constructing
                // thread, which BeginInvoke needs later; that thread must run a message loop for
                // the notices to be delivered.
                m_Handle = m_MessageView.Handle;
            }
        }
        #endregion
        #region Loader Method.
        /// <summary>
        /// Every GetResourceFile call passes through here, but WriteWebResourceURL runs only while
        /// m_IsLoaded is still false.
        /// </summary>
        private void Initialize()
        {
            if (!m_IsLoaded)
            {
                WriteWebResourceURL();
                m_IsLoaded = true;
            }
        }

        /// <summary>
        /// Only when a logged-in local user is found is the URL looked up under the key "resource".
        /// A non-empty result is saved as WebResourceAddress in the platform config file. The field
        /// takes the looked-up value even when it is empty.
        /// </summary>
        private void WriteWebResourceURL()
        {
            IUserInfo remoteUser = GetRetmoteUser();
            if (remoteUser != null)
            {
                IWebList webSvc = (IWebList)m_SysConfigRole.AppRole;
                m_URLAddress = webSvc.FindRawURL("resource");
                if (!string.IsNullOrEmpty(m_URLAddress))
                {
                    string ConfigFileName = GetConfigFileName(m_SysConfigRole.AppRole.AppType);
                    ConfigurationManagerHelper.SaveConfig("WebResourceAddress", m_URLAddress, ConfigFileName);
                }
            }
        }

        /// <summary>
        /// Servers write under the application base's bin\Config folder, clients under the platform
        /// path's sp folder. The file is named after PlatformType, with _Price added for the
        /// BrandPriceTool app: a platform type printing as P gives P.spf or P_Price.spf.
        /// </summary>
        private string GetConfigFileName(EAppType AppType)
        {
            string filePath = string.Empty;
            string configFileDir = string.Empty;
            DranoMexPathConfigHelper spPath = new DranoMexPathConfigHelper();
            if (AppType == EAppType.Server)
            {
                //服务器端直接对spf替换.
                configFileDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin\\Config");
            }
            else
            {
                configFileDir = Path.Combine(spPath.GetPartPlatformPath(), "sp");
            }
            if (CCommonOperation.StringEquals(m_SysConfigRole.AppRole.AppName, "BrandPriceTool"))
            {
                filePath = Path.Combine(configFileDir, string.Format("{0}_Price.spf",m_SysConfigRole.PlatformType.ToString()));
            }
            else
            {
                filePath = Path.Combine(configFileDir, string.Format("{0}.spf", m_SysConfigRole.PlatformType.ToString()));
            }
            return filePath;
        }

        /// <summary>
        /// Scans every user for the platform type and keeps the last one that is both local and
        /// logged in; null when none qualifies.
        /// </summary>
        private IUserInfo GetRetmoteUser()
        {
            IUserInfo userInfo = null;
            List<IUserInfo> comUserInfo = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).FindUserInfo(m_SysConfigRole.PlatformType);
            if (comUserInfo.Count > 0)
            {
                foreach (IUserInfo info in comUserInfo)
                {
                    if (info.UserType == ESysUserType.Local && info.IsLogined)
                    {
                        userInfo = info;
                    }
                }
            }
            return userInfo;
        }
        #region 接受下载完成通用机制.
        /// <summary>
        /// Static, so one lock covers state lookups and sink notification for all manager
        /// instances.
        /// </summary>
        private static readonly object m_Obj = new object();
        /// <summary>
        /// Created on the first download request and then reused, so it keeps the paths and URL it
        /// was built with.
        /// </summary>
        private CWorkThread WorkThread = null;

        /// <summary>
        /// Runs on the download thread. The state is found by resource ID; ResPath is empty when
        /// the download failed, and OnSinkReceiveCompleted then notifies no one.
        /// </summary>
        private void OnReceiveCompleted(SResInfo AResInfo)
        {
            CResourceState State;
            lock (m_Obj)
            {
                State = m_StateManager.QueryResourceState(AResInfo.ResID);
                if (State != null)
                {
                    State.ResPath = AResInfo.ResPath;
                    // Posted to the message form's thread as user32 PostMessage did (that call has
                    // no counterpart off Windows); the form's thread then tells the listeners.
                    m_MessageView.BeginInvoke(new SinkResDownloadCompletedEvent(OnSinkReceiveCompleted), new object[] { State.ThreadID });
                }
            }
        }

        /// <summary>
        /// Runs on the message form's thread with the download thread's ID. The .rar suffix added
        /// by GetResourceFile is removed so sinks see the ID the caller asked for. model\a.xml.rar
        /// becomes model\a.xml. foo.rar strips to foo, which has no extension, so .rar is put back.
        /// </summary>
        internal void OnSinkReceiveCompleted(int AThreadID)
        {
            lock (m_Obj)
            {
                string ResID = QueryResourceID(AThreadID);
                if (!string.IsNullOrEmpty(ResID))
                {
                    CResourceState State = m_StateManager.QueryResourceState(ResID);
                    if (State != null && ResEventSinkList != null && !string.IsNullOrEmpty(State.ResPath))
                    {
                        string Ext = Path.GetExtension(ResID);
                        if (Ext.Substring(1).Equals("rar",StringComparison.OrdinalIgnoreCase))
                        {
                            ResID = ResID.Substring(0,ResID.Length - 4);
                            if (Path.GetExtension(ResID).Length == 0)
                            {
                                ResID += ".rar";
                            }
                        }
                        // Each sink gets the handle stored by GetResourceFile, so a caller can
                        // match the notice to its own request.
                        foreach (IResourceEventSink Sink in this.ResEventSinkList)
                        {
                            Sink.ResourceChange(State.Handle, ResID, State.ResPath);
                        }
                    }
                }
            }
        }

        [OneWay()]
        public void CallResults(IAsyncResult ar)
        {
            DownLoadCompleted del = (DownLoadCompleted)((AsyncResult)ar).AsyncDelegate;
            del.EndInvoke(ar);
        }
        #endregion
        /// <summary>
        /// Thin wrappers over the state manager, so CWorkThread can register a request under its
        /// thread ID and later recover the resource ID from that ID.
        /// </summary>
        internal bool CreateState(string p_ResID, int p_ThreadID, out CResourceState p_ResState)
        {
            return m_StateManager.CreateState(p_ResID, p_ThreadID, out p_ResState);
        }

        internal string QueryResourceID(int p_ThreadID)
        {
            return m_StateManager.QueryResourceID(p_ThreadID);
        }
        #endregion
        #region IResourceManager Members

        /// <summary>
        /// Returns true with AResFile set only when the file is already on disk. Otherwise it
        /// starts a download and returns false with AResFile empty, and the result arrives later
        /// through the sinks. Any exception is logged, the errors are cleared and the result is
        /// false.
        /// </summary>
        public bool GetResourceFile(int AHandle, string AResID, out string AResFile)
        {
            Initialize();
            bool Result = false;
            string FileName = string.Empty;
            AResFile = string.Empty;
            this.m_ErrorManager.ClearAllError(ref m_ErrorObj);
            try
            {
                //判断参数是否有效.
                if (AResID == null)
                {
                    AResID = string.Empty;
                    Result = false;
                }
                else
                {
                    #region Message

				    //根据WEB站点返回的目录结果生指定的目录.
				    string DirName = Path.GetDirectoryName(AResID);		
				    //文件名.
				    FileName = Path.GetFileName(AResID);
                    //资源规定的存放目录
                    m_ResourcePath = Path.Combine(m_RegPlatformPath, "Resource");
				    //元数据存放户录.
				    string ConfigDir = string.Empty;
                    string FileExt = string.Empty;

                    // An ID with no extension makes Substring(1) throw, which the catch turns into
                    // a false result.
                    FileExt = Path.GetExtension(AResID).Substring(1);

                    // An ID without a folder goes under a folder named for its extension,
                    // otherwise under its own folder: door.jpg maps to Resource\jpg\door.jpg, and
                    // model\a.xml to Resource\model\a.xml.
                    if (DirName.Equals(string.Empty))
                    {
                        ConfigDir = Path.Combine(m_ResourcePath, FileExt);
                    }
                    else
                    {
                        ConfigDir = Path.Combine(m_ResourcePath, DirName);
                    }
				
				    AResFile = Path.Combine(ConfigDir, FileName);

                    // Rejects IDs such as ..\x that would resolve outside the Resource folder,
                    // before any folder is created.
                    if (!IsInsideFolder(m_ResourcePath, ConfigDir) || !IsInsideFolder(m_ResourcePath, AResFile))
                    {
                        AResFile = string.Empty;
                        return false;
                    }

                    //判断本地目录是否存在,如果不存在则创建目录.
				    if (!Directory.Exists(ConfigDir))
				    {
					    Directory.CreateDirectory(ConfigDir);
                    }

                    //设置缓冲存放目录.
                    string tempDir = Path.Combine(m_ResourcePath, "DownLoad");
				    if (!Directory.Exists(tempDir))
				    {
					    Directory.CreateDirectory(tempDir);
				    }
                    #endregion
                    #region 文件存在.
                    if (File.Exists(AResFile))
                    {
                        Result = true;
                    #endregion
                    #region 文件不存在
                    }
				    else
                    {
                        //请求下载.
                        if (FileExt.Equals("jpg", StringComparison.OrdinalIgnoreCase) ||
                            FileExt.Equals("bmp", StringComparison.OrdinalIgnoreCase) ||
                            FileExt.Equals("png", StringComparison.OrdinalIgnoreCase) ||
                            FileExt.Equals("gif", StringComparison.OrdinalIgnoreCase) ||
                            FileExt.Equals("jpeg", StringComparison.OrdinalIgnoreCase) ||
                            FileExt.Equals("rar", StringComparison.OrdinalIgnoreCase))
                        {
                        }
                        else
                        {
                            // Anything other than an image or an archive is requested in .rar
                            // form: model\a.xml becomes model\a.xml.rar, and that suffixed ID keys
                            // the request's state.
                            AResID += ".rar";
                        }
                        if (WorkThread == null)
                        {
                            // Built once, with the URL as it stands after Initialize.
                            WorkThread = new CWorkThread(this, m_RegPlatformPath, m_ResourcePath, m_URLAddress);
                        }
                        SResInfo ResInfo;
                        ResInfo = new SResInfo();
                        ResInfo.RID = 0;
                        ResInfo.ResID = AResID;
                        ResInfo.ResPath = string.Empty;
                        // Starts the download thread and registers its state; the out value it
                        // gives back is always empty.
                        WorkThread.RequeseResource(ResInfo, out AResFile, this.OnReceiveCompleted);
                        // Looked up by the suffixed ID, so the caller's handle is attached to the
                        // same state the completion notice will read.
                        CResourceState State = m_StateManager.QueryResourceState(ResInfo.ResID);
                        if (State != null)
                        {
                            State.Handle = AHandle;
                        }
                        // Cleared again so the caller never gets a path to a file that is still
                        // being fetched.
                        AResFile = string.Empty;
                        Result = false;
                    }
                    #endregion
                }
            }
            catch (Exception exp)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exp.Message, exp, ref m_ErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref m_ErrorObj);
                this.m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Both paths are made absolute and the base gets exactly one trailing separator. So
        /// Resource2 does not count as inside Resource, and ..\ segments are resolved before the
        /// case-insensitive prefix test.
        /// </summary>
        private static bool IsInsideFolder(string ABaseDir, string APath)
        {
            string baseFull = Path.GetFullPath(ABaseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(APath);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Registering the same sink twice has no effect; it stays registered until
        /// UnSinkResourceEvent.
        /// </summary>
        public void SinkResourceEvent(IResourceEventSink ASink)
        {
            if (this.ResEventSinkList == null)
            {
                this.ResEventSinkList = new List<IResourceEventSink>();
            }
            if (!this.ResEventSinkList.Contains(ASink))
            {
                this.ResEventSinkList.Add(ASink);
            }
        }

        /// <summary>
        /// An unknown sink, or a list that was never created, is ignored.
        /// </summary>
        public void UnSinkResourceEvent(IResourceEventSink ASink)
        {
            if (this.ResEventSinkList != null && this.ResEventSinkList.Contains(ASink))
            {
                this.ResEventSinkList.Remove(ASink);
            }
        }

        #endregion
    }

    /// <summary>
    /// Starts one background thread per missing resource. Each thread downloads to a temporary file
    /// and reports back through the callback given to RequeseResource.
    /// </summary>
    internal class CWorkThread
    {
        /// <summary>
        /// Overwritten by each request; every completion uses the most recent callback.
        /// </summary>
        private DownLoadCompleted DownLoadCompletedCallback = null;
        private CResourceManager m_ResManager = null;
        /// <summary>
        /// One client per instance, created on the first download; the static lock in StartRequest
        /// lets only one download run at a time.
        /// </summary>
        private System.Net.WebClient m_Client = null;
        private string m_ResourcePath = string.Empty;
        private string m_RegPlatformPath = string.Empty;
        private string m_URLAddress = string.Empty;

        /// <summary>
        /// Static, so downloads from all instances run strictly one after another.
        /// </summary>
        private static readonly object m_obj = new object();
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        private DranoMexPathConfigHelper m_SoftPathConfigSvc = new DranoMexPathConfigHelper();
        private string m_Message = string.Empty;

        internal CWorkThread(CResourceManager AResManager, string ARegPlatformPath, string AResourcePath, string AURLAddress)
        {
           m_ResManager = AResManager;
           m_RegPlatformPath = ARegPlatformPath; 
           m_ResourcePath = AResourcePath;
           m_URLAddress = AURLAddress;
        }

        /// <summary>
        /// Called in every outcome of StartRequest, failures included, so each request's state gets
        /// a completion.
        /// </summary>
        protected virtual void ReceiveCompleted(SResInfo AResInfo)
        {
           DownLoadCompletedCallback(AResInfo);
        }

        private static bool IsInsideFolder(string ABaseDir, string APath)
        {
            string baseFull = Path.GetFullPath(ABaseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(APath);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        
        [OneWay()]
        public void CallResults(IAsyncResult ar)
        {
           DownLoadCompleted del = (DownLoadCompleted)((AsyncResult)ar).AsyncDelegate;
           del.EndInvoke(ar);
        }

        /// <summary>
        /// The thread is created but not started, so its ManagedThreadId can key the state first;
        /// StartRequest later finds the resource by that ID. If CreateState fails, no thread
        /// starts, yet 1 is still returned.
        /// </summary>
        internal long RequeseResource(SResInfo AResInfo, out string AResFile, DownLoadCompleted ADownloadCallBack)
        {
            long Result = -1;
            string ResID = AResInfo.ResID;
            AResFile = string.Empty;
            this.DownLoadCompletedCallback = ADownloadCallBack;

            ParameterizedThreadStart Cdele = new ParameterizedThreadStart(StartRequest);
            Thread myworker = new Thread(Cdele);
            myworker.Priority = ThreadPriority.Normal;
            myworker.IsBackground = true;
            myworker.Name = "RequestResourceThread";
            CResourceState State = null;
            bool Success = m_ResManager.CreateState(ResID, myworker.ManagedThreadId, out State);
            if (Success)
            {
                // Pre-creates the folder named for the ID's real extension. a.xml.rar and
                // model\a.xml.rar both give Resource\xml, and door.jpg gives Resource\jpg. foo.rar
                // has no extension after stripping, so it uses the ID's folder, here the Resource
                // folder itself.
                string Ext = Path.GetExtension(ResID).Substring(1);
                if (Ext.Equals("rar", StringComparison.OrdinalIgnoreCase))
                {
                    Ext = ResID.Substring(0, ResID.Length - 4);
                    Ext = Path.GetExtension(Ext);
                    if (!Ext.Equals(string.Empty))
                    {
                        Ext = Ext.Substring(1);
                    }
                    else
                    {
                        Ext = Path.GetDirectoryName(ResID);
                    }
                }
                string FileName = Path.Combine(m_ResourcePath, Ext);
                if (IsInsideFolder(m_ResourcePath, FileName) && !Directory.Exists(FileName))
                {
                    Directory.CreateDirectory(FileName);
                }
                //开始.
                myworker.Start(AResInfo);
            }
            Result = 1;
            return Result;
        }

        /// <summary>
        /// Holds the static lock for the whole download. The local target mirrors the path
        /// GetResourceFile checks for the caller's ID, while the server is asked for the suffixed
        /// ID.
        /// </summary>
        private void StartRequest(object AResInfo)
        {
            lock (m_obj)
            {
                SResInfo ResInfo = (SResInfo)AResInfo;
                Thread CurrThread = Thread.CurrentThread;
                string ResID = m_ResManager.QueryResourceID(CurrThread.ManagedThreadId);
                if (!string.IsNullOrEmpty(ResID))
                {
                    string Ext = Path.GetExtension(ResID).Substring(1);
                    string DirExt = string.Empty;

                    // a.xml.rar gives Resource\xml\a.xml and model\a.xml.rar gives
                    // Resource\model\a.xml. foo.rar has no inner extension, so it goes to
                    // Resource\rar\foo with .rar added back.
                    if (Ext.Equals("rar", StringComparison.OrdinalIgnoreCase))
                    {
                        DirExt = Path.GetExtension(ResID.Substring(0,ResID.Length - 4));
                        if (Path.GetDirectoryName(ResID).Equals(string.Empty))
                        {
                            Ext = Path.Combine(m_ResourcePath, (DirExt.Length == 0 ? Ext : DirExt.Substring(1,DirExt.Length - 1)) + @"\" + ResID.Substring(0,ResID.Length - 4));
                        }
                        else
                        {
                            Ext = Path.Combine(m_ResourcePath, ResID.Substring(0, ResID.Length - 4));
                        }
                        if (DirExt.Length == 0)
                        {
                            Ext += ".rar";
                        }
                    }
                    else
                    {
                        // door.jpg gives Resource\jpg\door.jpg; model\x.png gives
                        // Resource\model\x.png.
                        DirExt = Path.GetExtension(ResID);
                        if (Path.GetDirectoryName(ResID).Equals(string.Empty))
                        {
                            Ext = Path.Combine(m_ResourcePath, DirExt.Substring(1,DirExt.Length - 1) + @"\" + ResID);
                        }
                        else
                        {
                            Ext = Path.Combine(m_ResourcePath, ResID);
                        }
                    }
                    // RID carries the thread ID; ResPath is set only on success, and that decides
                    // whether sinks are told.
                    ResInfo.RID = CurrThread.ManagedThreadId;
                    // Backslashes become forward slashes for the URL, so model\a.xml.rar is
                    // requested as model/a.xml.rar.
                    if (Receiver(m_URLAddress, ResID.Replace('\\', '/'), Ext))
                    {
                        ResInfo.ResPath = Ext;
                        this.ReceiveCompleted(ResInfo);
                    }
                    else
                    {
                        this.ReceiveCompleted(ResInfo);
                    }
                }
                else
                {
                    this.ReceiveCompleted(ResInfo);
                }
            }
        }

        /// <summary>
        /// Refuses any local target outside the Resource folder before contacting the server.
        /// </summary>
        private bool Receiver(string AURLAddress, string AServerFileName, string ALocalFileName)
        {
            bool result = false;
            if (!IsInsideFolder(m_ResourcePath, ALocalFileName))
            {
                return result;
            }
            string DownUrl = Path.Combine(AURLAddress, AServerFileName);


            try
            {      
                if (m_Client == null)
                {
                    m_Client = new System.Net.WebClient();
                }
                m_Client.Proxy = System.Net.WebProxy.GetDefaultProxy();
                string tempDir = Path.GetDirectoryName(ALocalFileName);
                // Downloading under a GUID name in the target's own folder means the final name
                // appears only once the file is complete, and the move stays within one folder.
                string tempFile = Path.Combine(tempDir, Guid.NewGuid().ToString());

                m_Client.DownloadFile(DownUrl, tempFile);
                // If the target appeared in the meantime, the new copy is dropped and the existing
                // file kept; either way the result is true.
                if (File.Exists(ALocalFileName))
                {
                    File.Delete(tempFile);
                }
                else
                {
                    lock (m_obj)
                    {
                        File.Move(tempFile, ALocalFileName);
                    }
                }
                result = true;
            }
            catch (System.Net.WebException exp)
            {
                // Only a WebException is caught here; it is logged and reported as false.
                result = false;
                m_HelperContainer.LogManager.WriteErrorLog(exp.Message, true);
            }
            return result;
        }
    }
}
