/*
 * Queries user application products by organization code and user ID through a lazily resolved
 * query service. It uses the same system-data exchange as the other client managers: read before
 * the call, pass by ref, hand back in finally.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Attribute ;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces ;
using quaveTia.Client.Common;

namespace TalbeRex
{
  public class CUserAppProductCS:CBaseClientManager
  {
    private IUserAppProductQueryService  m_QueryService =null ;
    /// <summary>
    /// Protected, unlike the private equivalents in the other client wrappers, so subclasses can
    /// use the type key and the cached service.
    /// </summary>
    protected   Type QueryServiceType
    {
      get {return typeof(IUserAppProductQueryService);}
    }

    public CUserAppProductCS(ISysConfigRole ASysConfigRole):base(ASysConfigRole ,null)
    {}
    protected IUserAppProductQueryService FindQueryService()
    {
      if (m_QueryService==null)
      {
        m_QueryService= (IUserAppProductQueryService) GetServiceObject(QueryServiceType) ; 
      }
      return m_QueryService;
    }
    public ExDataTable Select(string AOrganCode ,string AUserID)
    {

      ExDataTable lvRes = null ;
      IUserAppProductQueryService lvSvc = FindQueryService();
      if (lvSvc !=null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj)  ;
        byte [] lvSysData = GetSysData(QueryServiceType);
        try
        {
          byte[] lvData = null ;
          lvData = lvSvc.Select(AOrganCode ,AUserID ,ref lvSysData);
          if (lvData!=null)
            lvRes = ExDataTable.SetData(lvData);
        }
        catch (Exception e)
        {
          this.ErrorTransact(e ,ref lvError);
        }
        finally
        {
          this.TransactSysData(QueryServiceType ,  lvSysData);
        }

      }
      // Null when the service is missing, the call threw, or no bytes came back. Exceptions go to
      // ErrorTransact instead of propagating.
      return lvRes ;
    }
  }
}
