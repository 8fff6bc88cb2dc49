/*
 * Wraps a CPluginParamDefineEntity and exposes its name, display name, formula and description;
 * DisplayName and Formula write straight through to the entity, while Name and Description are
 * read-only here.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    using System.Runtime.InteropServices;
    using Albelia.PartPlatform.Common.Entity;

    [ClassInterface(ClassInterfaceType.None)]
    public class CPluginParamDefine : IPluginParamDefine
    {
        private CPluginParamDefineEntity m_Entity;

        /// <summary>
        /// Builds its own entity from parent ID, name and description, leaving display name and
        /// formula to be set afterwards.
        /// </summary>
        public CPluginParamDefine(string AParentID, string AName, string ADescription)
        {
            this.m_Entity = new CPluginParamDefineEntity(AParentID, AName, ADescription);
        }

        public CPluginParamDefine(CPluginParamDefineEntity AParamEntity)
        {
            this.m_Entity = AParamEntity;
        }

        public string Name
        {
            get { return this.m_Entity.Name; }
        }

        public string DisplayName
        {
            get { return this.m_Entity.DisplayName; }
            set { this.m_Entity.DisplayName = value; }
        }

        public string Formula
        {
            get { return this.m_Entity.Formula; }
            set { this.m_Entity.Formula = value; }
        }

        public string Description
        {
            get { return this.m_Entity.Description; }
        }

        /// <summary>
        /// Returns the wrapped entity, which the shape manager hands to the service when saving or
        /// removing.
        /// </summary>
        public CPluginParamDefineEntity GetEntityItem()
        {
            return this.m_Entity;
        }
    }
}
