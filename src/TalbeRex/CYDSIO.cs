/*
 * Holds one part's data as strings for COM clients: ID, name, three dimensions, a file path and an
 * IO sort. Each value sits in a backing field that starts as an empty string, so a property that
 * was never set reads as "" rather than null. The properties are plain get/set pairs with no
 * checks. IPartConvertIYDSIO fills all of them except IOSort.
 */
namespace TalbeRex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM clients see these members only through IYDSIO.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CYDSIO : IYDSIO
    {
        /// <summary>
        /// Only the starting value is empty. Assigning null through a setter stores null.
        /// </summary>
        private string m_ID = "";
        private string m_IOSort = "";
        private string m_Name = "";
        private string m_Path = "";
        private string m_Width = "";
        private string m_Depth = "";
        private string m_Height = "";

        public string IOSort
        {
            get
            {
                return this.m_IOSort;
            }
            set
            {
                this.m_IOSort = value;
            }
        }

        public string ID
        {
            get
            {
                return this.m_ID;
            }
            set
            {
                this.m_ID = value;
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

        public string Path
        {
            get
            {
                return this.m_Path;
            }
            set
            {
                this.m_Path = value;
            }
        }

        public string Width
        {
            get
            {
                return this.m_Width;
            }
            set
            {
                this.m_Width = value;
            }
        }

        public string Depth
        {
            get
            {
                return this.m_Depth;
            }
            set
            {
                this.m_Depth = value;
            }
        }

        public string Height
        {
            get
            {
                return this.m_Height;
            }
            set
            {
                this.m_Height = value;
            }
        }
    }
}
