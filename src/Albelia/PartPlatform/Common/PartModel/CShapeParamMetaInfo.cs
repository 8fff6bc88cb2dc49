/*
 * Describes one shape parameter by its name, display name and description; the constructor sets
 * all three, and each stays writable afterwards.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public class CShapeParamMetaInfo:IShapeParamMetaInfo
    {
        string m_Name;
        string m_DisplayName;
        string m_Description;

        /// <summary>
        /// No argument is checked, so nulls are stored as given.
        /// </summary>
        public CShapeParamMetaInfo(string AName, string ADisplayName, string ADescription)
        {
            m_Name = AName;
            m_DisplayName = ADisplayName;
            m_Description = ADescription;
        }

        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
        public string DisplayName
        {
            get { return this.m_DisplayName; }
            set { this.m_DisplayName = value; }
        }
        public string Description
        {
            get { return this.m_Description; }
            set { this.m_Description = value; }
        }
    }
}
