/*
 * Column-name strings shared by ID tables (index, ID, name and display name), each held in a
 * static field.
 */
using System;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 定义了编号表固定字段名
    /// </summary>
    public class IDTableFieldDefine
    {
        public static String Index = "m_index";
        public static String ID = "m_id";
        public static String Name = "m_name";
        public static String DisplayName = "m_displayname";
    }
}
