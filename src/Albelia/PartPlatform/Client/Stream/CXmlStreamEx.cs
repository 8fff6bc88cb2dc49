/*
 * Serialises objects that implement IPersistenceEx to XML and fills them back from XML. Scalars
 * become attributes, and nested objects become child elements tagged with their runtime class
 * name. A stack of elements tracks which object is being read or written, so nested ReadStream and
 * WriteStream calls land in the right element. Each value name gets a running number from one
 * counter that spans the whole stream, so an object must read its values in exactly the order, and
 * under the names, it wrote them. OpenStream must be called first; it resets the document and
 * counter and pushes the root element.
 */
namespace Albelia.PartPlatform.Client.Stream
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using Albelia.PartPlatform.Common.PartModel;

    /// <summary>
    /// 用Xml序列化对象的类。
    /// </summary>
    internal class CXmlStreamEx : IStreamEx
    {
        private XmlDocument m_xmlDocument;

        /// <summary>
        /// The top of the stack is the element of the object currently being read or written, with
        /// the root below it.
        /// </summary>
        private Stack<XmlElement> m_lstElement;

        private SteamOpenMode m_OpenMode;

        /// <summary>
        /// The number appended to each name. OpenStream resets it to zero, and every read and write
        /// advances it, including reads that fail.
        /// </summary>
        private int m_nID;

        /// <summary>
        /// 初始化CXmlStreamEx类的新实例。
        /// </summary>
        public CXmlStreamEx()
        {
            m_xmlDocument = new XmlDocument();
            m_lstElement = new Stack<XmlElement>();
        }

        /// <summary>
        /// 打开流。
        /// </summary>
        /// <param name="nOpenMode">SteamOpenMode值之一，指定是用存在数据填充内存对象，还是把内存对象数据写入到流中。</param>
        /// <param name="strObjectInfo">流中数据，或要保存到的文件名。</param>
        /// <returns>如果成功打开流，则返回 true，否则返回 false。</returns>
        public bool OpenStream(SteamOpenMode nOpenMode, string strObjectInfo)
        {
            m_OpenMode = nOpenMode;
            // Clearing the document and counter lets one instance be reopened for another load or
            // save.
            m_xmlDocument.RemoveAll();
            m_nID = 0;
            XmlElement xmlElement = null;
            ////判断是进行什么操作，存储还是读取操作
            if (m_OpenMode == SteamOpenMode.Load)
            {
                // In load mode the string must be XML text, not a file name; LoadXml throws on
                // malformed input.
                m_xmlDocument.LoadXml(strObjectInfo);
                xmlElement = m_xmlDocument.DocumentElement;
            }
            else
            {
                ////在文件头中加入声明的内容
                XmlDeclaration xmlDeclaration = m_xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes");
                m_xmlDocument.AppendChild(xmlDeclaration);
                ////插入整个文件的根元素Designer。
                xmlElement = m_xmlDocument.CreateElement("Designer");
                m_xmlDocument.AppendChild(xmlElement);
            }

            ////把根元素压入栈中
            m_lstElement.Push(xmlElement);
            return true;
        }

        /// <summary>
        /// 获取流中数据
        /// </summary>
        public string Stream
        {
            // Returns the whole document text, including the declaration that is added in save
            // mode.
            get { return m_xmlDocument.OuterXml; }
        }

        /// <summary>
        /// 获取带编号的数据名称。
        /// </summary>
        /// <param name="strName">数据名称。</param>
        /// <returns>带编号的数据名称。</returns>
        public string GetName(string strName)
        {
            // Example: after OpenStream, GetName("Width") gives Width1, and a following
            // GetName("Height") gives Height2.
            m_nID++;
            return strName + m_nID;
        }

        /// <summary>
        /// 读流中int类型的数据
        /// </summary>
        /// <param name="strName">要读的数据名称</param>
        /// <param name="nValue">数据内容</param>
        /// <returns>如果读取成功，则返回 true,否则返回 false。</returns>
        public bool ReadValue(string strName, ref int nValue)
        {
            strName = GetName(strName);
            string strValue = GetCurrentElement().GetAttribute(strName);
            // A missing attribute also comes back as an empty string, so both cases return false
            // and leave nValue unchanged. A non-numeric value makes int.Parse throw.
            if (strValue == string.Empty)
            {
                return false;
            }
            else
            {
                nValue = int.Parse(strValue);
                return true;
            }
        }

        /// <summary>
        /// 读流中bool类型的数据
        /// </summary>
        /// <param name="strName">要读的数据名称</param>
        /// <param name="bValue">数据内容</param>
        /// <returns>如果读取成功，则返回 true,否则返回 false。</returns>
        public bool ReadValue(string strName, ref bool bValue)
        {
            strName = GetName(strName);
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == string.Empty)
            {
                return false;
            }
            else
            {
                // Accepts only True or False, ignoring case, which is what bool.ToString writes.
                bValue = bool.Parse(strValue);
                return true;
            }
        }

        /// <summary>
        /// 读流中float类型的数据
        /// </summary>
        /// <param name="strName">要读的数据名称</param>
        /// <param name="fValue">数据内容</param>
        /// <returns>如果读取成功，则返回 true,否则返回 false。</returns>
        public bool ReadValue(string strName, ref float fValue)
        {
            strName = GetName(strName);
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == string.Empty)
            {
                return false;
            }
            else
            {
                // Parsed with the current culture, as WriteValue for float formats with the
                // current culture.
                fValue = float.Parse(strValue);
                return true;
            }
        }

        /// <summary>
        /// 读流中double类型的数据
        /// </summary>
        /// <param name="strName">要读的数据名称</param>
        /// <param name="dValue">数据内容</param>
        /// <returns>如果读取成功，则返回 true,否则返回 false。</returns>
        public bool ReadValue(string strName, ref double dValue)
        {
            strName = GetName(strName);
            string strValue = GetCurrentElement().GetAttribute(strName);
            if (strValue == string.Empty)
            {
                return false;
            }
            else
            {
                // Using the invariant culture on both read and write keeps the decimal separator
                // independent of the machine's regional settings.
                dValue = double.Parse(strValue, CultureInfo.InvariantCulture);
                return true;
            }
        }

        /// <summary>
        /// 读流中string类型的数据
        /// </summary>
        /// <param name="strName">要读的数据名称</param>
        /// <param name="strValue">数据内容</param>
        /// <returns>如果读取成功，则返回 true,否则返回 false。</returns>
        public bool ReadValue(string strName, ref string strValue)
        {
            strName = GetName(strName);
            strValue = GetCurrentElement().GetAttribute(strName);
            // An empty string that was written reads back as a failure, although strValue is still
            // set to empty.
            if (strValue == string.Empty)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读流中支持IPersistenceEx流序列化的类型数据。
        /// </summary>
        /// <param name="strName">要读的数据名称。</param>
        /// <param name="objValue">数据内容。</param>
        /// <returns>如果读取成功，则返回 true,否则返回 false。</returns>
        public bool ReadValue(string strName, ref IPersistenceEx objValue)
        {
            // The caller must supply the instance to fill; the FullClassName stored on write is
            // not used to create one.
            if (objValue == null)
            {
                throw new ApplicationException("不能在空对象中填充数据");
            }

            // The name is numbered before the lookup, so the counter advances even when no such
            // child exists, and later names stay aligned with the ones that were written.
            strName = GetName(strName);
            ////读出要读的代表对象的节点
            XmlNode xmlNode = GetCurrentElement().SelectSingleNode(strName);
            if (xmlNode == null)
            {
                return false;
            }

            // The child element becomes current while the object reads itself, and the parent is
            // current again afterwards.
            m_lstElement.Push(xmlNode as XmlElement);
            objValue.ReadStream(this);
            m_lstElement.Pop();
            return true;
        }

        /// <summary>
        /// 读流中支持IPersistenceEx流序列化的泛型数据。
        /// </summary>
        /// <typeparam name="T">一个支持IPersistenceEx流序列化的类型</typeparam>
        /// <param name="strName">要读的数据名称。</param>
        /// <param name="objValue">数据内容。</param>
        /// <returns>如果成功写入,则返回ture，否则返回false。</returns>
        /// <exception cref="System.ApplicationException">该异常的原因是objValue为空。</exception>
        public bool ReadValue<T>(string strName, ref T objValue)
            where T : IPersistenceEx
        {
            // objValue must already hold an instance. The method returns true only when the read
            // found the node and the value is non-null.
            IPersistenceEx obj = objValue as IPersistenceEx;
            bool bRead = ReadValue(strName, ref obj);
            objValue = (T)obj;
            if (bRead && objValue != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 写流中int类型的数据
        /// </summary>
        /// <param name="strName">要写的数据名称</param>
        /// <param name="nValue">数据内容</param>
        /// <returns>如果成功写入,则返回ture，否则返回false</returns>
        public bool WriteValue(string strName, int nValue)
        {
            strName = GetName(strName);
            // Throws ApplicationException if the current element already has this attribute; the
            // false return value is ignored.
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, nValue.ToString());
            return true;
        }

        /// <summary>
        /// 写流中bool类型的数据
        /// </summary>
        /// <param name="strName">要写的数据名称</param>
        /// <param name="bValue">数据内容</param>
        /// <returns>如果成功写入,则返回ture，否则返回false</returns>
        public bool WriteValue(string strName, bool bValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, bValue.ToString());
            return true;
        }

        /// <summary>
        /// 写流中float类型的数据
        /// </summary>
        /// <param name="strName">要写的数据名称</param>
        /// <param name="fValue">数据内容</param>
        /// <returns>如果成功写入,则返回ture，否则返回false</returns>
        public bool WriteValue(string strName, float fValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            // Formatted with the current culture, unlike the double overload, which uses the
            // invariant culture.
            GetCurrentElement().SetAttribute(strName, fValue.ToString());
            return true;
        }

        /// <summary>
        /// 写流中double类型的数据
        /// </summary>
        /// <param name="strName">要写的数据名称</param>
        /// <param name="dValue">数据内容</param>
        /// <returns>如果成功写入,则返回ture，否则返回false</returns>
        public bool WriteValue(string strName, double dValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            // The R format writes enough digits for the double to parse back to the same value.
            GetCurrentElement().SetAttribute(strName, dValue.ToString("R", CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// 写流中string类型的数据。
        /// </summary>
        /// <param name="strName">要写的数据名称。</param>
        /// <param name="strValue">数据内容。</param>
        /// <returns>如果成功写入,则返回ture，否则返回false</returns>
        public bool WriteValue(string strName, string strValue)
        {
            strName = GetName(strName);
            HaveAttritube(strName);
            GetCurrentElement().SetAttribute(strName, strValue);
            return true;
        }

        /// <summary>
        /// 写流中支持IPersistenceEx流序列化的类型数据。
        /// </summary>
        /// <param name="strName">要写的数据名称。</param>
        /// <param name="objValue">数据内容。</param>
        /// <returns>如果成功写入,则返回ture，否则返回false。</returns>
        /// <exception cref="System.SystemException">该异常的原因是objValue为空。</exception>
        public bool WriteValue(string strName, IPersistenceEx objValue)
        {
            if (objValue == null)
            {
                throw new SystemException("要实例化的对象为空.");
            }

            strName = GetName(strName);
            HaveNode(strName);

            // The element is filled while it is on top of the stack, and it is appended to its
            // parent only after the object has written itself, so nested children end up inside
            // it.
            XmlElement xmlElement = m_xmlDocument.CreateElement(strName);
            xmlElement.SetAttribute("FullClassName", objValue.GetType().FullName);
            m_lstElement.Push(xmlElement);
            objValue.WriteStream(this);
            m_lstElement.Pop();
            GetCurrentElement().AppendChild(xmlElement);
            return true;
        }

        /// <summary>
        /// 写流中支持IPersistenceEx流序列化的泛型数据。
        /// </summary>
        /// <typeparam name="T">一个支持IPersistenceEx流序列化的类型</typeparam>
        /// <param name="strName">要写的数据名称。</param>
        /// <param name="objValue">数据内容。</param>
        /// <returns>如果成功写入,则返回ture，否则返回false。</returns>
        public bool WriteValue<T>(string strName, T objValue)
            where T : IPersistenceEx
        {
            // A null objValue reaches the non-generic overload and throws SystemException there.
            IPersistenceEx obj = objValue as IPersistenceEx;
            return WriteValue(strName, obj);
        }

        /// <summary>
        /// 获得xmlElement栈中的栈顶，并作非空检查。
        /// </summary>
        /// <returns>非空的xmlElement</returns>
        private XmlElement GetCurrentElement()
        {
            // Peek throws InvalidOperationException if nothing has been pushed yet, that is,
            // before OpenStream. A null top, pushed when a selected node is not an element, raises
            // ApplicationException instead.
            if (m_lstElement.Peek() == null)
            {
                throw new ApplicationException("XmlElement节点栈出错。");
            }
            else
            {
                return m_lstElement.Peek();
            }
        }

        /// <summary>
        /// Rejects a second child element with the same name under the current element; whenever it
        /// returns, it returns false.
        /// </summary>
        private bool HaveNode(string strChildName)
        {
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
}
