/*
 * Keeps designer parameter settings in one XML tree with AreaParams as the root, Brand elements
 * below it and Designer elements below each brand. LoadParamsSettingInfos replaces the tree with a
 * given XML string, and ToString writes it back out. Reads and writes both look up the brand node,
 * then the designer node, and create any node that is missing. Asking for a setting therefore also
 * adds empty nodes to the tree.
 */
using System;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using Albelia.BizPlatform.Client.Interface.ProjectManager;

namespace Albelia.BizPlatform.Client.ProjectManager
{
    /// <summary>
    /// 区域参数设置管理（主要用于技术信息中心）
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CDocAreaParamsSettingParser : IDocAreaParamsSettingParser {
        #region 全局变量定义
        /// <summary>
        /// One document holds every brand, so all nodes must be created through it.
        /// </summary>
        private XmlDocument m_XmlDoc;
        private XmlNode m_RootNode;
        #endregion
        /// <summary>
        /// The AreaParams root is created and attached on first use when nothing has been loaded.
        /// After a load, the root is the loaded document element, whatever its name.
        /// </summary>
        protected XmlNode RootNode {
            get {
                if (m_RootNode == null) {
                    m_RootNode = m_XmlDoc.CreateElement("AreaParams");
                    m_XmlDoc.AppendChild(m_RootNode);
                }
                return m_RootNode;
            }
        }
        public CDocAreaParamsSettingParser() {
            m_XmlDoc = new XmlDocument();
            // Resolving external resources is turned off, so loaded XML cannot make the parser
            // fetch DTDs or entities.
            m_XmlDoc.XmlResolver = null;
        }

        public void LoadParamsSettingInfos(string AallParamsettingInfos) {
            // Null or empty input leaves the current tree unchanged. Other input replaces the
            // whole document, and malformed XML makes LoadXml throw.
            if (!string.IsNullOrEmpty(AallParamsettingInfos)) {
                AallParamsettingInfos = AallParamsettingInfos.Trim();
                m_XmlDoc.LoadXml(AallParamsettingInfos);
                m_RootNode = m_XmlDoc.DocumentElement;
            }
        }

        public string ToString() {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            // The XML declaration is written only if the document starts with one, so a tree built
            // in memory is written without it.
            settings.OmitXmlDeclaration = !(m_XmlDoc.FirstChild is XmlDeclaration);
            using (XmlWriter writer = XmlWriter.Create(memoryStream, settings)) {
                m_XmlDoc.Save(writer);
            }
            // GetBuffer can return more bytes than were written, so only the stream's Length is
            // decoded.
            return System.Text.Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }

        public void SetBrandSetting(string ABrandID, string ADesignerID, string AParamsettingInfos) {
            XmlNode brandNode = GetBrandNode(ABrandID);
            XmlNode designerNode = GetDesignerNode(brandNode, ADesignerID);

            // Setting InnerText replaces every child of the designer node with a single text node.
            designerNode.InnerText = AParamsettingInfos;
        }

        public string GetDesingerParamsSetting(string ABrandID, string ADesignerID) {
            XmlNode brandNode = GetBrandNode(ABrandID);
            XmlNode designerNode = GetDesignerNode(brandNode, ADesignerID);
            string s = designerNode.InnerText;
            // A leading "?" is dropped: "?a=1" is returned as "a=1". A designer node that was just
            // created gives an empty string.
            if (!string.IsNullOrEmpty(s) && s.StartsWith("?")) {
                s = s.Substring(1);
            }
            return s;
        }

        private XmlNode GetDesignerNode(XmlNode ABrandNode, string ADesignerID) {
            XmlNodeList ownNodes = ABrandNode.ChildNodes;
            foreach (XmlNode node in ownNodes) {
                // Each child must be an element with a DesignerID attribute; otherwise the indexer
                // yields null and the comparison throws.
                if (node.Attributes["DesignerID"].Value == ADesignerID) {
                    return node;
                }
            }

            XmlNode newDesignerNode = m_XmlDoc.CreateElement("Designer");
            ABrandNode.AppendChild(newDesignerNode);
            // A new element has no attributes, so this lookup finds nothing and the attribute is
            // always created here.
            XmlAttribute designerIDAttr = newDesignerNode.Attributes["DesignerID"];
            if (designerIDAttr == null) {
                designerIDAttr = m_XmlDoc.CreateAttribute("DesignerID");
                newDesignerNode.Attributes.Append(designerIDAttr);
            }
            designerIDAttr.Value = ADesignerID;

            return newDesignerNode;
        }

        public XmlNode GetBrandNode(string ABrandID) {
            XmlNodeList ownNodes = RootNode.ChildNodes;
            foreach (XmlNode node in ownNodes) {
                // Brand lookup is a linear scan that returns the first matching BrandID. A brand
                // ID that is not found gets a new Brand element appended, so later calls find that
                // one.
                if (node.Attributes["BrandID"].Value == ABrandID) {
                    return node;
                }
            }

            XmlNode newBrandNode = m_XmlDoc.CreateElement("Brand");
            RootNode.AppendChild(newBrandNode);
            XmlAttribute brandIDAttr = newBrandNode.Attributes["BrandID"];
            if (brandIDAttr == null) {
                brandIDAttr = m_XmlDoc.CreateAttribute("BrandID");
                newBrandNode.Attributes.Append(brandIDAttr);
            }
            brandIDAttr.Value = ABrandID;

            return newBrandNode;
        }
    }
}
