/*
 * Serializes IPersistence object graphs to and from XML text. Each object becomes an element named
 * after its registration name and carries a FullClassName attribute, while int, bool, double and
 * string values become attributes of the element on top of the stack m_lstElement.
 * ReadObjectFromString or WriteObjectToString must run first: they set the open mode, push the
 * root element and register the root under "RootObject". Each RegisterPersistence overload then
 * reads or writes depending on the mode. An object's PersistenceObject method calls back into this
 * stream while its element is pushed, so the same method serves both loading and saving.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Albelia.PartPlatform.Client.Stream
{
    /// <summary>
    /// XML流
    /// </summary>
    internal class CXMLStream : IStream
    {

        public CXMLStream()
        {
            m_xmlDocument = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or external
            // entities.
            m_xmlDocument.XmlResolver = null;
            // Stack of the elements being filled or read; its top is the context for every
            // attribute and child-element name.
            m_lstElement = new Stack<XmlElement>();
        }
        #region IStream 成员

        /// <summary>
        /// 初始化加载
        /// </summary>
        /// <param name="ObjectInfo"></param>
        /// <returns></returns>
        public IPersistence ReadObjectFromString(object ObjectInfo)
        {
            if (ObjectInfo == null)
            {
                return null;
            }
            string strObjectInfo = ObjectInfo.ToString();
            m_OpenMode = SteamOpenMode.Read;
            // Malformed text makes LoadXml throw. The root element's name is not checked; only its
            // "RootObject" child matters, and when that child is missing the method returns null.
            m_xmlDocument.LoadXml(strObjectInfo);            
            XmlElement xmlRootElement = m_xmlDocument.DocumentElement;
            m_lstElement.Push(xmlRootElement);            
            IPersistence lRootObject=null;
            this.RegisterPersistence("RootObject", ref lRootObject, null);
            return lRootObject;
        }

        /// <summary>
        /// 初始化保存
        /// </summary>
        /// <param name="iPersittenceObject"></param>
        /// <returns></returns>
        public object WriteObjectToString(IPersistence iPersittenceObject)
        {
            if (iPersittenceObject == null)
            {
                return "";
            }
            // Clears any earlier document so one instance can serialize repeatedly; the output
            // always has an XML declaration and a "Designer" root holding a "RootObject" element.
            m_xmlDocument.RemoveAll();
            m_OpenMode = SteamOpenMode.Write;         
            XmlDeclaration xmldecl= m_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            m_xmlDocument.AppendChild(xmldecl);
            XmlElement xmlRootElement = m_xmlDocument.CreateElement("Designer");            
            m_lstElement.Push(xmlRootElement);
            m_xmlDocument.AppendChild(xmlRootElement);
            this.RegisterPersistence("RootObject", ref iPersittenceObject, null);
            return m_xmlDocument.OuterXml;       
        }

        /// <summary>
        /// 序列化一个类
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="objValue"></param>
        /// <param name="objDefaultValue"></param>
        /// <returns></returns>
        public bool RegisterPersistence(string strName, ref IPersistence objValue, IPersistence objDefaultValue)
        {
            // Read mode fills objValue from the child element named strName; write mode appends
            // such an element and ignores objDefaultValue.
            if (OpenMode==SteamOpenMode.Read)
            {
                return ReadData(strName, ref objValue, objDefaultValue);
            }
            else 
            {
                return WrietData(strName, objValue);
            }          
        }

        /// <summary>
        /// 注册持久化整数
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="nValue"></param>
        /// <param name="nDefaultValue"></param>
        /// <returns></returns>
        public bool RegisterPersistence(string strName, ref int nValue, int nDefaultValue)
        {
            if (OpenMode == SteamOpenMode.Read)
            {
                return ReadData(strName, ref nValue, nDefaultValue);
            }
            return WrietData(strName, nValue);
        }

        /// <summary>
        /// 注册持久化bool
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="bValue"></param>
        /// <param name="bDefaultValue"></param>
        /// <returns></returns>
        public bool RegisterPersistence(string strName, ref bool bValue, bool bDefaultValue)
        {
            if (OpenMode == SteamOpenMode.Read)
            {
                return ReadData(strName, ref bValue, bDefaultValue);
            }
            else
            {
                return WrietData(strName, bValue);
            }
        }

        /// <summary>
        /// 注册持久化浮点
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="dValue"></param>
        /// <param name="dDefaultValue"></param>
        /// <returns></returns>
        public bool RegisterPersistence(string strName, ref double dValue, double dDefaultValue)
        {
            if (OpenMode == SteamOpenMode.Read)
            {
                return ReadData(strName, ref dValue, dDefaultValue);
            }
            return WrietData(strName, dValue);
        }

        /// <summary>
        /// 注册持久化字符串
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <param name="strDefaultValue"></param>
        /// <returns></returns>
        public bool RegisterPersistence(string strName, ref string strValue, string strDefaultValue)
        {
            if (OpenMode == SteamOpenMode.Read)
            {
                return ReadData(strName, ref strValue, strDefaultValue);
            }
            else
            {
                return WrietData(strName, strValue);
            }
        }

        /// <summary>
        /// 序列化泛型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strName"></param>
        /// <param name="objValue"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        public bool RegisterPersistence<T>(string strName, ref T objValue, T DefaultValue) where T : IPersistence
        {
            // Routes through the IPersistence overload and casts back to T. The result is true
            // only when the value ends up non-null, so a missing element with a null default gives
            // false.
            IPersistence lValue = objValue;
            IPersistence lDefaultValue = DefaultValue;
            this.RegisterPersistence(strName, ref lValue, lDefaultValue);
            objValue = (T)lValue;
            if (objValue != null)
                return true;

            return false;
        }

        /// <summary>
        /// 序列化泛型链表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strName"></param>
        /// <param name="objList"></param>
        /// <returns></returns>
        public bool RegisterPersistence<T>(string strName, ref List<T> objList, T DefaultValue) where T : IPersistence
        {
            // objList must exist: reading appends to it without clearing, and writing enumerates
            // it.
            if (objList == null)
            {
                throw new System.ApplicationException("不能注册一个空链表。");
            }

            if (OpenMode == SteamOpenMode.Read)
            {
                int nObjCount = 0;
                // Reads the count attribute strName+"Num"; a missing attribute means 0 items and
                // an empty result that still returns true.
                if (false==ReadData(strName + "Num",ref nObjCount,0))
                {
                    return false;
                }
                
                for (int nIndex = 0; nIndex < nObjCount; nIndex++)
                {
                    T lvalue = default(T);
                    // Items are elements named strName+index. A missing item element yields
                    // DefaultValue, so that same instance may be appended several times; only null
                    // results are skipped.
                    RegisterPersistence<T>(strName + nIndex.ToString(), ref lvalue, DefaultValue);                    
                    if (lvalue != null)
                    {                   
                        objList.Add(lvalue);
                    }
                }
            }
            else
            {
                // Example: a list of two items registered as "Items" writes the attribute
                // ItemsNum="2" and the child elements Items0 and Items1. A null item makes
                // WrietData throw.
                WrietData(strName + "Num", objList.Count);
                for (int nIndex = 0; nIndex < objList.Count; nIndex++)
                { 
                    IPersistence lObj = (IPersistence)objList[nIndex];
                    RegisterPersistence(strName + nIndex.ToString(), ref lObj, null);
                }
            }

            return true;
        }
               
        /// <summary>
        /// 打开模式
        /// </summary>
        public SteamOpenMode OpenMode
        {
            get
            {
                return m_OpenMode;
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 读一个类
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="objValue"></param>
        /// <param name="objDefaultValue"></param>
        /// <returns></returns>
        private bool ReadData(string strName, ref IPersistence objValue, IPersistence objDefaultValue)
        {
            // SelectSingleNode treats strName as an XPath expression relative to the current
            // element, so it finds a direct child element with that name.
            XmlNode xmlChildNode = GetCurrentElement().SelectSingleNode(strName);
            if (xmlChildNode == null)
            {//读不到数据
                // A missing element is not an error: the default, possibly null, is returned as
                // the value.
                objValue = objDefaultValue;
                return true;
            }
            m_lstElement.Push(xmlChildNode as XmlElement);
            string strFullClassName = "";
            //创建对象
            if (this.ReadData("FullClassName", ref strFullClassName, ""))
            {
                // An existing objValue is filled in place; only a null one is replaced by a new
                // instance created from FullClassName.
                if (objValue == null)
                {
                    // Assembly.CreateInstance looks only in the assembly that contains CXMLStream
                    // and returns null for unknown names, which leads to the exception below.
                    objValue = GetType().Assembly.CreateInstance(strFullClassName) as IPersistence;                    
                }               
            }
            else
            {
                throw new System.ApplicationException("读取对象的时候出错");
            }
            //创建对象失败
            if (objValue == null)
            {
                throw new System.ApplicationException("不能创建"+strFullClassName+"对象");
            }
            //初始化对象
            objValue.PersistenceObject(this);
            // Popping after PersistenceObject restores the parent as the context for the caller's
            // next values.
            m_lstElement.Pop();
            return true;
        }

        /// <summary>
        /// 读整数
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="nValue"></param>
        /// <param name="nDefaultValue"></param>
        /// <returns></returns>
        private bool ReadData(string strName, ref int nValue, int nDefaultValue)
        {
            string strValue = GetCurrentElement().GetAttribute(strName);
            // GetAttribute returns an empty string for a missing attribute, so absent and empty
            // both yield the default; a non-numeric value makes int.Parse throw.
            if (strValue == "")
            {
                nValue = nDefaultValue;
                return true;
            }
            nValue = int.Parse(strValue);
            return true;
        }

        /// <summary>
        /// 读bool
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="bValue"></param>
        /// <param name="bDefaultValue"></param>
        /// <returns></returns>
        private bool ReadData(string strName, ref bool bValue, bool bDefaultValue)
        {
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == "")
            {
                bValue = bDefaultValue;
                return true;
            }
            // bool.Parse accepts "True" or "False" in any letter case, matching what bool.ToString
            // writes.
            bValue = bool.Parse(strValue);
            return true;
        }

        /// <summary>
        /// 读浮点
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="dValue"></param>
        /// <param name="dDefaultValue"></param>
        /// <returns></returns>
        private bool ReadData(string strName, ref double dValue, double dDefaultValue)
        {
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == "")
            {
                dValue = dDefaultValue;
                return true;
            }
            // Parsed with the invariant culture to match the invariant "R" format used by the
            // writer, so a value round-trips exactly whatever the machine's culture.
            dValue = double.Parse(strValue, CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// 读字符串
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <param name="strDefaultValue"></param>
        /// <returns></returns>
        private bool ReadData(string strName, ref string strValue, string strDefaultValue)
        {
            strValue = GetCurrentElement().GetAttribute(strName);
            // An attribute written as an empty string reads back as strDefaultValue, since it
            // cannot be told apart from a missing one.
            if (strValue == "")
            {
                strValue = strDefaultValue;
                return true;
            }
            return true;
        }

        /// <summary>
        /// 写一个类
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="objValue"></param>
        /// <returns></returns>
        private bool WrietData(string strName, IPersistence objValue)
        {
            #region 判断当前的元素是否有相同名称的元素
            if (objValue == null)
            {
                throw new System.SystemException("要实例化的对象为空.");
            }
            // Throws when the current element already has a child of this name.
            HaveNode(strName);
            #endregion
            // The element is filled while detached and appended to its parent only after
            // PersistenceObject returns and the stack is popped back to that parent.
            XmlElement xmlElement = m_xmlDocument.CreateElement(strName);
            xmlElement.SetAttribute("FullClassName", objValue.GetType().FullName);
            m_lstElement.Push(xmlElement);
            objValue.PersistenceObject(this);
            m_lstElement.Pop();
            GetCurrentElement().AppendChild(xmlElement);
            return true;
        }

        /// <summary>
        /// 写整数
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="nValue"></param>
        /// <returns></returns>
        private bool WrietData(string strName, int nValue)
        {
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, nValue.ToString());
            return true;
        }

        /// <summary>
        /// 写bool
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="bValue"></param>
        /// <returns></returns>
        private bool WrietData(string strName, bool bValue)
        {
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, bValue.ToString());
            return true;
        }

        /// <summary>
        /// 写浮点
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="dValue"></param>
        /// <returns></returns>
        private bool WrietData(string strName, double dValue)
        {
            HaveAttritube(strName);
            // The "R" round-trip format with the invariant culture keeps every digit and always
            // uses a dot as the decimal separator.
            GetCurrentElement().SetAttribute(strName, dValue.ToString("R", CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// 写字符串
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private bool WrietData(string strName,string strValue)
        {
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, strValue);
            return true;
        }

        /// <summary>
        /// 获取当前元素
        /// </summary>
        /// <returns></returns>
        private XmlElement GetCurrentElement()
        {
            // Peek throws InvalidOperationException on an empty stack, so registering values
            // before ReadObjectFromString or WriteObjectToString fails; a null top, from a child
            // node that is not an element, raises the ApplicationException.
            if (m_lstElement.Peek() == null)
            {
                throw new System.ApplicationException("XmlElement节点栈出错。");
            }
            return m_lstElement.Peek();
        }

        /// <summary>
        /// 是否有节点
        /// </summary>
        /// <param name="strChildName"></param>
        /// <returns></returns>
        private bool HaveNode(string strChildName)
        {
            // Duplicate names within one object throw instead of returning true; false is the only
            // value a caller ever receives.
            if (GetCurrentElement().SelectNodes(strChildName).Count != 0)
            {
                throw new System.ApplicationException("同一对象的数据名称不能重复.");
            }
            return false;
        }

        /// <summary>
        /// 是否有属性
        /// </summary>
        /// <param name="strAttritubeName"></param>
        /// <returns></returns>
        private bool HaveAttritube(string strAttritubeName)
        {
            // Same rule for attributes: a second value under one name in the same object throws.
            if (GetCurrentElement().HasAttribute(strAttritubeName))
            {
                throw new System.ApplicationException("同一对象的数据名称不能重复");
            }
            return false;
        }
        #endregion

        //私有变量
        private XmlDocument m_xmlDocument;
        private Stack<XmlElement> m_lstElement;
        /// <summary>
        /// Set only by ReadObjectFromString and WriteObjectToString; every RegisterPersistence
        /// overload branches on it.
        /// </summary>
        private SteamOpenMode m_OpenMode;
    }
}
