/*
 * Client-side access to grade-module data: the constructor resolves the remote
 * IAssGradeModuleQueryService once, and Select calls it with a grade ID and wraps the returned
 * bytes in an ExDataTable. Each call passes the system data for the query type to the service by
 * reference and hands it back afterwards, whether the call succeeded or not.
 */
using System;
using Infragistics.Win;
using quaveTia.Client;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Services;
using Albelia.Common.Interfaces;


namespace Albelia.Common.Client
{
    public class CGradeModuleManagerService : CBaseClientManager
    {  
        private IAssGradeModuleQueryService m_QuerySvc = null;
        protected Type QueryObjectType
        {
            get { return typeof(IAssGradeModuleQueryService); }
        }
        public CGradeModuleManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole,null)
        {
            m_QuerySvc = (IAssGradeModuleQueryService)GetServiceObject(QueryObjectType);
        }
        #region Select
        /// <summary>
        /// Returns null when the service returns null or throws, and an exception goes to
        /// ErrorTransact instead of the caller.
        /// </summary>
        public ExDataTable Select(string AGradeID)
        {
            ExDataTable value = null;
            IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
            byte[] _sysBytes = GetSysData(QueryObjectType);
            try
            {
                byte[] _bytes = m_QuerySvc.Select(AGradeID, ref _sysBytes);
                if (_bytes != null)
                {
                    value = new ExDataTable();
                    value.Vdata = _bytes;
                }
            }
            catch (Exception err)
            {
                ErrorTransact(err, ref errMsg);
            }
            finally
            {
                this.TransactSysData(QueryObjectType, _sysBytes);
            }
            return value;
        }
        #endregion
    }
}
