/*
 * Carries a material color's code, name, texture bitmap and material parameter name as strings for
 * COM clients, each starting as an empty string. GetMaterialInfo returns one even for an unknown
 * color code, so four empty fields mean no match was found.
 */
namespace TalbeRex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM clients reach it only through IYDSMaterial.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CYDSMaterial : IYDSMaterial
    {
        private string m_Code = "";
        private string m_Name = "";
        private string m_TextureBitmap = "";
        private string m_MatParam = "";

        public string Code
        {
            get
            {
                return this.m_Code;
            }
            set
            {
                this.m_Code = value;
            }
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        public string TextureBitmap
        {
            get
            {
                return this.m_TextureBitmap;
            }
            set
            {
                this.m_TextureBitmap = value;
            }
        }

        public string MatParam
        {
            get
            {
                return this.m_MatParam;
            }
            set
            {
                this.m_MatParam = value;
            }
        }
    }
}
