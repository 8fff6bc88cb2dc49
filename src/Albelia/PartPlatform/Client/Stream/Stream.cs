/*
 * Test harness for CXMLStream: CTest saves a CTestObject with two CChildObject children to an XML
 * file and loads such a file back, reporting failures in message boxes. CTestObject and
 * CChildObject show the IPersistence pattern, where one PersistenceObject method registers each
 * field with a name and a default, and the stream decides whether the field is read or written.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace Albelia.PartPlatform.Client.Stream
{
    internal class CTest
    {
        /// <summary>
        /// 构造
        /// </summary>
        public CTest()
        {
            m_ObjectStream = new CXMLStream();
        }

        /// <summary>
        /// 测试读取XML
        /// </summary>
        public int TestLoadFromFile(string strFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // The file is loaded into a document only to obtain its markup as a string, which is
            // what the stream reads.
            xmlDoc.Load(strFilePath);
            try
            {
                // Returns -1 when the stream yields null and 1 otherwise; exceptions are shown in
                // a message box and not rethrown.
                IPersistence ojb = m_ObjectStream.ReadObjectFromString(xmlDoc.OuterXml);                
                if (ojb == null)
                {
                    MessageBox.Show("读取失败");
                    return -1;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("读取失败" + err.Message);
            }
            return 1;
        }

        /// <summary>
        /// 测试保存
        /// </summary>
        public int TestSaveToFile(string strFilePath)
        {
            //测试代码
            CTestObject lTest = new CTestObject();
            // Adds two children so the written XML contains a two-item list.
            lTest.DoSomething();

            string strObjectInfo = "";
            try
            {
                strObjectInfo = m_ObjectStream.WriteObjectToString(lTest).ToString();
                if (strObjectInfo == "")
                {
                    MessageBox.Show("保存失败");
                    return -1;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("保存失败" + err.Message);
                return -1;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // The returned string is parsed into a document so XmlDocument.Save can write it to
            // strFilePath.
            xmlDoc.LoadXml(strObjectInfo);
            xmlDoc.Save(strFilePath);
            return 1;
        }

    #region 变量

        private IStream m_ObjectStream;
    #endregion
    }


    #region 测试类
    /// <summary>
    /// 测试子对象
    /// </summary>
    [Serializable]
    internal class CChildObject : IPersistence
    {
        public CChildObject()
        {
        }

        #region IPersistence 成员

        public int PersistenceObject(IStream oStream)
        {
            try
            {
                // The same call writes m_Value or reads it back depending on the stream's mode; a
                // missing attribute reads as an empty string.
                oStream.RegisterPersistence("电脑", ref m_Value, "");
            }
            catch (Exception err)
            {
                MessageBox.Show("持久化对象CChildObject失败" + err.Message);
            }
            return 1;
        }

        #endregion

        //私有变量
        public string m_Value = "子对象";
    }

    //测试类
    [Serializable]
    internal class CTestObject : IPersistence
    {

        public CTestObject()
        {
            m_lstChildObject = new List<CChildObject>();
        }

        public int DoSomething()
        {
            CChildObject lObject = new CChildObject();
            lObject.m_Value = "测试序列化";
            m_lstChildObject.Add(lObject);
            m_lstChildObject.Add(new CChildObject());
            return 1;
        }

        #region IPersistence 成员
        public int PersistenceObject(IStream oStream)
        {
            try
            {
                // On reading, an absent attribute replaces the field with the default given here,
                // such as 1 for age instead of the initial 18.
                oStream.RegisterPersistence("age", ref m_nAge, 1);
                oStream.RegisterPersistence("name", ref m_strName, "");
                oStream.RegisterPersistence("man", ref m_bIsMan, true);
                // Written as an item-count attribute plus one element per child. On reading, items
                // are appended to the list the constructor created, and a missing item element
                // becomes the supplied new CChildObject.
                oStream.RegisterPersistence<CChildObject>("子对象", ref m_lstChildObject, new CChildObject());
                oStream.RegisterPersistence("公司", ref m_company, "测试公司");
            }
            catch (Exception err)
            {
                MessageBox.Show("持久化对象CTestObject失败" + err.Message);
            }
            return 1;
        }
        #endregion

        //测试变量
        private List<CChildObject> m_lstChildObject;
        private int m_nAge = 18;
        private string m_strName = "TestName";
        private bool m_bIsMan = true;
        private string m_company = "示例科技";
    }
    
    #endregion
}
