using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 件属性的KEY定义类
    /// </summary>
    public static class CPartPropKeyDefine
    {
        /// <summary>
        /// 长
        /// </summary>
        public const string PropKeyXLen = "x_len";

        /// <summary>
        /// 宽
        /// </summary>
        public const string PropKeyYLen = "y_len";

        /// <summary>
        /// 高
        /// </summary>
        public const string PropKeyZLen = "z_len";

        /// <summary>
        /// 设置x坐标值
        /// </summary>
        public const string PropKeyX = "x";

        /// <summary>
        /// 设置y坐标值
        /// </summary>
        public const string PropKeyY = "y";

        /// <summary>
        /// 设置z坐标值
        /// </summary>
        public const string PropKeyZ = "z";

        /// <summary>
        /// 定义件旋转基准点X属性,已经作废
        /// </summary>
        public const string PropKeyRotateBaseX = "rotate_base_x";

        /// <summary>
        /// 定义件旋转基准点Y属性，已经作废
        /// </summary>
        public const string PropKeyRotateBaseY = "rotate_base_y";

        /// <summary>
        /// 定义件旋转基准点Z属性，已经作废
        /// </summary>
        public const string PropKeyRotateBaseZ = "rotate_base_z";

        /// <summary>
        ///  定义件旋转角度-X轴
        /// </summary>
        public const string PropKeyRotateX = "rotate_x";

        /// <summary>
        ///  定义件旋转角度-Y轴
        /// </summary>
        public const string PropKeyRotateY = "rotate_y";

        /// <summary>
        ///  定义件旋转角度-Z轴
        /// </summary>
        public const string PropKeyRotateZ = "rotate_z";
        /// <summary>
        /// 坯体旋转角度X坐标
        /// </summary>
        public const string PropKeyXAngle = "bok_x_angle";

        /// <summary>
        /// 坯体旋转角度Y坐标
        /// </summary>
        public const string PropKeyYAngle = "bok_y_angle";

        /// <summary>
        /// 坯体旋转角度Z坐标
        /// </summary>
        public const string PropKeyZAngle = "bok_z_angle";


        /// <summary>
        /// The keys in this class are const, so their values are compiled into every calling
        /// assembly, and changing a value means rebuilding those callers. The host_part and
        /// main_part keys further down are static readonly and are read at run time instead. This
        /// value ends in an underscore, unlike the complete keys around it.
        /// </summary>
        public const string BOKItemPrefix = "bok_color_";
        /// <summary>
        /// 件形体
        /// </summary>
        public const string PropKeyShape = "shape";


        /// <summary>
        /// 件材质贴图
        /// </summary>
        public const string PropKeyTextureImgFile = "color";

        /// <summary>
        /// 件材质
        /// </summary>
        public const string PropKeymaterial = "material";

        /// <summary>
        /// 丝印、贴图等组成的图片路径
        /// </summary>
        public const string PropKeyPicBlockFile = "bok";

        /// <summary>
        /// 宽度
        /// </summary>
        public const string PropKeyWidth = "width";
        /// <summary>
        /// 高度
        /// </summary>
        public const string PropKeyHeight = "height";
        /// <summary>
        /// 深度
        /// </summary>
        public const string PropKeyDepth = "depth";
        /// <summary>
        /// 名称
        /// </summary>
        public const string PropKeyPartName = "name";
       
        /// <summary>
        /// 件号
        /// </summary>
        public const string PropKeyCode = "code";
       
        /// <summary>
        /// 款式代码
        /// </summary>
        public const string PropKeyStyleCode = "style_code";

        /// <summary>
        /// 版式描述
        /// </summary>
        public const string PropKeySizespec = "sizespec";


        /// <summary>
        /// 自定义排序，小数号排在前面
        /// </summary>
        public const string PropKeyCustomSort = "custom_sort";

        /// <summary>
        /// 设计师在进行件设计时，输入的设计口诀，用逗号进行分割
        /// </summary>
        public const string PropKeyExpertFact = "expert_fact";

        /// <summary>
        /// 件距左侧边距
        /// </summary>
        public const string PropKeySpaceLeft = "space_left";
        /// <summary>
        /// 件距上侧边距
        /// </summary>
        public const string PropKeySpaceTop = "space_top";
        /// <summary>
        /// 件距右侧边距
        /// </summary>
        public const string PropKeySpaceRight = "space_right";
        /// <summary>
        /// 件距下侧边距
        /// </summary>
        public const string PropKeySpaceBottom = "space_bottom";
        /// <summary>
        /// 件与X轴的宽边距
        /// </summary>
        public const string PropKeySpaceWidth = "space_width";
        /// <summary>
        /// 件与Y轴的主边距
        /// </summary>
        public const string PropKeySpaceHeight = "space_height";


        /// <summary>
        /// "用于装饰件,指附属装饰或连接的柜子(或件)等
        /// </summary>
        public const string PropKeySpacePos = "space_pos";
        /// <summary>
        /// 把上述范围坐标分出来了，另外增加了Z轴的中间值
        /// </summary>
        public const string PropKeySpacePosX = "space_pos_x";
        /// <summary>
        /// Y and Z members of the split space position group that starts with space_pos_x.
        /// </summary>
        public const string PropKeySpacePosY = "space_pos_y";
        public const string PropKeySpacePosZ = "space_pos_z";

        /// <summary>
        /// 范围尺寸
        /// </summary>
        public const string PropKeySpaceSize = "space_size";

        /// <summary>
        /// inner_left and inner_right form a pair with no top or bottom counterpart in this class.
        /// </summary>
        public const string PropKeyInnerLeft = "inner_left";
        public const string PropKeyInnerRight = "inner_right";

        /// <summary>
        /// 左侧带
        /// </summary>
        public const string PropKeyLeftSide = "left_side";
        
        /// <summary>
        /// 右侧带
        /// </summary>
        public const string PropKeyRightSide = "right_side";
        
        /// <summary>
        /// 顶部带
        /// </summary>
        public const string PropKeyTopSide = "top_side";
        
        /// <summary>
        /// 底部带
        /// </summary>
        public const string PropKeyBottomSide = "bottom_side";
        
        /// <summary>
        /// 横档
        /// </summary>
        public const string PropKeyHorn = "horn";

        /// <summary>
        /// 竖档(旧版本带块)
        /// </summary>
        public const string PropKeyVert = "vert";

        /// <summary>
        /// 铝框柜框架使用
        /// </summary>
        public const string PropKeyDefaultPanel = "default_panel";

        /// <summary>
        /// 铝框柜框架使用
        /// </summary>
        public const string PropKeyDefaultSplitter = "defualt_divider";
        
        /// <summary>
        /// There is one frame thickness key per side. Every value ends in _thickness, although five
        /// of the member names shorten it to Thick.
        /// </summary>
        public const string PropKeyLeftFrameThick = "left_frame_thickness";
        public const string PropKeyRightFrameThick = "right_frame_thickness";
        public const string PropKeyTopFrameThick = "top_frame_thickness";
        public const string PropKeyBottomFrameThick = "bottom_frame_thickness";
        public const string PropKeyBackFrameThick = "back_frame_thickness";
        public const string PropKeyFrontFrameThickness = "front_frame_thickness";


        /// <summary>
        /// 门板厚度
        /// </summary>
        public const string PropKeyWordBoardThick = "thickness";
        /// <summary>
        /// 坯体2d
        /// </summary>
        public const string PropKeyBOK2D = "bok2d";
        /// <summary>
        /// 标注文本
        /// </summary>
        public const string PropKeyDimension = "dimension_text";

        public const string PropKeyRadii = "r";

        /// <summary>
        /// 空间内长
        /// </summary>
        public const string PropKeySpaceInnerWidth = "space_inner_width";

        /// <summary>
        /// 空间内高
        /// </summary>
        public const string PropKeySpaceInnerHeight = "space_inner_height";
        /// <summary>
        /// 空间内深
        /// </summary>
        public const string PropKeySpaceInnerDepth = "space_inner_depth";
        /// <summary>
        /// 门是否为嵌入式
        /// </summary>
        public const string PropKeyInSetDoor = "inset";
        /// <summary>
        /// 当门为嵌入式时的厚度尺寸
        /// </summary>
        public const string PropKeyInSetDoorThick = "inset_thickness";
        /// <summary>
        /// 门边际
        /// </summary>
        public const string PropKeyDoorMargin = "door_margin";
        /// <summary>
        /// 嵌门边际
        /// </summary>
        public const string PropKeyInsetDoorMargin = "inset_door_margin";
        /// <summary>
        /// 定义件左下角的位置点
        /// </summary>
        public const string PropKeySpacePosLeft = "space_pos_left";
        /// <summary>
        /// 定义件右上角的位置点
        /// </summary>
        public const string PropKeySpacePosTop = "space_pos_top";

        /// <summary>
        /// 定义打包ID
        /// </summary>
        public const string PropKeyBindPartDefineID = "part_define_id_";

        /// <summary>
        /// 是否使用了挂件
        /// </summary>
        public const string PropKeyIsUseHangingDevice = "hanging_device";

        /// <summary>
        /// 封边(作废)
        /// </summary>
        public const string PropKeyEdge = "edge";
        /// <summary>
        /// 件的总价
        /// </summary>
        public const string PropKeyPrice = "price";

        /// <summary>
        /// These four keys share the shape_repeat_ prefix. Their member names lack the PropKey
        /// prefix used elsewhere in this class.
        /// </summary>
        public const string ShapeRepeatCount = "shape_repeat_count";
        public const string ShapeRepeatDx = "shape_repeat_dx";
        public const string ShapeRepeatDy = "shape_repeat_dy";
        public const string ShapeRepeatDz = "shape_repeat_dz";

        /// <summary>
        /// 嵌入件用于存储自己挂靠在什么件上（如拉带、门铰等）
        /// </summary>
        public const string OwnerPartID = "owner_part_id";

        /// <summary>
        /// 嵌入件用于存储自己挂靠在的件上的什么组件名(如拉带、门铰等)
        /// </summary>
        public const string OwnerComponentID = "owner_component_id";

        /// <summary>
        /// 原始横坐标集合
        /// </summary>
        public static readonly string HostPartX = "host_part_x";

        /// <summary>
        /// 原始纵坐标集合
        /// </summary>
        public static readonly string HostPartY = "host_part_y";

        /// <summary>
        /// 原始高坐标集合
        /// </summary>
        public static readonly string HostPartZ = "host_part_z";

        /// <summary>
        /// 原始横宽集合
        /// </summary>
        public static readonly string HostPartXLen = "host_part_x_len";

        /// <summary>
        /// 原始高宽集合
        /// </summary>
        public static readonly string HostPartYLen = "host_part_y_len";

        /// <summary>
        /// 原始深高集合
        /// </summary>
        public static readonly string HostPartZLen = "host_part_z_len";

        /// <summary>
        /// 主件横坐标集合
        /// </summary>
        public static readonly string MainPartX = "main_part_x";

        /// <summary>
        /// 主件纵坐标集合
        /// </summary>
        public static readonly string MainPartY = "main_part_y";

        /// <summary>
        /// 主件高坐标集合
        /// </summary>
        public static readonly string MainPartZ = "main_part_z";

        /// <summary>
        /// 主件横宽集合
        /// </summary>
        public static readonly string MainPartXLen = "main_part_x_len";

        /// <summary>
        /// 主件高宽集合
        /// </summary>
        public static readonly string MainPartYLen = "main_part_y_len";

        /// <summary>
        /// 主件深高集合
        /// </summary>
        public static readonly string MainPartZLen = "main_part_z_len";
    }
}
