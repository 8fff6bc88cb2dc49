/*
 * Extends the brand packer with slots for part-definition data: part structures, part definitions,
 * shapes and their parameters, expert-system rules, facts and fact items, plus inner metadata and
 * property tables. Each slot is reachable through a protected get/set property. The class fills
 * none of them itself. The three-argument constructor passes its arguments to the base and then
 * calls the virtual InitDBData, which is empty here, so only an override can populate the slots
 * during construction.
 */
using quaveTia.Common.Data;
using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 部件定义数据基础数据包
    /// </summary>
    public class CPartDefineInfoBaseDBPackage : CBrandInfoBaseDBPacker
    {
        //部件定义数据包
        ///<summary>
        ///类别数据源
        ///</summary>
        private ExDataSet m_PartDefineDataSet;
        
        ///<summary>
        ///部件类别的结构体
        ///</summary>
        private ExDataTable m_PartStructTlb;
        
        ///<summary>
        ///部件类别
        ///</summary>
        private ExDataTable m_PartDefineTlb;

        ///<summary>
        ///形状类别
        ///</summary>
        private ExDataTable m_ShapeDefineTlb;

        ///<summary>
        ///形状类别参数定义
        ///</summary>
        private ExDataTable m_ShapeDefine_ParamDefineTlb;

        ///<summary>
        ///专家系统规则
        ///</summary>
        private ExDataTable m_Expert_RuleTlb;

        ///<summary>
        ///专家系统规则前提
        ///</summary>
        private ExDataTable m_Expert_RuleFactTlb;

        ///<summary>
        ///专家系统过程项
        ///</summary>
        private ExDataTable m_Expert_FactItemTlb;

        ///<summary>
        ///部件定义元数据
        ///</summary>
        private ExDataSet m_dsPartDefineInfo;

        /// <summary>
        /// 属性设置用的数据源
        /// </summary>
        private ExDataTable m_dtbPropDefine;

        /// <summary>
        /// 部件代表部件的属性表
        /// </summary>
        /// <remarks>通过SQLHelper来构造</remarks>
        private ExDataTable m_dtbPartDefine;

        ///<summary>
        ///部件数据源
        ///</summary>
        protected ExDataSet PartDefineDataSet
        {
            // A plain pass-through to the backing field. It stays null until a derived class
            // assigns it, and none of these properties checks or copies what is set.
            get { return m_PartDefineDataSet; }
            set { m_PartDefineDataSet = value; }
        }

        /// <summary>
        /// 零件数据源
        /// </summary>
        protected ExDataTable PartStructTlb
        {
            get { return m_PartStructTlb; }
            set { m_PartStructTlb = value; }
        }

        /// <summary>
        /// 部件类别数据表
        /// </summary>
        protected ExDataTable PartDefineTlb
        {
            get { return m_PartDefineTlb; }
            set { m_PartDefineTlb = value; }
        }

        /// <summary>
        /// 形状类别数据表
        /// </summary>
        protected ExDataTable ShapeDefineTlb
        {
            get { return m_ShapeDefineTlb; }
            set { m_ShapeDefineTlb = value; }
        }

        /// <summary>
        /// 形状类别参数定义数据表
        /// </summary>
        protected ExDataTable ShapeDefine_ParamDefineTlb
        {
            get { return m_ShapeDefine_ParamDefineTlb; }
            set { m_ShapeDefine_ParamDefineTlb = value; }
        }

        /// <summary>
        /// 专家系统规则数据表
        /// </summary>
        protected ExDataTable Expert_RuleTlb
        {
            get { return m_Expert_RuleTlb; }
            set { m_Expert_RuleTlb = value; }
        }

        /// <summary>
        /// 专家系统规则前提数据表
        /// </summary>
        protected ExDataTable Expert_RuleFactTlb
        {
            get { return m_Expert_RuleFactTlb; }
            set { m_Expert_RuleFactTlb = value; }
        }

        /// <summary>
        /// 专家系统过程项数据表
        /// </summary>
        protected ExDataTable Expert_FactItemTlb
        {
            get { return m_Expert_FactItemTlb; }
            set { m_Expert_FactItemTlb = value; }
        }

        /// <summary>
        /// 部件元数据(手工编码)
        /// </summary>
        protected ExDataSet InnerPartDefineDataSet
        {
            // Backed by m_dsPartDefineInfo, a separate data set from the one behind
            // PartDefineDataSet, so assigning one does not change the other.
            get { return m_dsPartDefineInfo; }
            set { m_dsPartDefineInfo = value; }
        }

        /// <summary>
        /// 属性设置用的测试数据源
        /// </summary>
        protected ExDataTable InnerPropDefine
        {
            // Reads and writes m_dtbPropDefine; the property name does not match the field name.
            get { return m_dtbPropDefine; }
            set { m_dtbPropDefine = value; }
        }

        /// <summary>
        /// 部件代表部件的属性表
        /// </summary>
        /// <remarks>通过SQLHelper来构造</remarks>
        protected ExDataTable InnerPartDefine
        {
            // Backed by m_dtbPartDefine, a different table from m_PartDefineTlb behind
            // PartDefineTlb.
            get { return m_dtbPartDefine; }
            set { m_dtbPartDefine = value; }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public CPartDefineInfoBaseDBPackage()
        {
        }

        /// <summary>
        /// 构造
        /// <param name="ADataAccess">DataAccess接口</param>
        /// <param name="AErrorManager">错误消息接口</param>
        /// </summary>
        public CPartDefineInfoBaseDBPackage(IDataAccess ADataAccess, ErrorManagerHelper AErrorManager, IErrorMsg AErrorObj): base(ADataAccess, AErrorManager, AErrorObj)
        {
            // InitDBData runs after the base constructor has stored the data-access and error
            // objects, so an override can use them. Because it is called from a constructor, an
            // override runs before the derived class's own constructor body, so fields set there
            // are not yet assigned. The parameterless constructor skips this call entirely.
            InitDBData();
        }

        /// <summary>
        /// 给数据库添加属性
        /// </summary>
        protected virtual void InitDBData()
        {
        }
    }
}
