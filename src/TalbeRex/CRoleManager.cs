/*
 * Holds role definitions in an in-memory table that is loaded once from a role client service, and
 * wraps its rows as CRoleDefine objects. The full constructor registers the user, group, right and
 * organization relation managers as child managers. It also stores them in a table-name map that
 * every new role receives. New roles get fresh RID and SN values and are added to the table.
 * BatchSave sends the pending changes, applies the returned IDs and then accepts the changes.
 * Lookups by role code or application ID call Load first and then filter current rows.
 */
using System.Data ;
using System.Collections ;
using quaveTia.Common;
using quaveTia.Common.Data ;
using Albelia.Common;

namespace TalbeRex
{
  public class CRoleManager : CBaseManagerTemplateEx<CRoleDefine> ,IQueryRoleSvc
  {
    private CRoleClientService m_Svc = null ;	
    private COrganRoleRelationManager m_OrganRoleRelationSvc = null ;
    /// <summary>
    /// Maps each relation table name to its manager. The same map instance goes to every
    /// CRoleDefine built by CreateCtrlItem.
    /// </summary>
    private Hashtable m_ChildTable = new Hashtable() ;

    public CRoleManager() 
    {
    }
    /// <summary>
    /// Only this constructor gives the base the role table name and fills the map. The
    /// parameterless one leaves m_ChildTable empty and m_Svc null. Hashtable.Add throws on a
    /// duplicate key, so the four relation table names must all differ.
    /// </summary>
    public CRoleManager(ISysConfigRole ASysConfigRole ,CUserRoleRelationManager AUserRoleRelationManager ,CGroupRoleRelationManager  AGroupRoleManager,CRoleRightRelationManager ARoleRightObjectManager,COrganRoleRelationManager  AOrganRoleRelationSvc)
      : base(TRoleTable.TableName,ASysConfigRole)
    {
      // Only this constructor sets m_Svc up front; otherwise FindService creates it on first
      // use.
      m_Svc = new CRoleClientService(ASysConfigRole);
      m_OrganRoleRelationSvc = AOrganRoleRelationSvc ;

      //添加子维护管理器
      AppendChildManager(AUserRoleRelationManager) ;
      AppendChildManager(AGroupRoleManager) ;
      AppendChildManager(ARoleRightObjectManager) ;
      AppendChildManager(AOrganRoleRelationSvc) ;
	  
      //更新的子表信息
      m_ChildTable.Add(TUserRoleRelationTable.TableName ,AUserRoleRelationManager ) ;
      m_ChildTable.Add(TGroupRoleRelation.TableName ,AGroupRoleManager) ;
      m_ChildTable.Add(TRoleRightsRelationTable.TableName ,ARoleRightObjectManager) ;
      m_ChildTable.Add(TOrganRoleRelation.TableName, AOrganRoleRelationSvc) ;


    }
    #region 获取单件服务
    /// <summary>
    /// Creates the client service on first use from the base's m_SysConfigRole, which covers
    /// instances built by the parameterless constructor.
    /// </summary>
    private CRoleClientService FindService()
    {
      if (m_Svc == null)
      {
        m_Svc = new CRoleClientService(m_SysConfigRole);
      }
      return m_Svc ;
    }
    #endregion

    #region 初始化表架构
    protected override void CreateSchema()
    {
      if (m_DataTable == null)
      {
        m_DataTable = new ExDataTable() ;
      }
      //rid
      m_DataTable.Columns.Add(TRoleTable.RID,typeof(long)) ;
      //sn
      m_DataTable.Columns.Add(TRoleTable.SN,typeof(long)) ;
      //应用编码
      m_DataTable.Columns.Add(TRoleTable.AppID,typeof(string)) ;
      //角色编码
      m_DataTable.Columns.Add(TRoleTable.RoleCode,typeof(long)) ;
      //角色名称
      m_DataTable.Columns.Add(TRoleTable.RoleName,typeof(string)) ;
      //角色类型
      m_DataTable.Columns.Add(TRoleTable.RoleType,typeof(int)) ;
      //备注
      m_DataTable.Columns.Add(TRoleTable.Remark,typeof(string)) ;
      // RID is the primary key, so every role row in memory needs a unique RID.
      SetPrimaryKey(m_DataTable ,new string [] {TRoleTable.RID}) ;
    }
    #endregion

    #region 创建一个实例
    protected override CRoleDefine CreateCtrlItem()
    {
      CRoleDefine lvItem = new CRoleDefine(m_SysConfigRole ,m_ChildTable) ;
      NewItem(lvItem);
      // RID comes from GetNewID and SN from GetSn. Both are set before AddItem puts the item in
      // the table.
      lvItem.RID = GetNewID(TRoleTable.RID) ;
      lvItem.SN= GetSn(TRoleTable.SN);
      AddItem(lvItem) ;
      return lvItem ;
    }
    public CRoleDefine CreateRole()
    {
      return CreateCtrlItem() ;
    }
    public CRoleDefine CreateRole(string AppID)
    {
      CRoleDefine lvRes = CreateCtrlItem() ;
      if (lvRes!=null)
      {
        // AppID is assigned after CreateCtrlItem has already added the item to the table.
        lvRes.AppID = AppID ;
      }
      return lvRes ;
    }
    #endregion

    #region 批量保存
    public bool BatchSave()
    {
      bool lvRes = false ;
      CRoleClientService  lvSvc = FindService();
      if (lvSvc !=null)
      {
        // The change payload goes by ref, so the bytes the service returns replace it and UpdateID
        // then reads them.
        byte [] lvData = GetChanges();
        lvRes = lvSvc.BatchSave(ref lvData);
        if (lvRes)
        {
          // Returned IDs are applied only when CheckMethodParameters accepts the reply. After a
          // successful save, changes are accepted either way. A failed save leaves them pending.
          if (CheckMethodParameters(lvData))
          {
            UpdateID(lvData);
          }
          AcceptChanges();
        }
      }
      return lvRes ;
    }
    #endregion

    #region 操作数据集
    protected override  void UpdateID(CRoleDefine AObject ,DataRow ARow)
    {
      // Each reply row carries m_ID, which is written to Code, and m_NewRID, which replaces the
      // client-side RID.
      AObject.Code = ExConvert.ToInt64(ARow["m_ID"]) ;
      AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]) ;
      this.AcceptChanges(AObject);
    }
    #endregion

    #region 加载
    public void Load()
    {
      // m_IsLoaded is set even when the service returns null or no rows, so the service is asked
      // only once per instance.
      if(!m_IsLoaded)
      {
        ExDataTable lvData = FindService().Load() ;
        if (lvData!=null && lvData.Rows.Count>0)
          FillData(lvData ,null);
        m_IsLoaded =true ;
      }
    }
    #endregion
    #region 查询一个角色定义
    public CRoleDefine FindRole(long ARoleCode)
    {
      CRoleDefine lvRole = null ;
      Load();
      // The role code goes into the filter as a bare number, e.g. 42 gives "(RoleCode column =
      // 42)". Only current rows are searched, so deleted roles are skipped, and the first match is
      // returned.
      string lvFilter = string.Format("({0} = {1})" ,TRoleTable.RoleCode ,ARoleCode) ;
      DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows) ;
      if (lvRows.Length>0)
      {
        lvRole = GetObject(lvRows[0]) ;
      }
      return lvRole ;
    }
    #endregion

    #region 查询一个应用的角色定义
    public CRoleList FindRoleByApp(string AppID)
    {
      CRoleList lvList = new CRoleList() ;
      Load();
      // AppID is quoted as a string literal. When nothing matches, the result is an empty list,
      // never null.
      string lvFilter = string.Format("({0} = '{1}')" ,TRoleTable.AppID ,AppID) ;
      DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows) ;
      if (lvRows.Length>0)
      {
        CRoleDefine  lvObject ;
        foreach (DataRow lvRow in lvRows)
        {
          lvObject = GetObject(lvRow) ;
          lvList.Add(lvObject);
        }
      }
      return lvList ;
    }
    #endregion

    #region IQueryRoleSvc 成员

    /// <summary>
    /// Exposes FindRole through IQueryRoleSvc, so callers using the interface also trigger the
    /// one-time Load.
    /// </summary>
    public CRoleDefine QueryRole(long ARoleCode)
    {
      return FindRole(ARoleCode) ;
    }

    #endregion
  }
}
