/*
 * Converts a tree of IPartPersistent objects to and from an XML document whose root element is
 * "Designer". Each object is an element named by its class name, and its scalar properties are
 * attributes on that element. A stack of XmlElement holds the element currently being written.
 * OpenStream must run first: it clears the document and pushes the root. Writing recurses through
 * each object's WriteStream back into the WriteValue overloads. Reading walks child elements
 * through ReadSubObject and ReadProperty, and holds back reference-typed attributes until the
 * whole tree is read. It then resolves them by name or ID against the collected objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 流读写对象
    /// </summary>
    class CPartPersistentStream : IPartPersistentStream, IPartStreamWriter, IPartStreamReader
    {
        public const string ConstClassName = "ClassName";
        /// <summary>
        /// Attribute that carries an object's Name. ReadObject matches it ignoring case and assigns
        /// it to Name instead of passing it to ReadProperty.
        /// </summary>
        public const string ConstObjectName = "ObjName";
        private XmlDocument m_xmlDocument;
        /// <summary>
        /// The top entry is the element that attribute writes and appended child elements go to.
        /// During a write, each object's element sits on top while its own properties are written.
        /// </summary>
        private Stack<XmlElement> m_lstElement;
        private SteamOpenMode m_OpenMode;
        /// <summary>
        /// Reference attributes found by ReadObject, resolved only after the whole tree has been
        /// read.
        /// </summary>
        private List<CPropFixup> m_PropFixupList;
        /// <summary>
        /// Candidate targets for reference resolution. Filled by AddReferenceObject before a read
        /// and by ReadObject with each named sub-object; released after fixup.
        /// </summary>
        private List<IPartPersistent> m_PersistentList;
        private PartPersistentMode m_PersistentMode = PartPersistentMode.Part;
        private IPartDefineQuery m_PartDefineQuerty;
        private IPartCreator m_PartCreator;
        /// <summary>
        /// 构造函数。
        /// </summary>
        public CPartPersistentStream()
        {
            m_xmlDocument = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            m_xmlDocument.XmlResolver = null;
            m_lstElement = new Stack<XmlElement>();
        }

        /// <summary>
        /// Registers a target that reference properties may resolve to; the list is created on
        /// first use. Duplicates are kept, and the earliest matching entry wins during fixup.
        /// </summary>
        public void AddReferenceObject(IPartPersistent AObject)
        {
            if (m_PersistentList == null)
            {
                m_PersistentList = new List<IPartPersistent>();
            }
            m_PersistentList.Add(AObject);
        }

        public void SaveToFile(string AFileName)
        {
            m_xmlDocument.Save(AFileName);
        }

        public void LoadFromFile(string AFileName)
        {
            m_xmlDocument.Load(AFileName);
        }

        /// <summary>
        /// 打开数据流。
        /// </summary>
        /// <param name="nOpenMode"></param>
        /// <param name="strObjectInfo"></param>
        /// <returns></returns>
        public bool OpenStream(SteamOpenMode nOpenMode, string strObjectInfo)
        {
            m_OpenMode = nOpenMode;
            // Discards the previous document so one instance can be reused for another read or
            // write.
            m_xmlDocument.RemoveAll();

            XmlElement rootXmlElement = null;
            if (this.m_OpenMode == SteamOpenMode.Read)
            {
                m_xmlDocument.LoadXml(strObjectInfo);
                rootXmlElement = m_xmlDocument.DocumentElement;
            }//如果是写模式：
            else
            {

                XmlDeclaration dec = m_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes");
                m_xmlDocument.AppendChild(dec);
                rootXmlElement = m_xmlDocument.CreateElement("Designer");
                m_xmlDocument.AppendChild(rootXmlElement);
            }
            // In write mode this root receives the element of the first WriteObject call; in read
            // mode it is the loaded document element.
            m_lstElement.Push(rootXmlElement);
            return true;
        }



        /// <summary>
        /// 获取Stream
        /// </summary>
        public string Stream
        {
            // After a write this includes the XML declaration, for example <?xml version="1.0"
            // encoding="UTF-8" standalone="yes"?><Designer>...</Designer>.
            get { return m_xmlDocument.OuterXml; }
        }

        /// <summary>
        /// 获取名称。
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public string GetName(string strName)
        {
            return strName;
        }

        /// <summary>
        /// For a written stream such as &lt;Designer&gt;&lt;X .../&gt;&lt;/Designer&gt; this
        /// returns "X", the root object's class name. It falls back to the document element's own
        /// name when that element has no child.
        /// </summary>
        public string ReadRootClassName()
        {
            XmlNode rootNode = m_xmlDocument.DocumentElement.FirstChild;
            if (rootNode != null)
            {
                return rootNode.Name;
            }
            else
            {
                return m_xmlDocument.DocumentElement.Name;
            }
        }

        /// <summary>
        /// Reads the first child element into ARootObject and then resolves references. The fixup
        /// list starts empty, but targets registered through AddReferenceObject are kept.
        /// </summary>
        public void ReadRootObject(IPartPersistent ARootObject)
        {
            m_PropFixupList = new List<CPropFixup>();
            if (m_PersistentList == null)
            {
                m_PersistentList = new List<IPartPersistent>();
            }
            XmlElement rootXmlElement = (m_xmlDocument.DocumentElement.ChildNodes[0] as XmlElement);
            this.ReadObject(ARootObject, rootXmlElement);
            this.FixupReferenceProperties();
        }

        public void WriteObject(IPartPersistent AObject)
        {
            this.WriteValue(AObject.ClassName, AObject);
        }

        /// <summary>
        /// Each deferred reference is matched against the candidate list by Name or by ID,
        /// depending on its ReferenceType, ignoring case. Only the first match is passed to
        /// ReadReferenceProperty, and a reference with no match is left unset. Both lists are then
        /// set to null, so the next read starts with no leftover targets.
        /// </summary>
        private void FixupReferenceProperties()
        {
            foreach (var propFixupInfo in m_PropFixupList)
            {
                foreach (var persistInfo in m_PersistentList)
                {
                    string strValue;
                    if (propFixupInfo.ReferenceType == ePartPropertyReferenceType.Name)
                    {
                        strValue = persistInfo.Name;
                    }
                    else
                    {
                        strValue = persistInfo.ID;
                    }
                    if (string.Equals(strValue, propFixupInfo.ReferenceValue, StringComparison.OrdinalIgnoreCase))
                    {
                        propFixupInfo.PersistentObj.ReadReferenceProperty(propFixupInfo.PropName, persistInfo, this);
                        break;
                    }
                }
            }
            m_PersistentList.Clear();
            m_PropFixupList.Clear();
            m_PersistentList = null;
            m_PropFixupList = null;
        }

        /// <summary>
        /// Attributes are handled before child elements. References are deferred because their
        /// target may appear later in the document, or may be a sibling that is not yet read.
        /// </summary>
        private IPartPersistent ReadObject(IPartPersistent AObject, XmlElement xmlElement)
        {
            if (AObject == null)
            {
                return null;
            }
            for (int i = 0; i < xmlElement.Attributes.Count; i++)
            {
                XmlAttribute attr = xmlElement.Attributes[i];
                if (string.Equals(attr.Name, ConstObjectName, StringComparison.OrdinalIgnoreCase))
                {
                    AObject.Name = attr.Value;
                }
                else
                {
                    ePartPropertyReferenceType refType;
                    bool bRet = AObject.IsReferenceProperty(attr.Name, out refType);
                    if (bRet)
                    {
                        m_PropFixupList.Add(new CPropFixup(attr.Name, AObject, attr.Value, refType));
                    }
                    else
                    {
                        AObject.ReadProperty(attr.Name, attr.Value, this);
                    }
                }
            }
            // ReadSubObject decides from the element name whether a child object exists; a null
            // result skips that element and everything under it.
            for (int i = 0; i < xmlElement.ChildNodes.Count; i++)
            {
                XmlElement childElement = (xmlElement.ChildNodes[i] as XmlElement);
                string strName = childElement.Name;
                string strObjName = childElement.GetAttribute(ConstObjectName);
                IPartPersistent persistSubObject = AObject.ReadSubObject(strName, strObjName, this);
                if (persistSubObject != null)
                {
                    // Name is assigned before recursing so the sub-object is named while its own
                    // properties are read.
                    persistSubObject.Name = strObjName;
                    this.ReadObject(persistSubObject, childElement);
                    // Only named sub-objects become reference targets; the root object passed in
                    // is not added here.
                    if (string.IsNullOrEmpty(persistSubObject.Name) == false)
                    {
                        m_PersistentList.Add(persistSubObject);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 写入整数
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="nValue"></param>
        /// <returns></returns>
        public bool WriteValue(string strName, int nValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            // Integers and booleans are written with the current culture, for example 15 or "True";
            // floating-point numbers are written with the invariant culture (see ToDouble).
            GetCurrentElement().SetAttribute(strName, nValue.ToString());
            return true;
        }

        /// <summary>
        /// 写入布尔值
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="bValue"></param>
        /// <returns></returns>
        public bool WriteValue(string strName, bool bValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, bValue.ToString());
            return true;
        }

        /// <summary>
        /// 写入浮点值
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="fValue"></param>
        /// <returns></returns>
        public bool WriteValue(string strName, float fValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, fValue.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        public bool WriteValue(string strName, double dValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, dValue.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Reads a number written by WriteValue, such as "1.5". A number stored before under a
        /// culture with a decimal comma, such as "1,5", is read with the current culture.
        /// </summary>
        internal static double ToDouble(string AValue)
        {
            double dValue;
            if (double.TryParse(AValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
            {
                return dValue;
            }
            return Convert.ToDouble(AValue);
        }

        /// <summary>
        /// 写入字符值
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public bool WriteValue(string strName, string strValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, strValue);
            return true;
        }

        public bool WriteObject<T>(T objValue) where T: IPartPersistent
        {
            return this.WriteValue<T>(objValue.ClassName, objValue);
        }

        /// <summary>
        /// Creates the element first and pushes it, so every WriteValue call made inside
        /// objValue.WriteStream sets attributes on this element, and nested WriteObject calls
        /// append to it. After popping, the completed element is appended to the parent that is now
        /// on top. ObjName is written only for a non-empty Name.
        /// </summary>
        private bool WriteValue(string AClassName, IPartPersistent objValue)
        {
            if (objValue == null)
            {
                throw new SystemException("要实例化的对象为空.");
            }

            XmlElement element = m_xmlDocument.CreateElement(AClassName);
            if (string.IsNullOrEmpty(objValue.Name) == false)
            {
                element.SetAttribute(ConstObjectName, objValue.Name);
            }
            m_lstElement.Push(element);
            objValue.WriteStream(this);
            m_lstElement.Pop(); // 写入完毕弹出当前对象对应的XMLElement对象
            GetCurrentElement().AppendChild(element);
            return true;
        }

        private bool WriteValue<T>(string AClassName, T objValue) where T:IPartPersistent
        {
            IPartPersistent tVal = objValue as IPartPersistent;
            return this.WriteValue(AClassName, tVal);
        }

        public PartPersistentMode PersistentMode
        {
            get
            {
                return m_PersistentMode;
            }
            set
            {
                m_PersistentMode = value;
            }
        }

        public IPartDefineQuery PartDefineQuery
        {
            get { return m_PartDefineQuerty; }
            set { m_PartDefineQuerty = value; }
        }

        public IPartCreator PartCreator
        {
            get { return m_PartCreator; }
            set { m_PartCreator = value; }
        }

        private XmlElement GetCurrentElement()
        {
            if (m_lstElement.Peek() == null)
                throw new ApplicationException("XmlElement节点栈出错。");
            return m_lstElement.Peek();
        }

        private bool HaveNode(string strChildName)
        {
            return false;
        }

        private bool HaveAttritube(string strAttritubeName)
        {
            return false;
        }

        /// <summary>
        /// 验证ClassName是否已经声明
        /// </summary>
        /// <param name="AClassName"></param>
        /// <returns></returns>
        public bool CheckAndCreatePart(string AClassName, out IPart APart)
        {
            string partId = null;
            string partDefineId = null;
            APart = null;
            if (CPart.ParseClassName(AClassName, out partDefineId, out partId))
            {
                if (string.IsNullOrEmpty(partDefineId))
                {
                    APart = new CPart();
                    APart.ID = Guid.NewGuid().ToString();
                    return true;
                }
                if (m_PartDefineQuerty == null)
                {
                    throw new Exception("UnAssign PartDefineQuery in CheckAndCreatePart()");
                }
                IPartDefine pd = m_PartDefineQuerty.GetPartDefineByID(partDefineId, partId);
                if (pd != null)
                {
                    if (m_PartCreator != null)
                    {
                        APart = m_PartCreator.CreatePart(pd);
                    }
                    else
                    {
                        APart = pd.CreatePart();
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
