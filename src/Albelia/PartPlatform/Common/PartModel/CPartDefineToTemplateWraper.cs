namespace Albelia.PartPlatform.Common.PartModel
{
	/// <summary>
	/// 部件定义到部件模板的包装
	/// </summary>
	public class CPartDefineToTemplateWraper : IPartTemplate
	{
		/// <summary>
		/// Every value this template reports either comes from this definition or is fixed; the
		/// wrapper keeps no data of its own.
		/// </summary>
		private IPartDefine m_WraperPartDefine;


		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="AWraperPartDefine">需要被包装的部件定义</param>
		public CPartDefineToTemplateWraper(IPartDefine AWraperPartDefine) 
		{
			m_WraperPartDefine = AWraperPartDefine;
		}
		
		#region 实现IPartTemplate接口相关

			/// <summary>
			/// 设置或获取部件定义所属的品牌标识
			/// </summary>
			public string BrandID
			{
				set
				{
					// Assignments are ignored here and in every other setter, which keeps the
					// template read-only.
					return;
				}
				get
				{
					// The wrapper has no brand, ID, properties or preview path of its own, so
					// callers get null.
					return null;
				}

			}

			/// <summary>
			/// 设置或获取部件定义的内部标识
			/// </summary>
			public string ID
			{
				set
				{
					return;
				}
				get
				{
					return null;
				}
			}

			/// <summary>
			/// 设置或获取部件定义的编号
			/// </summary>
			public string Code
			{
				set
				{
					return;
				}
				get
				{
					return m_WraperPartDefine.Code;
				}
			}
			/// <summary>
			/// 设置或获取部件定义的名字
			/// </summary>
			public string Name
			{
				set
				{
					return;
				}
				get
				{
					return m_WraperPartDefine.Name;
				}
			}

			/// <summary>
			/// 部件属性列表
			/// </summary>
			public IPartPropertyList Properties
			{
				get
				{
					return null;
				}
			}

			/// <summary>
			/// 对应的部件定义ID
			/// </summary>
			public string PartDefineID
			{
				get
				{
					// A null definition yields null here and in CreatePart.
					if (null != m_WraperPartDefine)
					{
						return m_WraperPartDefine.ID;
					}
					else
					{
						return null;
					}
				}
			}
			/// <summary>
			/// 对应的部件定义
			/// </summary>
			public IPartDefine PartDefine
			{
				get
				{
					return m_WraperPartDefine;
				}
			}
	
			/// <summary>
			/// 设置或获取预览图片路径
			/// </summary>
			public string PreviewPath
			{
				set
				{
					return;
				}
				get
				{
					return null;
				}
			}

			/// <summary>
			/// 判断部件模板的ID是否等于指定的ID字符串
			/// 始终返回false
			/// </summary>
			/// <param name="AID">指定的ID</param>
			public bool IdEquals(string AID)
			{
				// This is always false, since the wrapper has no ID to compare against.
				return false;
			}

			/// <summary>
			/// 从本实例实体创建一个对应的部件实例
			/// </summary>
			/// <returns> 部件实例或null</returns>
			public IPart CreatePart()
			{
				if (null != m_WraperPartDefine)
				{
					return m_WraperPartDefine.CreatePart();
				}
				else
				{
					return null;
				}
			}

			/// <summary>
			/// 将模板属性绑定到部件实例上
			/// </summary>
			/// <param name="APart">部件实例</param>
			public void AssignToPart (IPart APart)
			{
				// Does nothing, because there are no template values to copy onto the part.
				return;
			}

			/// <summary>
			/// 判断模板是否已经保存到数据库，始终返回false
			/// </summary>
			public bool IsInDB ()
			{
				// The wrapper itself is never saved.
				return false;
			}


			/// <summary>
			/// 设置或获取部件定义的顺序号
			/// </summary>
			public int Order
			{
				set
				{
					return;
				}
				get
				{
					return m_WraperPartDefine.Order;
				}
			}
		#endregion
    }
}
