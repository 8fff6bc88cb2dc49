namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Adds component columns to those of BizPartFieldDefine. TableName is hidden with new, so a
    /// reference through BizPartFieldDefine still yields T_Part.
    /// </summary>
    public class BizPartComponentFieldDefine:BizPartFieldDefine
    {
        /// <summary>
        /// 业务部件表名
        /// </summary>
        new public const string TableName = "T_Part_Component";

        /// <summary>
        /// 板材厚度
        /// </summary>
        public const string Thickness = "m_thickness";

        /// <summary>
        /// 净宽（左右移动宽）
        /// </summary>
        public const string FinalWidth = "m_final_width";

        /// <summary>
        /// 净长（前后移动长）
        /// </summary>
        public const string FinalLength = "m_final_length";

        /// <summary>
        /// 毛宽（左右移动宽）
        /// </summary>
        public const string CutWidth = "m_cut_width";

        /// <summary>
        /// 毛长（前后移动长）
        /// </summary>
        public const string CutLength = "m_cut_length";

        /// <summary>
        /// 净高（上下移动高，相对缩小高所得）
        /// </summary>
        public const string BareLength = "m_bare_length";

        /// <summary>
        /// 毛高（上下移动高，相对原形状所得）
        /// </summary>
        public const string BareWidth = "m_bare_width";

        /// <summary>
        /// 需要补左（中）边板深度 
        /// </summary>
        public const string LeftDepth = "m_left_depth";

        /// <summary>
        /// 补右边板深度
        /// </summary>
        public const string RightDepth = "m_right_depth";

        /// <summary>
        /// 需要补前后板的宽度
        /// </summary>
        public const string FrontWidth = "m_front_width";

        /// <summary>
        /// 纹理旋转方向
        /// 0（正方向）不用转
        /// 1 (顺时针)
        /// 2 (逆时针)
        /// </summary>
        public const string TextureRotation = "m_texture_rotation";

        /// <summary>
        /// 纹理旋转方向文本
        /// </summary>
        public const string TextureRotationText = "m_texture_rotation_text";

        /// <summary>
        /// 封边向文本
        /// </summary>
        public const string EdgeText = "m_edge_text";

        /// <summary>
        /// 多种孔映射关系
        /// 类似聚合型的数据类人
        /// </summary>
        public const string line_hole = "m_line_hole";   //行孔

        /// <summary>
        /// Lower-case member names are used as they stand by callers.
        /// </summary>
        public const string slot = "m_slot";              //槽

        /// <summary>
        /// edge maps to m_edge, a different column from EdgeText, which maps to m_edge_text.
        /// </summary>
        public const string edge = "m_edge";              //封边方向
    }
}
