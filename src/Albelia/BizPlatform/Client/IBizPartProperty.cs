using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// One part property. BoolValue, NumValue, StringValue and RefValue are separate slots, and
    /// ValueType is stored beside them. RowToObject loads the object from a System.Data.DataRow,
    /// and RID and SN are long.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBizPartProperty
    {
        #region 属性
        /// <summary>
        /// 布尔值
        /// </summary>
        bool BoolValue { get; set; }

           /// <summary>
        /// 品牌标识
        /// </summary>
        string BrandID { get; set; }
 
        /// <summary>
        /// 属性名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        double NumValue { get; set; }
 
        /// <summary>
        /// 零件标识
        /// </summary>
        string PartID { get; set; }
      
        /// <summary>
        /// 属性标识
        /// </summary>
        string PartPropID { get; set; }
      
        /// <summary>
        /// 公式域值
        /// </summary>
        string RefValue { get; set; }
        
        /// <summary>
        /// 记录ID号
        /// </summary>
        long RID { get; set; }
      
        /// <summary>
        /// 是否显示在ERP端订单互动Web页面上
        /// </summary>
        bool IsReadOnlyForUser { get; set; }

        /// <summary>
        /// 行对象到待定义对象
        /// </summary>
        /// <param name="AdrCurr"></param>
        void RowToObject(DataRow AdrCurr);
        /// <summary>
        /// 序号
        /// </summary>
        long SN { get; set; }
  
        /// <summary>
        /// 文本值
        /// </summary>
        string StringValue { get; set; }
     
        /// <summary>
        /// 值类型
        /// </summary>
        Albelia.PartPlatform.Common.PartPropertyType ValueType { get; set; }
        #endregion
    }
}
