/*
 * Holds a part's properties in one ArrayList and finds them by name with a linear scan that stops
 * at the first entry whose NameEquals accepts the name, so with duplicate names the earliest entry
 * wins. The typed Add overloads reuse an existing entry of that name and create a string, number
 * or boolean property only when none exists. The SafeSetValue and SafeGetValue overloads return
 * false for a missing name, but some of them still throw through ShowTypeWarning when the property
 * has another type. FixedReference links reference properties to their targets and has to run
 * after every property has been added.
 */
using System.Collections;
using System;

namespace Albelia.PartPlatform.Common.PartModel
{
	[Serializable]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CPartPropertyList : IPartPropertyList
	{
		#region 字段

		/// <summary>
		/// Stores the properties in insertion order; Find, FindIndex, Items and the enumerator cast
		/// every entry to CPartProperty, so anything added must be one.
		/// </summary>
		private ArrayList m_Items;

		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public CPartPropertyList()
		{
			this.m_Items = new ArrayList();
		}

		~CPartPropertyList()
		{ 
		}

		#endregion

		#region Property

		public int Count
		{
			get
			{
				return m_Items.Count;
			}
		}

		/// <summary>
		/// Reading a missing name yields null, the same as a property whose value is null; writing
		/// one throws instead of adding it, so new names have to go through Add.
		/// </summary>
		public object this[string AName]
		{
			get
			{
				IPartProperty prop = null;
				if (Find(AName, out prop))
				{
					return prop.Value;
				}
				return null;
			}
			set
			{
				IPartProperty prop = null;

				if (Find(AName, out prop))
				{
					prop.Value = value;
				}
				else
				{
					//Find方法不但返回属性，而且还返回是否发现
					throw new Exception("Property not exist " + AName);
				}
			}
		}

		/// <summary>
		/// 指定的属性是否发生了变化
		/// </summary>
		public bool IsModified(string AName)
		{
			// A name that is not in the list reports unmodified rather than throwing.
			IPartProperty prop = null;
			if (Find(AName, out prop))
			{
				return prop.IsModified;
			}
			return false;
		}

		#endregion

		#region Public Method

		/// <summary>
		/// 将列表清空，但不删除对象内存
		/// </summary>
		public void Clear()
		{
			m_Items.Clear();
		}

		/// <summary>
		/// Looks the name up through FindIndex and returns null when no entry has that name.
		/// </summary>
		public IPartProperty ItemByName(string AName)
		{
			CPartProperty result;
			int i = 0;
			if (FindIndex(AName, out i))
			{
				result = ((CPartProperty)m_Items[i]);
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// An index outside 0..Count-1 makes the ArrayList throw ArgumentOutOfRangeException.
		/// </summary>
		public IPartProperty Items(int AIndex)
		{
			return ((CPartProperty)m_Items[AIndex]);
		}

		/// <summary>
		/// Yields entries by index and rereads Count on each step, so items appended during
		/// enumeration are also visited.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Items.Count; i++)
			{
				yield return ((CPartProperty)m_Items[i]);
			}
			yield break;
		}

		/// <summary>
		/// If the name already exists, whatever its type, that entry is kept and its StringValue
		/// setter gets the value; only a missing name creates a CStringProperty. For example,
		/// Add("W", "600") on an existing number property W does not replace it with a string
		/// property.
		/// </summary>
		public IPartProperty Add(string AName, string AValue)
		{
			CPartProperty result = null;
			IPartProperty item = null;
			if (!Find(AName, out item))
			{
				item = new CStringProperty(AName);
				Add(item);
			}
			item.StringValue = AValue;
			result = (CPartProperty)item;
			return result;
		}

		/// <summary>
		/// Same reuse rule as the string overload: an existing entry gets NumberValue set,
		/// otherwise a CNumberProperty is created and appended.
		/// </summary>
		public IPartProperty Add(string AName, double AValue)
		{
			CPartProperty result = null;
			IPartProperty item = null;
			if (!Find(AName, out item))
			{
				item = new CNumberProperty(AName);
				Add(item);
			}
			item.NumberValue = AValue;
			result = (CPartProperty)item;
			return result;
		}

		/// <summary>
		/// Same reuse rule again: an existing entry gets BooleanValue set, otherwise a
		/// CBooleanProperty is created.
		/// </summary>
		public IPartProperty Add(string AName, bool AValue)
		{
			CPartProperty result = null;
			IPartProperty item = null;
			if (!Find(AName, out item))
			{
				item = new CBooleanProperty(AName);
				Add(item);
			}
			item.BooleanValue = AValue;
			result = (CPartProperty)item;
			return result;
		}

		/// <summary>
		/// Appends without checking the name, so a second property with an existing name is
		/// shadowed by the first one in every name lookup.
		/// </summary>
		public IPartProperty Add(IPartProperty AProp)
		{
			m_Items.Add(AProp);
			return (CPartProperty)AProp;
		}

		/// <summary>
		/// AProp is null whenever the result is false.
		/// </summary>
		public bool Find(string AName, out IPartProperty AProp)
		{
			bool result = false;
			AProp = null;
			foreach (CPartProperty item in m_Items)
			{
				if (item.NameEquals(AName))
				{
					AProp = item;
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Same scan as Find, but it returns the position, with -1 when the name is absent.
		/// </summary>
		public bool FindIndex(string AName, out int AIndex)
		{
			bool result = false;
			AIndex = -1;
			for (int i = 0; i < m_Items.Count; i++)
			{
				if (((CPartProperty)m_Items[i]).NameEquals(AName))
				{
					AIndex = i;
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// 修复部件属性的引用关系，这个方法必须在所有属性被创建完成后调用
		/// </summary>
		public void FixedReference()
		{
			IPartProperty _tempProp = null;
			for (int i = 0; i < Count; i++)
			{
				CPartProperty item = ((CPartProperty)Items(i));
				// Only CReferenceProperty entries are touched; their ReferenceName is resolved
				// with Find, so it binds to the first property of that name.
				if (item is CReferenceProperty)
				{
					if (Find(((CReferenceProperty)item).ReferenceName, out _tempProp))
					{
						// If the first property with the target name is the reference itself, for
						// example a reference named A whose ReferenceName is A, linking would
						// point it at itself, so this throws instead.
						if ((object)item == (object)_tempProp)
						{
							throw new Exception(string.Format("Can not find Reference Property Self {0}", ((CReferenceProperty)item).ReferenceName));
						}
						((CReferenceProperty)item).SetReference((CPartProperty)_tempProp);
					}
					else
					{
						// A target name missing from the list stops the pass with an exception;
						// references earlier in the list keep the links already set.
						throw new Exception(string.Format("Can not find Reference Property {0}", ((CReferenceProperty)item).ReferenceName));
					}
				}
			}
		}

		/// <summary>
		/// 显示类型安全访问异常
		/// </summary>
		private void ShowTypeWarning(string APropName, IPartProperty prop, PartPropertyType nValueType)
		{
			// The message is passed through LanguageConvert and thrown as an exception, so the
			// calling Safe method does not return normally.
			string sMessageStr = quaveTia.Common.CCommonOperation.LanguageConvert("脚本配置错误：无法将类型为" + prop.ValueType.ToString() + "的属性(" + APropName + ")转换为一个" + nValueType.ToString() + "类型。");
			throw new Exception(sMessageStr);
		}

		/// <summary>
		/// 属性安全赋值方法,用于脚本中方便地访问属性,不会发生因为属性不存在导致的异常
		/// </summary>
		public bool SafeSetValue(string APropName, string AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// Only a missing name is absorbed; an existing property that is not a string property
			// throws through ShowTypeWarning.
			if (prop != null)
			{
				if (prop.ValueType == PartPropertyType.StringProperty)
				{
					prop.StringValue = AValue;
				}
				else
				{
					ShowTypeWarning(APropName, prop, PartPropertyType.StringProperty);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// 属性安全赋值方法,用于脚本中方便地访问属性,不会发生因为属性不存在导致的异常
		/// </summary>
		public bool SafeSetValue(string APropName, double AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// Here the type test is part of the outer condition, so a property that exists but is
			// not a number returns false without throwing, unlike the string and bool overloads.
			if (prop != null && prop.ValueType == PartPropertyType.NumberProperty)
			{
				if (prop.ValueType == PartPropertyType.NumberProperty)
				{
					prop.NumberValue = AValue;
				}
				else
				{
					ShowTypeWarning(APropName, prop, PartPropertyType.NumberProperty);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// 属性安全赋值方法,用于脚本中方便地访问属性,不会发生因为属性不存在导致的异常
		/// </summary>
		public bool SafeSetValue(string APropName, bool AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// A missing name returns false; an existing non-boolean property throws.
			if (prop != null)
			{
				if (prop.ValueType == PartPropertyType.BooleanProperty)
				{
					prop.BooleanValue = AValue;
				}
				else
				{
					ShowTypeWarning(APropName, prop, PartPropertyType.BooleanProperty);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// 属性安全赋值方法,用于脚本中方便地访问属性,不会发生因为属性不存在导致的异常
		/// </summary>
		public bool SafeSetValue(string APropName, object AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// No type check here; the value is handed to the property's Value setter as it is.
			if (prop != null)
			{
				prop.Value = AValue;
				return true;
			}

			return false;
		}

		/// <summary>
		/// 属性安全取值方法,用于脚本中方便地访问属性,不会发生因为属性不存在、类型不符导致的异常
		/// </summary>
		public bool SafeGetValue(string APropName, ref string AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// Reads StringValue from a property of any type, so only a missing name is handled
			// specially, with AValue set to empty.
			if (prop != null)
			{
				AValue = prop.StringValue;
				return true;
			}

			AValue = string.Empty;

			return false;
		}

		/// <summary>
		/// 属性安全取值方法,用于脚本中方便地访问属性,不会发生因为属性不存在、类型不符导致的异常
		/// </summary>
		public bool SafeGetValue(string APropName, ref double AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// A missing name sets AValue to 0 and returns false; a property of another type
			// throws.
			if (prop != null)
			{
				if (prop.ValueType == PartPropertyType.NumberProperty)
				{
					AValue = prop.NumberValue;
				}
				else
				{
					ShowTypeWarning(APropName, prop, PartPropertyType.NumberProperty);
				}
				return true;
			}

			AValue = 0;

			return false;
		}

		/// <summary>
		/// 属性安全取值方法,用于脚本中方便地访问属性,不会发生因为属性不存在、类型不符导致的异常
		/// </summary>
		public bool SafeGetValue(string APropName, ref bool AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// A missing name sets AValue to false and returns false; a property of another type
			// throws.
			if (prop != null)
			{
				if (prop.ValueType == PartPropertyType.BooleanProperty)
				{
					AValue = prop.BooleanValue;
				}
				else
				{
					ShowTypeWarning(APropName, prop, PartPropertyType.BooleanProperty);
				}

				return true;
			}

			AValue = false;

			return false;
		}

		/// <summary>
		/// 属性安全取值方法,用于脚本中方便地访问属性,不会发生因为属性不存在、类型不符导致的异常
		/// </summary>
		public bool SafeGetValue(string APropName, ref object AValue)
		{
			IPartProperty prop = null;
			Find(APropName, out prop);

			// A missing name gives null and false, so only the return value tells absence apart
			// from a stored null.
			if (prop != null)
			{
				AValue = prop.Value;
				return true;
			}

			AValue = null;

			return false;
		}

		public void Remove(IPartProperty AProp)
		{
			// ArrayList.Remove drops the first entry equal to AProp and does nothing if there is
			// none.
			m_Items.Remove(AProp);
		}

		public void RemoveAt(int AIndex)
		{
			m_Items.RemoveAt(AIndex);
		}

		#endregion Public Method
	}
}
