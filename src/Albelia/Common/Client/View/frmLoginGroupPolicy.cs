/*
 * Lets the user edit a login group policy held as a byte array. Initialize stores the save
 * callback and calls LoadGroupPolicy, which unpacks named values through CDataWrapHelper into the
 * check boxes, text box and number boxes. The Save toolbar button calls Save, which packs the
 * controls back under the same keys and hands the bytes to the callback. The "register computer"
 * check boxes enable or disable their computer-amount boxes, both on load and when the user
 * toggles them.
 */
using System;
using System.Windows.Forms;
using TalbeRex;
using quaveTia.Common;
using quaveTia.Common.Client;
namespace Albelia.Common.Client.View
{
    public partial class frmLoginGroupPolicy : CBaseView ,IGroupPolicyEditor
    {
        public frmLoginGroupPolicy()
        {
            InitializeComponent();
        }

        private byte[] m_Data;
        /// <summary>
        /// While IsUpdating is true, the check-box handlers below leave the amount boxes alone.
        /// </summary>
        CUpdateControl m_ViewControl = new CUpdateControl();
        #region BaseView 重载方法

        public override void UpdateView()
        {
        }

        #endregion
        #region 私有函数
        /// <summary>
        /// Keys read here must match the keys written in Save, or a value saved once will come back
        /// as the helper's default on the next load. Keys with the same prefix fill the controls of
        /// one group box, and the child-account keys come from
        /// CChildAccountLoginGroupPolicyPropertyName.
        /// </summary>
        private void LoadGroupPolicy(byte[] AData)
        {
            CDataWrapHelper helper = new CDataWrapHelper();
            helper.UserData = AData;
            m_txtProcessor.Text = helper.ToString("P_ProcessorName");
            m_chkEnableAccount.Checked = helper.ToBoolean("P_EnableUseEnterpriseAccount");
            // NumericUpDown.Value throws if given a value outside Minimum..Maximum, here
            // 0..1000000. A stored 1500000 or -1 makes this load fail, and the same holds for both
            // computer amounts.
            m_upPromptDays.Value = helper.ToInt32("P_PromptDays");
            m_chkAutoRegisterApp.Checked = helper.ToBoolean("A_AutoRegistApp");
            m_chkAssociator_AutoRegist.Checked = helper.ToBoolean("A_AutoRegist");
            m_chkAssociator_AutoBindMachine.Checked = helper.ToBoolean("A_AutoBindMachine");
            m_chkAssociator_AutoBindMacByUse.Checked = helper.ToBoolean("A_AutoBindMachineByUse");
            m_chkAssociator_AutoRecMachine.Checked = helper.ToBoolean("A_AutoRecordMachine");
            m_chkAssociator_WebLogin.Checked = helper.ToBoolean("A_GotoWebsiteLogin");
            m_chkAssociator_AutoRecMacToList.Checked = helper.ToBoolean("A_AutoRecordMachineToList");
            m_chkRecComputer.Checked = helper.ToBoolean("A_IsRegisterComputer");
            m_A_ComputerAmount.Value = helper.ToInt32("A_RegisterComputerAmount");
            

            m_chkAutoRegisterAppByEA.Checked = helper.ToBoolean("E_AutoRegistApp");
            m_EUser_AutoBindMachine.Checked = helper.ToBoolean("E_AutoBindMachine");
            m_chkEUser_AutoBindMacByUse.Checked = helper.ToBoolean("E_AutoBindMachineByUse");
            m_chkEUser_AutoRecMachine.Checked = helper.ToBoolean("E_AutoRecordMachine");
            m_chkEUser_AutoRecMacToList.Checked = helper.ToBoolean("E_AutoRecordMachineToList");
            m_chkRecComputerByEA.Checked = helper.ToBoolean("E_IsRegisterComputer");
            m_E_ComputerAmount.Value = helper.ToInt32("E_RegisterComputerAmount");

            m_chkChild_AutoBindMachine.Checked = helper.ToBoolean(CChildAccountLoginGroupPolicyPropertyName.AutoBindMachine);
            m_chkChild_AutoBindMacByUse.Checked = helper.ToBoolean(CChildAccountLoginGroupPolicyPropertyName.AutoBindMachineByUse);
            m_chkChild_AutoRecMachine.Checked = helper.ToBoolean(CChildAccountLoginGroupPolicyPropertyName.AutoRecordMachine);
            m_chkChild_AutoRecMacToList.Checked = helper.ToBoolean(CChildAccountLoginGroupPolicyPropertyName.AutoRecordMachineToList);
    
            // The amount boxes are synced here and not left to CheckedChanged, because that event
            // fires only when Checked actually changes. A stored false on a box that is already
            // unchecked raises no event.
            if (m_chkRecComputer.Checked)
            {
                m_A_ComputerAmount.Enabled = true;
            }
            else
            {
                m_A_ComputerAmount.Enabled = false;
            }
            if (m_chkRecComputerByEA.Checked)
            {
                m_E_ComputerAmount.Enabled = true;
            }
            else
            {
                m_E_ComputerAmount.Enabled = false;
            }
        }

        /// <summary>
        /// A fresh helper is built, so the saved bytes hold only the keys added below. Setting a
        /// control in LoadGroupPolicy without adding its key here would drop that value on save.
        /// </summary>
        private void Save()
        {
            CDataWrapHelper helper = new CDataWrapHelper();
            helper.Add("P_ProcessorName", m_txtProcessor.Text);
            helper.Add("P_EnableUseEnterpriseAccount", m_chkEnableAccount.Checked);
            // The number boxes show no decimal places, so this cast keeps the displayed whole
            // number, for example 30 becomes 30.
            helper.Add("P_PromptDays", (Int32)m_upPromptDays.Value);
            helper.Add("A_AutoRegist", m_chkAssociator_AutoRegist.Checked);
            helper.Add("A_AutoRegistApp", m_chkAutoRegisterApp.Checked);
            helper.Add("A_AutoBindMachine", m_chkAssociator_AutoBindMachine.Checked);
            helper.Add("A_AutoBindMachineByUse", m_chkAssociator_AutoBindMacByUse.Checked);
            helper.Add("A_AutoRecordMachine", m_chkAssociator_AutoRecMachine.Checked);
            helper.Add("A_GotoWebsiteLogin", m_chkAssociator_WebLogin.Checked);
            helper.Add("A_AutoRecordMachineToList", m_chkAssociator_AutoRecMacToList.Checked);
            helper.Add("A_IsRegisterComputer", m_chkRecComputer.Checked);
            helper.Add("A_RegisterComputerAmount", (Int32)m_A_ComputerAmount.Value);


            helper.Add("E_AutoRegistApp", m_chkAutoRegisterAppByEA.Checked);
            helper.Add("E_AutoBindMachine", m_EUser_AutoBindMachine.Checked);
            helper.Add("E_AutoBindMachineByUse", m_chkEUser_AutoBindMacByUse.Checked);
            helper.Add("E_AutoRecordMachineToList", m_chkEUser_AutoRecMacToList.Checked);
            helper.Add("E_AutoRecordMachine", m_chkEUser_AutoRecMachine.Checked);
            helper.Add("E_IsRegisterComputer", m_chkRecComputerByEA.Checked);
            helper.Add("E_RegisterComputerAmount", (Int32)m_E_ComputerAmount.Value);

            helper.Add(CChildAccountLoginGroupPolicyPropertyName.AutoBindMachine, m_chkChild_AutoBindMachine.Checked);
            helper.Add(CChildAccountLoginGroupPolicyPropertyName.AutoBindMachineByUse, m_chkChild_AutoBindMacByUse.Checked);
            helper.Add(CChildAccountLoginGroupPolicyPropertyName.AutoRecordMachineToList, m_chkChild_AutoRecMacToList.Checked);
            helper.Add(CChildAccountLoginGroupPolicyPropertyName.AutoRecordMachine, m_chkChild_AutoRecMachine.Checked);

            // This is set only by Initialize; calling Save before Initialize leaves it null and
            // throws here.
            OnSaveGroupPolicyEvent(helper.UserData);  
        }
        #endregion
        #region 界面事件
        private void m_tbSave_Click(object sender, EventArgs e)
        {
            Save();
        }
        #endregion

        #region IGroupPolicyEditor 成员
        /// <summary>
        /// The callback receives the packed policy bytes each time the user saves.
        /// </summary>
        private SaveGroupPolicyBackcall OnSaveGroupPolicyEvent;

        /// <summary>
        /// Loading runs after the callback is stored, so every path that shows data has a save
        /// target.
        /// </summary>
        public void Initialize(byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall)
        {
            m_Data = AData;
            OnSaveGroupPolicyEvent = ASaveGroupPolicyBackcall;
            LoadGroupPolicy(AData);
        } 
        
        /// <summary>
        /// Forwards the data and callback to the two-argument overload; the Application argument is
        /// not used.
        /// </summary>
        public void Initialize(CToolApplication Application, byte[] AData, SaveGroupPolicyBackcall ASaveGroupPolicyBackcall)
        {
            Initialize(AData, ASaveGroupPolicyBackcall);
        }
        #endregion

        private void m_upPromptDays_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps m_A_ComputerAmount editable only while computers are to be registered, for example
        /// unchecking disables the amount box.
        /// </summary>
        private void m_chkRecComputer_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ViewControl.IsUpdating)
            {
                if (m_chkRecComputer.Checked)
                {
                    m_A_ComputerAmount.Enabled = true;
                }
                else
                {
                    m_A_ComputerAmount.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Does the same for the second group's box and m_E_ComputerAmount.
        /// </summary>
        private void m_chkRecComputerByEA_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ViewControl.IsUpdating)
            {
                if (m_chkRecComputerByEA.Checked)
                {
                    m_E_ComputerAmount.Enabled = true;
                }
                else
                {
                    m_E_ComputerAmount.Enabled = false;
                }
            }
        }
    }
}
