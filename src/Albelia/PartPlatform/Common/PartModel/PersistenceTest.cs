/*
 * Implements a name-based XML persistence scheme with a sample round trip. Each IPersistence
 * object describes its fields in PersistenceObject by calling RegisterPersistence; CXMLStream uses
 * that same call to write or read, according to the mode set by WriteObjectToString or
 * ReadObjectFromString. Scalars become attributes of the current element, nested objects become
 * child elements carrying FullClassName, and lists store a count plus numbered children. A stack
 * of elements tracks the current object, pushed on entering a child and popped on leaving it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Albelia.PartPlatform.Common.PartModel
{
    class CTest
    {
        private IStream m_ObjectStream;
        public CTest()
        {
            m_ObjectStream = new CXMLStream();
        }
        public int TestLoadFromFile(string strFilePath)
        {
            XmlDocument vDoc = new XmlDocument();
            // With no resolver, external resources such as DTDs are not fetched while the file
            // loads.
            vDoc.XmlResolver = null;
            vDoc.Load(strFilePath);
            try
            {
                // The reader looks for a RootObject child under the document element, which is the
                // layout WriteObjectToString produces.
                IPersistence pObj = m_ObjectStream.ReadObjectFromString(vDoc.OuterXml);
                if (pObj == null)
                {
                    // A document without a RootObject element yields null here, because a missing
                    // child is read as the null default.
                    return -1;
                }
            }
            catch (Exception pe)
            {
                throw new Exception("读取失败" + pe.Message);
            }
            return 1;
        }
        public int TestSaveToFile(string strFilePath)
        {
            CTestObject vTestObject = new CTestObject();
            // Two children are added so the saved XML exercises the list path.
            vTestObject.DoSomething();
            string strXml = "";
            try
            {
                strXml = m_ObjectStream.WriteObjectToString(vTestObject).ToString();
                if (strXml == "")
                {
                    return -1;
                }
            }
            catch (Exception pe)
            {
                throw new Exception("保存失败" + pe.Message);
            }
            XmlDocument vDoc = new XmlDocument();
            // Reparsing the text lets XmlDocument write it to the file.
            vDoc.LoadXml(strXml);
            vDoc.Save(strFilePath);
            return 1;
        } 
    }
    [Serializable]
    class CChildObject : IPersistence
    {
        public string m_Value = "子对象";

        #region IPersistence 成员

        public int PersistenceObject(IStream oStream)
        {
            try
            {
                // On read, a missing attribute sets m_Value to the empty default, replacing the
                // field's initial text.
                oStream.RegisterPersistence("电脑", ref m_Value, "");
            }
            catch (Exception e)
            {
                throw new Exception("持久化对象CChildObject失败" + e.Message);
            }
            return 1;
        }

        #endregion
    }
    [Serializable]
    class CTestObject : IPersistence
    {
        private List<CChildObject> m_lstChildObject;
        private int m_nAge = 18;
        private string m_strName = "SampleUser";
        private bool m_bIsMan = true;
        private string m_company = "示例科技";

        public CTestObject()
        {
            m_lstChildObject = new List<CChildObject>();
        }
        public int DoSomething()
        {
            CChildObject vChildObj = new CChildObject();
            vChildObj.m_Value = "测试序列化";
            m_lstChildObject.Add(vChildObj);
            m_lstChildObject.Add(new CChildObject());
            return 1;
        }

        #region IPersistence 成员
        public int PersistenceObject(IStream oStream)
        {
            try
            {
                // The default 1 is used only when the age attribute is missing, in which case it
                // replaces the initializer value 18.
                oStream.RegisterPersistence("age", ref m_nAge, 1);
                oStream.RegisterPersistence("name", ref m_strName, "");
                oStream.RegisterPersistence("man", ref m_bIsMan, true);
                // Writes a 子对象Num count attribute plus children 子对象0, 子对象1 and so on; on read,
                // items are appended to the list the constructor created.
                oStream.RegisterPersistence<CChildObject>("子对象", ref m_lstChildObject, new CChildObject());
                // If the 公司 attribute is empty or missing, reading yields 测试公司 rather than the
                // field's initializer value.
                oStream.RegisterPersistence("公司", ref m_company, "测试公司");
            }
            catch (Exception e)
            {
                throw new Exception("持久化对象CTestObject失败" + e.Message);
            }
            return 1;
        }
        #endregion
    }
    class CXMLStream : IStream
    {
        XmlDocument m_xmlDocument;
        /// <summary>
        /// The top element is where attributes and child elements of the object currently being
        /// processed go.
        /// </summary>
        Stack<XmlElement> m_lstElement;
        /// <summary>
        /// Every RegisterPersistence checks this to choose between reading and writing; only the
        /// two entry points set it.
        /// </summary>
        SteamOpenMode m_OpenMode;

        public CXMLStream()
        {
            m_xmlDocument = new XmlDocument();
            m_xmlDocument.XmlResolver = null;
            m_lstElement = new Stack<XmlElement>();
        }

        #region IStream 成员

        public IPersistence ReadObjectFromString(object ObjectInfo)
        {
            if (ObjectInfo == null)
            {
                return null;
            }
            string strObjectInfo = ObjectInfo.ToString();
            m_OpenMode = SteamOpenMode.Read;
            m_xmlDocument.LoadXml(strObjectInfo);
            XmlElement vElementNode = m_xmlDocument.DocumentElement;
            // The document element is pushed as the starting context, so RootObject is looked up
            // as its direct child.
            m_lstElement.Push(vElementNode);
            IPersistence vPersistenceObj = null;
            RegisterPersistence("RootObject", ref vPersistenceObj, null);
            return vPersistenceObj;
        }

        public object WriteObjectToString(IPersistence iPersittenceObject)
        {
            if (iPersittenceObject == null)
            {
                return "";
            }
            // Clears any earlier content so the same stream can be used for another write.
            m_xmlDocument.RemoveAll();
            m_OpenMode = SteamOpenMode.Write;
            XmlDeclaration xmldecl = m_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            m_xmlDocument.AppendChild(xmldecl);
            // The root element is named Designer, and the object is written beneath it as
            // RootObject.
            XmlElement root = m_xmlDocument.CreateElement("Designer");
            m_lstElement.Push(root);
            m_xmlDocument.AppendChild(root);
            RegisterPersistence("RootObject", ref iPersittenceObject, null);
            return m_xmlDocument.OuterXml;
        }

        public bool RegisterPersistence(string strName, ref IPersistence objValue, IPersistence objDefaultValue)
        {
            if (SteamOpenMode.Read == m_OpenMode)
            {
                return ReadData(strName, ref objValue, objDefaultValue);
            }
            else
            {
                return WrietData(strName, objValue);
            }
        }

        public bool RegisterPersistence(string strName, ref int nValue, int nDefaultValue)
        {
            if (SteamOpenMode.Read == m_OpenMode)
            {
                return ReadData(strName, ref nValue, nDefaultValue);
            }
            else
            {
                return WrietData(strName, nValue);
            }
        }

        public bool RegisterPersistence(string strName, ref bool bValue, bool bDefaultValue)
        {
            if (SteamOpenMode.Read == m_OpenMode)
            {
                return ReadData(strName, ref bValue, bDefaultValue);
            }
            else
            {
                return WrietData(strName, bValue);
            }
        }

        public bool RegisterPersistence(string strName, ref double dValue, double dDefaultValue)
        {
            if (SteamOpenMode.Read == m_OpenMode)
            {
                return ReadData(strName, ref dValue, dDefaultValue);
            }
            else
            {
                return WrietData(strName, dValue);
            }
        }

        public bool RegisterPersistence(string strName, ref string strValue, string strDefaultValue)
        {
            if (SteamOpenMode.Read == m_OpenMode)
            {
                return ReadData(strName, ref strValue, strDefaultValue);
            }
            else
            {
                return WrietData(strName, strValue);
            }
        }

        public bool RegisterPersistence<T>(string strName, ref T objValue, T DefaultValue)
            where T : IPersistence
        {
            // Goes through IPersistence so the non-generic overload does the work, then casts
            // back; false means the result is null.
            IPersistence p = (IPersistence)objValue;
            IPersistence p2 = (IPersistence)DefaultValue;
            RegisterPersistence(strName, ref  p, p2);
            objValue = (T)p;
            return objValue == null ? false : true;
        }

        public bool RegisterPersistence<T>(string strName, ref List<T> objList, T DefaultValue) where T : IPersistence
        {
            // A null list throws in both modes; on read the list must already exist because items
            // are appended to it.
            if (objList == null)
            {
                throw new ApplicationException("不能注册一个空链表。");
            }
            if (SteamOpenMode.Read == m_OpenMode)
            {
                int nNum = 0;
                // Example: for name 子对象 and count 2, the children 子对象0 and 子对象1 are read.
                if (!ReadData(strName + "Num", ref nNum, 0))
                {
                    return false;
                }
                for (int i = 0; i < nNum; i++)
                {
                    T objRead;
                    objRead = default(T);
                    // A missing numbered child yields DefaultValue itself, and that instance is
                    // then added to the list.
                    RegisterPersistence(strName + i, ref objRead, DefaultValue);
                    if (objRead != null)
                        objList.Add(objRead);
                }
            }
            else
            {
                // The count goes in first as an attribute, then each item as its own child
                // element; a null item makes WrietData throw.
                WrietData(strName + "Num", objList.Count);
                for (int i = 0; i < objList.Count; i++)
                {
                    IPersistence objWrite = (IPersistence)objList[i];
                    RegisterPersistence(strName + i, ref objWrite, null);
                }
            }
            return true;
        }
        public SteamOpenMode OpenMode
        {
            get
            {
                return m_OpenMode;
            }
        }
        #endregion
        private bool ReadData(string strName, ref IPersistence objValue, IPersistence objDefaultValue)
        {
            // strName is used as an XPath expression, so names must be valid element names; a
            // missing child is not an error and yields the default.
            XmlNode objNode = GetCurrentElement().SelectSingleNode(strName);
            if (objNode == null)
            {
                objValue = objDefaultValue;
                return true;
            }
            // Pushed so that FullClassName and the object's own fields are read from this child;
            // popped once they are done.
            m_lstElement.Push(objNode as XmlElement);

            string strFullClassName = "";
            if (ReadData("FullClassName", ref strFullClassName, ""))
            {
                if (objValue == null)
                {
                    // An instance is created only when the caller passed null, otherwise the
                    // existing object is filled in place. CreateInstance searches only the
                    // assembly containing CXMLStream, needs a parameterless constructor and gives
                    // null for an unknown name, which the next check turns into an exception.
                    objValue = GetType().Assembly.CreateInstance(strFullClassName) as IPersistence;
                }
            }
            else
            {
                throw new ApplicationException("读取对象的时候出错");
            }
            if (objValue == null)
            {
                throw new ApplicationException("不能创建" + strFullClassName + "对象");
            }
            objValue.PersistenceObject(this);
            m_lstElement.Pop();
            return true;
        }
        private bool ReadData(string strName, ref int nValue, int nDefaultValue)
        {
            // GetAttribute returns an empty string for a missing attribute, so missing and empty
            // both take the default; other non-numeric text makes int.Parse throw.
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == "")
            {
                nValue = nDefaultValue;
                return true;
            }
            nValue = int.Parse(strValue);
            return true;
        }
        private bool ReadData(string strName, ref bool bValue, bool bDefaultValue)
        {
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == "")
            {
                bValue = bDefaultValue;
                return true;
            }
            // bool.Parse accepts the "True" and "False" that the boolean writer produces.
            bValue = bool.Parse(strValue);
            return true;
        }
        private bool ReadData(string strName, ref double dValue, double dDefaultValue)
        {
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == "")
            {
                dValue = dDefaultValue;
                return true;
            }
            // Invariant culture matches the "R" format used on write, so a value such as 0.1
            // round-trips exactly on any machine culture.
            dValue = double.Parse(strValue, CultureInfo.InvariantCulture);
            return true;
        }
        private bool ReadData(string strName, ref string strValue, string strDefaultValue)
        {
            strValue = GetCurrentElement().GetAttribute(strName);
            // An empty stored string cannot be told apart from a missing one; both give the
            // default.
            if (strValue == "")
            {
                strValue = strDefaultValue;
                return true;
            }
            return true;
        }

        private bool WrietData(string strName, IPersistence objValue)
        {
            if (objValue == null)
            {
                throw new SystemException("要实例化的对象为空.");
            }
            // Throws when the current element already has a child with this name, which enforces
            // unique names per object.
            HaveNode(strName);
            XmlElement vChildElementNode = m_xmlDocument.CreateElement(strName);
            vChildElementNode.SetAttribute("FullClassName", objValue.GetType().FullName);

            // The child is filled while it is on top of the stack and appended to its parent only
            // after the pop, when GetCurrentElement again returns the parent.
            m_lstElement.Push(vChildElementNode);
            objValue.PersistenceObject(this);
            m_lstElement.Pop();
            GetCurrentElement().AppendChild(vChildElementNode);
            return true;
        }
        private bool WrietData(string strName, int nValue)
        {
            // Throws when this attribute name is already set on the current element.
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, nValue.ToString());
            return true;
        }
        private bool WrietData(string strName, bool bValue)
        {
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, bValue.ToString());
            return true;
        }
        private bool WrietData(string strName, double dValue)
        {
            HaveAttritube(strName);
            // "R" with invariant culture writes a string that parses back to the same double.
            GetCurrentElement().SetAttribute(strName, dValue.ToString("R", CultureInfo.InvariantCulture));
            return true;
        }
        private bool WrietData(string strName, string strValue)
        {
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, strValue);
            return true;
        }
        private XmlElement GetCurrentElement()
        {
            // With an empty stack Peek itself throws InvalidOperationException; this check catches
            // a null pushed by the as cast in ReadData.
            if (m_lstElement.Peek() == null)
            {
                throw new ApplicationException("XmlElement节点栈出错。");
            }
            return m_lstElement.Peek();
        }
        private bool HaveNode(string strChildName)
        {
            // The name is evaluated as XPath against the current element's children; the method
            // either throws or returns false.
            if (GetCurrentElement().SelectNodes(strChildName).Count != 0)
            {
                throw new ApplicationException("同一对象的数据名称不能重复.");
            }
            return false;
        }
        private bool HaveAttritube(string strAttritubeName)
        {
            if (GetCurrentElement().HasAttribute(strAttritubeName))
            {
                throw new ApplicationException("同一对象的数据名称不能重复");
            }
            return false;
        }
    }
    /// <summary>
    /// Implements IStream with members that each throw an Exception.
    /// </summary>
    class CByteStream : IStream
    {
        #region IStream 成员

        public IPersistence ReadObjectFromString(object strObjectInfo)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object WriteObjectToString(IPersistence iPersittenceObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public SteamOpenMode OpenMode
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public bool RegisterPersistence(string strName, ref IPersistence objValue, IPersistence objDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref int nValue, int nDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref bool bValue, bool bDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref double dValue, double dDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence(string strName, ref string strValue, string strDefaultValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence<T>(string strName, ref T objValue, T DefaultValue)
            where T : IPersistence
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RegisterPersistence<T>(string strName, ref List<T> objList, T DefaultValue)
            where T : IPersistence
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }

}
