/*
 * Generic tree view that fills itself from registered business managers and passes security,
 * configuration, error and log work on to helper objects. AddManager registers the managers. Load
 * asks each manager for its root items and wraps every item in a TNode through CreateNode, keeping
 * the item in Tag; on request it recurses through BuildChildNode, which asks each node's child
 * managers for that node's children. Top-level nodes are also kept in m_VirtualRoot, which decides
 * whether a reload is skipped and which ReBuildTree clears. Selecting a node asks it to load its
 * own children, and the security and error members need their helpers set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using quaveTia.Common;
using System.Security.Principal;

namespace quaveTia.Client.Common {
    #region BaseTree

    /// <summary>
    ///  核心层基础树视图-泛型（提供最基本的树操作功能,仅仅是支持某小部分功能）
    /// </summary>
    public class BaseTree<TNode, TNodeItem> : TreeView where TNode : BaseTreeNode<TNode, TNodeItem>, new() where TNodeItem : BaseBizController, new() {
        #region 字段

        private IContainer components;
        private TreeView treeView1;

        //字段     
        protected BaseContainerClass m_ManagerContainer = null;
        /// <summary>
        /// Only SetMainHelper assigns this; the helper constructor copies the individual helpers
        /// but leaves this field null.
        /// </summary>
        protected CHelperContainer m_HelperContainer = null;   

        /// <summary>
        /// Only the helper constructor assigns this; SetMainHelper does not touch it. The
        /// ErrorTransact overloads call it without a null check.
        /// </summary>
        protected ErrorManagerHelper m_ErrorManager = null; //错误管理
        private LogManagerHelper m_LogManager = null; //日志管理助手

        protected SecurityHelper m_SecuritySvc = null; //安全管理
        protected CSerializeHelper m_SerialObj = null;  //序列化处理

        [NonSerialized()]
        protected bool m_IsOutputLog = false;

        /// <summary>
        /// Shared error object used across calls. Load logs and clears it when a manager returns no
        /// root items, an exception in Load is recorded here, and BuildChildNode reads IsOK from it
        /// to decide whether to attach children.
        /// </summary>
        protected IErrorMsg m_ErrorObj = new CErrorMsg();        

        //根节点
        protected List<BaseTreeNode> m_VirtualRoot = new List<BaseTreeNode>();

        //一级节点：帮助基础节点加载从各层的第一级管理器
        protected List<BaseBizManager> m_ManagerList = new List<BaseBizManager>();

        protected string m_FindID = string.Empty;
        #endregion

        #region 构造函数

        /// <summary> 
        /// 构造方法
        /// </summary> 
        public BaseTree()
        {
            InitializeComponent();
            // Every selection goes to BaseTree_AfterSelect, which casts the node to TNode, so all
            // nodes placed in this control must be TNode instances.
            AfterSelect += new TreeViewEventHandler(BaseTree_AfterSelect);
           
        }

        /// <summary> 
        /// 构造一控件IContainer实例  
        /// </summary> 
        public BaseTree(IContainer container)           : this()
        {

            // Registering with the container means the tree is disposed when that container is
            // disposed.
            container.Add(this);
        }

        /// <summary> 
        /// 构造一实例helper
        /// </summary> 
        public BaseTree(CHelperContainer p_MainHelper)            : this()
        {
            
            // Copies the four helpers out of the container; the container object itself is not
            // kept.
            m_ErrorManager = p_MainHelper.ErrorManager;
            m_SerialObj = p_MainHelper.SerializeManager;
            m_LogManager = p_MainHelper.LogManager;
            m_SecuritySvc = p_MainHelper.SecurityManager;

        }

        /// <summary>
        /// 为给定的对象设置Helper列表
        /// </summary>
        /// <param name="AHelperContainer">AHelperContainer</param>
        public void SetMainHelper(CHelperContainer AHelperContainer) {
            // Keeps the container and copies the serializer, log and security helpers;
            // m_ErrorManager keeps whatever value it already had.
            m_HelperContainer = AHelperContainer;
            this.m_SerialObj = AHelperContainer.SerializeManager;
            this.m_LogManager = AHelperContainer.LogManager;
            this.m_SecuritySvc = AHelperContainer.SecurityManager;
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            this.treeView1.LineColor = System.Drawing.Color.Empty;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(121, 97);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.BaseTree_AfterSelect);
            this.ResumeLayout(false);
        }

        #endregion

        #region 属性&索引

        /// <summary> 
        ///  运行时管理器容器
        /// </summary> 
        public virtual BaseContainerClass ManagerContainer
        {
            get { return m_ManagerContainer; }
            set { m_ManagerContainer = value; }
        }

        /// <summary> 
        ///  错误管理
        /// </summary>        
        protected ErrorManagerHelper ErrorManager
        {
            get { return m_ErrorManager; }
        }

        /// <summary> 
        ///  日志管理
        /// </summary>        
        protected LogManagerHelper LogManager
        {
            get { return m_LogManager; }
        }

        /// <summary>
        /// 是否需要记录操作日志
        /// </summary>
        protected bool IsOutputLog
        {
            get { return m_IsOutputLog; }
            set { m_IsOutputLog = value; }
        }

        /// <summary>
        /// 根节点数量
        /// </summary>
        public int RootCount
        {
            get
            {
                // Counts only nodes added at the top level through Add or Load with a null parent,
                // not nodes put into Nodes in any other way.
                return m_VirtualRoot.Count;
            }
        }

        /// <summary>
        ///   域节点索引
        /// 
        /// </summary>      
        public BaseBizManager Item(int AIndex)
        {
            // An index outside 0..count-1 returns null instead of throwing; with two managers,
            // Item(2) and Item(-1) both give null.
            if (AIndex>=0 && AIndex <m_ManagerList.Count)
	        {
                return m_ManagerList[AIndex];
	        }
            return null;
        }

        #endregion             

        #region 公共方法

        /// <summary>
        /// 添加所需操作的管理器对象
        /// </summary>
        /// <param name="ABizManager">BaseBizManager</param>
        public void AddManager(BaseBizManager ABizManager) {

            // Null managers and managers already in the list, as judged by List.Contains equality,
            // are ignored, so each manager is queried only once per load.
            if (ABizManager != null && !m_ManagerList.Contains(ABizManager)) {
                m_ManagerList.Add(ABizManager);
            }
        }

        /// <summary> 
        ///     方法参数验证
        /// </summary>
        /// <param name="AParams"></param>
        /// <returns></returns>
        protected bool CheckMethodParameters(params object[] AParams)
        {
            bool result = true;
            // This and the other security wrappers below dereference m_SecuritySvc directly, so
            // the helper constructor or SetMainHelper must have run first.
            result = m_SecuritySvc.CheckMethodParameters(AParams);
           
            return result;
        }

        /// <summary>
        /// 获取角色登陆权限
        /// </summary>
        /// <param name="AUserName">AUserName</param>
        /// <param name="ARole">ARole</param>
        /// <returns></returns>
        protected IPrincipal GenericCustiomBuiltInRoleEnum(string AUserName, string ARole)
        {
            IPrincipal result = null;
            result = m_SecuritySvc.GenericCustiomBuiltInRoleEnum(AUserName, ARole);
            return result;
        }
        /// <summary>
        /// 检查组件的权限
        /// </summary>
        /// <param name="AUserInfo">AUserInfo</param>
        /// <param name="AType">AType</param>
        /// <param name="AMethodName">AMethodName</param>
        /// <param name="AErrorObj">AErrorObj</param>
        /// <returns></returns>
        protected bool CheckCallPrivilege(IUserInfo AUserInfo, Type AType, string AMethodName, ref IErrorMsg AErrorObj) {
            bool result = false;
            // The cast requires the caller's error object to be a CErrorMsg. The security call
            // gets a local reference, so if it swaps in a new object, the caller's AErrorObj still
            // points to the old one.
            CErrorMsg CErrorMsgErrorObj = (CErrorMsg)AErrorObj;
            result = m_SecuritySvc.CheckCallPrivilege(AUserInfo.Role.Principal, AType, AMethodName, ref CErrorMsgErrorObj);
            return result;
        }

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="AContent">AContent</param>
        /// <returns></returns>
        protected string EncryptString(string AContent)
        {
            string result = "";
            result = m_SecuritySvc.EncryptString(AContent);
            return result;
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="AContent">AContent</param>
        /// <returns></returns>
        protected string DecryptString(string AContent)
        {
            string result = "";
            result = m_SecuritySvc.DecryptString(AContent);
            return result;
        }

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="ASource">ASource</param>
        /// <param name="AEncodeMode">AEncodeMode</param>
        /// <returns></returns>
        protected string EncryStringByMD5(string ASource, EncodeMode AEncodeMode)
        {
            string result = "";
            result = m_SecuritySvc.EncryStringByMD5(ASource, AEncodeMode);
            return result;
        }

        /// <summary>
        /// 读取AKey节点
        /// </summary>
        /// <param name="AFileName">AFileName</param>
        /// <returns></returns>
        protected string[] GetAppSettingsKeys(string AFileName)
        {
            string[] result = null;
            // The configuration wrappers call a static helper and use no field of the tree, so
            // they work before any helper is set.
            result = ConfigurationManagerHelper.GetAppSettingsKeys(AFileName);
            return result;
        }

        /// <summary>
        /// 读取AKey节点的值
        /// </summary>
        /// <param name="AFileName">AFileName</param>
        /// <param name="AKey">AKey</param>
        /// <returns></returns>
        public string GetAppSettingsValue(string AFileName, string AKey)
        {
            string result = String.Empty;
            result = ConfigurationManagerHelper.GetAppSettingsValue(AFileName, AKey);
            return result;
        }

        /// <summary>
        /// 添加指定节点
        /// </summary>
        /// <param name="ANodeName">ANodeName</param>
        /// <param name="AKey">AKey</param>
        /// <param name="AValue">AValue</param>
        /// <param name="AFileName">AFileName</param>
        /// <returns></returns>
        protected bool AddConfigNode(string ANodeName, string AKey, string AValue, string AFileName)
        {
            bool result = false;
            result = ConfigurationManagerHelper.AddConfigNode(ANodeName, AKey, AValue, AFileName);                
            return result;
        }

        /// <summary>
        /// 保存Key节点
        /// </summary>
        /// <param name="AKey">AKey</param>
        /// <param name="AValue">AValue</param>
        /// <param name="AConfigFileName">AConfigFileName</param>
        protected void SaveConfig(string AKey, string AValue, string AConfigFileName)
        {
            ConfigurationManagerHelper.SaveConfig(AKey, AValue, AConfigFileName);               

        }

        /// <summary>
        /// 添加当前子节点
        /// </summary>
        /// <param name="AKey">AKey</param>
        /// <param name="AValue">AValue</param>
        /// <param name="AFileName">AFileName</param>
        /// <returns></returns>
        protected bool AddAppSetNode(string AKey, string AValue, string AFileName)
        {
            bool result = false;
            result = ConfigurationManagerHelper.AddAppSetNode(AKey, AValue, AFileName);            
            return result;
        }

        /// <summary>
        /// 多语言转换
        /// </summary>
        /// <param name="ASource">ASource</param>
        /// <returns></returns>
        protected string GetLocalString(string ASource)
        {
            return CCommonOperation.LanguageConvert(ASource);
        }

        #endregion

        #region 错误、日志处理

        /// <summary> 
        ///  处理未知错误    错误文本
        /// </summary>        
        protected virtual void ErrorTransact(string AErrorMsg)
        {

            // The message is logged first and then shown to the user, both through m_ErrorManager.
            m_ErrorManager.WriteErrorLog(AErrorMsg);
            this.m_ErrorManager.ShowErrorMessage(AErrorMsg);

        }

        /// <summary>
        /// 错误处理     错误对象
        /// </summary>     
        protected virtual void ErrorTransact(IErrorMsg AErrorObj)
        {
            // Logging and display happen only when the object holds entries, but the object is
            // cleared in every case, so the caller gets it back empty.
            if (AErrorObj.Count > 0)
            {
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj);
                m_ErrorManager.ShowErrorMessage(this.m_ErrorManager.GetErrorInfo(AErrorObj));
            }
            m_ErrorManager.ClearAllError(ref AErrorObj);
        }

        /// <summary> 
        ///  错误处理   异常
        /// </summary>        
        protected virtual void ErrorTransact(Exception objEx)
        {
            // Uses the shared m_ErrorObj. After the exception entry is added, the IErrorMsg
            // overload reports it and clears it.
            IErrorMsg tempErrorObj = m_ErrorObj;

            m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref tempErrorObj);
            ErrorTransact(tempErrorObj);
        }

        /// <summary>
        ///  错误处理   异常  错误对象
        /// </summary>
        protected virtual void ErrorTransact(Exception objEx, ref IErrorMsg AErrorObj) {

            // A null error object is replaced with a new CErrorMsg, and the caller receives that
            // new object through the ref parameter.
            if (AErrorObj == null) {
                AErrorObj = new CErrorMsg();
            }

            m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref AErrorObj);
            ErrorTransact(AErrorObj);
        }

        /// <summary> 
        ///  错误处理   异常  错误对象
        /// </summary>        
        protected virtual void ErrorTransact(Exception objEx, ref Byte[] AErrorData)
        {
            IErrorMsg tempErrorObj;
            // Existing serialized error data is restored so the exception entry is added to the
            // entries already there; without data, the shared m_ErrorObj is used.
            if (AErrorData != null)
            {
                tempErrorObj = CCommonOperation.DeserializeErrorObj(AErrorData);
            }
            else
            {
                tempErrorObj = m_ErrorObj;
            }

            m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref tempErrorObj);
            // The bytes are written back before reporting. The caller's array therefore holds the
            // new entry even though the reporting call clears the object afterwards.
            AErrorData = CCommonOperation.SerializeErrorObj((CErrorMsg)tempErrorObj);
            ErrorTransact(tempErrorObj);
        }

        /// <summary>
        /// 输出日志    日志内容
        /// </summary>            
        protected void WriteLog(string ALogText)
        {
            // Nothing is written unless IsOutputLog is true, so the flag passed on below is always
            // true at that point.
            if (IsOutputLog)
            {
                m_LogManager.WriteLog(ALogText, IsOutputLog);
            }
        }

        /// <summary>
        /// 输出错误日志   日志内容
        /// </summary>            
        protected void WriteErrorLog(string ALogText)
        {
            if (IsOutputLog)
            {
                m_LogManager.WriteErrorLog(ALogText, IsOutputLog);
            }
        }
     
        #endregion 

        #region 树的基本操作
        
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="AParentNode">要添加到该节点下</param>
        /// <param name="AIndex">新添加数据的索引位置</param>
        /// <returns>添加的新节点</returns>
        public TNode Add(TNode AParentNode,int AIndex) {

            TNode result = default(TNode);
            // With a parent, the parent node creates the child itself and AIndex tells it where to
            // put the new data.
            if (AParentNode != null) { //true 添加到指定节点下

                result = AParentNode.AddChild(AIndex);

                //新添加节点后将其父节点展开
                AParentNode.Expand();
            } else {
                // Without a parent, a fresh item is created and its empty parent ID marks it as a
                // root. The node is appended at the end of Nodes and recorded in m_VirtualRoot so
                // RootCount and Load see it.
                TNodeItem tempItem = CreateItem();
                tempItem.Parent.ID = string.Empty;
                TNode tempNode = CreateNode(m_ManagerContainer, tempItem);

                this.Nodes.Add(tempNode);   //添加到根节点下
                m_VirtualRoot.Add(tempNode);

                result = tempNode;
            }
            return result;
        
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="AParentNode">要添加到该节点下</param>
        /// <param name="AChildNode">要添加的child节点</param>
        /// <param name="AIndex">新添加数据的索引位置</param>
        public void Add(TNode AParentNode, TNode AChildNode, int AIndex) {

            if (AParentNode != null) { //true 添加到指定节点下

                // The child's Tag must already hold a TNodeItem; the item's parent ID is set to
                // the parent's ID before the node is attached, so the item and the tree agree on
                // the parent.
                TNodeItem tempTNodeItem = (TNodeItem)AChildNode.Tag;
                tempTNodeItem.Parent.ID = AParentNode.ID;

                AParentNode.AddChild(AChildNode, AIndex);
            } else {

                ((TNodeItem)AChildNode.Tag).Parent.ID = string.Empty;
                this.Nodes.Add(AChildNode);   //添加到根节点下
                m_VirtualRoot.Add(AChildNode);
            }
            
            //新添加节点后将其父节点展开
            if (AParentNode != null) {
                AParentNode.Expand();
            }

        }

        /// <summary>
        /// 加载数据的入口方法
        /// </summary>
        /// <returns></returns>
        [Category("行为")]
        [Description("加载数据的入口方法")]
        public virtual bool Load(TreeNode AParentNode , BaseContainerClass AManagerContainer, bool AIsBuildChildNode)
        {
            bool result=false;
            // The container is stored first because CreateNode, called during loading, gives every
            // new node m_ManagerContainer.
            this.ManagerContainer = AManagerContainer;
            result = Load(AParentNode,AIsBuildChildNode);
            return result;
        }

        /// <summary>
        /// 加载数据的入口方法
        /// </summary>
        /// <returns></returns>
        protected virtual bool Load(TreeNode AParentNode, bool AIsBuildChildNode) {

            bool result = false;
            bool tempIsExistNode = false;
            string tempErrText = string.Empty;

            // Loading is skipped when data is already present. Under a parent node, any descendant
            // counts; at the top level, any entry in m_VirtualRoot counts. A second top-level Load
            // therefore returns true without querying the managers again.
            if (AParentNode != null) {

                if (AParentNode.GetNodeCount(true)>0) {
                    tempIsExistNode= true;
                }else {
                    tempIsExistNode= false;
                }
            }else {

                if (m_VirtualRoot.Count > 0) {
                    tempIsExistNode= true;
                }else {
                    tempIsExistNode= false;                
                }
            }

              try 
	        {	        
                if (!tempIsExistNode) {
                    List<Object> tempTNodeItemCol;
                    BaseTreeNode[] tempNodes;
                    #region 一级节点：帮助基础树加载从各层的第一级管理器

                    // Each registered manager contributes its own batch of root items, in
                    // registration order. For example, with two managers where the first returns 3
                    // items and the second returns none, 3 nodes are added, the error object is
                    // logged for the second, and the result is true.
                    foreach (BaseBizManager manager in this.m_ManagerList)
                    {
                        tempTNodeItemCol = manager.GetRootList();
                        if (tempTNodeItemCol != null && tempTNodeItemCol.Count > 0)
                        {
                            // With the default CreateNodes this is a TNode array seen as
                            // BaseTreeNode[], so every stored element must be a TNode; CreateNode
                            // returns one.
                            tempNodes = (BaseTreeNode[])CreateNodes(tempTNodeItemCol.Count);
                            //加载子级节点
                            if (AIsBuildChildNode)
                            {
                                for (int i = 0; i < tempTNodeItemCol.Count; i++)
                                {
                                    TNodeItem tempNodeItem = (TNodeItem)tempTNodeItemCol[i];


                                    BaseTreeNode tempNode = (BaseTreeNode)CreateNode(this.m_ManagerContainer, tempNodeItem);

                                    // Without a parent, the node is registered as a root before
                                    // its subtree is built. All subtrees are complete before
                                    // AddRange puts the batch into the control.
                                    if (AParentNode == null) this.m_VirtualRoot.Add(tempNode);
                                    BuildChildNode(tempNode);

                                    tempNodes[i] = tempNode;
                                }

                            }
                            else
                            {  //不加载子级节点
                                for (int i = 0; i < tempTNodeItemCol.Count; i++)
                                {
                                    TNodeItem NodeItem = (TNodeItem)tempTNodeItemCol[i];

                                    BaseTreeNode tempNode = (BaseTreeNode)CreateNode(this.m_ManagerContainer, NodeItem);

                                    tempNodes[i] = tempNode;
                                    if (AParentNode == null) this.m_VirtualRoot.Add(tempNode);

                                }
                            }
                            if (AParentNode != null) AParentNode.Nodes.AddRange(tempNodes);
                            else this.Nodes.AddRange(tempNodes);
                            // The result becomes true as soon as any manager supplies items and is
                            // not reset by later empty managers.
                            result = true;
                        }
                        else
                        {
                            // An empty or null root list is not treated as a failure of the whole
                            // load: the shared error object is written to the error log and
                            // cleared, and the loop moves on.
                            m_ErrorManager.WriteErrorLog(ref m_ErrorObj);
                            m_ErrorManager.ClearAllError(ref m_ErrorObj);

                        }
                    }
                    #endregion
                }else {
                    result = true;
                }
               
	        }
            catch (Exception objEx)
	        {
                // The exception is only recorded into m_ErrorObj, not shown. Nodes already added
                // by earlier managers stay in the tree.
                result = false;
                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", objEx.Message, objEx, ref m_ErrorObj);
	        }
            

            return result;
        }
 


        /// <summary>
        /// 递归方式构建子节点（树控件第一次初始化/根节点被选中时调用）
        /// </summary>
        /// <param name="AParentNode">父节点（根节点）</param>
        protected virtual void BuildChildNode(BaseTreeNode AParentNode) {
            List<Object> tempNodeItemCol;
            BaseTreeNode[] tempNodes;
            
            // Each child manager of the node is asked for the node's children, and the results of
            // all managers are appended one batch after another.
            for (int i = 0; i < AParentNode.ChildManagerCount; i++)
            {
                BaseBizManager tempBizManager = AParentNode.ChildNodeManager(i);
                tempNodeItemCol = tempBizManager.GetChildren(AParentNode);

                // Children are attached only while the shared error object reports OK and the
                // manager returned at least one item.
                if (m_ErrorObj.IsOK && tempNodeItemCol.Count > 0)
                {
                    tempNodes = (BaseTreeNode[])CreateNodes(tempNodeItemCol.Count);
                    for (int j = 0; j < tempNodeItemCol.Count; j++)
                    {
                        TNodeItem tempNodeItem = (TNodeItem)tempNodeItemCol[j];

                        BaseTreeNode tempNode = (BaseTreeNode)CreateNode(this.m_ManagerContainer, tempNodeItem);

                        // The recursion goes depth first: each child's whole subtree is built
                        // before the child goes into the batch, and recursion stops at nodes whose
                        // managers return no children.
                        BuildChildNode(tempNode);
                        tempNodes[j] = tempNode;
                    }
                    AParentNode.Nodes.AddRange(tempNodes);

                }
            }
        }

        /// <summary>
        /// 重构树
        /// </summary>
        /// <returns></returns>
        public virtual bool ReBuildTree(bool AIsBuildChildNode)
        {
            // Clearing both the control and m_VirtualRoot first is what makes Load see no existing
            // nodes and query the managers again.
            this.Nodes.Clear();
            m_VirtualRoot.Clear();
            return Load(null,AIsBuildChildNode);
        }

        /// <summary>
        /// 产生节点对应的Item对象
        /// </summary>
        /// <returns></returns>
        protected virtual TNodeItem CreateItem() {
            return new TNodeItem();
        }

        /// <summary>
        /// 创建节点
        /// </summary>
        /// <param name="ACount"></param>
        /// <returns></returns>
        protected virtual TNode[] CreateNodes(int ACount) {
            return new TNode[ACount];
        }

        /// <summary>
        /// 绑定节点的管理器并将节点的Tag属性设置为节点对应的BizEntityDC对象
        /// </summary>
        /// <returns></returns>
        public virtual TNode CreateNode(BaseContainerClass AContainerManager, TNodeItem ANodeItem) {
            // TNode's parameterless constructor comes from the new() constraint. The node shows
            // the item's Name and carries the item in Tag, which the Add methods and callers cast
            // back to TNodeItem.
            TNode result = new TNode();
            result.ManagerContainer = AContainerManager;
            result.Text = ANodeItem.Name;
            result.Tag = ANodeItem;

            return result;
        }

        #endregion


        private void BaseTree_AfterSelect(object sender, TreeViewEventArgs e) {

            // The cast assumes the selected node is a TNode. LoadChildren(false) lets the node
            // fill in its own children when it is selected.
            TNode tempNode = (TNode)e.Node;
            tempNode.LoadChildren(false);
        }
    }



    #endregion

}
