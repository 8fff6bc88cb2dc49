/*
 * Edits certificate group-policy switches that travel as one packed byte array, shown as three
 * groups of check boxes. Initialize keeps the host application, the incoming bytes and a save
 * callback, then LoadGroupPolicy unwraps the bytes with CDataWrapHelper and sets each box from the
 * boolean stored under a policy property-name constant. The save button runs Save, which builds a
 * new CDataWrapHelper from the boxes under the same keys and hands its UserData bytes to the
 * callback. The first two groups carry nine keys each and the third carries six.
 */
using System;
using TalbeRex;
using System.Windows.Forms;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    public partial class frmCertificateManager : CBaseView,IGroupPolicyEditor
    {
        /// <summary>
        /// Host application passed to Initialize; its ManagerPlatform is cached in the next field.
        /// </summary>
        CToolApplication m_Application;
        CAccountManagerPlatform m_ManagerPlatform;
        /// <summary>
        /// Policy bytes as received by Initialize; Save builds new bytes from the boxes instead of
        /// editing this array.
        /// </summary>
        byte[] m_Data;
        /// <summary>
        /// Receives the packed bytes from Save; it stays null until the three-argument Initialize
        /// runs, so that call must come before any save click.
        /// </summary>
        SaveGroupPolicyBackcall OnSaveGroupPolicyEvent;
        public frmCertificateManager()
        {
            // Must run first: it creates the check boxes and the work area that LoadGroupPolicy
            // and ShowView rely on.
            InitializeComponent();
        }

        /// <summary>
        /// Moves the work area into the host's panel instead of showing this form; Dock Fill makes
        /// the controls follow the panel's size.
        /// </summary>
        public override void ShowView(Panel APanel)
        {
            m_WorkArea.Parent = APanel;
            m_WorkArea.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Nothing is refreshed here; the boxes change only through LoadGroupPolicy or the user.
        /// </summary>
        public override void UpdateView()
        {
        }
        /// <summary>
        /// 加载组策略
        /// </summary>
        void LoadGroupPolicy(byte[] AData)
        {  // 读取策略信息
            // One helper wraps the whole array, and each ToBoolean call looks up a single flag by
            // its property-name constant, so the keys of all three groups come from the same
            // buffer.
            CDataWrapHelper data = new CDataWrapHelper();
            data.UserData = AData;
            //会员 
            m_A_AutoCreatByReg.Checked =data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoRegistCertificate);  //注册时自动创建
            m_A_AutoBindByFirstUse.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificate);  //第一次使用时自动绑定
            m_A_AutoBindByUse.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);//使用时自动绑定
            m_A_AutoCreateByUse.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoCreateCertificate) ;//使用时自动创建
            m_A_AutoDownloadByLogin.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoDownloadCertificate);//登录时自动下载
            m_A_ManualUnderwrite.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.EnableManualCreateCertificate) ;//允许手动发放
            m_A_AutoInstall.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);//自动安装
            // The overwrite flag and the validity-date flag end the nine member keys; Save writes
            // the same nine, so adding a key means editing both methods.
            m_A_Over.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.OverCertificate);
            m_A_CheckUsefullife.Checked = data.ToBoolean(CAssociatorCertificateGroupPolicyPropertyName.CheckCertificateUsefullife);

        
            
            //企业 
            m_E_AutoCreatByReg.Checked = data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.AutoRegistCertificate);//注册时自动创建
            m_E_AutoBindByFirstUse.Checked =data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificate);//第一次使用时自动绑定
            m_E_AutoBindByUse.Checked =data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);//使用时自动绑定
            m_E_AutoCreateByUse.Checked =data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.AutoCreateCertificate);//使用时自动创建
            m_E_AutoDownloadByLogin.Checked =data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.AutoDownloadCertificate);//登录时自动下载
            m_E_ManualUnderwrite.Checked = data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);//允许手动发放
            m_E_AutoInstall.Checked =data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);//自动安装
            m_E_Over.Checked = data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.OverCertificate);
            m_E_CheckUsefullife.Checked = data.ToBoolean(CEnterpriseCertificateGroupPolicyPropertyName.CheckCertificateUsefullife);

            //子企业
            m_C_AutoCreatByReg.Checked  = data.ToBoolean(CChildAccountCertificateGroupPolicyPropertyName.AutoRegistCertificate);//注册时自动创建
            // The child-account group reads only six keys: it has no create-on-use,
            // download-on-login or validity-date boxes.
            m_C_AutoBindByFirstUse.Checked = data.ToBoolean(CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificate);//第一次使用时自动绑定
            m_C_AutoBindByUse.Checked = data.ToBoolean(CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificateByUse);//使用时自动绑定
            m_C_ManualUnderwrite.Checked = data.ToBoolean(CChildAccountCertificateGroupPolicyPropertyName.EnableManualCreateCertificate);//允许手动发放
            m_C_AutoInstall.Checked = data.ToBoolean(CChildAccountCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate);//自动安装
            m_C_Over.Checked = data.ToBoolean(CChildAccountCertificateGroupPolicyPropertyName.OverCertificate);
        }
        /// <summary>
        /// 外部调用方法初始化本View
        /// </summary>
        public void Initialize(CToolApplication Application, byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall)
        {
            // All four fields are set before loading, so a save click after this point finds a
            // callback to call.
            m_Application = Application;
            m_Data = AData;
            // Application must not be null here, since ManagerPlatform is read from it.
            m_ManagerPlatform = Application.ManagerPlatform;
            OnSaveGroupPolicyEvent = ASaveGroupPolicyBackcall;

            // Fills the check boxes from the same bytes just stored in m_Data.
            LoadGroupPolicy(AData);
        }

        private void m_tbSave_Click(object sender, EventArgs e)
        {
            // The save button's Click handler, wired in InitializeComponent.
            Save();
        }

        void Save()
        {   // 设置保存信息
            // Starts from a new helper rather than from m_Data, so the bytes passed on are built
            // only from the 24 keys added below (9 member, 9 enterprise, 6 child account).
            CDataWrapHelper data = new CDataWrapHelper();
            //会员 
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.AutoRegistCertificate, m_A_AutoCreatByReg.Checked);  //注册时自动创建
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificate, m_A_AutoBindByFirstUse.Checked) ; //第一次使用时自动绑定
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.AutoBindCertificateByUse, m_A_AutoBindByUse.Checked); //使用时自动绑定
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.AutoCreateCertificate, m_A_AutoCreateByUse.Checked) ;//使用时自动创建
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.AutoDownloadCertificate, m_A_AutoDownloadByLogin.Checked) ;//登录时自动下载
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.EnableManualCreateCertificate, m_A_ManualUnderwrite.Checked) ;//允许手动发放
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate, m_A_AutoInstall.Checked) ;//自动安装
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.OverCertificate, m_A_Over.Checked);
            data.Add(CAssociatorCertificateGroupPolicyPropertyName.CheckCertificateUsefullife, m_A_CheckUsefullife.Checked);

            //企业
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.AutoRegistCertificate,m_E_AutoCreatByReg.Checked);//注册时自动创建
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificate ,m_E_AutoBindByFirstUse.Checked);//第一次使用时自动绑定
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.AutoBindCertificateByUse ,m_E_AutoBindByUse.Checked);//使用时自动绑定
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.AutoCreateCertificate ,m_E_AutoCreateByUse.Checked);//使用时自动创建
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.AutoDownloadCertificate , m_E_AutoDownloadByLogin.Checked);//登录时自动下载
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.EnableManualCreateCertificate, m_E_ManualUnderwrite.Checked);//允许手动发放
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate ,m_E_AutoInstall.Checked);//自动安装
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.OverCertificate, m_E_Over.Checked);
            data.Add(CEnterpriseCertificateGroupPolicyPropertyName.CheckCertificateUsefullife, m_E_CheckUsefullife.Checked);

           //子企业
            data.Add(CChildAccountCertificateGroupPolicyPropertyName.AutoRegistCertificate, m_C_AutoCreatByReg.Checked );//注册时自动创建
            data.Add(CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificate , m_C_AutoBindByFirstUse.Checked);//第一次使用时自动绑定
            data.Add(CChildAccountCertificateGroupPolicyPropertyName.AutoBindCertificateByUse , m_C_AutoBindByUse.Checked);//使用时自动绑定
            data.Add(CChildAccountCertificateGroupPolicyPropertyName.EnableManualCreateCertificate , m_C_ManualUnderwrite.Checked);//允许手动发放
            data.Add(CChildAccountCertificateGroupPolicyPropertyName.AutoInstallCreateCertificate , m_C_AutoInstall.Checked);//自动安装
            // Last key added; the packed UserData then goes to the callback, so the caller decides
            // where the policy is stored.
            data.Add(CChildAccountCertificateGroupPolicyPropertyName.OverCertificate, m_C_Over.Checked);
            // 通知前台保存
            OnSaveGroupPolicyEvent(data.UserData);
        }

        public void Initialize(byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
