/*
 * Exposes the ID, editor ID, brand ID, value and display name of one property editor value item,
 * reading and writing each straight through a CPropEditorValueItemEntity. Constructors either
 * create a new entity or take a given one, then fill its fields.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// 属性编辑器实体类接口实现。
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CPropEditorValueItem : IPropEditorValueItem
	{
        private CPropEditorValueItemEntity m_EntityItem;
        //属性编辑器数值ID
        public string ID
        {
            get { return m_EntityItem.ID; } 
            set {m_EntityItem.ID=value;}
        }

        //属性编辑器ID
        public string EditorID
        {
            get { return m_EntityItem.EditorID; } 
            set {m_EntityItem.EditorID=value;}
        }

        //品牌ID
        public string BrandID
        {
            get { return m_EntityItem.BrandID; } 
            set {m_EntityItem.BrandID=value;}
        }

        //属性值
        public string Value
        {
            get { return m_EntityItem.Value; } 
            set {m_EntityItem.Value=value;}
        }

        //属性显示名
        public string DisplayName
        {
            get { return m_EntityItem.DisplayName; } 
            set {m_EntityItem.DisplayName=value;}
        }

		public CPropEditorValueItem()
		{
			m_EntityItem = new CPropEditorValueItemEntity();
		}

        public CPropEditorValueItem(string AItemID, string ABrandID,string AEditorID)
			:this()
		{
            // Value and DisplayName are not set here and keep whatever the new entity starts with.
            ID = AItemID;
            EditorID = AEditorID;
            BrandID = ABrandID;
		}

        //构造val
        public CPropEditorValueItem(string AItemID, string ABrandID, string AEditorID,string AValue, string ADisplayName)
            : this()
        {
            ID = AItemID;
            EditorID = AEditorID;
            BrandID = ABrandID;
            Value = AValue;
            DisplayName = ADisplayName;
        }
		
		public CPropEditorValueItem(string AItemID, string ABrandID, string AEditorID, string AValue, string ADisplayName, CPropEditorValueItemEntity AEntityItem)
		{
			// The given entity is stored first, then its five fields are set from the arguments,
			// replacing what it held.
			SetEntityItem(AEntityItem);

            ID = AItemID;
            EditorID = AEditorID;
            BrandID = ABrandID;
            Value = AValue;
            DisplayName = ADisplayName;
		}

        private void SetEntityItem(CPropEditorValueItemEntity AEntityItem)
		{
			m_EntityItem = AEntityItem;
		}

		internal CPropEditorValueItemEntity GetEntityItem()
		{
			// Returns the entity that every property of this object reads and writes.
			return m_EntityItem;
		}
	}
}
