/*
 * Drives the splitting of a document's parts and keeps a progress dialog in step with it, while
 * most other members forward straight to a CPartDataManager. A partition run first saves the
 * document through SaveDocToServer, selects the part rows to process, and shows the dialog with
 * this controller as its IAsyncExecute. DoExecute then starts a CWorkThread over m_PartitionPart,
 * and each completion callback to OnSaveCompleted advances m_CurrCount under a lock. The callback
 * that reaches m_TotalCount stops the worker, recomputes prices or totals, and ends the dialog
 * task. COrganPartController differs only in the data manager it installs.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Albelia.PartPlatform.Common;

using Albelia.PartPlatform.Client;
using Albelia.BizPlatform.Client.Services;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.BizPlatform.Client
{
    public class CPartController : CBaseClientManager, IAsyncExecute
    {
        //部件平台
        private IPartPlatform m_PartPlatform;
        //部件编辑管理
        protected CPartDataManager m_DataManager;
        //通知窗口
        private IViewNotify m_ViewNotify;

        //部件拆分锁
        private static readonly object m_PartitionObj = new object();
        /// <summary>
        /// Static lock, so OnSaveCompleted callbacks from every controller instance run one at a
        /// time, not just those of a single run.
        /// </summary>
        private static readonly object m_SaveObj = new object();

        //进度
        private int m_TotalCount;
        /// <summary>
        /// Progress counters: m_TotalCount is the number of rows handed to the worker, and
        /// m_CurrCount counts completed callbacks and is kept no greater than the total.
        /// </summary>
        private int m_CurrCount;

        //当前文档ID
        private string m_CurrDocID = string.Empty;
        
        //要拆分的部件对象
        private DataRow[] m_PartitionPart;

        //拆分工作线程
        private CWorkThread m_WorkThread;


        #region IPartManager 实现
        //当产生报价单、产品和部件关系时钩子函数
        protected GetProductListEvent OnGetProductList;
        /// <summary>
        /// Hooks passed in at construction and forwarded to the data manager and to each worker
        /// thread.
        /// </summary>
        protected Albelia.BizPlatform.Common.QueryPartDefineByIDEvent OnQueryPartDefineByID;

        //部件管理
        protected CPartManager m_BizPartManager;

        #endregion

        #region  构造函数
        /// <summary>
        /// Builds a CPartDataManager with the same role and hooks; a derived class may replace
        /// m_DataManager after this constructor runs, as COrganPartController does.
        /// </summary>
        public CPartController(IPartPlatform APartPlatform, quaveTia.Common.ISysConfigRole ASysConfigRole, CPartManager ABizPartManager, GetProductListEvent AGetProductListEvent, Albelia.BizPlatform.Common.QueryPartDefineByIDEvent AQueryPartDefineByIDEvent)
            : base(ASysConfigRole, null)
        {
            m_PartPlatform = APartPlatform;
            m_BizPartManager = ABizPartManager;
            OnGetProductList = AGetProductListEvent;
            OnQueryPartDefineByID = AQueryPartDefineByIDEvent;
            m_DataManager = new CPartDataManager(ASysConfigRole, OnGetProductList, AQueryPartDefineByIDEvent);
        }
        #endregion

        #region 单据提交到服务端
        /// <summary>
        /// 提交报价单到服务端
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        public bool CommitSave(string ADocID) 
        {
            // Returns false without any server call when no data manager is set.
            bool lret = false;
            //提交到Server端

            if (m_DataManager != null)
            {
                lret = m_DataManager.CommitSave(ADocID);
            }

            return lret;
        }
        #endregion

        #region 

        /// <summary>
        /// Creates the progress dialog once and reuses it for later runs, so ShowDialog, WorkMsg
        /// and the completion code all talk to the same object.
        /// </summary>
        private void CreateDlg()
        {
            if (m_ViewNotify == null)
            {
                m_ViewNotify = CProgressDlgManager.GetProcessDlg(false);
            }
        }

        public void CreatePartSchema(ref ExDataTable AdtbPart)
        {
            m_DataManager.CreatePartSchema(ref AdtbPart);
        }

        /// <summary>
        /// The ref parameter is passed on as out, so the helper always replaces the caller's table
        /// rather than filling the one given.
        /// </summary>
        public void CreatePatrPropertySchemaV1(ref ExDataTable AdtbPartProperty)
        {
            CPartCommonHelper.CreatePatrPropertySchemaV1(out AdtbPartProperty);
        }

        //重建树
        public bool ReBuilderPartTree(CDocumentArea Area)
        {
            return m_DataManager.ReBuilderPartTree(Area);
        }

        /// <summary>
        /// 对指定部件进行拆分
        /// </summary>
        /// <param name="ABizPartList"></param>
        public void PartPartition(List<IBizPart> ABizPartList)
        {
            // Takes the document id from the first part, so the list must not be empty and every
            // part is treated as belonging to that document.
            m_CurrDocID = ABizPartList[0].PartDocID;
            // Stops before any counter or dialog change when saving the document fails.
            if(!SaveDocToServer(m_CurrDocID))
            {
                return;
            }

            CDocumentArea ls_Area = (CDocumentArea)ABizPartList[0].Area;
            //重新加载
            
            m_CurrCount = 0;
            m_TotalCount = 0;
            
            ExDataTable ldtbResult = LoadParts(ls_Area);
            // Keys the loaded table by m_bizpart_id so each selected part can be found by its
            // PartID; parts missing from the area's table are skipped.
            ldtbResult.PrimaryKey = new DataColumn[] { ldtbResult.Columns["m_bizpart_id"] };
            List<DataRow> llstData = new List<DataRow>();
            DataRow ldrData;
            // Each list entry must be a CBizPart, because the foreach casts it.
            foreach (CBizPart lbizpart in ABizPartList)
            { 
                ldrData = ldtbResult.Rows.Find(lbizpart.PartID);
                if (ldrData != null)
                {
                    llstData.Add(ldrData);
                }
            }

            // When no part matches, no dialog is shown and both counters stay at zero.
            if (llstData.Count > 0)
            {
                m_TotalCount = llstData.Count;

                //创建通知对窗口
                CreateDlg();

                // These rows feed the worker in DoExecute and the Coust price step at completion.
                m_PartitionPart = llstData.ToArray();

                string ls_Msg = CCommonOperation.LanguageConvert("共有：") + CCommonOperation.LanguageConvert(string.Format("{0} 个部件", m_TotalCount.ToString()));
                // Hands this controller, an IAsyncExecute whose DoExecute starts the worker, to
                // the dialog; the progress bar is then set to zero.
                m_ViewNotify.ShowDialog(ls_Msg, this);
                m_ViewNotify.WorkProcess(0, 100);

                //压力测试
                GC.Collect();
            }
        }

        /// <summary>
        /// 在报价过程中，可以保存产品或者方案组的设计预算单
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        private bool SaveDocToServer(string ADocID)
        {
            // Only Organ users save the order to the server, and any other user, or no user info,
            // counts as success. CheckMethodParameters checks the order bytes and data manager
            // before SaveOrder, and a failed check returns false.
            bool lret = false;
            IUserInfo ls_userinfo = FindLocalUserInfo();

            //报价或者报计
            if (ls_userinfo != null && ls_userinfo.LocalUserKind == ELocalUserKind.Organ)
            {
                byte[] ldata = null;
                //若为报价业务，则保存单据到服务端
                m_DataManager.GetOrderData(ADocID, out ldata);

                object[] Args = new object[] { ldata, m_DataManager };
                if (!CheckMethodParameters(Args))
                {
                    return false;
                }

                lret = m_DataManager.SaveOrder(ls_userinfo.OrganCode,ADocID, ldata);

                ldata = null;
            }
            else
            {
                lret = true;
            }

            return lret;
        }

        /// <summary>
        /// 对指定文档的全部部件进行拆分
        /// </summary>
        /// <param name="ADoc"></param>
        public void PartPartition(CPartDocument ADoc)
        {
            // Resets progress before saving, unlike the list overload, then selects every part of
            // the document whose m_productkind is 0 or 3.
            m_CurrDocID = ADoc.ID;
            m_CurrCount = 0;
            m_TotalCount = 0;
            if(!SaveDocToServer(ADoc.ID))
            {
                return;
            }

            ExDataTable ldtbResult = QueryPartByDoc(ADoc);
            string ls_Format = "({0} = '{1}') and (({2} = 0) or ({3} = 3))";
            string ls_Filter = string.Format(ls_Format, "m_partdoc_id", ADoc.ID, "m_productkind", "m_productkind");
            DataRow[] ldrRows = ldtbResult.Select(ls_Filter);
            if (ldrRows.Length > 0)
            {
                m_TotalCount = ldrRows.Length;

                //创建通知对窗口
                CreateDlg();

                m_PartitionPart = ldrRows;
                string ls_Msg = CCommonOperation.LanguageConvert("共有：") + CCommonOperation.LanguageConvert(string.Format("{0} 个部件", m_TotalCount.ToString()));
                ldtbResult = null;
                m_ViewNotify.ShowDialog(ls_Msg, this);
            }
        } 

        #endregion

        #region  产品报价业务逻辑及方案组实现
        /// <summary>
        /// 保存部件信息
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool Save(IBizPart ABizPart)
        { 
            return m_DataManager.Save(ABizPart);
        }

        /// <summary>
        /// （方案组专用）保存存在关联对象的引用结构，并在方案组表里保存记录
        /// </summary>
        /// <param name="AArea"></param>
        /// <param name="IsQuoteProductGroup"></param>
        /// <param name="IsQuoteProduct"></param>
        /// <param name="IsQuotePart"></param>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool Save(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart ABizPart)
        { 
            return m_DataManager.Save(AArea, IsQuoteProductGroup, IsQuoteProduct,IsQuotePart,ABizPart);
        }

        /// <summary>
        /// 添加一个部件
        /// </summary>
        /// <param name="AChildrenPart"></param>
        /// <returns></returns>
        public bool Add(IBizPart AChildrenPart)
        {
            return m_DataManager.Add(AChildrenPart);
        }

        /// <summary>
        /// （方案组专用）添加一个部件，并审核方案组区域下的产品报价总价格，并在方案组表里保存记录
        /// </summary>
        /// <param name="AArea"></param>
        /// <param name="IsQuoteProductGroup"></param>
        /// <param name="IsQuoteProduct"></param>
        /// <param name="IsQuotePart"></param>
        /// <param name="AChildrenPart"></param>
        /// <returns></returns>
        public bool Add(IDocumentArea AArea, bool IsQuoteProductGroup, bool IsQuoteProduct, bool IsQuotePart, IBizPart AChildrenPart)
        {
            return m_DataManager.Add(AArea, IsQuoteProductGroup, IsQuoteProduct,IsQuotePart, AChildrenPart);
        }

        /// <summary>
        /// 保存部件树中的一点，动态加载部件专用
        /// </summary>
        /// <param name="AComponent">用户点击部件树中的该部件</param>
        /// <returns></returns>
        public bool SaveSpecifityComponent(IBizPart AComponent)
        {
            return m_DataManager.SaveSpecifityComponent(AComponent);
        }
        /// <summary>
        /// 从部件树指定上级部件中搜索该部件的所有下级组件加入表中并保存，动态加载部件专用
        /// </summary>
        /// <param name="AParentBizPart"></param>
        /// <returns></returns>
        public bool SaveComponents(IBizPart AParentBizPart)
        {
            return m_DataManager.SaveComponents(AParentBizPart);
        }


        /// <summary>
        /// 批量保存部件
        /// </summary>
        /// <param name="ABizPartList"></param>
        /// <returns></returns>
        public bool BatchSaveBizPart(List<IBizPart> ABizPartList)
        {
            return true;
        }

        /// <summary>
        /// 删除部件
        /// </summary>
        /// <param name="ABizPart"></param>
        /// <returns></returns>
        public bool RemoveV1(IBizPart ABizPart)
        {
            return m_DataManager.RemoveV1(ABizPart);
        }

        /// <summary>
        /// 查询文档下的部件列表
        /// </summary>
        /// <param name="APartDoc"></param>
        /// <returns></returns>
        public ExDataTable QueryPartByDoc(CPartDocument APartDoc)
        {
            // Only the document's ID is passed on.
            return m_DataManager.QueryPartByDoc(APartDoc.ID);
        }

        /// <summary>
        /// 根据报价文档区域加载部件列表
        /// </summary>
        /// <param name="AArea"></param>
        /// <returns></returns>
        public ExDataTable LoadParts(CDocumentArea AArea)
        {
            return m_DataManager.LoadParts(AArea);
        }

        /// <summary>
        /// 获取部件树数据集，动态加载部件专用
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetBizPartTable()
        {
            return m_DataManager.GetBizPartTable();
        }

        /// <summary>
        /// 查询需要导出的部件
        /// </summary>
        /// <param name="ADoc"></param>
        /// <returns></returns>
        public ExDataSet FindExportPart(IPartDocument ADoc)
        {
            return m_DataManager.FindExportPart(ADoc);
        }

        #endregion

        #region 单业务逻辑功能(产品报价根节点) 销售专用
        public ExDataTable ReLoadBizPart(IBizPart ABizPart, CDocumentArea AArea)
        {
            return m_DataManager.ReLoadBizPart(ABizPart, AArea);
        }

        public ExDataTable QueryProduct(string AProductID)
        {
            return m_DataManager.QueryProduct(AProductID);
        }
        #endregion

        #region 报表打印专用
        /// <summary>
        /// 查询指定部件的叶子级部件
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <returns></returns>
        public ExDataTable QueryPartComponentByLeaf(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            return m_DataManager.QueryPartComponentByLeaf(ABizPartID, ref AErrorObj);
        }

        /// <summary>
        /// 加载设计预算单中的部件树--动态加载部件专用
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public ExDataTable QueryPartComponentByLeafByDesignBill(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            return m_DataManager.QueryPartComponentByLeafByDesignBill(ABizPartID, ref AErrorObj);
        }

        #endregion

        #region 查询部件图片
        public byte[] QueryBizPartImage(byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            return m_DataManager.QueryBizPartImage( AVdata, ref AErrorObj);
        }

        #endregion

        #region 动态加载部件专用

        /// <summary>
        /// 在部件树中查询直接上级是传入参数的部件
        /// </summary>
        /// <param name="ABizPart">直接上级</param>
        /// <returns></returns>
        public ExDataTable LoadComponent(IBizPart ABizPart)
        {
            return m_DataManager.LoadComponent(ABizPart);
        }

        /// <summary>
        /// 加载部件树中一点的子树返回工艺路径
        /// </summary>
        /// <param name="AOwnerComponentID"></param>
        /// <returns></returns>
        public ExDataTable LoadSpecifityComponentProcessMode(string AOwnerComponentID)
        {
            return m_DataManager.LoadSpecifityComponentProcessMode(AOwnerComponentID);
        }
        #endregion

        #region 数量统计
        public System.Data.DataTable QueryStatItemList(string ABrandID, string AComponentCode)
        {
            return m_DataManager.QueryStatItemList(ABrandID, AComponentCode);
        }
        #endregion

        #region
        /// <summary>
        /// Called by the worker once per finished part. With 3 parts, the first two calls show 1/3
        /// and 2/3, and the third reaches the total and runs the completion steps. A negative
        /// AThreadCount still advances the count but skips the interim progress update.
        /// </summary>
        public void OnSaveCompleted(bool IsOk,int AThreadCount)
        {
            //加回调函数，例如更新进度条
            lock (m_SaveObj)
            {
                m_CurrCount++;
                if (m_CurrCount > m_TotalCount)
                {
                    // Clamping keeps extra callbacks from pushing the count past the total, which
                    // is why completion is detected by equality.
                    m_CurrCount = m_TotalCount;
                }

                

                //修改进度条
                if (m_TotalCount == m_CurrCount)
                { 
                    //执行完成了
                    if (m_WorkThread != null)
                    {
                        // The worker is stopped and released before the final price work, so a
                        // later Cancel finds no thread.
                        m_WorkThread.ExitThread();
                        m_WorkThread.Cancel();
                        m_WorkThread = null;
                    }

                    // Progress is shown as complete before the price or total step runs.
                    m_ViewNotify.WorkProcess(m_CurrCount, m_TotalCount);
                    //最后的处理消息
                    m_ViewNotify.WorkMsg(Status.Information, GetLocalString("正在更新部件，请稍候..."), string.Empty);

                    //处理服务端的部件分摊问题
                    IUserInfo ls_UserInfo = FindLocalUserInfo();
                    if (ls_UserInfo != null)
                    {
                        // Only Coust users recompute prices from the split rows; every other user,
                        // Organ included, asks the server to sum the document and resets the parts
                        // from the returned bytes when there are any.
                        if (ls_UserInfo.LocalUserKind == ELocalUserKind.Coust)
                        {
                            //预算工程师
                            //利用拆料完成的部件再次计算部件的价格
                            m_DataManager.CalculateProductPrice(m_PartitionPart);
                        }
                        else
                        {
                            //销售
                            byte[] ldata = m_DataManager.SummerMoney(m_CurrDocID);
                            if (ldata != null)
                            {
                                m_BizPartManager.ResetBizPart(ldata);
                            }
                        }
                    }


                    //最后的处理消息
                    if (ls_UserInfo != null && ls_UserInfo.LocalUserKind == ELocalUserKind.Organ)
                    {
                        // The final message follows the same Organ test as DoExecute: quote
                        // completion for Organ users, split completion for everyone else.
                        m_ViewNotify.WorkMsg(Status.Complete, GetLocalString("报价完成"), string.Empty);
                    }
                    else
                    {
                        m_ViewNotify.WorkMsg(Status.Complete, GetLocalString("拆料完成"), string.Empty);
                    }

                    // Rows are released before the task ends; the dialog must also implement
                    // IWithoutADViewNotify or the cast throws.
                    m_PartitionPart = null;

                    ((IWithoutADViewNotify)m_ViewNotify).EndTask(true);

                    //压力测试
                    GC.Collect();
                }
                else if (m_CurrCount < m_TotalCount && AThreadCount >= 0)
                {
                    m_ViewNotify.WorkProcess(m_CurrCount, m_TotalCount);
                    string ls_msg = string.Format("{0}/{1}",m_CurrCount.ToString() ,m_TotalCount.ToString());
                    m_ViewNotify.WorkMsg(Status.Information, ls_msg, string.Empty);
                }
            }
        }

        //嵌入拆分业务 实现IAsyncExecute
        public void DoExecute(IViewNotify AViewNotify)
        {
            // The message uses the m_TotalCount set by PartPartition, so that must run first; the
            // start wording depends on whether the user is Organ.
            string ls_Msg = CCommonOperation.LanguageConvert("共有：") + CCommonOperation.LanguageConvert(string.Format("{0} 个部件", m_TotalCount.ToString()));
            CreateDlg();

            IUserInfo ls_UserInfo = FindLocalUserInfo();
            if (ls_UserInfo != null && ls_UserInfo.LocalUserKind == ELocalUserKind.Organ)
            {
                m_ViewNotify.WorkMsg(Status.Information, GetLocalString("开始报价"), GetLocalString(ls_Msg));
            }
            else
            {
                m_ViewNotify.WorkMsg(Status.Information, GetLocalString("开始拆料"), GetLocalString(ls_Msg));
            }

            // A new worker is created for each run and given the selected rows, the completion
            // callback and the data manager, and it reports back through OnSaveCompleted.
            m_WorkThread = new CWorkThread(m_SysConfigRole, OnGetProductList,m_PartPlatform);
            m_WorkThread.ConvertProductPart(m_PartitionPart, new SinkSaveCompletedBackCall(OnSaveCompleted), m_DataManager);
            
        }

        /// <summary>
        /// Drops the pending rows and releases the worker, so a later completion callback has no
        /// thread to stop.
        /// </summary>
        public void Cancel()
        {
            if (m_PartitionPart != null)
            {
                m_PartitionPart = null;
            }

            if (m_WorkThread != null)
            { 
                //这里没有什么实际意义
                m_WorkThread.Cancel();
                m_WorkThread = null;
            }
        }

        public EDialogOPKey GetOPKey()
        {
            return EDialogOPKey.DialogALL;
        }

        /// <summary>
        /// Exposes the inherited AppRole through the IAsyncExecute interface.
        /// </summary>
        IAppRole IAsyncExecute.AppRole
        {
            get
            {
                return AppRole;
            }
        }
        #endregion
    }

    /// <summary>
    /// 机构客户机调用的部件控制器
    /// </summary>
    public class COrganPartController : CPartController
    {
        /// <summary>
        /// The base constructor first builds a CPartDataManager, which this one replaces with a
        /// COrganPartDataManager built from the same role and hooks, so every delegated call uses
        /// the organ version.
        /// </summary>
        public COrganPartController(IPartPlatform APartPlatform, ISysConfigRole ASysConfigRole, CPartManager ABizPartManager, GetProductListEvent AGetProductListEvent, Albelia.BizPlatform.Common.QueryPartDefineByIDEvent AQueryPartDefineByIDEvent):base(APartPlatform,ASysConfigRole,ABizPartManager,AGetProductListEvent,AQueryPartDefineByIDEvent)
        {
            m_DataManager = new COrganPartDataManager(ASysConfigRole, OnGetProductList, AQueryPartDefineByIDEvent);
        }
    }
}
