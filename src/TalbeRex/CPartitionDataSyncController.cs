/*
 * Publishes one brand's partition data to a list of subscriber servers, one server at a time.
 * PublishPartitionData stores the brand, publish server and list, then starts with the first
 * subscriber. OnPublishCompleted is the callback for each finished server: it removes that server
 * and starts the next. Once the list is empty, it reports completion on the shared progress
 * dialog. The caller's list is held and shrunk in place, and a static lock serializes the
 * callbacks.
 */
using System.Collections.Generic;

using quaveTia.Client.Common;
using quaveTia.Common;
using System.Windows.Forms;
using quaveTia.Common.Data;


namespace TalbeRex
{
    public class CPartitionDataSyncController : CBaseClientDataManager
    {
        #region 成员属性
        private CPartitionDataSync m_Svc;
        CRemoteServerInfo m_PublishServer;
        /// <summary>
        /// The same list object the caller passed in; OnPublishCompleted removes entries from it as
        /// each server finishes.
        /// </summary>
        List<CRemoteServerInfo> m_SubscribeServerList;
        SBrandInfo m_BrandInfo;
        #endregion

        public CPartitionDataSyncController(ISysConfigRole ASysConfigRole)
        {
            m_Svc = new CPartitionDataSync(ASysConfigRole);
        }


        #region
        internal void PublishPartitionData(SBrandInfo ABrandInfo, CRemoteServerInfo APublishServer, List<CRemoteServerInfo> AList)
        {
            m_PublishServer = APublishServer;
            m_BrandInfo = ABrandInfo;
            m_SubscribeServerList = AList;
            // An empty list shows a message and publishes nothing.
            if (AList.Count > 0)
            {
                m_Svc.PublishPartitionData(new OnNextPublishEvent(OnPublishCompleted), ABrandInfo, APublishServer, AList[0]);
            }
            else
            {
                MessageBox.Show(GetLocalString("请选择一个订阅服务器"));
                return;
            }
        }

        /// <summary>
        /// 发布完成
        /// </summary>
        public void OnPublishCompleted(CRemoteServerInfo ASubscribeServer)
        {
            // The lock is static, so callbacks from every controller instance run one at a time.
            lock (m_Obj)
            {
                m_SubscribeServerList.Remove(ASubscribeServer);
                if (m_SubscribeServerList.Count > 0)
                {
                    // Later servers go through PublishPartitionDataToNext rather than
                    // PublishPartitionData.
                    m_Svc.PublishPartitionDataToNext(new OnNextPublishEvent(OnPublishCompleted), m_BrandInfo, m_PublishServer, m_SubscribeServerList[0]);
                }
                else
                {
                    quaveTia.Client.Common.IViewNotify notify = GetViewNotify();
                    if (notify != null)
                    {
                        string msg = CCommonOperation.LanguageConvert(string.Format("发布{0}完成", m_BrandInfo.BrandName));
                        notify.WorkMsg(quaveTia.Client.Common.Status.Information, CCommonOperation.LanguageConvert("完成"), msg);
                        // Sets progress to 1 of 1 before closing the dialog and ending the
                        // service's task.
                        notify.WorkProcess(1, 1);
                        notify.EndTask(false);
                        m_Svc.EndTask(false);
                    }
                }
            }
            
        }
        #endregion

        private static readonly object m_Obj = new object();
    }
}
