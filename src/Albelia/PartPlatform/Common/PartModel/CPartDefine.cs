using System;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel 
{
   //2006-07-09
    /// <summary>
    /// 部件定义对象
    /// </summary>

    [Serializable]
#if Interop 
    [ClassInterface(ClassInterfaceType.None)]
#endif
    public class CPartDefine : IPartDefine,SolreVioFactBindObjInfo
    {
        #region 变量

        private const string PropName_Code = "code";
        private const string PropName_Name = "name";
        
        /// <summary>
        /// 对象
        /// </summary>
        /// <remarks>替代除了继承链以外的关系</remarks>
        private CPartDefineEntity m_EntityItem = null;
        private CPropertyDefineList m_PropertyDefines = null;
        private CPartDefine m_Prototype = null;
        private IPartStructModel m_PartStructModel = null;
        private IUserInfo m_UserInfo= null;
        private IDataAccess m_DataAccess = null;
        private IPartShapeDefineManager m_ShapeDefineManager = null;
        private IPartShapeDefineService m_ShapeServ = null;

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造一个部件定义
        /// </summary>
        public CPartDefine()
        {
            m_EntityItem = new CPartDefineEntity();
            m_PropertyDefines = new CPropertyDefineList(this);
        }

        /// <summary>
        /// 构造一个部件定义
        /// </summary>
        /// <param name="AShapeServ"></param>
        /// <param name="AEntityItem"></param>
        public CPartDefine(IPartShapeDefineService AShapeServ, CPartDefineEntity AEntityItem)
        {
            m_PropertyDefines = new CPropertyDefineList(this);
            this.SetEntityItem(AEntityItem);
            m_ShapeServ = AShapeServ;
        }

        #endregion

        #region IPartDefine 成员

        public int Order
        {
            get { return m_EntityItem.Order; }
            set
            {
                m_EntityItem.Order = value;
            }
        }

        public EProductKind ProductKind
        {
            get { return m_EntityItem.ProductKind; }
            set
            {
                m_EntityItem.ProductKind = value;
            }
        }

        public string DesignerID
        {
            get { return m_EntityItem.DesignerID; }
            set
            {
                m_EntityItem.DesignerID = value;
            }
        }

        public string ProductCatalogID
        {
            get { return m_EntityItem.ProductCatalogID; }
            set
            {
                m_EntityItem.ProductCatalogID = value;
            }
        }

        public string BrandID
        {
            get { return m_EntityItem.BrandID; }
            set
            {
                m_EntityItem.BrandID = value;
            }
        }

        public string SortID
        {
            get { return m_EntityItem.SortID; }
            set
            {
                m_EntityItem.SortID = value;
            }
        }

        public IPropertyDefineList PropertyDefines
        {
            get
            {
                return m_PropertyDefines;
            }
        }

        public string ID
        {
            get
            {
                return m_EntityItem.ID;
            }

            set
            {
                m_EntityItem.ID = value;
            }
        }
        
        public string Code{
            get{ 
                return m_EntityItem.Code; }
            set{
                m_EntityItem.Code = value; }
        }

        public string Name
        {
            get
            {
                return m_EntityItem.Name;
            }

            set
            {
                m_EntityItem.Name = value;
            }
        }

        public IPartShapeDefineManager ShapeDefines
        {
            get
            {
                if (m_ShapeDefineManager == null)
                {
                    m_ShapeDefineManager = new CPartShapeDefines(m_ShapeServ, m_EntityItem.ID);
                }

                return m_ShapeDefineManager;
            }
        }

        public IPartDefine Prototype
        {
            get
            {
                return m_Prototype;
            }
            set
            {
                m_Prototype = (CPartDefine)value;

                if (m_Prototype != null)
                {
                    m_EntityItem.PrototypeID = m_Prototype.ID;
                }
                else
                {
                    m_EntityItem.PrototypeID = String.Empty;
                }
            }
        }

        public bool Visible
        {
            get
            {
                return m_EntityItem.Visible;
            }
            set
            {
                m_EntityItem.Visible = value;
            }
        }

        public bool IsVirtual
        {
            get
            {
                return m_EntityItem.IsVirtual;
            }
            set
            {
                m_EntityItem.IsVirtual = value;
            }
        }

        public bool IsGraphics
        {
            get
            {
                return m_EntityItem.IsGraphics;
            }
            set
            {
                m_EntityItem.IsGraphics = value;
            }
        }

        public string PicPath
        {
            get
            {
                return m_EntityItem.PicPath;
            }

            set
            {
                m_EntityItem.PicPath = value;
            }
        }

        public string Remark
        {
            get
            {
                return m_EntityItem.Remark;
            }

            set
            {
                m_EntityItem.Remark = value;
            }
        }

        public IPartStructModel PartStructModel
        {
            get
            {
                return m_PartStructModel;
            }

            set
            {
                m_PartStructModel = value;
            }
        }

        public long UseFrequency
        {
            get { return m_EntityItem.UseFrequency; }
            set
            {
                m_EntityItem.UseFrequency = value;
            }
        }
        public long CurrUseFrequency
        {
            get { return m_EntityItem.CurrUseFrequency; }
            set
            {
                m_EntityItem.CurrUseFrequency = value;
            }
        }

        public string EntityPrototypeID
        {
            get
            {
                if (m_EntityItem != null)
                {
                    return m_EntityItem.PrototypeID;
                }

                return string.Empty;
            }
        }

        public bool IsBizDetail
        {
            get { return m_EntityItem.IsBizDetail; }
            set
            {
                m_EntityItem.IsBizDetail = value;
            }
        }

        public string PartClassName
        {
            get { return m_EntityItem.PartClassName; }
            set
            {
                m_EntityItem.PartClassName = value;
            }
        }

        #endregion
        #region Method
        /// <summary>
        /// 设置数据库记录
        /// </summary>
        /// <param name="AEntityItem"></param>
        private void SetEntityItem(CPartDefineEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;

            if (m_EntityItem != null)
            {
                CPropertyDefine LPropertyDefine = null;
                foreach (CPropDefineEntity tmpPropItem in m_EntityItem.PropertyDefines)
                {
                    LPropertyDefine = new CPropertyDefine(tmpPropItem);
                    m_PropertyDefines.Add(LPropertyDefine);
                }
            }

        }
        /// <summary>
        /// 获取数据库记录
        /// </summary>
        /// <returns></returns>
        public CPartDefineEntity GetEntityItem()
        {
            m_EntityItem.PropertyDefines.Clear();
            foreach (CPropertyDefine tmpPropItem in m_PropertyDefines)
            {
                m_EntityItem.PropertyDefines.Add(tmpPropItem.GetEntityItem());
            }

            if (m_Prototype != null)
            {
                m_EntityItem.PrototypeID = m_Prototype.ID;
            }
            else
            {
                m_EntityItem.PrototypeID = string.Empty;
            }

            return m_EntityItem;
        }

        public void AddPropDefine(CPropertyDefine p_PropertyDefine)
        {
            m_PropertyDefines.Add(p_PropertyDefine);
        }
        public IPropertyDefine AddNumberPropDefine(string AName, string ADisplay, string ACategory, double ADefValue, bool AVisible)
        {
            CPropertyDefine propdefine = new CPropertyDefine();

            propdefine.PropertyType = PartPropertyType.pptNumber;
            propdefine.Name = AName;
            propdefine.DisplayName = ADisplay;
            propdefine.Category = ACategory;
            propdefine.Visible = AVisible;
            propdefine.DefaultValue = ADefValue;

            this.PropertyDefines.Add(propdefine);

            return propdefine;
        }

        public IPropertyDefine AddReferencePropDefine(string AName, string ADisplay, string ACategory, string ARefProp, bool AVisible)
        {
            CPropertyDefine propdefine = new CPropertyDefine();
            propdefine.Name = AName;
            propdefine.DisplayName = ADisplay;
            propdefine.Category = ACategory;
            propdefine.ReferencePropName = ARefProp;
            propdefine.Visible = AVisible;
            m_PropertyDefines.Add(propdefine);

            return propdefine;
        }

        public bool CheckDefineInSelf(IPartDefine APartDefine)
        {
            bool bRet = false;
            CPartDefine LPartdefinitr = this.m_Prototype; //从上一级开始
            while (LPartdefinitr != null)
            {
                bRet = LPartdefinitr == APartDefine;

                if (bRet)
                    break;

                LPartdefinitr = (CPartDefine)LPartdefinitr.Prototype;
            }
            return bRet;
        }

        private CPart InnerCreatePart()
        {
            CPart LPart = new CPart(this);
            LPart.IsShow = true; //2009-09-01 增加，实现不同角度下部件的显示与否
            LPart.BrandID = this.BrandID;
            LPart.ID = System.Guid.NewGuid().ToString();
            LPart.IsVirtual = IsVirtual;
            LPart.IsGraphics = IsGraphics;
            LPart.ProductKind = ProductKind;

            //递归操作PartDefine及其继承链，创建所有需要的PartProperties
            this.CreatePartProperties(LPart);

            LPart.Properties.FixedReference();
            return LPart;
        }

        /// <summary>
        /// 创建部件,并初始化"name"和"code"属性。
        /// </summary>
        /// <returns></returns>
        public virtual IPart CreatePart()
        {
            IPart LPart = InnerCreatePart();

            int LIndex = 0;
            if (!LPart.Properties.FindIndex(PropName_Name, out LIndex))
            {
                LPart.Properties.Add(PropName_Name, this.Name);
            }

            if (!LPart.Properties.FindIndex(PropName_Code, out LIndex))
            {
                LPart.Properties.Add(PropName_Code, this.Code);
            }

            return LPart;
        }

        /// <summary>
        /// 采用部件模版来创建部件
        /// </summary>
        /// <param name="APartTemplate">部件模版</param>
        /// <returns></returns>
        public IPart CreatePart(IPartTemplate APartTemplate)
        {
            IPart LPart = InnerCreatePart();

            string LCode = null;

            bool bHasCode = LPart.Properties.SafeGetValue(PropName_Code, ref LCode) && !String.IsNullOrEmpty(LCode);
            LCode = null;
            bool bHasName = LPart.Properties.SafeGetValue(PropName_Name, ref LCode) && !String.IsNullOrEmpty(LCode);

            string LInitCode = null;
            string LInitName = null; ;

            //初始化部件属性
            if (APartTemplate != null)
            {
                APartTemplate.AssignToPart(LPart);

                if (!bHasCode)
                {
                    LInitCode = APartTemplate.Code;
                }

                if (!bHasName)
                {
                    LInitName = APartTemplate.Name;
                }

            }

            if (!bHasCode)
            {
                if (String.IsNullOrEmpty(LInitCode)) LInitCode = this.Code; //不来自于模版
                LPart.Properties.Add(PropName_Code, LInitCode);
            }

            if (!bHasName)
            {
                if (String.IsNullOrEmpty(LInitName)) LInitName = this.Name; //不来自于模版
                LPart.Properties.Add(PropName_Name, LInitName);
            }

            return LPart;
        }

        public bool FindPropertyDefine(string AName, out IPropertyDefine APropertyDefine)
        {
            CPartDefine LPartDef = this;

            while (LPartDef != null)
            {
                if (LPartDef.PropertyDefines.Find(AName, out APropertyDefine))
                {
                    return true;
                }

                LPartDef = LPartDef.m_Prototype;
            }

            APropertyDefine = null;
            return false;
        }

        void CreatePartProperties(CPart APart)
        {
            CPartProperty LProperty;
            CPropertyDefine LPropertyDefine;
            int n;
            int LIndex = 0;

            for (n = 0; n < m_PropertyDefines.Count; n++)
            {
                LPropertyDefine = (CPropertyDefine)m_PropertyDefines.Items(n);
                if (LPropertyDefine.Name == null)
                {
                    LPropertyDefine.Name = String.Empty;
                }

                if (!APart.Properties.FindIndex(LPropertyDefine.Name, out LIndex)) //YF01010946
                {
                    LProperty = LPropertyDefine.CreateProperty();

                    APart.Properties.Add(LProperty);
                }

            }

            if (Prototype != null)
            {
                (Prototype as CPartDefine).CreatePartProperties(APart);
            }
        }
        #region
        public bool IdEquals(string AID)
        {
            return String.Equals(this.ID, AID, StringComparison.OrdinalIgnoreCase);
        }
        public bool CodeEquals(string ACode)
        {
            return ACode.Equals(this.Code, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        #endregion

        #region SolreVioFactBindObjInfo 成员
        public void SetDataInfo(IUserInfo AUserInfo, IDataAccess ADataAccess)
        {
            m_UserInfo = AUserInfo;
            m_DataAccess = ADataAccess;
        }
        public string BindObjID
        {
            get { return this.ID; }
        }
        public string BindObjIDType
        {
            get { return "T_Model_PartDefine"; }
        }
        #endregion
    }
}
