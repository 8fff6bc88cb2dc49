-- The server's tables in plain SQLite, columns read from the code's SQL.
-- T_Base_Sequence: CBaseDataSvc.MakeSequence/ResetSequence; the same table AccessDataAccess.CheckDataBase creates.
CREATE TABLE IF NOT EXISTS T_Base_Sequence (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_entityID int,
    m_parentCode varchar(50),
    m_CodeSequence int
);

-- T_System_Log: TSystem_LogTable (025), the row CSystemLogController.GetSystemLogTable builds; written by CSystemLogDBManager.
CREATE TABLE IF NOT EXISTS T_System_Log (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_app_id varchar(50),
    m_app_name_cn varchar(100),
    m_app_name_en varchar(100),
    m_hostname varchar(100),
    m_ip varchar(50),
    m_account_code varchar(50),
    m_login_server varchar(100),
    m_login_name varchar(50),
    m_netaddress varchar(50),
    m_op_date datetime,
    m_op_desc varchar(255),
    m_op_display_name varchar(100),
    m_op_id int,
    m_op_key varchar(50),
    m_machine_code varchar(100),
    m_cpu varchar(100),
    m_harddisk varchar(100),
    m_remark varchar(255)
);

-- T_OnlineUser: TOnlineUser (025); COnlineUserDBManager registers, checks and removes rows (m_time: the row version GetOnlineUser reads after);
-- 023 COnlineUserDataControllerByDB also writes m_user_ip and m_is_lan_user.
CREATE TABLE IF NOT EXISTS T_OnlineUser (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_login_server varchar(100),
    m_app_id varchar(50),
    m_app_name_en varchar(100),
    m_app_name_cn varchar(100),
    m_account_code varchar(50),
    m_login_name varchar(50),
    m_machine_code varchar(100),
    m_login_date datetime,
    m_rec_state tinyint,
    m_time bigint,
    m_user_ip varchar(50),
    m_is_lan_user bit
);

-- Part prices (001 CPartitionDataServices, CBaseLocalPriceCalculate; 029 price managers).
-- T_Model_MaterialColor: a colour's price grade, looked up by brand and colour code.
CREATE TABLE IF NOT EXISTS T_Model_MaterialColor (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_sort_id varchar(50),
    m_materialcolor_id varchar(50),
    m_code varchar(50),
    m_name varchar(100),
    m_pricegrade tinyint,
    m_texturebitmap varchar(255),
    m_time int
);
-- T_Price_ComponentPrice: a component's price rule, the 28 fields QueryPriceParamsByCode reads.
CREATE TABLE IF NOT EXISTS T_Price_ComponentPrice (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_component_id varchar(50),
    m_component_code varchar(50),
    m_partdefine_id varchar(50),
    m_name varchar(100),
    m_sort_id varchar(50),
    m_calculate_mode_id int,
    m_adjustmode_id int,
    m_is_calculate_price bit,
    m_ischecksize bit,
    m_iskey bit,
    m_minamount float,
    m_pricegrade_1 float, m_pricegrade_2 float, m_pricegrade_3 float, m_pricegrade_4 float, m_pricegrade_5 float,
    m_pricegrade_6 float, m_pricegrade_7 float, m_pricegrade_8 float, m_pricegrade_9 float, m_pricegrade_10 float,
    m_process_mode varchar(50),
    m_rawmaterial_code varchar(50),
    m_sizespec varchar(50),
    m_workingsort_code varchar(50),
    m_size_price blob,
    m_color_price blob
);
-- T_Price_CalculateMode: the calculate mode; its grade prices live in T_PriceGroup_PriceGrade
-- (GetPriceGroup adds the m_pricegrade_N columns itself, so the table holds none).
CREATE TABLE IF NOT EXISTS T_Price_CalculateMode (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_calculate_mode_id int,
    m_name varchar(100),
    m_display_name varchar(100),
    m_adjustmode_id int,
    m_minamount float,
    m_computunit varchar(20),
    m_calculate_1 varchar(50),
    m_calculate_2 varchar(50),
    m_calculate_3 varchar(50),
    m_expressions varchar(255),
    m_pricecarry int,
    m_rec_state int,
    m_time int
);
CREATE TABLE IF NOT EXISTS T_PriceGroup_PriceGrade (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_price_group_id int,
    m_grade_name varchar(50),
    m_value float,
    m_rec_state int,
    m_time int
);
CREATE TABLE IF NOT EXISTS T_AdjustSize_Detail (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_adjustmode_id int,
    m_size_spec varchar(50),
    m_size_sn int,
    m_size_value float,
    m_rec_state int,
    m_time int
);

-- 023 organisations (009 TOrganDefine.cs): COrganSP, COrganKindSP, CDeptDefineSP, CDeptPostSP,
-- CPostDefineSP, CEmployeeSP, CPostEmployeeRelationSP, CRoleDeptRelationSP, CRoleDeptPostRelationSP.
CREATE TABLE IF NOT EXISTS T_Organ (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_parent_code varchar(50),
    m_name varchar(100), m_full_name varchar(200), m_display_name varchar(100), m_kind_code varchar(50),
    m_address varchar(200), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_OrganKindDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_kind_code varchar(50), m_name varchar(100), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Department (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_parent_code varchar(50),
    m_department_code varchar(50), m_name varchar(100), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_PostDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_post_code varchar(50),
    m_name varchar(100), m_is_default bit, m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_DepartmentPost (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_department_code varchar(50),
    m_post_code varchar(50), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Employee (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_department_code varchar(50),
    m_post_code varchar(50), m_employee_code varchar(50), m_name varchar(100), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_DepartmentEmployeeRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_department_post_id int,
    m_department_code varchar(50), m_post_code varchar(50), m_employee_code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_RoleDeptRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_department_code varchar(50),
    m_role_code varchar(50), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_RolePostRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_department_code varchar(50),
    m_post_code varchar(50), m_role_code varchar(50), m_remark varchar(255)
);

-- 023 roles, rights and groups (009 TRoleTable, TRightObjectTable, TRightListTable, TRoleRightList,
-- TRoleRightsRelationTable, TUserGroup, TGroup*Relation, TUserRoleRelationTable, TOrganRoleRelation).
CREATE TABLE IF NOT EXISTS T_Base_Role (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_app_id varchar(50), m_role_code varchar(50),
    m_name varchar(100), m_type int, m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Base_RightObject (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_is_activate bit, m_app_id varchar(50), m_platform_type int,
    m_rightobject_code varchar(50), m_key varchar(100), m_name varchar(100), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Base_RightList (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_is_activate bit, m_rightobject_code varchar(50),
    m_right_code varchar(50), m_key varchar(100), m_name varchar(100), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Base_RoleRightList (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_role_code varchar(50), m_rightobj_code varchar(50), m_right_code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_Base_RoleRightsRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_role_code varchar(50), m_rightobj_code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_Base_UserGroup (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_usergroup_code int,
    m_name varchar(100), m_status int, m_describe varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Base_GroupRoleRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_grouprole_id int,
    m_usergroup_code int, m_role_code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_Base_GroupUserRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_groupuser_id int,
    m_usergroup_code int, m_account_code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_Base_UserRoleRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_userrole_id int,
    m_role_code varchar(50), m_account_code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_OrganRoleRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_role_code varchar(50)
);

-- 023 users, products and brands (009 TUserInfoTable, TUserAppProduct.cs, TOrganAppProductRelation,
-- TOrganBrandRelation, TBrandofCommon); 025 SystemOptionalTableFieldDefine (CLocalAccountsManager).
CREATE TABLE IF NOT EXISTS T_Base_UserInfo (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_user_id varchar(50),
    m_account_code varchar(50), m_login_name varchar(50), m_fullname varchar(100), m_employee_code varchar(50),
    m_password varchar(100), m_area_id varchar(50), m_server_id varchar(50), m_type int, m_status int,
    m_remark varchar(255), m_brand_id varchar(50), m_catalog_id varchar(50)
);
CREATE TABLE IF NOT EXISTS T_UserAppProduct (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_user_app_id varchar(50),
    m_user_id varchar(50), m_app_id varchar(50), m_activate_brand varchar(50)
);
CREATE TABLE IF NOT EXISTS T_OrganAppProductRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_app_id varchar(50)
);
CREATE TABLE IF NOT EXISTS T_OrganBrandRelation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_organ_code varchar(50), m_brand_id varchar(50)
);
CREATE TABLE IF NOT EXISTS T_BrandList (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_order int, m_brand_id varchar(50), m_brand_name varchar(100),
    m_name_en varchar(100), m_brand_product_type int, m_is_display bit, m_is_beforehandload bit, m_rec_state int, m_time datetime
);
CREATE TABLE IF NOT EXISTS T_System_Optional (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_is_managerbyuser bit
);

-- 023 applications, modules and their licences (009 AppDefineFieldDefine.cs, ModuleDefineFieldDefine;
-- m_attach holds the ExDataSet with T_AppUserLicenses that COnlineUserManager reads).
CREATE TABLE IF NOT EXISTS T_Base_AppDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_app_id varchar(50), m_name_cn varchar(100), m_name_en varchar(100),
    m_hasmodule bit, m_summarize varchar(255), m_group_policy blob, m_certificate_policy blob, m_attach blob
);
CREATE TABLE IF NOT EXISTS T_Base_ModuleDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_app_id varchar(50), m_module_id varchar(50), m_name_en varchar(100),
    m_name_cn varchar(100), m_summarize varchar(255), m_hascheck bit, m_isauthorize bit, m_service_id varchar(50)
);

-- Login servers (009 TServerDefine): COnlineUserManager tells LAN from remote logins by them.
CREATE TABLE IF NOT EXISTS T_Base_ServerDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_server_id varchar(50), m_key varchar(50), m_type int,
    m_server_kind int, m_ip varchar(50), m_protocol varchar(20), m_port int, m_url varchar(255), m_description varchar(255),
    m_is_login_server bit, m_is_default bit, m_platform_type int, m_remark varchar(255)
);
