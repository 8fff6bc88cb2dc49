/*
 * Wraps a CPartStructItemEntity: most properties read and write straight through to it, while the
 * item also holds live parent and element part definitions and its own list of property
 * expressions. Built from an existing entity, the item rebuilds those definitions and expression
 * objects from the entity's data. Changes made through PropExpressions reach the entity only when
 * GetEntityItem copies the list back into it. ReplaceElementDefine changes the element definition
 * and the entity's element ID together, and AddPropExpression by name reuses an expression that
 * already exists instead of adding a second one.
 */
using System;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 组成零件的 项 定义类
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]   //设置生成的IDispatch类别
    public class CPartStructItem : IPartStructItem
    {
        /// <summary>
        /// 包含的基本属性的实体对象
        /// </summary>
        private CPartStructItemEntity m_EntityItem;
        /// <summary>
        /// 定义该项的父零件定义
        /// </summary>
        private IPartDefine m_ParentPart;
        /// <summary>
        /// 定义该项指向的零件定义
        /// </summary>
        private IPartDefine m_ElementPart;
        /// <summary>
        /// 表达式集合对象
        /// </summary>
        private CPropertyExpressionList m_PropExpressions;
        /// <summary>
        /// 形状定义中的零件定义服务接口
        /// </summary>
        private IPartShapeDefineService m_ShapeServ;
        
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CPartStructItem()
        {
            // Gives every new item an empty expression list and a fresh entity, so the
            // pass-through properties have an entity to read and write before anything else is
            // set.
            m_PropExpressions = new CPropertyExpressionList();
            m_EntityItem = new CPartStructItemEntity();
        }
        /// <summary>
        /// 指定三个参数的构造函数
        /// </summary>
        /// <param name="ASvc"></param>
        /// <param name="AParent"></param>
        /// <param name="AElement"></param>
        public CPartStructItem(IPartShapeDefineService  ASvc, CPartDefine AParent, CPartDefine AElement) : this()
        {
            m_ShapeServ = ASvc;
            m_ParentPart = AParent;
            m_ElementPart = AElement;
            m_PropExpressions = new CPropertyExpressionList();
            // The entity here comes from this(), so a newly composed item starts with an empty
            // existence condition and is shown by default.
            m_EntityItem.ExistCondtions = "";
            m_EntityItem.IsShow = true;
        }
        /// <summary>
        /// 指定实体对象和三个参数的构造函数
        /// </summary>
        /// <param name="ASvc"></param>
        /// <param name="AParent"></param>
        /// <param name="AElement"></param>
        /// <param name="AEntityItem"></param>
        public CPartStructItem(IPartShapeDefineService ASvc, CPartDefine AParent, CPartDefine AElement, CPartStructItemEntity AEntityItem)
        {
            // This constructor does not chain to this(), so m_EntityItem is assigned only inside
            // SetEntityItem; if AEntityItem is null, the entity stays unassigned.
            m_ShapeServ = ASvc;
            m_PropExpressions = new CPropertyExpressionList();
            // m_ShapeServ is assigned first because SetEntityItem passes it to the CPartDefine
            // objects it builds, and the new expression list gives SetEntityItem an empty list to
            // fill.
            this.SetEntityItem(AEntityItem);
            
            // These assignments run after SetEntityItem, so the parent and element passed by the
            // caller replace the definitions SetEntityItem rebuilt from the entity.
            m_ParentPart = AParent;
            m_ElementPart = AElement;
        }

        /// <summary>
        /// ID
        /// </summary>
        public long ID
        {
            get
            {
                // Like the other simple properties, this reads the current m_EntityItem, so it
                // reflects whichever entity the constructor installed.
                return this.m_EntityItem.ID;
            }
            set
            {
                this.m_EntityItem.ID = value; 
            }
        }
        /// <summary>
        /// 被包含零件的ID
        /// </summary>
        public long Element_ID
        {
            get
            {
                return this.m_EntityItem.Element_ID;
            }
            set
            {
                this.m_EntityItem.Element_ID = value;
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_EntityItem.Name;
            }
            set
            {
                this.m_EntityItem.Name = value;
            }
        }
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.m_EntityItem.DisplayName;
            }
            set
            {
                this.m_EntityItem.DisplayName = value;
            }
        }
        /// <summary>
        /// 父零件定义
        /// </summary>
        public IPartDefine ParentDefine
        {
            get
            {
                // Read-only here; the parent changes only through a constructor, and the element
                // only through a constructor or ReplaceElementDefine.
                return this.m_ParentPart;
            }
        }
        /// <summary>
        /// 被包含零件的定义
        /// </summary>
        public IPartDefine ElementDefine
        {
            get
            {
                return this.m_ElementPart;
            }
        }
        /// <summary>
        /// 存在条件
        /// </summary>
        public string ExistCondtions
        {
            get
            {
                return this.m_EntityItem.ExistCondtions;
            }
            set
            {
                this.m_EntityItem.ExistCondtions = value;
            }
        }
        /// <summary>
        /// 属性集合表达式
        /// </summary>
        public IPropertyExpressionList PropExpressions
        {
            get
            {
                // Returns the live list rather than a copy, so anything added through it is
                // written into the entity on the next GetEntityItem call.
                return m_PropExpressions;
            }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow
        {
            get
            {
                return this.m_EntityItem.IsShow;
            }
            set
            {
                this.m_EntityItem.IsShow = value;
            }
        }
        /// <summary>
        /// 是否是通配符(如果为True，则以后的项都不再考虑,只从第一项取对应的数值；如果为False，则不考虑其它)
        /// </summary>
        public bool IsWildcard
        {
            get
            {
                return this.m_EntityItem.IsWildcard;
            }
            set
            {
                this.m_EntityItem.IsWildcard = value;
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return this.m_EntityItem.Remark;
            } 
            set
            {
                this.m_EntityItem.Remark = value;
            }
        }

        public string PropName
        {
            get { return m_EntityItem.PropName; }
            set { m_EntityItem.PropName = value; }
        }

        /// <summary>
        /// 排序号
        /// </summary>
        public int Order
        {
            get { return m_EntityItem.Order; }
            set { m_EntityItem.Order = value; }
        }
        /// <summary>
        /// 是否为临时变量的一部分
        /// </summary>
        public bool IsTempVariable
        {
            get { return m_EntityItem.IsTempVariable; }
            set { m_EntityItem.IsTempVariable = value; }
        }
        /// <summary>
        /// 如果是临时变量的一部分，则此变量给出对应的名称
        /// </summary>
        public string TempVariableName
        {
            get { return m_EntityItem.TempVariableName; }
            set { m_EntityItem.TempVariableName = value; }
        }
        /// <summary>
        /// 设置零件定义的实体属性
        /// </summary>
        /// <param name="AEntityItem"></param>
        private void SetEntityItem(CPartStructItemEntity AEntityItem)
        {
            // A null entity leaves the item unchanged.
            if (AEntityItem != null)
            {
                // Each call builds new CPartDefine objects from the entity's stored definitions,
                // using the shape service set beforehand.
                m_ParentPart = new CPartDefine(m_ShapeServ,AEntityItem.ParentDefine);
                m_ElementPart = new CPartDefine(m_ShapeServ,AEntityItem.ElementDefine);
                CPropExpression propExpression = null;
                // Entries are appended to m_PropExpressions without clearing it, so the list is
                // expected to be empty at this point, as it is in the constructor.
                foreach (CPropExpressionEntity item in AEntityItem.PropExpressions)
                {
                    propExpression = new CPropExpression(item);
                    m_PropExpressions.Add(propExpression);
                }
                m_EntityItem = AEntityItem;
            }
        }
        /// <summary>
        /// 返回该实体包含关系定义的实体对象
        /// </summary>
        /// <returns></returns>
        internal CPartStructItemEntity GetEntityItem()
        {
            // The entity's expression collection is rebuilt from scratch. Each list entry is cast
            // to CPropExpression, so an entry of any other IPropExpression type raises
            // InvalidCastException here.
            m_EntityItem.PropExpressions.Clear();
            foreach (CPropExpression item in m_PropExpressions)
            {
                m_EntityItem.PropExpressions.Add(item.GetEntityItem());
            }

            return m_EntityItem;
        }
        /// <summary>
        /// 通过属性名向结构项中添加属性表达式对象
        /// </summary>
        /// <param name="APropName"></param>
        /// <returns></returns>
        public IPropExpression AddPropExpression(string APropName)
        {
            CPropExpression aPropExpression;

            int aIndex = 0;

            // If an expression with this name exists, it is returned instead of adding another;
            // two calls with the same name return the same object and leave one entry.
            if (m_PropExpressions.FindIndex(APropName,out aIndex))
            {
                aPropExpression = (CPropExpression)PropExpressions[aIndex];
            }
            else
            {
                aPropExpression = new CPropExpression(APropName);
                m_PropExpressions.Add(aPropExpression);
            }
            return aPropExpression;
        }
        /// <summary>
        /// 向结构项中添加属性表达式对象
        /// </summary>
        /// <param name="APropExpression"></param>
        /// <returns></returns>
        public bool AddPropExpression(IPropExpression APropExpression)
        {
            bool aResult = false;
            // The interface argument is cast to CPropExpression before the check. Both branches
            // set true, so the method returns true whenever it completes, whether or not an entry
            // was added.
            if (m_PropExpressions.IsExist((CPropExpression)APropExpression))
            {
                aResult = true;
            }
            else
            {
                this.m_PropExpressions.Add(APropExpression);
                aResult = true;
            }
            return aResult;
        }
        /// <summary>
        /// 替换被包含零件的定义
        /// </summary>
        /// <param name="ANewElementDefine"></param>
        /// <returns></returns>
        public bool ReplaceElementDefine(IPartDefine ANewElementDefine)
        {
            bool aResult = false;
            // The method requires both an entity and a non-null new definition; otherwise it
            // returns false and nothing changes.
            if (this.m_EntityItem != null && ANewElementDefine != null)
            {
                this.m_ElementPart = ANewElementDefine;
                // Keeps the entity's ElementPartID in step with the new definition, so the entity
                // returned by GetEntityItem carries the new ID.
                this.m_EntityItem.ElementPartID = ANewElementDefine.ID;
                aResult = true;
            }
            return aResult;
        }

    }
}
