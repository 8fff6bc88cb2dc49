using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;


namespace quaveTia.Common
{
    /// <summary>
    /// The base group policy manager clas
    /// </summary>
    public abstract class  CBaseGroupPolicyManager :CBaseManagerEx,IGroupPolicyManager
    {
        /// <summary>
        /// The application role
        /// </summary>
        protected IAppRole m_AppRole;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="AppRole">The Application role.ie:CAppRole</param>
        public CBaseGroupPolicyManager(IAppRole AppRole)
        {
            this.m_AppRole = AppRole;
            // Field initializers run before the constructor body, so the dictionary already exists
            // here.
            GroupPolicys.Clear();
        }

        public override void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(ASysConfigRole, ADataAccess);
        }

        /// <summary>
        /// Regedit Group Policy
        /// </summary>
        /// <param name="AGroupPolicy"></param>
        public abstract void RegeditGroupPolicy(object AGroupPolicy);
      
        /// <summary>
        /// The all group policys
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, IGroupPolicy> GroupPolicys = new Dictionary<string, IGroupPolicy>();
        
        private void LoadGroupPolicy()
        {
            
        }

        /// <summary>
        /// Regedit Group Policy
        /// </summary>
        /// <param name="AGroupPolicy"></param>
        public void RegeditGroupPolicy(IGroupPolicy AGroupPolicy)
        {
            //if already have a GroupPolicy
            if (this.GroupPolicys.ContainsKey(AGroupPolicy.GroupPolicyName))
            {
                // Removing first makes a new registration replace the earlier one with the same
                // name; Add alone would throw on a duplicate key. A null name throws from
                // ContainsKey.
                GroupPolicys.Remove(AGroupPolicy.GroupPolicyName);
            }

            //Add the GroupPolicy
            GroupPolicys.Add(AGroupPolicy.GroupPolicyName, AGroupPolicy);
        }

        /// <summary>
        /// Find Group Policy
        /// </summary>
        /// <param name="AGroupPolicyName">The Name of the Group Policy you want to find.i.e "CommonGroupPolicy"</param>
        /// <returns>The Group Policy was founded</returns>
        public IGroupPolicy FindGroupPolicy(string AGroupPolicyName)
        {
            IGroupPolicy iRe = null;

            //Find the group policy
            if (GroupPolicys.Count > 0 && GroupPolicys.ContainsKey(AGroupPolicyName))
            {
                // Returns null when no group policy has that name.
                iRe = GroupPolicys[AGroupPolicyName];
            }

            return iRe;
        }

        /// <summary>
        /// Find the policy
        /// </summary>
        /// <param name="APolicyName"></param>
        /// <returns></returns>
        public virtual object  FindPolicy(string AGroupPolicyName,string APolicyName)
        {
            object iRe = null;
            IGroupPolicy iGp = null;

            //Find the group policy
            if (GroupPolicys.Count > 0 && GroupPolicys.ContainsKey(AGroupPolicyName))
            {
                iGp = GroupPolicys[AGroupPolicyName];
                // Null when the group is not registered; otherwise the result is whatever that
                // group returns for the policy name.
                iRe=iGp.FindPolicy(APolicyName);
            }

            return iRe;
        }
    }
}
