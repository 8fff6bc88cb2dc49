/*
 * Keeps INI-style settings in memory as named sections of key/value strings. LoadValues parses the
 * file named in the constructor into a dictionary of sections, each a Hashtable of string keys and
 * values. WriteString and the typed Write methods add or replace entries there, and ReadString
 * looks them up with a fallback default. Section and key lookups are case-sensitive because both
 * tables use default string equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
namespace quaveTia.Common
{
    public class CDelphiIniFile
    {
        private string m_FileName;
        Dictionary<string, Hashtable> m_SectionList = new Dictionary<string, Hashtable>();

        public CDelphiIniFile(string AFilename)
        {
            this.m_FileName = AFilename;

        }

        private Hashtable AddSection(string ASection)
        {
            Hashtable section = new Hashtable();
            try
            {
                m_SectionList.Add(ASection, section);
            }
            catch (Exception)
            {
                m_SectionList.Remove(ASection);
            }
            return section;
        }

        private void LoadValues()
        {
            using (FileStream fs = new FileStream(m_FileName, FileMode.Open))
            {
                StreamReader sr = new StreamReader(fs);
                string s;
                Hashtable Section = null;
                while (!sr.EndOfStream)
                {
                    // Each line is trimmed first, so blank lines are skipped and indented comment
                    // or header lines are still recognized.
                    s = sr.ReadLine().Trim();
                    if (!string.IsNullOrEmpty(s))
                    {
                        char[] chars = s.ToCharArray();
                        if (chars[0] != ';')
                        {
                            // A line such as "[Main]" becomes section "Main", and the key lines
                            // after it go into that section until the next header.
                            if (chars[0] == '[' && chars[chars.Length - 1] == ']')
                            {
                                string sectionName = s.Substring(1, chars.Length - 2);
                                Section = AddSection(sectionName);
                            }
                            else
                            {
                                // A line such as "Port=80" stores key "Port" with value "80" in
                                // the current section.
                                string[] vars = s.Split('=');
                                Section.Add(vars[0], vars[1]);
                            }
                        }
                    }
                }
                fs.Close();
            }
        }

        public void WriteInt(string ASection, string AIdent, int AValue)
        {
            WriteString(ASection, AIdent, (AValue).ToString());
        }

        /// <summary>
        /// bool.ToString yields "True" or "False", and ReadString returns that text unchanged.
        /// </summary>
        public void WriteBool(string ASection, string AIdent, bool AValue)
        {
            WriteString(ASection, AIdent, (AValue).ToString());
        }

        /// <summary>
        /// float.ToString uses the current culture, so the decimal separator in the stored text
        /// depends on it.
        /// </summary>
        public void WriteFloat(string ASection, string AIdent, float AValue)
        {
            WriteString(ASection, AIdent, (AValue).ToString());
        }

        /// <summary>
        /// Creates the section when it is missing, then adds or overwrites the key; only the
        /// in-memory tables change, not the file.
        /// </summary>
        public void WriteString(string ASection, string AIdent, string AValue)
        {
            Hashtable Section;
            if (m_SectionList.ContainsKey(ASection))
            {
                Section = (Hashtable)m_SectionList[ASection];
            }
            else
            {
                Section = AddSection(ASection);
            }
            if (Section.ContainsKey(AIdent))
            {
                Section[AIdent] = AValue;
            }
            else
            {
                Section.Add(AIdent, AValue);
            }
        }

        /// <summary>
        /// 获取指定的字符串
        /// </summary>
        /// <param name="ASection">节点名</param>
        /// <param name="AIdent">关键字</param>
        /// <param name="ADefaultValue">默认值</param>
        /// <returns></returns>
        public string ReadString(string ASection, string AIdent, string ADefaultValue)
        {
            // Returns ADefaultValue when either the section or the key is absent.
            if (m_SectionList.ContainsKey(ASection))
            {
                Hashtable Section = (Hashtable)m_SectionList[ASection];
                if (Section.ContainsKey(AIdent))
                {
                    return (string)Section[AIdent];
                }
            }
            return ADefaultValue;
        }
    }
}
