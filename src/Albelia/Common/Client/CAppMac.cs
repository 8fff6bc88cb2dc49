/*
 * Entity wrapper over one data row describing an app-to-machine binding. Each property reads or
 * writes one named column of Row, converting numbers and flags through ExConvert and text through
 * ToString. RowToObject fills the wrapped row from another row whose column names match.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    //实体类的定义
    public class CAppMac : CBaseControllerEx
    {

        #region "Properties"

        public Int64 RID
        {
            get { return ExConvert.ToInt64(this.Row["m_rid"]); }
            set { this.Row["m_rid"] = value; }
        }

        public Int64 SN
        {
            get { return ExConvert.ToInt64(this.Row["m_sn"]); }
            set { this.Row["m_sn"] = value; }
        }

        public string UserAppID
        {
            // ToString on a DBNull cell returns an empty string, so an unset value reads as ""
            // rather than null.
            get { return this.Row["m_user_app_id"].ToString(); }
            set { this.Row["m_user_app_id"] = value; }
        }

        public string MachineID
        {
            get { return this.Row["m_machine_id"].ToString(); }
            set { this.Row["m_machine_id"] = value; }
        }

        public bool IsActivate
        {
            get { return ExConvert.ToBoolean(this.Row["m_isactivate"]); }
            set { this.Row["m_isactivate"] = value; }
        }

        public Int32 State
        {
            get { return ExConvert.ToInt32(this.Row["m_state"]); }
            set { this.Row["m_state"] = value; }
        }


        #endregion

        #region -------- 构造函数 -------

        public CAppMac()
        {
        }
              
        public CAppMac(ISysConfigRole ASysConfigRole) : base(ASysConfigRole)
        {
        }

        #endregion

        #region ----------- 公有方法 ----------

        public override void RowToObject(DataRow ARow)
        {
            // The copy goes column by column and m_sn is not among the copied columns, so SN keeps
            // whatever value this object's row already had.
            this.Row["m_rid"] = ARow["m_rid"];
            this.Row["m_user_app_id"] = ARow["m_user_app_id"];
            this.Row["m_machine_id"] = ARow["m_machine_id"];
            this.Row["m_isactivate"] = ARow["m_isactivate"];
            this.Row["m_state"] = ARow["m_state"];
        }

        #endregion
    }
}
