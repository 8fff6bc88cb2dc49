/*
 * Base package for material-color data that adds four slots to CBrandInfoBaseDBPacker: a data set
 * plus tables for material colors, materials and material sorts, each reachable through a
 * property. The constructor that takes data access and error objects passes them to the base
 * class, then calls the virtual InitDBData. InitDBData does nothing here and is the hook where a
 * subclass fills those slots. The parameterless constructor skips that call, so the slots stay
 * null.
 */
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common
{
    public class CMaterialColorInfoBaseDBPackage : CBrandInfoBaseDBPacker
    {
        private ExDataSet m_MaterialColorDataSet;
        private ExDataTable m_MaterialColorTlb;
        private ExDataTable m_MaterialTlb;
        private ExDataTable m_MaterialSortTlb;

        /// <summary>
        /// 材料库数据集
        /// </summary>
        protected ExDataSet MaterialColorDataSet
        {
            get { return m_MaterialColorDataSet; }
            set { m_MaterialColorDataSet = value; }
        }
        /// <summary>
        /// 材料颜色信息表
        /// </summary>
        protected ExDataTable MaterialColorTlb
        {
            get { return m_MaterialColorTlb; }
            set { m_MaterialColorTlb = value; }
        }
        /// <summary>
        /// 材料信息表
        /// </summary>
        protected ExDataTable MaterialTlb
        {
            get { return m_MaterialTlb; }
            set { m_MaterialTlb = value; }
        }
        /// <summary>
        /// 材料类别信息表
        /// </summary>
        public ExDataTable MaterialSortTlb
        {
            get { return m_MaterialSortTlb; }
            set { m_MaterialSortTlb = value; }
        }


        #region 
        public CMaterialColorInfoBaseDBPackage()
        {

        }

        public CMaterialColorInfoBaseDBPackage(IDataAccess ADataAccess, ErrorManagerHelper AErrorManager, IErrorMsg AErrorObj)
            : base(ADataAccess, AErrorManager, AErrorObj)
        {
            // This virtual call runs inside this class's constructor, so an override executes
            // before the body of any derived constructor.
            this.InitDBData();
        }

        protected virtual void InitDBData()
        {
        }


        #endregion


    }
}
