namespace Albelia.Common.Client.View
{
    /// <summary>
    /// Grid column indexes. Numbering starts at 1 and each later member is one higher: SN=1, RID=2,
    /// AppID=3, Hasmodule=4, NameCn=5, NameEn=6. Inserting or reordering a member shifts every
    /// later index.
    /// </summary>
    public enum AppDefineColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        AppID ,
        /// <summary>
        /// Hasmodule is 4 here, yet m_hasmodule is the sixth column CreateSchema adds. These
        /// indexes do not follow the table's column order.
        /// </summary>
        Hasmodule ,
        NameCn ,
        NameEn 
    }

    /// <summary>
    /// Indexes run from SN=1 to UsedAmount=23. For example AppID=5, MachineID=19 and
    /// MachineCode=20.
    /// </summary>
    public enum EAccountAppColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 已下载的应用标识符
        /// </summary>
        UserAppID ,
        AccountCode ,
        /// <summary>
        /// 应用标识符
        /// </summary>
        AppID ,
        /// <summary>
        /// 验证方式
        /// </summary>
        VerifyMode ,
        /// <summary>
        /// 摘要
        /// </summary>
        Summarize ,
        /// <summary>
        /// 是否已激活
        /// </summary>
        IsActivate ,
        /// <summary>
        /// 是否绑定机器
        /// </summary>
        IsBindMac ,
        AppName ,
        /// <summary>
        /// 验证串
        /// </summary>
        Sign ,
        /// <summary>
        /// 是否已经下载
        /// </summary>
        IsDownload ,
        /// <summary>
        /// 验证码
        /// </summary>
        VerifyCode ,
        /// <summary>
        /// 使用期限类型
        /// </summary>
        AvailabilityMode ,
        AvailabilityModeName ,
        /// <summary>
        /// 使用时长（天）
        /// </summary>
        Usefullife ,
        /// <summary>
        /// 时限模式开始日期
        /// </summary>
        BeginDate ,
        /// <summary>
        /// 时限模式截至日期
        /// </summary>
        EndDate ,
        /// <summary>
        /// 本应用对应的机器编码
        /// </summary>
        MachineID ,
        MachineCode ,
        /// <summary>
        /// VerifyModeName is 21, far from VerifyMode at 6, so a name column does not always sit
        /// next to its code column.
        /// </summary>
        VerifyModeName ,
        /// <summary>
        /// 使用期限类型
        /// </summary>
        Usedegree ,
        /// <summary>
        /// 充值次数
        /// </summary>
        UsedAmount 
    }

    /// <summary>
    /// Same member names as EAppBrandColName up to IsDebug=6. Here BrandID=7 and BrandName=8, so
    /// the two enums are not interchangeable.
    /// </summary>
    public enum EAccountBrandColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 是否已授权
        /// </summary>
        IsActivate ,
        /// <summary>
        /// 是否本地计算折扣
        /// </summary>
        IsLocalCalculate ,
        /// <summary>
        /// 是否显示详细横纵价
        /// </summary>
        IsDisplayDetail ,
        /// <summary>
        /// 是否调试
        /// </summary>
        IsDebug ,
        /// <summary>
        /// 品牌标识符
        /// </summary>
        BrandID ,
        BrandName 
    }

    /// <summary>
    /// Forty members, from SN=1 to Remark=40. For example AccountCode=18, BrandID=25 and
    /// AreaName=28.
    /// </summary>
    public enum EAccountColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// Status takes 2 and pushes RID to 3, where most other enums here have RID=2.
        /// </summary>
        Status ,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 有效日期起点
        /// </summary>
        Begin_Date ,
        /// <summary>
        /// 有效日期终点
        /// </summary>
        End_Date ,
        /// <summary>
        /// 邮件信箱
        /// </summary>
        UserID ,
        /// <summary>
        /// 大区
        /// </summary>
        AreaID ,
        /// <summary>
        /// 城市
        /// </summary>
        CityID ,
        /// <summary>
        /// 省份
        /// </summary>
        StateID ,
        /// <summary>
        /// 口令
        /// </summary>
        Password ,
        /// <summary>
        /// 用户类型
        /// </summary>
        UserType ,
        /// <summary>
        /// 用户组
        /// </summary>
        UserGroup ,
        /// <summary>
        /// 内部业务角色
        /// </summary>
        BizAssociatorType ,
        /// <summary>
        /// 合作伙伴角色
        /// </summary>
        PartAssociatorType ,
        /// <summary>
        /// 等级
        /// </summary>
        GradeID ,
        /// <summary>
        /// 是否已激活
        /// </summary>
        IsActivate ,
        /// <summary>
        /// 是否网络用户
        /// </summary>
        IsWebUser ,
        /// <summary>
        /// 帐户号
        /// </summary>
        AccountCode ,
        GradeName ,
        LoginName ,
        Name_cn ,
        Name_en ,
        ServerName ,
        ServerID ,
        /// <summary>
        /// 品牌标识符
        /// </summary>
        BrandID ,
        BrandName ,
        /// <summary>
        /// 是否调试
        /// </summary>
        IsDebug ,
        AreaName ,
        CityName ,
        ZoneCode ,
        Address ,
        Fax ,
        Telephone ,
        Mobilephone ,
        Linkmen ,
        Email ,
        Url ,
        WebArea ,
        /// <summary>
        /// 用户分类
        /// </summary>
        UserSort ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark 
    }

    /// <summary>
    /// Shares its first four indexes with EAccountDeviceColName (ComputerCode=4). Index 5 is
    /// HostName here but DeviceID there.
    /// </summary>
    public enum EAccountComputerColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 下载应用程序
        /// </summary>
        UserAppID ,
        ComputerCode ,
        HostName 
    }

    /// <summary>
    /// Indexes run UserAppID=3, ComputerCode=4, DeviceID=5, DeviceKey=6, DeviceValue=7,
    /// UseFrequency=8.
    /// </summary>
    public enum EAccountDeviceColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 下载应用程序
        /// </summary>
        UserAppID ,
        ComputerCode ,
        /// <summary>
        /// 设备标识符
        /// </summary>
        DeviceID ,
        /// <summary>
        /// 设备Key值
        /// </summary>
        DeviceKey ,
        /// <summary>
        /// 设备Value值
        /// </summary>
        DeviceValue ,
        /// <summary>
        /// 使用次数
        /// </summary>
        UseFrequency 
    }

    /// <summary>
    /// MachineID=3, AccountCode=4, MachineCode=5.
    /// </summary>
    public enum EAccountMacColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        MachineID ,
        AccountCode ,
        /// <summary>
        /// 机器编码
        /// </summary>
        MachineCode 
    }

    /// <summary>
    /// Has no RID member: GroupCode is 2 and CustomGroupPolicyName is 7.
    /// </summary>
    public enum EAppActivateGroupPolicyColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        GroupCode ,
        VersionCode ,
        Code ,
        GropuPolicyName ,
        Version ,
        /// <summary>
        /// 自定义Name属性
        /// </summary>
        CustomGroupPolicyName 
    }

    public enum EAppBrandColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        IsActivate ,
        /// <summary>
        /// 是否本地计算折扣
        /// </summary>
        IsLocalCalculate ,
        /// <summary>
        /// 是否显示详细横纵价
        /// </summary>
        IsDisplayDetail ,
        /// <summary>
        /// 是否调试
        /// </summary>
        IsDebug ,
        /// <summary>
        /// BrandName=7 and BrandID=8, the reverse of EAccountBrandColName.
        /// </summary>
        BrandName ,
        /// <summary>
        /// 品牌标识符
        /// </summary>
        BrandID 
    }

    /// <summary>
    /// Starts with RID=1 rather than SN, and SN is 6 here. Never assume SN is the first column;
    /// index by member name.
    /// </summary>
    public enum EAppModColName
    {
        /// <summary>
        /// 内部ID
        /// </summary>
        RID = 1,
        /// <summary>
        /// 公司应用标识符
        /// </summary>
        AppID ,
        /// <summary>
        /// 功能模块标识符
        /// </summary>
        ModuleID ,
        /// <summary>
        /// 功能模块服务ID
        /// </summary>
        ServiceID ,
        /// <summary>
        /// 是否提供验证服务
        /// </summary>
        Hascheck ,
        /// <summary>
        /// 序列号
        /// </summary>
        SN ,
        /// <summary>
        /// Uri is 7 and ServiceName 18 here, while ERemoteServiceColName has URI=14 and
        /// ServiceName=13.
        /// </summary>
        Uri ,
        ObjectType ,
        ObjectTypeName ,
        ServiceType ,
        ServiceTypeName ,
        PlatformType ,
        PlatformTypeName ,
        /// <summary>
        /// 摘要
        /// </summary>
        Summarize ,
        /// <summary>
        /// 是否授权
        /// </summary>
        IsAuthorize ,
        /// <summary>
        /// 功能模块英文名称
        /// </summary>
        NameEn ,
        /// <summary>
        /// 功能模块中文名称
        /// </summary>
        NameCn ,
        ServiceName 
    }

    /// <summary>
    /// CountryID=3 and AreaID=4 here, while ECityColName has AreaID=3 and CityID=4.
    /// </summary>
    public enum EAreaColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        CountryID ,
        AreaID ,
        Name ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark
    }

    public enum EAssGradeColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 等级ID
        /// </summary>
        GradeID ,
        /// <summary>
        /// 等级编码
        /// </summary>
        Code ,
        /// <summary>
        /// 等级名称
        /// </summary>
        Name ,
        /// <summary>
        /// 是否一般用户
        /// </summary>
        IsGeneral
    }

    public enum EAssGradeModColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 公司应用标识符
        /// </summary>
        AppID ,
        /// <summary>
        /// 功能模块标识符
        /// </summary>
        ModuleID ,
        /// <summary>
        /// 等级ID
        /// </summary>
        GradeID ,
        /// <summary>
        /// AppID=3 and ModuleID=4 here, one higher than in EAppModColName, where they are 2 and 3.
        /// </summary>
        AppName ,
        ModNameEn ,
        ModNameCn ,
        /// <summary>
        /// 摘要
        /// </summary>
        Summarize
    }

    public enum EBizTypeColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 业务类型ID
        /// </summary>
        BizTypeID ,
        /// <summary>
        /// 业务类型Key
        /// </summary>
        Key ,
        /// <summary>
        /// 业务类型组名称
        /// </summary>
        Name ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark
    }

    public enum EBrandColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 品牌标识符
        /// </summary>
        BrandID ,
        Name_En ,
        Name_Cn 
    }

    public enum ECityColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        AreaID ,
        CityID ,
        Name ,
        /// <summary>
        /// 邮政编码
        /// </summary>
        ZoneCode ,
        /// <summary>
        /// 邮政编码
        /// </summary>
        Postalcode ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark 
    }

    public enum EDeptPostDefineColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 组织机构编码
        /// </summary>
        OrganCode ,
        /// <summary>
        /// 部门编码
        /// </summary>
        DepartmentCode ,
        /// <summary>
        /// 职位编码
        /// </summary>
        PostCode ,
        Name ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark 
    }

    public enum EEmployeeDefineColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 组织机构编码
        /// </summary>
        OrganCode ,
        EmployeeCode ,
        /// <summary>
        /// 组织机构名称
        /// </summary>
        Name ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark 
    }

    public enum EOrganKindColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        KindCode ,
        Name ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark 
    }

    /// <summary>
    /// Shares member names with EServerDefineColName but not numbers: IP is 5 here and 12 there,
    /// URL is 9 here and 16 there.
    /// </summary>
    public enum EPartServerColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        ServeID ,
        PlatformTypeName ,
        IP ,
        Protocol ,
        Port ,
        /// <summary>
        /// 服务器描述
        /// </summary>
        Description ,
        URL ,
        TypeName
    }

    public enum EPostDefineColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 组织机构编码
        /// </summary>
        OrganCode ,
        /// <summary>
        /// 职位编码
        /// </summary>
        PostCode ,
        Name ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark
    }

    public enum ERemoteServiceColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 服务标识符
        /// </summary>
        ServiceID ,
        /// <summary>
        /// 公司应用标识符
        /// </summary>
        AppID ,
        BizType ,
        BizTypeName ,
        PlatformType ,
        PlatformTypeName ,
        ObjectType ,
        ObjectTypeName ,
        ServiceType ,
        ServiceTypeName ,
        ServiceName ,
        URI ,
        /// <summary>
        /// 摘要
        /// </summary>
        Summarize
    }

    public enum ERightDetailColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 是否已激活
        /// </summary>
        IsActivate ,
        /// <summary>
        /// 功能权限对象编码
        /// </summary>
        RightObjectCode ,
        /// <summary>
        /// 功能权限编码
        /// </summary>
        RightCode ,
        /// <summary>
        /// 功能权限明细Key值
        /// </summary>
        Key ,
        /// <summary>
        /// 显示名称
        /// </summary>
        DisplayName ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark
    }

    public enum ERightObjectColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// 是否已激活
        /// </summary>
        IsActivate ,
        /// <summary>
        /// 系统平台（Windaos、Web、PDA、MPlatform）
        /// </summary>
        PlatformType ,
        /// <summary>
        /// 公司应用标识符
        /// </summary>
        AppID ,
        /// <summary>
        /// 功能权限对象编码
        /// </summary>
        RightObjectCode ,
        /// <summary>
        /// 功能权限对象Key
        /// </summary>
        Key ,
        /// <summary>
        /// 功能权限对象显示名称
        /// </summary>
        DisplayName ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark
    }

    public enum EServerDefineColName
    {
        /// <summary>
        /// 序列号
        /// </summary>
        SN = 1,
        /// <summary>
        /// 内部ID
        /// </summary>
        RID ,
        /// <summary>
        /// Indexes run ServeID=3 through Remark=18. For example ServerKind=6, IsLoginServer=8 and
        /// Port=14.
        /// </summary>
        ServeID ,
        Type ,
        PlatformType ,
        ServerKind ,
        ServerKindName ,
        IsLoginServer ,
        IsDefault ,
        ServerKey ,
        PlatformTypeName ,
        IP ,
        Protocol ,
        Port ,
        /// <summary>
        /// 服务器描述
        /// </summary>
        Description ,
        URL ,
        TypeName ,
        /// <summary>
        /// 备注
        /// </summary>
        Remark
    }
}
