/*
 * Holds a list of brand facts and moves it to and from an "expert" XML string. Loading reads the
 * version attribute of the expert element and hands the same reader to a version 1.0 or 2.0
 * parser. Each parser splits a facts attribute of "name=value;name=value" pairs into fact items.
 * Writing reverses this: GetNode turns one fact into a query element whose attributes carry the
 * seven query fields, and the ToString and GetQueryFacts methods wrap one or all of those elements
 * in expert tags. Add, Remove, Find and the indexer edit and read the in-memory list; loading
 * appends to it, so Clear must run first to replace it.
 */
namespace Albelia.PartPlatform.Common.ExpertSystem
{
    using quaveTia.Common;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;
    using Albelia.PartPlatform.Client;

    [ClassInterface(ClassInterfaceType.None)]
    public class CBrandFactHelper : CBaseManager, IBrandFactHelper
    {
        /// <summary>
        /// Kept in insertion order, so lookups by name return the earliest case-insensitive match.
        /// </summary>
        private List<CBrandFact> m_BrandFacts = new List<CBrandFact>();

        /// <summary>
        /// Scans the list ignoring case and returns the first fact with that name, or null when
        /// none matches.
        /// </summary>
        public IBrandFact Items(string AName)
        {
            IBrandFact fact = null;
            foreach (CBrandFact brandFact in this.m_BrandFacts)
            {
                if (brandFact.Name.Equals(AName, StringComparison.OrdinalIgnoreCase))
                {
                    fact = brandFact;
                    break;
                }
            }
            return fact;
        }

        /// <summary>
        /// Wraps at most the first fact named AName in a version 2.0 expert element; with no match
        /// the result is an empty expert element.
        /// </summary>
        public string ToString(string AName, string ABrandID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<expert version=\"2.0\">");
            foreach (CBrandFact fact in this.m_BrandFacts)
            {
                if (fact.Name.Equals(AName, StringComparison.OrdinalIgnoreCase))
                {
                    builder.Append(this.GetNode(fact));
                    break;
                }
            }
            builder.Append("</expert>");
            return builder.ToString();
        }

        /// <summary>
        /// Null input gives null; otherwise the one fact is wrapped in the expert tags from
        /// CFactsNodeNameDictionary.
        /// </summary>
        public string GetQueryFacts(IBrandFact ABrandFact)
        {
            if (ABrandFact == null)
            {
                return null;
            }
            return (CFactsNodeNameDictionary.ExpertNodeBeginTag + this.GetNode(ABrandFact) + CFactsNodeNameDictionary.ExpertNodeEndTag);
        }

        /// <summary>
        /// Serializes every fact in list order inside the expert tags; an empty list gives only the
        /// begin and end tags.
        /// </summary>
        public string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(CFactsNodeNameDictionary.ExpertNodeBeginTag);
            foreach (CBrandFact fact in this.m_BrandFacts)
            {
                builder.Append(this.GetNode(fact));
            }
            builder.Append(CFactsNodeNameDictionary.ExpertNodeEndTag);
            return builder.ToString();
        }

        /// <summary>
        /// Builds the facts attribute first: pairs are joined by ';' with no trailing separator, so
        /// facts (A,1) and (B,2) give "A=1;B=2".
        /// </summary>
        private string GetNode(IBrandFact ABrandFact)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < ABrandFact.FactCount; i++)
            {
                IFactItem item = ABrandFact[i];
                builder.Append(item.Name + "=" + item.Arg);
                if (i < (ABrandFact.FactCount - 1))
                {
                    builder.Append(";");
                }
            }
            string str = "";
            // Each value goes through EscapeAttr so quotes, ampersands and angle brackets cannot
            // break the markup; a missing value becomes null, which string.Format writes as empty.
            string format = "{0}=\"{1}\" {2}=\"{3}\" {4}=\"{5}\" {6}=\"{7}\" {8}=\"{9}\" {10}=\"{11}\" {12}=\"{13}\"";
            object[] args = new object[] { CFactsQueryAttributeNameDictionary.QueryName, EscapeAttr(ABrandFact.Atributes[CFactsQueryAttributeNameDictionary.QueryName]), CFactsQueryAttributeNameDictionary.BrandID, EscapeAttr(ABrandFact.Atributes[CFactsQueryAttributeNameDictionary.BrandID]), CFactsQueryAttributeNameDictionary.BindPartdefineId, EscapeAttr(ABrandFact.Atributes[CFactsQueryAttributeNameDictionary.BindPartdefineId]), CFactsQueryAttributeNameDictionary.BindTemplateId, EscapeAttr(ABrandFact.Atributes[CFactsQueryAttributeNameDictionary.BindTemplateId]), CFactsQueryAttributeNameDictionary.Color, EscapeAttr(ABrandFact.Atributes[CFactsQueryAttributeNameDictionary.Color]), CFactsQueryAttributeNameDictionary.IsInsert, EscapeAttr(ABrandFact.Atributes[CFactsQueryAttributeNameDictionary.IsInsert]), CFactsQueryAttributeNameDictionary.Facts, EscapeAttr(builder.ToString()) };
            str = string.Format(format, args);
            // QueryNodeBeginTag is used as a format pattern, so it must hold a {0} placeholder
            // where the attribute string goes.
            return string.Format(CFactsNodeNameDictionary.QueryNodeBeginTag, str);
        }

        private static string EscapeAttr(object AValue)
        {
            if (AValue == null)
            {
                return null;
            }
            // SecurityElement.Escape replaces <, >, &, " and ' with their XML entities.
            return System.Security.SecurityElement.Escape(AValue.ToString());
        }

        public bool LoadString(string ABrandFacts)
        {
            return this.LoadXmlData(ABrandFacts);
        }

        public void Clear()
        {
            this.m_BrandFacts.Clear();
        }

        /// <summary>
        /// Returns true or throws: a parse error from XmlReader propagates after the finally block
        /// has closed the reader and stream.
        /// </summary>
        private bool LoadXmlData(string AXmlData)
        {
            // Null, empty, or text not starting with '<' counts as a successful load of nothing
            // and leaves the list as it is.
            if ((AXmlData == null) || (AXmlData == string.Empty))
            {
                return true;
            }
            if (!AXmlData.StartsWith("<"))
            {
                return true;
            }
            bool flag = false;
            byte[] bytes = StringHelper.ToByteArray(AXmlData);
            MemoryStream input = new MemoryStream(bytes);
            XmlReader reader = XmlReader.Create(input);
            try
            {
                // This loop only looks for an expert element with attributes. The chosen parser
                // then keeps reading the same reader to the end of the input, so later elements
                // are handled by that parser. An element with an unknown version is skipped and
                // scanning goes on.
                while (reader.Read())
                {
                    if (((reader.NodeType == XmlNodeType.Element) && reader.Name.Equals("expert", StringComparison.OrdinalIgnoreCase)) && reader.HasAttributes)
                    {
                        string str = reader.GetAttribute("version");
                        if (str.Equals("1.0"))
                        {
                            this.SetBrandFactList(reader);
                        }
                        else if (str.Equals("2.0"))
                        {
                            this.SetBrandFactListV2(reader);
                        }
                    }
                }
                // Reached only after the whole document has been read without an exception.
                flag = true;
            }
            finally
            {
                input.Close();
                reader.Close();
                input.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// Version 1.0 reads brand elements, taking BrandID from id and the fact pairs from facts;
        /// Name is left unset and Version is fixed to "1.0".
        /// </summary>
        private void SetBrandFactList(XmlReader AXmlReader)
        {
            while (AXmlReader.Read())
            {
                if (((AXmlReader.NodeType == XmlNodeType.Element) && AXmlReader.Name.Equals("brand", StringComparison.OrdinalIgnoreCase)) && AXmlReader.HasAttributes)
                {
                    string attribute = AXmlReader.GetAttribute("id");
                    string factsText = AXmlReader.GetAttribute("facts");
                    string[] strArray = factsText.Split(new char[] { ';' });
                    CBrandFact item = new CBrandFact();
                    item.BrandID = attribute;
                    item.Version = "1.0";
                    foreach (string factPair in strArray)
                    {
                        // A pair must split into exactly two parts, so "A" or "A=1=2" is dropped;
                        // names and values containing '=' or ';' do not survive a round trip.
                        string[] nameValue = factPair.Split(new char[] { '=' });
                        if (nameValue.Length == 2)
                        {
                            item.AddFact(nameValue[0], nameValue[1]);
                        }
                    }
                    this.m_BrandFacts.Add(item);
                }
            }
        }

        /// <summary>
        /// Version 2.0 reads query elements and copies the six query attributes into Atributes,
        /// absent ones as null, before parsing facts the same way as 1.0.
        /// </summary>
        private void SetBrandFactListV2(XmlReader AXmlReader)
        {
            while (AXmlReader.Read())
            {
                if (((AXmlReader.NodeType == XmlNodeType.Element) && AXmlReader.Name.Equals(CFactsNodeNameDictionary.QueryNodeName, StringComparison.OrdinalIgnoreCase)) && AXmlReader.HasAttributes)
                {
                    CBrandFact item = new CBrandFact();
                    item.Atributes[CFactsQueryAttributeNameDictionary.QueryName] = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.QueryName);
                    item.Atributes[CFactsQueryAttributeNameDictionary.BrandID] = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.BrandID);
                    item.Atributes[CFactsQueryAttributeNameDictionary.BindPartdefineId] = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.BindPartdefineId);
                    item.Atributes[CFactsQueryAttributeNameDictionary.BindTemplateId] = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.BindTemplateId);
                    item.Atributes[CFactsQueryAttributeNameDictionary.Color] = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.Color);
                    item.Atributes[CFactsQueryAttributeNameDictionary.IsInsert] = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.IsInsert);
                    item.Version = "2.0";
                    string attribute = AXmlReader.GetAttribute(CFactsQueryAttributeNameDictionary.Facts);
                    string[] strArray = attribute.Split(new char[] { ';' });
                    foreach (string factPair in strArray)
                    {
                        string[] nameValue = factPair.Split(new char[] { '=' });
                        if (nameValue.Length == 2)
                        {
                            item.AddFact(nameValue[0], nameValue[1]);
                        }
                    }
                    this.m_BrandFacts.Add(item);
                }
            }
        }

        /// <summary>
        /// Adds a fact with no fact items and returns it for the caller to fill; duplicate names
        /// are allowed, and Items then returns the earlier one.
        /// </summary>
        public IBrandFact Add(string AName, string ABrandID)
        {
            CBrandFact item = new CBrandFact();
            item.Name = AName;
            item.BrandID = ABrandID;
            this.m_BrandFacts.Add(item);
            return item;
        }

        /// <summary>
        /// Uses the same pair parsing as loading. Name and BrandID are set only once a valid pair
        /// is seen, so an AFacts with no valid pair adds an item without them.
        /// </summary>
        public IBrandFact Add(string AName, string ABrandID, string AFacts)
        {
            string[] strArray = AFacts.Split(new char[] { ';' });
            CBrandFact item = new CBrandFact();
            foreach (string str in strArray)
            {
                string[] nameValue = str.Split(new char[] { '=' });
                if (nameValue.Length == 2)
                {
                    item.BrandID = ABrandID;
                    item.Name = AName;
                    item.AddFact(nameValue[0], nameValue[1]);
                }
            }
            this.m_BrandFacts.Add(item);
            return item;
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public IBrandFact this[int index]
        {
            get
            {
                if ((index >= 0) && (index < this.Count))
                {
                    return this.m_BrandFacts[index];
                }
                return null;
            }
        }

        public int Count
        {
            get { return this.m_BrandFacts.Count; }
        }

        /// <summary>
        /// The argument must be a CBrandFact or the cast throws; returns false when it is not in
        /// the list.
        /// </summary>
        public bool Remove(IBrandFact ABrandFact)
        {
            return this.m_BrandFacts.Remove((CBrandFact)ABrandFact);
        }

        /// <summary>
        /// Renames the given fact in place whether or not it belongs to this list, and always
        /// returns true.
        /// </summary>
        public bool ChangeBrandID(IBrandFact ABrandFact, string ANewName, string ANewBrandID)
        {
            bool flag = true;
            ABrandFact.Name = ANewName;
            ABrandFact.BrandID = ANewBrandID;
            return flag;
        }

        /// <summary>
        /// Both name and brand must match, ignoring case.
        /// </summary>
        private CBrandFact Find(string ABrandID, string AName)
        {
            CBrandFact item = null;
            foreach (CBrandFact brandFact in this.m_BrandFacts)
            {
                if (brandFact.Name.Equals(AName, StringComparison.OrdinalIgnoreCase) && brandFact.BrandID.Equals(ABrandID, StringComparison.OrdinalIgnoreCase))
                {
                    item = brandFact;
                    break;
                }
            }
            return item;
        }

        public CBrandFact Find(string AName)
        {
            CBrandFact item = null;
            // A null or empty name returns null without scanning.
            if (!string.IsNullOrEmpty(AName))
            {
                foreach (CBrandFact brandFact in this.m_BrandFacts)
                {
                    if (brandFact.Name.Equals(AName, StringComparison.OrdinalIgnoreCase))
                    {
                        item = brandFact;
                        break;
                    }
                }
            }
            return item;
        }

        private string GetKey(string ABrandID, string AName)
        {
            // Joins brand and name with '-', e.g. "B1" and "Door" give "B1-Door".
            return ABrandID + "-" + AName;
        }
    }
}
