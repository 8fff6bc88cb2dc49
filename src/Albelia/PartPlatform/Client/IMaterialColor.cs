using System;
using Albelia.PartPlatform.Common;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 材料颜色接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialColor
    {
        #region 方法

        /// <summary>
        /// 在材料颜色中增加一个材料
        /// </summary>
        /// <param name="ACode">材料代码</param>
        /// <param name="AThick">材料厚度</param>
        /// <returns>成功：材料，失败Null</returns>
        IMaterial AddMaterial(String ACode,  double AThick);

        /// <summary>
        /// 更新本地数据库中的材料数据
        /// </summary>
        /// <param name="AMaterial">试图保存的材料数据</param>
        /// <returns></returns>
        bool SaveMaterial(IMaterial AMaterial);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="AMaterial"></param>
        /// <returns></returns>
        bool RemoveMaterial(IMaterial AMaterial);

        /// <summary>
        /// 加载材料列表数据
        /// </summary>
        /// <returns></returns>
        bool LoadMaterialList();

        /// <summary>
        /// 根据材料代码取一材料类
        /// </summary>
        /// <param name="ACode"></param>
        /// <returns></returns>
        IMaterial GetMaterial(String ACode);

        /// <summary>
        /// 依据指定的material code，查找其是否存在
        /// </summary>
        /// <param name="ACode">材料代码</param>
        /// <param name="AMaterial">返回找到的材料</param>
        /// <returns>查找到返回True,否则False</returns>
        bool FindMatatrial(String ACode, out IMaterial  AMaterial);

        /// <summary>
        /// Yes/no check by code. FindMatatrial is the one that also returns the material.
        /// </summary>
        bool HasCode(string ACode);

        /// <summary>
        /// 设置标准材料属性
        /// </summary>
        /// <param name="AIndex"></param>
        /// <param name="AValue"></param>
        void SetMatParam(int AIndex, String AValue);

        /// <summary>
        /// 获取标准材料属性
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        String GetMatParam(int AIndex);
        #endregion


        /// <summary>
        /// Material by position, from 0 to MaterialCount − 1.
        /// </summary>
        IMaterial Materials(int AIndex);

        int MaterialCount { get; }


        #region 属性
        String Name { get; set; }
        String Code { get; set; }
        //材料贴图
        String TextureBitmap { get; set; }
        //预览图
        String PreviewBitmap { get; set; }
        //Guid ID
        String ID { get; set; }

        /// <summary>
        /// Color stored as an int. ColorFile holds the color as a file instead.
        /// </summary>
        int ColorRGB { get; set; }

        string ColorFile { get; set; }

        //标准材料属性
        String StdMatParamsName { get; set; }
        #endregion
    }
}
