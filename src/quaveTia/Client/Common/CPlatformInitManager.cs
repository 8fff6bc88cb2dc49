/*
 * Runs a queue of registered initialization procedures one at a time behind a progress dialog.
 * BeginInit or NextInit takes the front of m_InitProcList as the current proc and either opens the
 * dialog, which is built with this manager, or runs the proc directly when the dialog is already
 * up. Each proc reports through WorkMsg and WorkProcess; a finishing status removes it and
 * NextInit starts the next one until the list is empty. Cancel sets a flag that makes these
 * callbacks and NextInit return early until BeginInit clears it.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Client;


namespace quaveTia.Client.Common
{
    /// <summary>
    /// 把客户端的初始化过程进行隔离
    /// </summary>
    public class CPlatformInitManager : IPlatformInitManager, IAsyncExecute
    {
        /// <summary>
        /// 系统角色
        /// </summary>
        private IAppRole m_AppRole = null;
        /// <summary>
        /// 初始化过程列表
        /// </summary>
        private List<IInitProc> m_InitProcList;
        /// <summary>
        /// 视图通知器(进度条窗体容器)
        /// </summary>
        private IViewNotify m_ViewNotify = null;
        /// <summary>
        /// 当前初始化过程
        /// </summary>
        private IInitProc m_CurrInitProc = null;
        /// <summary>
        /// 是否使用带广告的进度窗体
        /// </summary>
        private bool m_IsNeedAD = false;

        /// <summary>
        /// Static, so every instance shares this lock; it guards the proc list, the current proc
        /// and the lazily made dialog. Monitor locks are reentrant, which lets WorkMsg call
        /// NextInit while already holding it.
        /// </summary>
        private static readonly object m_Obj = new object();
        /// <summary>
        /// 开始工作时间
        /// </summary>
        private int m_BeginTime = 0;
        private CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// 加密之后的 byte[]
        /// </summary>
        protected byte[] EncrptAES = null;

        /// <summary>
        /// 用于记录终止动作的一个字段
        /// </summary>
        private bool m_IsCancel = false;

        #region 构造函数
        public CPlatformInitManager()
        {
            this.m_InitProcList = new List<IInitProc>();
        }

        /// <summary>
        /// 构造初始化过程类(模版方法)
        /// </summary>
        /// <param name="AppRole"></param>
        /// <param name="AIsNeedAD"></param>
        public CPlatformInitManager(IAppRole AppRole, bool AIsNeedAD)
            : this()
        {
            this.m_AppRole = AppRole;
            this.m_IsNeedAD = AIsNeedAD;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 厂商代码
        /// </summary>
        protected string m_BrandId = "";

        /// <summary>
        /// 厂商代码
        /// </summary>
        protected string m_Brand_Id
        {
            get
            {
                return m_BrandId;
            }
            set
            {
                m_BrandId = value;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 获取流程进度可视化控件
        /// </summary>
        /// <returns></returns>
        private IViewNotify GetProcessDlg()
        {
            // Created on first use and reused afterwards; m_IsNeedAD chooses frmProgress over
            // frmProgressWithoutAD, and both are given this manager.
            if (this.m_ViewNotify == null)
            {
                if (this.m_IsNeedAD)
                {
                    this.m_ViewNotify = new frmProgress(this);
                }
                else
                {
                    this.m_ViewNotify = new frmProgressWithoutAD(this);
                }
            }
            return this.m_ViewNotify;
        }

        protected Boolean IsExistForm(string AFormName)
        {
            Boolean _ret = false;

            // Compares Form.Name, not the caption, and returns true if any open form matches.
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                if (Application.OpenForms[i].Name == AFormName)
                    _ret = true;
            }
            return _ret;
        }

        /// <summary>
        /// 自动注册初始化过程(一般为构造函数被载时使用)
        /// </summary>
        /// <param name="AInitProc"></param>
        public void InitProcRegister(IInitProc AInitProc)
        {
            // List.Contains uses Equals, so registering the same proc twice keeps a single entry.
            if (!this.m_InitProcList.Contains(AInitProc))
            {
                this.m_InitProcList.Add(AInitProc);
            }
        }

        public void InitProcRegister(IInitProc AInitProc, bool IsFirst)
        {
            if (!this.m_InitProcList.Contains(AInitProc))
            {
                if (IsFirst)
                {
                    // Index 0 is the slot BeginInit and NextInit pick, so an IsFirst proc runs
                    // before every proc already queued.
                    this.m_InitProcList.Insert(0, AInitProc);
                }
                else
                {
                    InitProcRegister(AInitProc);
                }
            }
        }

        /// <summary>
        /// 开始初始化过程
        /// </summary>
        /// <returns></returns>
		public bool BeginInit()
		{
			bool lIsRetryBeginWork = false;
            lock (m_CancelObj)
            {
                // Clears a previous Cancel so that the callbacks of this run are no longer
                // ignored.
                m_IsCancel = false;
            }
			// With nothing registered no dialog is opened and false is returned.
			if (this.m_InitProcList.Count > 0)
			{
                IViewNotify lViewNotify = null;
                string lCaption = string.Empty;
				lock (m_Obj)
				{
					m_BeginTime = Environment.TickCount;
					m_CurrInitProc = m_InitProcList[0];
                    lCaption = this.m_CurrInitProc.GetCaption();
                    lViewNotify = GetProcessDlg();
				}
                if (!lViewNotify.IsShowed)
                {
                    // The dialog's result goes back to the caller as the retry flag; this is the
                    // only branch that can return true.
                    lIsRetryBeginWork = lViewNotify.ShowDialog(lCaption, m_AppRole);
                }
                else
                {
                    // The dialog is already up, so the proc runs directly with whatever EncrptAES
                    // holds; NextInit is where that array is first filled.
                    this.m_CurrInitProc.DoExecute(EncrptAES);
                }
			}
             

			return lIsRetryBeginWork;
		}

		/// <summary>
        /// 下一个初始化过程
        /// </summary>
        public bool NextInit()
		{
			bool lIsRetryBeginWork = false;
            bool lIsHasNext = false;
            lock (m_CancelObj)
            {
                // After Cancel no further proc is started and false is returned.
                if (m_IsCancel)
                {
                    return false;
                }
            }
            lock (m_Obj)
            {
                lIsHasNext = this.m_InitProcList.Count > 0;
            }
			if (lIsHasNext)
			{
				IViewNotify lViewNotify = null;
				string lCaption = string.Empty;
				lock (m_Obj)
				{
					this.m_CurrInitProc = this.m_InitProcList[0];
					lCaption = this.m_CurrInitProc.GetCaption();
                    lViewNotify = GetProcessDlg();
				}
				// The encrypted bytes come from the first proc that reaches this point and are
				// reused for every later proc.
				if (this.EncrptAES == null)
				{
					this.EncrptAES = this.m_CurrInitProc.AESEByte();
				}
				
                if (!lViewNotify.IsShowed)
                {
                    lIsRetryBeginWork = lViewNotify.ShowDialog(lCaption, m_AppRole);
                }
                else
                {
                    lock (m_Obj)
                    {
                        this.m_CurrInitProc.DoExecute(EncrptAES);
                    }
                }
			}
			return lIsRetryBeginWork;
		}

        /// <summary>
        /// 流程通知业务逻辑层消息处理
        /// </summary>
        public void InitProcessCallback()
        {
            // Runs the current proc; with none left the dialog is ended with false, whereas
            // DoExecute ends it with true.
            if( m_CurrInitProc != null )
            {
                this.m_CurrInitProc.DoExecute(EncrptAES);
            }
            else
            {
                IViewNotify lViewNotify = GetProcessDlg();
                lViewNotify.EndTask(false);
            }
        }

        public string Get_BrandID()
        {
            // Only meaningful while a proc is current; WorkMsg sets m_CurrInitProc to null between
            // procs.
            return m_CurrInitProc.GetBrandID();

        }

        /// <summary>
        /// 加密后的byte
        /// </summary>
        /// <returns></returns>
        public byte[] AESEByte()
        {
            return EncrptAES;
        }

        public EDialogOPKey GetOPKey()
        {
            // Falls back to EDialogOPKey.Default while no proc is current.
            if (this.m_CurrInitProc != null)
            {
                return this.m_CurrInitProc.GetOPKey();
            }
            else
            {
                return EDialogOPKey.Default;
            }
        }

        /// <summary>
        /// 设置消息框的显示内容
        /// </summary>
        /// <param name="AInitProc"></param>
        /// <param name="ACurStatus"></param>
        /// <param name="AMessage">消息内容</param>
        /// <param name="ACaption">消息时显示的标题</param>
        public void WorkMsg(IInitProc AInitProc, Status ACurStatus, string AMessage, string ACaption)
        {
            lock (m_CancelObj)
            {
                if (m_IsCancel)
                {
                    return;
                }
            }
            lock (m_Obj)
            {
                string lMsgWorkInit = CCommonOperation.LanguageConvert("正在初始化");
                string lMsgWorked = CCommonOperation.LanguageConvert("初始化已完成");
                string lMsgInitProc = CCommonOperation.LanguageConvert("初始化");
                IViewNotify lViewNotify = this.GetProcessDlg();
                // These four statuses end the current proc's step; any other status is forwarded
                // to the dialog unchanged.
                if (ACurStatus == Status.Worked || ACurStatus == Status.FailWork || ACurStatus == Status.Pause || ACurStatus == Status.LoginFail)
                {
                    // More than one proc left means more work follows, so the dialog is not yet
                    // told the whole run is complete.
                    if (m_InitProcList.Count > 1)
                    {
                        // A login failure is shown, but the proc is neither removed nor followed
                        // by NextInit, so it stays current and at the front of the list.
                        if (ACurStatus == Status.LoginFail)
                        {
                            lViewNotify.WorkMsg(ACurStatus, AMessage, ACaption);
                            return;
                        }
                        // Pause drops the proc and points m_CurrInitProc at the new front but
                        // starts nothing; that proc waits for a later NextInit or callback.
                        if (ACurStatus == Status.Pause)
                        {
                            if (m_InitProcList.Contains(AInitProc))
                            {
                                m_InitProcList.Remove(AInitProc);
                            }
                            if (m_InitProcList.Count > 0)
                            {
                                m_CurrInitProc = m_InitProcList[0];
                            }
                            lViewNotify.WorkMsg(ACurStatus, AMessage, ACaption);
                            return;
                        }
                        // Worked and FailWork are shown as Wait here because another proc follows.
                        lViewNotify.WorkMsg(Status.Wait, AMessage, ACaption);
                    }
                    else
                    {
                        // Last proc: the dialog is reset with Default and then shown the real
                        // status under the completed caption. With one or no proc left, LoginFail
                        // and Pause also take this branch and continue with NextInit.
                        lViewNotify.WorkMsg(Status.Default, "", "");
                        lViewNotify.WorkMsg(ACurStatus, AMessage, lMsgWorked);
                    }
                    if (m_InitProcList.Contains(AInitProc))
                    {
                        m_InitProcList.Remove(AInitProc);
                    }
                    // Cleared before NextInit, so a NextInit that returns early after Cancel
                    // leaves no finished proc marked current.
                    m_CurrInitProc = null;

                    // Example: with [A, B] queued and the dialog shown, A reporting Worked removes
                    // A, and NextInit makes B current and runs it directly; when B reports Worked
                    // the list holds one entry, so the completed caption is shown and NextInit
                    // finds the list empty.
                    NextInit();//下一步初始化
                }
                else
                {
                    lViewNotify.WorkMsg(ACurStatus, AMessage, ACaption);
                }
            }
        }

		private void Wait(int ABeginTime, int ATimeout)
		{
			int iPassTime = Environment.TickCount - ABeginTime;
			int iMiniSecond = 0;
			int iMaxTimeout = ATimeout;
			bool lIsDebug = false;
			string debug = m_HelperContainer.SoftPathManger.GetValue("HKEY_LOCAL_MACHINE\\SoftWare\\PridaLin\\updater", "debug");
			if (!string.IsNullOrEmpty(debug))
			{
				if (CCommonOperation.SameText(debug, "0"))
				{
					lIsDebug = false;
				}
                else
                {
                    lIsDebug = true;
                }
			}
            else
            {
                lIsDebug = false;
            }
            if (! lIsDebug )
            {
                if (iPassTime < iMaxTimeout)
                {
                    System.Threading.ManualResetEvent lManualResetEvent = new System.Threading.ManualResetEvent(false);
                    iMiniSecond = iMaxTimeout - iPassTime;
                    Random ranObj = new Random();
                    int iRandom = ranObj.Next(0, 10000);
                    iMiniSecond = iMiniSecond + iRandom;
                    lManualResetEvent.WaitOne(iMiniSecond, true);
                }
            }
		}

        /// <summary>
        /// 设置进度条进度信息
        /// </summary>
        /// <param name="ACurValue"></param>
        /// <param name="AMaxCount"></param>
        public void WorkProcess( int ACurValue, int AMaxCount )
        {
            // Progress updates are dropped once Cancel has been called.
            lock (m_CancelObj)
            {
                if (m_IsCancel)
                {
                    return;
                }
            }
            lock (m_Obj)
            {
                IViewNotify lViewNotify = this.GetProcessDlg();
                lViewNotify.WorkProcess(ACurValue, AMaxCount);
            }           
        }

        /// <summary>
        /// 取消注册
        /// </summary>
        public void Cancel()
        {
            lock (m_CancelObj)
            {
                m_IsCancel = true;
            }
            // 终止当前初始化过程；已注册的过程保留，再次 BeginInit 时从它重新开始
            IInitProc lCurrInitProc = m_CurrInitProc;
            // The field is read once into a local, so the null check and the Cancel call act on
            // the same proc even if WorkMsg clears m_CurrInitProc meanwhile.
            if (lCurrInitProc != null)
            {
                lCurrInitProc.Cancel();
            }
        }
        /// <summary>
        /// Static like m_Obj, so all instances share this lock even though m_IsCancel is per
        /// instance.
        /// </summary>
        private static readonly object m_CancelObj = new object();
        private void Clear()
        {
            lock (m_Obj)
            {
                if (m_CurrInitProc != null)
                {
                    m_CurrInitProc.Cancel();
                    if (m_InitProcList.Contains(m_CurrInitProc))
                    {
                        m_InitProcList.Remove(m_CurrInitProc);
                    }
                    m_CurrInitProc = null;
                }
                this.m_InitProcList.Clear();
            }
        }

        /// <summary>
        /// 启动异步处理器(开启线程调用)
        /// </summary>
        /// <param name="AViewNotify"></param>
        public void DoExecute(IViewNotify AViewNotify)
        {
            // With no current proc the cached m_ViewNotify, not the argument, is ended with true;
            // otherwise the current proc runs with the shared encrypted bytes.
            if (m_CurrInitProc == null)
            {
                m_ViewNotify.EndTask(true);
            }
            else
            {
                this.m_CurrInitProc.DoExecute(this.EncrptAES);
            }
        }

        public IAppRole AppRole
        {
            get
            {
                return m_AppRole;
            }
        }
        #endregion
    }
}
