/*
 * Models an expert-system query made of an ordered list of name/argument facts and a string
 * attribute bag. The typed properties (name, brand, bound part definition, template, colour) are
 * thin wrappers over the attribute bag, keyed by CFactsQueryAttributeNameDictionary. Facts can be
 * added by name and argument or as objects, checked for case-insensitive duplicates, removed, and
 * flattened into a "name=arg;name=arg" string. Assign copies only the binding attributes from
 * another query. The two structs hold the attribute keys and the XML node names and tags.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using quaveTia.Common;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Common.ExpertSystem
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CBrandFact : CBaseManager, IBrandFact
    {

        /// <summary>
        /// Insertion order is kept; both the indexer and Facts() follow it.
        /// </summary>
        List<IFactItem> m_Facts = new List<IFactItem>();
        /// <summary>
        /// Version lives in its own field, not in Atributes, so Assign and the attribute bag do not
        /// carry it.
        /// </summary>
        string m_Version = string.Empty;

        IStringAttributeList m_Atributes;
        public IStringAttributeList Atributes
        {
            get
            {
                if (m_Atributes == null)
                {
                    // Created on first access; the capacity of 6 is only an initial Hashtable
                    // size, and more keys still fit.
                    m_Atributes = new CStringAttributeList(6);
                }
                return m_Atributes;
            }
        }
        public string Version
        {
            get
            {
                return m_Version;
            }
            set
            {
                m_Version = value;
            }
        }
        public string Name
        {
            get
            {
                // A key that was never set gives string.Empty through CStringAttributeList, not
                // null.
                return Atributes[CFactsQueryAttributeNameDictionary.QueryName];
            }
            set
            {
                Atributes[CFactsQueryAttributeNameDictionary.QueryName] = value;
            }
        }
        public string BrandID
        {
            get
            {
                return Atributes[CFactsQueryAttributeNameDictionary.BrandID];
            }
            set
            {
                Atributes[CFactsQueryAttributeNameDictionary.BrandID] = value;
            }
        }
        public string BindPartdefineID
        {
            get
            {
                return Atributes[CFactsQueryAttributeNameDictionary.BindPartdefineId];

            }
            set
            {
                Atributes[CFactsQueryAttributeNameDictionary.BindPartdefineId] = value;

            }
        }
        public string BindPartTemplateID 
        { 
            get
            {
                return Atributes[CFactsQueryAttributeNameDictionary.BindTemplateId];

            }
            set
            {
                Atributes[CFactsQueryAttributeNameDictionary.BindTemplateId] = value;
            }
        }
        public string BindColorCode
        {
            get
            {
                return Atributes[CFactsQueryAttributeNameDictionary.Color];

            }
            set
            {
                Atributes[CFactsQueryAttributeNameDictionary.Color] = value;

            }
        }

        public int FactCount
        {
            get
            {
                return m_Facts.Count;
            }
        }
        public IFactItem this[int AIndex]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (AIndex >= 0 && AIndex < m_Facts.Count)
                {
                    return m_Facts[AIndex];
                }
                return null;
            }
        }
        
        public IFactItem AddFact(string AName, string AArg)
        {
            // The ID comes from the current count, not a running counter. With facts 1, 2 and 3,
            // removing one and then adding again gives a new fact with ID 3.
            FactItem LFactItem = new FactItem((long)(m_Facts.Count + 1), AName, AArg);
            m_Facts.Add(LFactItem);
            return LFactItem;
        }

        /// <summary>
        /// Adds the object as given, with no duplicate check and no ID assignment.
        /// </summary>
        public void Add(IFactItem AFactItem)
        {
            m_Facts.Add(AFactItem);
        }

        /// <summary>
        /// 是否存在同名的变量
        /// </summary>
        /// <param name="AExceptFactItem">除外变量，如果等于此变量，则忽略</param>
        public bool CheckFactIsExist(IFactItem AExceptFactItem, string AName, string AArg)
        {
            // The loop casts each item to FactItem, so an IFactItem of another type in the list
            // throws InvalidCastException. The excluded item is matched by reference, so a fact
            // being edited is not counted as its own duplicate.
            foreach (FactItem LFactItem in m_Facts)
            {
                if (LFactItem == AExceptFactItem)
                    continue;
                if (LFactItem.Name.Equals(AName, StringComparison.OrdinalIgnoreCase) &&
                    LFactItem.Arg.Equals(AArg, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public bool RemoveFact(IFactItem AFactItem)
        {
            // Returns true only when the item was in the list; only the first occurrence is
            // removed.
            return (m_Facts.Contains(AFactItem) && m_Facts.Remove(AFactItem));
        }


        /// <summary>
        /// For facts (a,1) and (b,2) this gives "a=1;b=2"; with no facts it gives string.Empty.
        /// </summary>
        public string Facts()
        {
            string strFacts = string.Empty;
            foreach (IFactItem LFactItem in m_Facts)
            {
                if (strFacts != string.Empty)
                {
                    strFacts += ";";
                }
                strFacts += LFactItem.Name + "=" + LFactItem.Arg;
            }
            return strFacts;
        }

        /// <summary>
        /// Copies only the part definition, template, colour and insert attributes; the name,
        /// brand, version and facts of this query stay as they were.
        /// </summary>
        public void Assign(IBrandFact ARuleQuery)
        {
            this.Atributes[CFactsQueryAttributeNameDictionary.BindPartdefineId] = ARuleQuery.Atributes[CFactsQueryAttributeNameDictionary.BindPartdefineId];
            this.Atributes[CFactsQueryAttributeNameDictionary.BindTemplateId]= ARuleQuery.Atributes[CFactsQueryAttributeNameDictionary.BindTemplateId];
            this.Atributes[CFactsQueryAttributeNameDictionary.Color] = ARuleQuery.Atributes[CFactsQueryAttributeNameDictionary.Color];
            this.Atributes[CFactsQueryAttributeNameDictionary.IsInsert] = ARuleQuery.Atributes[CFactsQueryAttributeNameDictionary.IsInsert];
            
        }
    }

    /// <summary>
    /// Static string keys used to index the Atributes bag.
    /// </summary>
    public struct CFactsQueryAttributeNameDictionary
    {
        //version 已经在CBrandFact中定义了
        public static string QueryName = "name";
        public static string BrandID = "brandid";
        public static string BindPartdefineId = "bind_partdefine_id";
        public static string BindTemplateId = "bind_template_id";
        public static string Color = "color";
        /// <summary>
        /// This key has no typed property here; it is reached only through Atributes and Assign.
        /// </summary>
        public static string IsInsert = "insert";

        //节点为文本
        public static string Facts = "facts";
    }

    /// <summary>
    /// Names and literal tags for the expert XML. The begin tag fixes version 2.0, and
    /// QueryNodeBeginTag is a self-closing format string whose {0} takes the attribute text.
    /// </summary>
    internal struct CFactsNodeNameDictionary 
    {
        internal static string ExpertNodeName = "expert";
        internal static string ExpertNodeBeginTag = "<expert version=\"2.0\">";
        internal static string ExpertNodeEndTag = "</expert>";
        internal static string QueryNodeName = "query";
        internal static string QueryNodeBeginTag = "<query {0}/>";
        internal static string QueryNodeEndTag = "</query>";
        //quuery节点的属性
        internal static string Color = "color";
        internal static string IsInsert = "insert";

        //facts节点为文本节点
        internal static string Facts = "facts";
    }
}
