/*
 * Manages organization kinds by sending edits to a manager service and reads to a separate query
 * service. Each service object is resolved lazily from its interface type and cached in its own
 * field. Every call follows the same sequence. It gets the service and reads the system data keyed
 * by that service's type. It makes the call inside try, with the system data by ref, and passes
 * exceptions to ErrorTransact. It hands the system data back through TransactSysData in finally.
 * When the service is missing or the call fails, the default result, false or null, is returned.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Attribute ;
using quaveTia.Common.Data ;
using quaveTia.Common.Interfaces ;
using quaveTia.Client.Common;

namespace TalbeRex
{
  public class COrganKindCS:CBaseClientManager
  {
    /// <summary>
    /// The manager and query proxies are cached separately because each is resolved, and gets its
    /// system data, by its own interface type.
    /// </summary>
    private IOrganKindManagerService m_ManagerSvc = null ;
    private IOrganKindQueryService m_QuerySvc = null ;
    

    #region 返回服务的类
    private Type MangerServiceType
    {
      get {return typeof(IOrganKindManagerService) ;}
    }
    private Type QueryServiceType
    {
      get {return typeof(IOrganKindQueryService) ;}
    }
    #endregion

    #region 构造函数
    public COrganKindCS(ISysConfigRole ASysConfigRole):base(ASysConfigRole ,null)
    {}
    #endregion

    #region 取服务提供者对象
    private IOrganKindManagerService FindManagerService()
    {
      if (m_ManagerSvc == null)
      {
        m_ManagerSvc = (IOrganKindManagerService) GetServiceObject(MangerServiceType);
      }
      return m_ManagerSvc ;
    }
    private IOrganKindQueryService FindQueryService()
    {
      if (m_QuerySvc==null)
      {
        m_QuerySvc = (IOrganKindQueryService) GetServiceObject(QueryServiceType) ; 
      }
      return m_QuerySvc;
    }
    #endregion

    #region 管理接口
    /// <summary>
    /// AData goes by ref so any bytes the service writes back reach the caller. Add works the same
    /// way.
    /// </summary>
    public bool BatchSave(ref byte[] AData)
    {
      bool lvRes = false ;
      IOrganKindManagerService lvSvc = FindManagerService() ;
      if (lvSvc !=null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj) ;
        byte [] lvSysData = GetSysData(MangerServiceType) ;
        try
        {
          lvRes = lvSvc.BatchSave(ref AData ,ref lvSysData) ;
        }
        catch (Exception e)
        {
          this.ErrorTransact(e ,ref lvError) ;
        }
        finally
        {
          // Runs whether or not the call threw, keeping the system data for the manager service
          // type up to date.
          this.TransactSysData(MangerServiceType ,lvSysData);
        }
      }
      // False when the service could not be resolved or the call threw. The exception is handled
      // here and not rethrown.
      return lvRes  ;
    }
    public bool Add(ref byte[] AData)
    {
      bool lvRes = false ;
      IOrganKindManagerService lvSvc = FindManagerService();
      if (lvSvc != null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj) ;
        byte [] lvSysData = GetSysData(MangerServiceType) ;
        try
        {
          lvRes = lvSvc.Add(ref AData ,ref lvSysData) ;
        }
        catch (Exception e)
        {
          this.ErrorTransact(e ,ref lvError) ;
        }
        finally
        {
          this.TransactSysData(MangerServiceType ,lvSysData);
        }
      }
      return lvRes  ;
    }
    /// <summary>
    /// Unlike BatchSave and Add, the payload goes by value, so the caller never sees changes the
    /// service makes to it.
    /// </summary>
    public bool Remove(byte[] AData)
    {
      bool lvRes = false ;
      IOrganKindManagerService lvSvc = FindManagerService();
      if (lvSvc != null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj) ;
        byte [] lvSysData = GetSysData(MangerServiceType) ;
        try
        {
          lvRes= lvSvc.Remove(AData ,ref lvSysData) ;
        }
        catch (Exception e)
        {
          this.ErrorTransact(e ,ref lvError) ;
        }
        finally
        {
          this.TransactSysData(MangerServiceType ,lvSysData);
        }
      }
      return lvRes ;

    }
    public bool Save(byte [] AData)
    {
      bool lvRes = false ;
      IOrganKindManagerService lvSvc = FindManagerService();
      if (lvSvc != null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj) ;
        byte [] lvSysData = GetSysData(MangerServiceType);
        try
        {
          lvRes = lvSvc.Save(AData ,ref lvSysData);
        }
        catch (Exception e)
        {
          this.ErrorTransact(e ,ref lvError) ;
        }
        finally
        {
          this.TransactSysData(MangerServiceType ,lvSysData) ;
        }
      }
      return lvRes ;
    }
    #endregion

    /// <summary>
    /// Reads through the query service, not the manager service, so its system data is keyed by
    /// QueryServiceType.
    /// </summary>
    public ExDataTable  Load()
    {
      ExDataTable lvRes = null ;
      IOrganKindQueryService lvSvc = FindQueryService();
      if (lvSvc !=null)
      {
        IErrorMsg lvError = GetErrorObj(ref m_ErrorObj)  ;
        byte [] lvSysData = GetSysData(QueryServiceType);
        try
        {
          byte[] lvData = null ;
          lvData = lvSvc.Load(ref lvSysData);
          // An exception from the call or from building the table is handled in the catch, and the
          // result stays null.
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
      return lvRes  ;
    }



  }
}
