using System.Collections.Generic;
using System.Collections;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
#if Interop 
    [ClassInterface(ClassInterfaceType.None)]
#endif
    public class CPartShapeDefine : IPartShapeDefine
    {
        #region 变量
        bool m_IsLoad = false;
        CPartShapeDefineEntity m_Entity;
        IPartShapeParamDefineChecker m_ParamChecker = null;
        ArrayList m_ParamList = new ArrayList();
        #endregion
        #region 构造函数
        public CPartShapeDefine(IPartShapeParamDefineChecker AShapeParamDefineChecker, string AName, string APartDefineID, string AProgramName
            , string APluginID, string AProgramDescription)
        {
            this.m_ParamChecker = AShapeParamDefineChecker;
            this.m_Entity = new CPartShapeDefineEntity(APartDefineID, AName, AProgramName, APluginID, AProgramDescription);
        }
        public CPartShapeDefine(IPartShapeParamDefineChecker AShapeParamDefineChecker, CPartShapeDefineEntity AShpeDefineEntity)
        {
            this.m_ParamChecker = AShapeParamDefineChecker;
            this.m_Entity = AShpeDefineEntity;
        }
        public CPartShapeDefine(IPartShapeParamDefineChecker AShapeParamDefineChecker, CPartShapeDefineEntity AShpeDefineEntity, bool AIsLoad)
        {
            this.m_IsLoad = AIsLoad;
            this.m_ParamChecker = AShapeParamDefineChecker;
            this.m_Entity = AShpeDefineEntity;
        }
        #endregion

        #region Method
        private void CheckIsLoad()
        {
            if (!m_IsLoad)
            {
                m_IsLoad = true;
                m_IsLoad = this.m_ParamChecker.LoadShapeParamDefines(this);

            }
        }
        #endregion

        #region IPartShapeDefine 成员

        public string Name
        {
            get
            {
                return m_Entity.Name;
            }
            set
            {
                m_Entity.Name = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_Entity.DisplayName;
            }
            set
            {
                m_Entity.DisplayName = value;
            }
        }

        public string ProgramName
        {
            get
            {
                return m_Entity.ProgramName;
            }
        }

        public string PluginID
        {
            get { return m_Entity.PluginID; }
        }
        public string ProgramDescription
        {
            get { return m_Entity.ProgramDescription; }
        }
        public string ShapeRemark
        {
            get { return m_Entity.ShapeRemark; }
            set
            {
                m_Entity.ShapeRemark = value;
            }
        }
        public bool IsPath
        {
            get { return m_Entity.IsPath; }
            set
            {
                m_Entity.IsPath = value;
            }
        }
        public int ParamDefineCount
        {
            get
            {
                CheckIsLoad();
                return this.m_ParamList.Count;
            }
        }
        public IPluginParamDefine ParamDefines(int AIndex)
        {
            return (IPluginParamDefine)this.m_ParamList[AIndex];
        }
        public bool AddParamDefine(IPluginParamDefine AParamDefine)
        {
            m_Entity.Add(((CPluginParamDefine)AParamDefine).GetEntityItem());
            m_ParamList.Add(AParamDefine);
            return true;
        }

        public bool RemoveParamDefine(IPluginParamDefine AParamDefine)
        {
            m_ParamList.Remove(AParamDefine);
            m_Entity.Remove(((CPluginParamDefine)AParamDefine).GetEntityItem());
            return true;
        }

        public CPartShapeDefineEntity GetEntityItem()
        {
            return m_Entity;
        }
        #endregion

        #region IPartShapeDefine 成员


        public IPartShape CreateShape()
        {
            CPartShape shape = new CPartShape();
            shape.ProgramName = this.ProgramName;
            return shape;
        }


        #endregion
    }
}
