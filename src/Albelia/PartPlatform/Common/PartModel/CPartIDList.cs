/*
 * Stores a flat list of part ID strings in a part stream. WriteStream writes each ID as a value
 * named "ID0", "ID1" and so on. ReadProperty appends every value whose name starts with "ID", so
 * reading rebuilds the list in stream order. The class name is the fixed "CPartIDList", and the
 * remaining IPartPersistent members return empty strings, false or null.
 */
using System;
using System.Collections.Generic;

using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Common.PartModel
{
    internal class CPartIDList : IPartPersistent
    {
        /// <summary>
        /// Matched case-insensitively by SpaceObject.ReadSubObject to route a stored ID list back
        /// into an instance of this class.
        /// </summary>
        public const string ConstClassName = "CPartIDList";
        public const string ConstPartID = "ID";

        private List<string> m_List = new List<string>();

        public void Add(string APartID)
        {
            m_List.Add(APartID);
        }

        public List<string> Items
        {
            get { return m_List; }
        }

        #region IPartPersistent 成员

        public string ClassName
        {
            get { return ConstClassName; }
        }


        public string Name
        {
            get { return string.Empty; }
            set { }
        }

        public string ID
        {
            get { return string.Empty; }
        }

        public string DisplayName
        {
            get { return string.Empty; }
            set { }
        }

        public int WriteStream(IPartStreamWriter CurStream)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                // The key is "ID" followed by the index: three IDs are written as ID0, ID1 and
                // ID2.
                CurStream.WriteValue(ConstPartID + i.ToString(), m_List[i]);
            }

            // Returns 1 however many IDs were written, including none.
            return 1;
        }

        public bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType)
        {
            AType = ePartPropertyReferenceType.ByName;

            return false;
        }

        public int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            // Any name starting with "ID" is accepted, and the order in which values are read
            // decides the list order, not the numeric suffix. Values are appended without
            // clearing, so reading into the same instance again adds duplicates.
            if (strPropertyName.StartsWith(ConstPartID))
            {
                m_List.Add(strPropertyValue);
            }

            return 1;
        }

        public void ReadReferenceProperty(string strPropertyName, object AReference, IPartStreamReader AReader)
        {
        }

        /// <summary>
        /// Has no nested objects, so it never returns a child to the reader.
        /// </summary>
        public IPartPersistent ReadSubObject(string AClassName, string AName, IPartStreamReader AReader)
        {
            return null;
        }
        #endregion
    }
}
