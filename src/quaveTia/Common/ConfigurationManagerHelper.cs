/*
 * Reads and writes appSettings-style key/value entries, either in the running executable's
 * configuration through ConfigurationManager or in a named file through ExeConfigurationFileMap or
 * direct XmlDocument editing. The static readers turn any failure into a sentinel instead of
 * throwing: "-99" for a value, null for a key array. SaveConfig updates the value attribute of a
 * matching add element and falls back to AddAppSetNode to append a new one. The instance methods
 * work together: SaveConfigNode loads a file with Load, finds or creates an element path with
 * GetAppNode (which uses GetChildNode), passes that node to the overridable SaveNode, then saves.
 */
using System;
using System.Configuration;
using System.Xml;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{	
	/// <summary>
    /// Helper class for reading values from configuration files.
	/// </summary>
	[Serializable()]
	[ClassInterface(ClassInterfaceType.None)]
	public class ConfigurationManagerHelper:MarshalByRefObject
	{			
		/// <summary>
		/// 读取执行文件的配置文件的节点内容
		/// </summary>
		/// <param AppSettingsElementName="pKey"></param>
		/// <returns></returns>
		public static string GetAppSettingsValue(string pKey)
		{
			string RetValue="";
			try
			{
				// A missing key makes the indexer return null and ToString throw, so "-99" covers
				// both a missing key and any configuration error.
				RetValue =ConfigurationManager.AppSettings[pKey].ToString();							
			}
			catch
			{
				RetValue ="-99";
			}
			return RetValue;
		}
		public static string GetAppSettingsValue(string pFileName,string pKey)
		{
			string RetValue="";
			try
			{
				// The named file is opened as if it were an executable's configuration, so any
				// path to a config-format file works; a missing key leaves Settings[pKey] null and
				// .Value throws, giving "-99".
				ExeConfigurationFileMap lMap = new ExeConfigurationFileMap();
				lMap.ExeConfigFilename = pFileName;
				System.Configuration.Configuration lConfig=
				    ConfigurationManager.OpenMappedExeConfiguration(lMap, ConfigurationUserLevel.None);
				RetValue=lConfig.AppSettings.Settings[pKey].Value ;															
			}
			catch
			{
				RetValue ="-99";
			}
			return RetValue;
		}

		/// <summary>
		/// 读取执行文件的配置文件的节点内容
		/// </summary>
		/// <returns></returns>
		public static string[] GetAppSettingsKeys()
		{
			string[] RetValue=null;
			try
			{
				// AllKeys lists the keys in the running executable's appSettings; a failure
				// returns null rather than an empty array.
				RetValue =ConfigurationManager.AppSettings.AllKeys;							
			}
			catch
			{
				RetValue =null;
			}
			return RetValue;
		}
		public static string[] GetAppSettingsKeys(string pFileName)
		{
			string[] RetValue=null;
			try
			{
				ExeConfigurationFileMap lMap = new ExeConfigurationFileMap();
				lMap.ExeConfigFilename = pFileName;
				System.Configuration.Configuration lConfig=
				    ConfigurationManager.OpenMappedExeConfiguration(lMap, ConfigurationUserLevel.None);
				// Same as the parameterless overload but for the named file; callers must handle a
				// null result as well as an empty one.
				RetValue=lConfig.AppSettings.Settings.AllKeys ;					
			}
			catch
			{
				RetValue =null;
			}
			return RetValue;
		}
		public static string GetConnectionStringsValue(string pFileName,string pKey)
		{
			string RetValue="";
			return RetValue;
		}

		/// <summary>
		/// 写入配置文件，
		/// 并且不用重新启动应用程序时，
		/// 可以立即生效ConfigurationSaveMode.Minimal
		/// </summary>
		/// <param AppSettingsElementName="NodeName"></param>
		/// <param AppSettingsElementName="strKey"></param>
		/// <param AppSettingsElementName="strValue"></param>
		/// <returns></returns>
		public static bool AddConfigNode(string NodeName,string strKey,string strValue,string strFileName)
		{
			bool RetValue;
			try
			{
				// Registers a new ConfigSectionData under NodeName carrying key and value, so the
				// saved file gains a section declaration and an element with those two attributes;
				// any exception from opening, adding or saving yields false.
				ExeConfigurationFileMap lMap = new ExeConfigurationFileMap();
				lMap.ExeConfigFilename = strFileName;
				Configuration lConfig=
					ConfigurationManager.OpenMappedExeConfiguration(lMap, ConfigurationUserLevel.None);
				ConfigSectionData lSection = new ConfigSectionData();
				lSection.key = strKey;
				lSection.value = strValue ;
				lConfig.Sections.Add(NodeName,lSection);
				//只保存被修改节点的配置节，如果其他配置节被修改，抛出异常
				lConfig.Save(ConfigurationSaveMode.Minimal);				
				RetValue =true;
			}
			catch
			{
				RetValue =false;
			}
			return RetValue;
		}

		public static void SaveConfig(string strKey,string strValue,string ConfigFileName)
		{
			// Unlike the other helpers, this method has no try block, so load and save exceptions
			// reach the caller.
			XmlDocument doc = new XmlDocument();
			
			string fileUrl = ConfigFileName;								
			doc.Load(fileUrl);
			// GetElementsByTagName searches the whole document, so an add element with a matching
			// key in any section, not only appSettings, is the one updated; the loop stops at the
			// first match.
			XmlNodeList nodes= doc.GetElementsByTagName("add");
			bool bIsFind=false;
			for(int i=0;i<nodes.Count;i++)
			{
				XmlAttribute attr=nodes[i].Attributes["key"];
				if(attr != null && attr.Value == strKey)
				{
					attr=nodes[i].Attributes["value"];
					attr.Value=strValue;
					bIsFind  = true;
					break;
				}
			}
			// The file is written here only when a match was found; otherwise AddAppSetNode
			// reloads the file from disk and appends a new entry.
			if(bIsFind )
				doc.Save(fileUrl); 

			else
			{
				AddAppSetNode(strKey,strValue,ConfigFileName);
			}
		}
		/// <summary>
		/// 设置配置文件信息
		/// </summary>
		/// <param AppSettingsElementName="strKey"></param>
		/// <param AppSettingsElementName="strValue"></param>
		/// <param AppSettingsElementName="strFileName"></param>
		/// <returns></returns>
		public static bool AddAppSetNode(string strKey,string strValue,string strFileName)
		{
			bool RetValue;
			try
			{
				// It appends without checking for an existing key, so calling it directly with a
				// key already present produces a duplicate add element; SaveConfig only calls it
				// after finding no match.
				XmlDocument doc = new XmlDocument();
				doc.Load(strFileName);
				XmlNodeList parentNode =doc.DocumentElement.ChildNodes;
				XmlElement element=doc.CreateElement("add");
				// SelectSingleNode with a bare name looks only among direct children of the root
				// element; if none exists, a new appSettings element is appended at the end of the
				// root. Example: "<configuration/>" with key "a" and value "1" becomes
				// <configuration><appSettings><add key="a" value="1"
				// /></appSettings></configuration>.
				XmlElement root=(XmlElement) doc.DocumentElement.SelectSingleNode("appSettings");
				if(root == null)
				{
					root = doc.CreateElement("appSettings");
					doc.DocumentElement.AppendChild(root);
				}
				root.AppendChild (element);
				XmlAttribute key =doc.CreateAttribute("key");
				key.Value =strKey;
				XmlAttribute value =doc.CreateAttribute("value");
				value.Value =strValue;
				element.SetAttributeNode(key);
				element.SetAttributeNode(value);
				doc.Save(strFileName);
				RetValue =true;
			}
			catch
			{
				RetValue=false;
			}
			return RetValue;
		}
		private static bool AddAppSetNode1(string strKey,string strValue,string strFileName)
		{
			bool RetValue=false;
			Hashtable keyValues = new Hashtable();
			string Key=string.Empty ;
			string Value=string.Empty ;
			try
			{
				// Collects the key and value of every element named add into a Hashtable, adds the
				// new pair only if its key is absent, then rewrites the whole file as
				// configuration/appSettings holding just those pairs, so any other content of the
				// file is not written back.
				XmlTextReader xmlReader = new XmlTextReader(strFileName);
				xmlReader.WhitespaceHandling=WhitespaceHandling.None ;
        
				while(xmlReader.Read())
				{
					if(xmlReader.Name.Trim().Equals("add"))
					{
						xmlReader.MoveToAttribute("key");
						Key=xmlReader.Value ;
						xmlReader.MoveToAttribute("value");
						Value=xmlReader.Value ;
						// Hashtable.Add throws on a repeated key, so two add elements with the
						// same key make the method return false.
						keyValues.Add(Key ,Value);
						xmlReader.MoveToElement();
					}	
				}
				xmlReader.Close();
        
				if(!keyValues.Contains(strKey))
				{
					keyValues.Add(strKey ,strValue);
				}
    
				XmlTextWriter  xmlWriter = new XmlTextWriter(strFileName, System.Text.Encoding.Default);
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("configuration");
				xmlWriter.WriteStartElement("appSettings");
				
				ICollection k = keyValues.Keys;
  
				// Hashtable enumeration order is not insertion order, so the rewritten entries can
				// appear in a different order than in the source file.
				foreach(object key in k)
				{
					xmlWriter.WriteStartElement("add");
					xmlWriter.WriteStartAttribute("key", string.Empty);
					// WriteRaw emits the text without escaping, so keys and values are written
					// exactly as stored.
					xmlWriter.WriteRaw(key.ToString());
					xmlWriter.WriteEndAttribute();
					xmlWriter.WriteStartAttribute("value", string.Empty);
					xmlWriter.WriteRaw(keyValues[key].ToString());
					xmlWriter.WriteEndAttribute();
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.Flush();
				xmlWriter.Close();
				RetValue =true;
			}
			catch
			{
				RetValue =false;
			}
			return RetValue  ;
		}

		/// <summary>
		/// 将修改后的配置文件中的节保存到原来的配置文件中。
		/// </summary>
		/// <param AppSettingsElementName="AConfigFileName"></param>
		public void SaveConfigNode(string AConfigFileName, string AConfigPath)
		{
			// Load yields an empty document for a missing file; GetAppNode then creates the path's
			// first segment as the document element, so even with the base SaveNode, which does
			// nothing, the path elements are created and saved.
			XmlDocument doc = Load(AConfigFileName);
			XmlNode node = GetAppNode(doc, AConfigPath);
			SaveNode(doc, node);
			doc.Save(AConfigFileName);  
		}

		/// <summary>
		/// 保存配置文件中修改后的节
		/// </summary>
		/// <param AppSettingsElementName="ADoc"></param>
		/// <param AppSettingsElementName="ANode"></param>
		public virtual void SaveNode(XmlDocument ADoc, XmlNode ANode)
		{
		}
		
		/// <summary>
		/// 读取配置文件
		/// </summary>
		/// <param AppSettingsElementName="AConfigFileName"></param>
		/// <returns></returns>
		public XmlDocument Load(string AConfigFileName)
		{
			if(!File.Exists(AConfigFileName))
			{
				return new XmlDocument();
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(AConfigFileName);
			return doc;
		}

		/// <summary>
		/// 通过配置路径读取配置文件中的配置内容
		/// </summary>
		/// <param AppSettingsElementName="AParentNode"></param>
		/// <param AppSettingsElementName="AConfigPath"></param>
		/// <returns></returns>
		public XmlNode GetAppNode(XmlNode AParentNode, string AConfigPath)
		{
			XmlNode result = null;
			// Finds or creates the first backslash-separated segment under AParentNode, then
			// recurses with the rest of the path. Example: under a configuration element,
			// "appSettings\db" finds or creates appSettings, recurses with "db" and returns that
			// child. A null parent or an empty split returns AParentNode unchanged.
			string[] tmpArr = CCommonOperation.CustomSplit(AConfigPath, @"\");
			if(AParentNode != null && tmpArr.Length>0)
			{				
				// OwnerDocument is null when AParentNode is the XmlDocument itself, so the cast
				// supplies the document needed for CreateElement.
				XmlDocument doc = AParentNode.OwnerDocument;
				if(doc == null)
					doc = AParentNode as XmlDocument;
				XmlNode tmpNode;
				if(AParentNode.HasChildNodes)
				{
					tmpNode = GetChildNode(AParentNode, tmpArr[0]);
					if(tmpNode == null)
					{
						tmpNode = doc.CreateElement(tmpArr[0]);
						AParentNode.AppendChild(tmpNode);
					}
				}
				else
				{
					tmpNode = doc.CreateElement(tmpArr[0]);
					AParentNode.AppendChild(tmpNode); 
				}

				if(tmpArr.Length>1)
				{
					// The remainder is cut from AConfigPath after its first backslash, so it lines
					// up with tmpArr[0] only when the first segment ends at that backslash.
					int index = AConfigPath.IndexOf(@"\")+1;
					string tmpStr = AConfigPath.Substring(index);
					result = GetAppNode(tmpNode, tmpStr);
				}
				else
					result = tmpNode; 
			}
			else
				result = AParentNode;
			return result;
		}

		/// <summary>
		/// 读取节点的子节点
		/// </summary>
		/// <param AppSettingsElementName="AParentNode"></param>
		/// <param AppSettingsElementName="ANodeName"></param>
		/// <returns></returns>
		public System.Xml.XmlNode GetChildNode(System.Xml.XmlNode AParentNode, string ANodeName)
		{
			System.Xml.XmlNode result = null;
			if(AParentNode != null && AParentNode.HasChildNodes)
			{
				// Walks siblings from FirstChild for at most ChildNodes.Count steps and returns
				// the first whose name matches by CCommonOperation.StringEquals, or null when
				// nothing matches or the parent is null or childless.
				XmlNode tmpNode = AParentNode.FirstChild;
				for(int i=0; i<AParentNode.ChildNodes.Count; i++)
				{
					if(CCommonOperation.StringEquals(tmpNode.Name, ANodeName))
					{
						result = tmpNode;
						break;
					}
					tmpNode = tmpNode.NextSibling;
				}
			}
			return result; 
		}
	}

	/// <summary>
	/// 获取，添加配置文件内容中的自定义节点内容
	/// </summary>
	public class ConfigSectionData:ConfigurationSection
	{		
		/// <summary>
		/// Each property is stored in ConfigurationSection's property bag through the base indexer,
		/// and the ConfigurationProperty attributes map it to an attribute named key or value on
		/// the section's element.
		/// </summary>
		[ConfigurationProperty("key")]
		public string key
		{
			get{return (string)base["key"];}
			set{base["key"]=value; }
		}

		[ConfigurationProperty("value")]
		public string value
		{
			get{return (string)base["value"];}
			set{base["value"]=value; }
		}
	}
}
