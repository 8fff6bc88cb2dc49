/*
 * Represents one working sort of a brand as a row-backed object. RID, BrandID, ID, Code and Name
 * each read and write a column of this.Row, and RowToObject copies those five columns from a row
 * loaded by CWorkingSortManager.
 */
using System;
using System.Data;
using System.Windows.Forms;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CWorkingSort : CBaseControllerEx, IWorkingSort, IEAI
    {
        #region IChangedFlagObject 
        //,field of database matches the object's property
        public Int64 RID
        {
            get { return ExConvert.ToInt64(this.Row["m_rid"]); }
            set { this.Row["m_rid"] = value; }
        }

        public string BrandID
        {
            get { return this.Row["m_brand_id"].ToString(); }
            set { this.Row["m_brand_id"] = value; }
        }

        /// <summary>
        /// ID lives in m_sort_id, the column the manager filters on in QuerySortByID.
        /// </summary>
        public override string ID
        {
            get { return this.Row["m_sort_id"].ToString(); }
            set { this.Row["m_sort_id"] = value; }
        }


        //,field of database matches the object's property
        public string Code
        {
            get { return this.Row["m_code"].ToString(); }
            set { this.Row["m_code"] = value; }
        }

        //,field of database matches the object's property
        public string Name
        {
            get { return this.Row["m_name"].ToString(); }
            set { this.Row["m_name"] = value; }
        }

        public CBoardProcPartList BoardProcPartList
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public CWorkingSort()
        {
        }

        /// <summary>
        /// Only the role and brand are set here; the manager gives the object its row through
        /// NewItem before any property is used.
        /// </summary>
        public CWorkingSort(ISysConfigRole ASysCondifRole, string ABrandID)
            : base(ASysCondifRole)
        {
            m_BrandID = ABrandID;
        }

        /// <summary>
        /// The column names must match the T_WorkingSort schema built by
        /// CWorkingSortManager.CreateSchema, or the DataRow indexers throw.
        /// </summary>
        public void RowToObject(DataRow ARow)
        {
            RID = ExConvert.ToInt64(ARow["m_rid"]);
            ID = ARow["m_sort_id"].ToString();
            BrandID = ARow["m_brand_id"].ToString();
            Code = ARow["m_code"].ToString();
            Name = ARow["m_name"].ToString();

        }
        #endregion
    }
}
