/*
 * A stream-persistable list of parts. When written in Style mode it emits each part as a
 * sub-object. When read, it has the reader create a part for each sub-object class name and
 * appends it in stream order. Its own name, display name and ID are always empty, and property
 * values it receives are ignored. CAccessoryPartList is the concrete form CPart uses for its
 * accessories; it supplies the class name the base getter refuses to give.
 */
using System;
using System.Collections.Generic;

using quaveTia.Common;
namespace Albelia.PartPlatform.Common.PartModel
{
    internal class CPersistentPartList : IPartPersistent
    {
        public const string ConstPartID = "Part_ID"; 
        //整个系列部件的列表
        private List<string> m_IDList ;
        private List<IPart> m_PartList = new List<IPart>();
        public List<IPart> PartList
        {
            get { return m_PartList; }
        }

        #region IPartPersistent 成员

        /// <summary>
        /// The base getter always throws, so only a subclass that overrides it can report a class
        /// name.
        /// </summary>
        public virtual string ClassName
        {
            get { throw new Exception("this function must be override"); }
        }

        /// <summary>
        /// The setter drops the value, so CPart.ReadSubObject setting Name on an accessory list has
        /// no effect unless a subclass overrides Name.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        public string DisplayName
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        public string ID
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Outside Style mode nothing is written; the method returns 1 in both cases.
        /// </summary>
        public int WriteStream(IPartStreamWriter CurStream)
        {
            if (CurStream.PersistentMode == PartPersistentMode.Style)
            {
                for (int i = 0; i < m_PartList.Count; i++)
                {
                    CurStream.WriteObject(m_PartList[i]);
                }
            }
            return 1;
        }

        public bool IsReferenceProperty(string APropetyName, out ePartPropertyReferenceType AType)
        {
            AType = ePartPropertyReferenceType.ByID;
            return false;
        }

        public int ReadProperty(string strPropertyName, string strPropertyValue, IPartStreamReader AReader)
        {
            return 1;
        }

        public void ReadReferenceProperty(string strPropertyName, object AReference, IPartStreamReader AReader)
        {
        }

        /// <summary>
        /// Returns null for a class name the reader cannot create, and the list is then unchanged.
        /// </summary>
        public IPartPersistent ReadSubObject(string AClassName, string AName,  IPartStreamReader AReader)
        {
            IPart part;
            if (AReader.CheckAndCreatePart(AClassName, out part))
            {
                m_PartList.Add(part);
                return part;
            }
            return null;
        }
        #endregion
    }

    internal class CAccessoryPartList: CPersistentPartList
    {
        /// <summary>
        /// CPart.ReadSubObject compares sub-object class names to this value ignoring case.
        /// </summary>
        public static readonly string PersistentClassName = "AccessoryPartList" ;
        public override string ClassName
        {
            get
            {
                return PersistentClassName;
            }
        }

        public CAccessoryPartList()
        {
        }

    }
}
