/*
 * Queries organization–role relations in both directions, by role code or by organization code,
 * through one lazily resolved query service. Each query reads the system data for the service type
 * and passes it by ref into the call. It turns non-null result bytes into an ExDataTable, sends
 * exceptions to ErrorTransact, and hands the system data back in finally.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Attribute ;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Client.Common;

namespace TalbeRex
{
  public class COrganRoleRelationCS : CBaseClientManager
  {
    private IOrganRoleRelationQueryService m_QuerySvc = null ;
    private Type QueryServiceType
    {
      get {return typeof(IOrganRoleRelationQueryService);}
    }
    public COrganRoleRelationCS(ISysConfigRole ASysConfigRole):base(ASysConfigRole ,null)
    {}
    private IOrganRoleRelationQueryService FindQueryService()
    {
      if (m_QuerySvc==null)
      {
        m_QuerySvc = (IOrganRoleRelationQueryService)GetServiceObject(QueryServiceType);
      }
      return m_QuerySvc;
    }
    /// <summary>
    /// Role codes are numeric here, while QueryRoleByOrgan takes the organization code as a string.
    /// </summary>
    public ExDataTable QueryOrganByRole(long ARoleCode)
    {
      ExDataTable lvRes = null ;
      IOrganRoleRelationQueryService lvSvc = FindQueryService();
      if (lvSvc !=null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj)  ;
        byte [] lvSysData = GetSysData(QueryServiceType);
        try
        {
          byte[] lvData = null ;
          
          lvData = lvSvc.QueryOrganByRole(ARoleCode ,ref lvSysData);
          // A null reply is not treated as an error. It leaves the result null, just as a failed
          // call or a missing service does.
          if (lvData!=null)
            lvRes = ExDataTable.SetData(lvData);
        }
        catch (Exception  e)
        {
          this.ErrorTransact(e ,ref lvError);
        }
        finally
        {
          // Runs whether or not the call threw, so the system data is always handed back.
          this.TransactSysData(QueryServiceType ,  lvSysData);
        }

      }
      return lvRes ;

    }
    public ExDataTable  QueryRoleByOrgan(string AOrganCode)
    {
      ExDataTable lvRes = null ;
      IOrganRoleRelationQueryService lvSvc = FindQueryService();
      if (lvSvc !=null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj)  ;
        byte [] lvSysData = GetSysData(QueryServiceType);
        try
        {
          byte[] lvData = null ;
          
          lvData = lvSvc.QueryRoleByOrgan(AOrganCode ,ref lvSysData);
          if (lvData!=null)
            lvRes = ExDataTable.SetData(lvData);
        }
        catch (Exception  e)
        {
          this.ErrorTransact(e ,ref lvError);
        }
        finally
        {
          this.TransactSysData(QueryServiceType ,  lvSysData);
        }


      }
      return lvRes ;

    }
  }
}
