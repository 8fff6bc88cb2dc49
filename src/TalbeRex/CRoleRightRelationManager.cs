/*
 * Manages role–right-object relation rows in an in-memory table that is filled on demand from a
 * relation client service. Queries by role code or by right-object code search current local rows
 * first and call the service only when nothing matches. The service's data set has two tables. Its
 * relation table becomes CRoleRightRelationDefine objects, and its role-right table goes to an
 * owned CRoleRightManager. Each new item captures the role and right-object query services when it
 * is built, so the setters must be called before items are created.
 */
using System;
using System.Data ;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;

namespace TalbeRex
{
  public class CRoleRightRelationManager : CBaseManagerTemplateEx<CRoleRightRelationDefine>
  {
    /// <summary>
    /// Created and registered as a child manager only by the configured constructor. The same
    /// instance is shared by every relation item.
    /// </summary>
    private CRoleRightManager m_RoleRightManager =null ;
    private CRoleRightRelationClientService m_Svc = null ;
    private IQueryRightObjectSvc m_QueryRightObjectSvc = null ;
    private IQueryRoleSvc m_QueryRoleSvc = null ;	
    public CRoleRightRelationManager()
    {
    }
    public CRoleRightRelationManager(ISysConfigRole  ASysConfigRole):base(TRoleRightsRelationTable.TableName ,ASysConfigRole)
    {
      m_RoleRightManager = new CRoleRightManager(ASysConfigRole) ;
      AppendChildManager(m_RoleRightManager);
      m_Svc = new CRoleRightRelationClientService(ASysConfigRole);
    }

    /// <summary>
    /// The value is stored, not forwarded. Items created before this call keep the service they
    /// were built with.
    /// </summary>
    public void SetRoleQuerySvc(IQueryRoleSvc AQueryRoleSvc)
    {
      m_QueryRoleSvc = AQueryRoleSvc;
    }
    public void SetRightObjectQuerySvc(IQueryRightObjectSvc AQueryRightObjectSvc)
    {
      m_QueryRightObjectSvc = AQueryRightObjectSvc ;
    }
    protected override  void  CreateSchema()
    {
      if (m_DataTable == null)
      {
	m_DataTable = new ExDataTable() ;
      }
      //rid
      m_DataTable.Columns.Add(TRoleRightsRelationTable.RID,typeof(long)) ;

      //sn
      m_DataTable.Columns.Add(TRoleRightsRelationTable.SN,typeof(long)) ;
      //角色编码
      m_DataTable.Columns.Add(TRoleRightsRelationTable.RoleCode,typeof(long)) ;
      //目录编码
      m_DataTable.Columns.Add(TRoleRightsRelationTable.RightobjCode,typeof(long)) ;

      // RID is the only primary key column, so the same role and right-object pair can appear in
      // several rows.
      SetPrimaryKey(m_DataTable ,new string [] {TRoleRightsRelationTable.RID}) ;
    }
    
    protected override CRoleRightRelationDefine CreateCtrlItem()
    {
      CRoleRightRelationDefine lvObject = new CRoleRightRelationDefine(m_SysConfigRole ,m_RoleRightManager,m_QueryRoleSvc ,m_QueryRightObjectSvc);

      this.NewItem(lvObject);

      // RID and SN are both taken from GetNewID before AddItem adds the item to the table.
      lvObject.RID = GetNewID(TRoleRightsRelationTable.RID)  ;
      lvObject.SN = GetNewID(TRoleRightsRelationTable.SN);;


      AddItem(lvObject) ;
      return lvObject ;

    }
    public CRoleRightRelationDefine CreateRoleRightObject()
    {
      return CreateCtrlItem() ;
    }
    protected override  void UpdateID(CRoleRightRelationDefine AObject ,DataRow ARow)
    {
      // Only the RID is replaced, from m_NewRID in the save reply, before the item's changes are
      // accepted.
      AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]) ;
      this.AcceptChanges(AObject);
    }
    public void QueryRightObjectByRole(long ARoleCode,ref CRoleRightRelationList AList)
    {
      // A null list is created and an existing one is cleared, so AList holds only this query's
      // results.
      if (AList==null)
      {
        AList = new CRoleRightRelationList() ;
      }
      else
      {
        AList.Clear() ;
      }

      CRoleRightRelationDefine lvObject = null ;
      string lvFilter = string.Format("({0} = '{1}')" ,TRoleRightsRelationTable.RoleCode ,ARoleCode) ; 
      DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows);

      // Local rows act as a cache. If any current row for the role exists, the service is not
      // asked.
      if (lvRows.Length==0)
      {
        ExDataSet lvDS = m_Svc.QueryRightObjectByRole(ARoleCode) ;
        FillData(lvDS ,ref AList) ;
      }
      else
      {
        foreach (DataRow lvRow in lvRows)
        {
          lvObject = GetObject(lvRow) ;
          AList.Add(lvObject) ;
        }
      }
    }
    public void QueryRoleByRightObject(long ARightObjectCode,ref CRoleRightRelationList AList)
    {
      if (AList==null)
      {
        AList = new CRoleRightRelationList() ;
      }
      else
      {
        AList.Clear() ;
      }
      CRoleRightRelationDefine lvObject = null ;
      // Same local-first lookup as by role, keyed on the right-object code column.
      string lvFilter = string.Format("({0} = '{1}')" ,TRoleRightsRelationTable.RightobjCode ,ARightObjectCode) ; 
      DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows);

      if (lvRows.Length==0)
      {
        ExDataSet lvDS = m_Svc.QueryRoleByRightObject(ARightObjectCode);
        FillData(lvDS ,ref AList) ;
      }
      else
      {
        foreach (DataRow lvRow in lvRows)
        {
          lvObject = GetObject(lvRow) ;
          AList.Add(lvObject) ;
        }
      }
    }
    public void FillData(ExDataSet ADataSet ,ref CRoleRightRelationList AList )
    {
      DataTable lvRes = null ;
      // Either table may be missing from the data set. A missing role-right table is passed to the
      // role-right manager as null.
      if (ADataSet.Tables.Contains(TRoleRightsRelationTable.TableName))
      {
        lvRes = ADataSet.Tables[TRoleRightsRelationTable.TableName];
      }
      DataTable lvRole = null ;
      if (ADataSet.Tables.Contains(TRoleRightList.TableName))
      {
        lvRole = ADataSet.Tables[TRoleRightList.TableName];
      }
      m_RoleRightManager.FillData(lvRole ,null);
      if (lvRes !=null && lvRes.Rows.Count>0)
      {
        CRoleRightRelationDefine lvObject = null ;
        long lvRid ;

        foreach (DataRow lvRow in lvRes.Rows)
        {
          lvRid = ExConvert.ToInt64(lvRow[TRoleRightsRelationTable.RID]) ;
          // Rows already known by RID are reused rather than added again, but they are still added
          // to AList.
          lvObject = Find(lvRid);
          if (lvObject ==null)
          {
            lvObject = new CRoleRightRelationDefine(m_SysConfigRole ,m_RoleRightManager,m_QueryRoleSvc ,m_QueryRightObjectSvc);
            NewItem(lvObject);

            lvObject.RowToObject(lvRow) ;

            // The SN read from the row is replaced with a new local ID. AcceptChanges then marks
            // the item unchanged, so loading it does not count as an edit.
            lvObject.SN = GetNewID("m_sn");
            AddItem(lvObject) ;
            AcceptChanges(lvObject);
          }

          AList.Add(lvObject);

        }
      }
    }
  }
}
