/*
 * Builds a tree of named property nodes from dotted paths and copies leaf values onto a part's
 * properties. GetProperty splits a path such as "Size.Width" and walks it one segment at a time,
 * reusing a child whose name matches case-insensitively or adding a new one. A call therefore
 * always returns a node and grows the tree as needed. AssignToPart later pushes the values of the
 * root's direct leaf children into matching part properties.
 */
using System;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Common.PartModel
{
    public class CPartPropertyTree : IPartPropertyTree
    {
        /// <summary>
        /// Child nodes keep their parent and a fixed name; the value is set afterwards through
        /// Value.
        /// </summary>
        public CPartPropertyTree(CPartPropertyTree AParent, string AName)
        {
            m_Parent = AParent;
            m_Name = AName;
        }

        public CPartPropertyTree()
        {
            m_Parent = null;
            m_Name = String.Empty;
        }

        CPartPropertyTree m_Parent;
        public CPartPropertyTree Parent
        {
            get { return m_Parent; }
        }

        string m_Name = String.Empty; 

        public string Name
        {
            get { return m_Name; }
        }

        object m_Value;

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Created lazily by the first GetPropNode call, so it stays null until a path is resolved
        /// through this node.
        /// </summary>
        List<CPartPropertyTree> m_ChildNodes;
        public IPartPropertyTree Items( int i)
        {
            return m_ChildNodes[i];
        }

        public int Count
        {
            get 
            {
                if (m_ChildNodes == null)
                {
                    return 0;
                }
                else
                {
                    return m_ChildNodes.Count;
                }
            }
        }

        //查找当前节点的子节点
        public CPartPropertyTree GetProperty( string APath)
        {
            // "Size.Width" gives ["Size", "Width"], and the walk starts at segment 0 on this node.
            string[] LPath = APath.Split('.');

            return GetPropNode( LPath ,0);            
        }
        /// <summary>
        /// Searches only direct children, not deeper levels, and reports the first name match
        /// regardless of case.
        /// </summary>
        public bool FindProperty(string AName, out CPartPropertyTree APropNode)
        {
            APropNode = null;

            if (String.IsNullOrEmpty(AName))
            {
                return false;
            }

            if( m_ChildNodes!=null)
            {
                foreach (CPartPropertyTree tmpNode in m_ChildNodes)
                {
                    if (tmpNode.m_Name.Equals(AName, StringComparison.OrdinalIgnoreCase))
                    {
                        APropNode = tmpNode;
                        return true;
                    }
                }                                
            }

            return false;
        }

        /// <summary>
        /// Only direct children with no children of their own are copied, and only when the part
        /// already has a property of that name. Deeper nodes and unknown names are skipped, and no
        /// property is added.
        /// </summary>
        public void AssignToPart(IPart APart)
        {
            if (m_ChildNodes == null)
            {
                return;
            }

            IPartProperty property;

            foreach (CPartPropertyTree tmpNode in m_ChildNodes)
            {
                if (tmpNode.Count == 0 && APart.Properties.Find(tmpNode.Name, out property))
                {                     
                    property.Value = tmpNode.Value;
                    ((CPartProperty)property).IsModified = false; //2009-08-14 初始化部件时无需将属性的Ismodified标志设置为True
                    property.IsPersistent = true;
                }
            }
        }


        /// <summary>
        /// Resolves APath[AIndex] under this node and recurses into the child until the last
        /// segment, whose node is returned.
        /// </summary>
        CPartPropertyTree GetPropNode(string[] APath, int AIndex)
        {
            if (AIndex >= APath.Length)
            {
                throw new Exception("AIndex out of range in Method CPropertyTreeNode.GetChildNode");
            }

            if (m_ChildNodes == null)
            {
                m_ChildNodes = new List<CPartPropertyTree>();
            }

            CPartPropertyTree LNode = null;
            // A missing segment is created here, so later calls with the same prefix reuse this
            // node.
            if (!FindProperty(APath[AIndex], out LNode))
            {
                LNode = new CPartPropertyTree(this, APath[AIndex]);
                m_ChildNodes.Add(LNode);
            }

            if (AIndex == APath.Length - 1)
            {
                return LNode;
            }
            else
            {
                return LNode.GetPropNode(APath, AIndex+1);
            }
        }
    }
}
