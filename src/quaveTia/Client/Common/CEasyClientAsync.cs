using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Attribute;



#region 客户端异步访问设计


namespace quaveTia.Client.Common
{
    /// <summary>
    /// 异步执行器支持接口, 显示进度并等待用户响应
    /// </summary>
    public interface IViewNotify
    {
        uint ProcessMessage { get; }
        #region
        IntPtr WinHandle{get;}

        /// <summary>
        /// 显示异步过程执行器,并等待响应
        /// </summary>
        /// <returns> true, 任务结束; false, 任务取消 </returns>
        bool ShowDialog(string ATitle, IAsyncExecute AAsyncExecute);

        /// <summary>
        /// AppRole Login 异步执行器
        /// </summary>
        /// <param name="ATitle">任务名称</param>
        bool ShowDialog(string ATitle, IAppRole AppRole);
       
        /// <summary>
        /// 是否显示过界面
        /// </summary>
        bool  IsShowed { get; }

        #region
       
        /// <summary>
        /// 通知开始工作,如 显示进度条
        /// </summary>
        void BeginWork();

        /// <summary>
        /// 反馈处理结果和状态
        /// </summary>
        void WorkMsg(Status ACurStatus, string AMessage, string ATitle);

        /// <summary>
        /// 反馈进度
        /// </summary>
        void WorkProcess(int ACurValue, int AMaxCount);

        /// <summary>
        /// 通知结束工作
        /// </summary>
        void EndTask(bool AIsOk);
        #endregion
        #endregion



    }

    /// <summary>
    /// EndTask re-declares the base member, so one public EndTask(bool) in a class satisfies both
    /// interfaces.
    /// </summary>
    public interface IWithoutADViewNotify : IViewNotify 
    {
        void DisplayProcessBar(int ACount, List<string> ALables, bool IsVisibleCacel);
        void DisplayWait(string AMessage, bool IsVisibleCacel);
        void  SetProcessBar(int ACount);
        void EndTask(bool AIsOk);
        void EndWait();
    }

    /// <summary>
    /// 异步调用的封装
    /// </summary>
    public interface IAsyncExecute
    {
        /// <summary>
        /// 异步执行接口
        /// </summary>
        void DoExecute(IViewNotify AViewNotify);

        /// <summary>
        /// 取得对话框操作键
        /// </summary>
        EDialogOPKey GetOPKey();

        /// <summary>
        /// AppRole
        /// </summary>
        IAppRole AppRole { get; }

        void Cancel(); 
    }

    /// <summary>
    /// A step registered with IPlatformInitManager through InitProcRegister.
    /// </summary>
    public interface IInitProc
    {
        void DoExecute(byte[] EAS);

        /// <summary>
        /// 取得对话框操作键
        /// </summary>
        EDialogOPKey GetOPKey();

        string GetCaption();

        string GetBrandID();

        byte[] AESEByte();
        /// <summary>
        /// AppRole
        /// </summary>
        IAppRole AppRole { get; }

        void Cancel();
    }

    public interface IPlatformInitManager
    {
        void InitProcRegister(IInitProc AInitProc);

        void InitProcRegister(IInitProc AInitProc, bool IsFirst);

        bool BeginInit();

        void InitProcessCallback();

        string Get_BrandID();

        byte[] AESEByte();

        /// <summary>
        /// Takes the step itself, so status is reported per registered step.
        /// </summary>
        void WorkMsg(IInitProc AInitProc, Status ACurStatus, string AMessage, string ACaption);

        void WorkProcess(int ACurValue, int AMaxCount);

        EDialogOPKey GetOPKey();

        void Cancel();
    }

    public interface IDataQuery
    {
        /// <summary>
        /// 通过注册的功能ID查询相应数据
        /// </summary>
        /// <param name="AFunctionID">功能ID,通过注册到DataQuery取得</param>
        /// <param name="AParmas">参数</param>
        string GetItemInfo(int AFunctionID, params string[] AParmas);

        /// <summary>
        /// Takes the same arguments as GetItemInfo; AFunctionID comes from registration with the
        /// data query.
        /// </summary>
        string GetInfoDetail(int AFunctionID, params string[] AParmas);
    }


    /// <summary>
    /// These delegate signatures match the IViewNotify and IWithoutADViewNotify members of the same
    /// names, so those methods can be bound to them.
    /// </summary>
    public delegate void SetProcessBarEvent(int ACount);

    public delegate void WorkMsgEvent(Status ACurStatus, string AParam1, string AParam2);

    public delegate void WorkProcessEvent(int ACurValue, int AMaxCount);

    public delegate void BeginWorkEvent();

    public delegate void CloseViewEvent(bool AIsOk);

    public delegate void DisplayWaitEvent(string AMessage, bool IsVisibleCacel);

    public delegate void EndWaitEvent();

    public delegate void DisplayProcessBarEvent(int ACountint, List<string> ALables, bool IsVisibleCacel);

    public enum DlgType
    {
        ProcessBarView = 0, WaitView = 1
    }

    /// <summary>
    /// No explicit values: members number from 0 in declaration order, so inserting one renumbers
    /// every later member.
    /// </summary>
    public enum EDialogOPKey
    {
        Default, DownloadBrand, PartPartition, Login, Loginfail, CommitPrice, UpdateData, CancelOperate,
        // 013: the price tool's operations under their names
        F6Download = DownloadBrand,
        Data_Publish = CommitPrice,
        ExportUICustom = CommitPrice,
        Sys_Operation = Default,
        // 010
        Cancel = CancelOperate,
        // 028, 012: the dialog answers under their names
        None = Default,
        emNone = Default,
        EDlgOPOK = Default,
        md_Cancel = CancelOperate,
        CVM110_Update = UpdateData,
        // 026: every dialog answer
        DialogALL = 20
    }

    /// <summary>
    /// Members after Default count up from 1 in declaration order. Inserting a member changes the
    /// numbers of later ones wherever values are stored or compared.
    /// </summary>
    public enum Status
    {
        Default = 0, BeignWork, Working, Worked, FailWork, Wait, Pause, LoginFail,
        // 013: the price tool's progress messages under their names
        OnStart = BeignWork,
        Start = BeignWork,
        Connect = BeignWork,
        Normal = Working,
        OnProcess = Working,
        OnWrite = Working,
        Send = Working,
        OnTerminal = Worked,
        Operated = Worked,
        Accept = Worked,
        // 010; 026 (an information while the work goes on: 010 ends its task after it)
        Ready = BeignWork, Done = Worked, Information = Working,
        // 028, 012: progress messages under their names
        Running = Working,
        EWork = Working,
        EInfo = Working,
        sMsg = Working,
        iProgress = Working,
        Completed = Worked,
        ECompleted = Worked,
        iSucceed = Worked,
        Fail = FailWork,
        Waitting = Wait,
        // 026
        Complete = Worked
    }

    public enum ePromptType
    {
        info = 0, warnning = 1, error = 2
    }

    /// <summary>
    /// 常量表, 用户数据存放接口定义
    /// </summary>
    internal struct UserDataName
    {
        /// <summary>
        /// 最近一次错误信息存储
        /// </summary>
        internal const string ErrorData = "ErrorData";
        /// <summary>
        /// 用户信息
        /// </summary>
        internal const string UserInfo = "UserInfo";
        /// <summary>
        /// 用户说明数据
        /// </summary>
        internal const string UserData = "UserData";
    }
}
#endregion
