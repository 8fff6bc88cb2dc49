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

-- T_OnlineUser: TOnlineUser (025); COnlineUserDBManager registers, checks and removes rows (m_time: the row version GetOnlineUser reads after).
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
    m_app_name varchar(100),
    m_user_ip varchar(50),
    m_ip varchar(50),
    m_host_name varchar(100),
    m_net_address varchar(50),
    m_is_lan_user bit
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
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_is_managerbyuser bit,
    m_sn int, m_optional_code int, m_key varchar(50), m_display_name varchar(100), m_is_group_policy bit, m_value blob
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

-- Online users: 023 COnlineUserDataControllerByDB and 027 COnlineUserDBManager; login servers (009 TServerDefine).
CREATE TABLE IF NOT EXISTS T_Base_ServerDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_server_id varchar(50), m_key varchar(50), m_type int,
    m_server_kind int, m_ip varchar(50), m_protocol varchar(20), m_port int, m_url varchar(255), m_description varchar(255),
    m_is_login_server bit, m_is_default bit, m_platform_type int, m_remark varchar(255)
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

-- Part defines of a brand, as 002 CPartDefineInfoDBPacker packs them (PartDefineFieldDefine and the other
-- *FieldDefine structs of 002 DataLayDefine; m_partdefine: the define's XML; m_time: its row version).
CREATE TABLE IF NOT EXISTS T_Model_PartDefine (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn bigint,
    m_brand_id varchar(50),
    m_sort_id varchar(50),
    m_partdefine_id varchar(50),
    m_designer_id varchar(50),
    m_catalog_id varchar(50),
    m_code varchar(50),
    m_name varchar(100),
    m_part_classname varchar(100),
    m_productkind smallint,
    m_visible bit,
    m_pic_path varchar(255),
    m_partdefine image,
    m_is_graphics bit,
    m_pack_time datetime,
    m_remark varchar(255),
    m_isbizdetail bit,
    m_part_struct image,
    m_use_frequency bigint,
    m_order int,
    m_time binary(8),
    m_rec_state tinyint
);

CREATE TABLE IF NOT EXISTS T_Model_PartStruct (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_parentdefine_id varchar(50),
    m_element_id bigint,
    m_name varchar(100),
    m_elementdefine_id varchar(50),
    m_remark varchar(255),
    m_struct_obj image,
    m_rec_state tinyint
);

CREATE TABLE IF NOT EXISTS T_PartDefine_ShapeDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_partdefine_id varchar(50),
    m_shape_id varchar(50),
    m_Name varchar(100),
    m_displayname varchar(100),
    m_program_name varchar(100),
    m_plugin_id varchar(50),
    m_description varchar(255),
    m_ispath bit,
    m_remark varchar(255),
    m_rec_state tinyint
);

CREATE TABLE IF NOT EXISTS T_PartDefine_ShapeDefine_ParamDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_shape_id varchar(50),
    m_displayname varchar(100),
    m_description varchar(255),
    m_paramdefine_id varchar(50),
    m_name varchar(100),
    m_value varchar(255),
    m_rec_state tinyint
);

-- Expert rules (001 RuleFactDBHelper, 002 CPartDefineInfoDBPacker).
CREATE TABLE IF NOT EXISTS T_Expert_Rule (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_rule_name varchar(100),
    m_partDefine_id varchar(50),
    m_bind_object_type varchar(50),
    m_remark varchar(255),
    m_rec_state tinyint
);

CREATE TABLE IF NOT EXISTS T_Expert_RuleFact (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_rule_id bigint,
    m_fact_id bigint,
    m_fact_propName varchar(100),
    m_fact_propValue varchar(255),
    m_fact_isConclusion bit,
    m_rec_state tinyint
);

CREATE TABLE IF NOT EXISTS T_Expert_Fact (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_name varchar(100),
    m_arg varchar(255),
    m_arg_order int,
    m_rec_state tinyint
);

-- T_Model_PartTemplete: PartTempleteFieldDefine (002); 001 CPartTemplateManager's rows, m_prop_data the template's
-- packed properties (CPartTemplate.SaveProp); kept by IPartTemplateService.
CREATE TABLE IF NOT EXISTS T_Model_PartTemplete (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn bigint,
    m_sort_id varchar(50),
    m_brand_id varchar(50),
    m_templete_id varchar(50),
    m_partdefine_id varchar(50),
    m_code varchar(50),
    m_name varchar(100),
    m_preview_path varchar(255),
    m_prop_data image,
    m_time binary(8),
    m_rec_state tinyint
);

-- account services (issue 14): 023 CAccountDBManager and its fellows, the server side of 007's admin
-- contracts (009 UserAccountFieldDefine, UserAppMachFieldDefine, TDeviceInfo, TUserDeviceInfo,
-- TUserDeviceStructInfo, TUserActivateBrands, TAreaDefine, TCityDefine, TAreaAndServerRelation,
-- TServerStructDefine, TServerAndBizTypeRelationDefine, TBizTypeDefine, TRemoteServiceDefine,
-- AssociatorGradeFieldDefine, AssociatorGradeModuleFieldDefine, A_GPVersionTable, A_GPDefineTable,
-- TWebCatalog, TRequestWebParams; T_User_Application and T_User_MachineDefine as 007's
-- CAccountAppManager and CAccountMacManager name and hold them). T_System_Optional, T_BrandList and
-- T_Base_ServerDefine stand above.
CREATE TABLE IF NOT EXISTS T_Base_UserAccount (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_account_code varchar(50), m_login_name varchar(50),
    m_server_id int, m_brand_id varchar(50), m_user_id varchar(50), m_web_user_id varchar(50), m_name_cn varchar(100),
    m_name_en varchar(100), m_password varchar(100), m_user_group int, m_grade_id varchar(50), m_usertype int,
    m_part_associator_type int, m_biz_associator_type int, m_begin_date datetime, m_end_date datetime,
    m_linkmen varchar(50), m_telephone varchar(50), m_mobilephone varchar(50), m_fax varchar(50), m_address varchar(200),
    m_email varchar(100), m_url varchar(255), m_status int, m_isactivate bit, m_is_debug bit, m_remark varchar(255),
    m_parent_code varchar(50), m_zone_code varchar(50), m_is_webuser bit, m_user_sort varchar(50), m_web_area varchar(100),
    m_area_id int, m_city_id int, m_sex int, m_userpic blob
);
CREATE TABLE IF NOT EXISTS T_User_Application (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_user_app_id varchar(50), m_account_code varchar(50),
    m_app_id varchar(50), m_usedegree int, m_verifymode int, m_verifycode varchar(100), m_isactivate bit,
    m_begin_date datetime, m_end_date datetime, m_availability_mode int, m_usefullife int, m_isbindmac bit,
    m_machine_id varchar(50), m_used_amount int, m_activate_brand blob, m_group_policy blob,
    m_certificate_policy blob, m_certificate blob, m_signature blob, m_is_download bit
);
CREATE TABLE IF NOT EXISTS T_User_MachineDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_account_code varchar(50), m_machine_id varchar(50),
    m_machine_code varchar(100)
);
CREATE TABLE IF NOT EXISTS T_User_MachineList (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_user_app_id varchar(50), m_machine_id varchar(50),
    m_verify_code varchar(100), m_isactivate bit, m_state bit
);
CREATE TABLE IF NOT EXISTS T_DeviceInfo (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_device_id varchar(50), m_key varchar(50), m_value varchar(255)
);
CREATE TABLE IF NOT EXISTS T_UserDeviceInfo (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_account_code varchar(50), m_app_id varchar(50),
    m_user_app_id varchar(50), m_computer_code varchar(100), m_host_name varchar(100)
);
CREATE TABLE IF NOT EXISTS T_User_DeviceStruct (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_user_app_id varchar(50), m_computer_code varchar(100),
    m_device_id varchar(50), m_use_frequency int
);
CREATE TABLE IF NOT EXISTS T_UserActivateBrands (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_account_brand_id int, m_app_brand_id int,
    m_account_code varchar(50), m_user_app_id varchar(50), m_order int, m_is_activate bit, m_is_owner bit,
    m_brand_id varchar(50), m_brand_name varchar(100), m_is_calculatebylocal bit, m_display_detail bit, m_is_debug bit,
    m_is_display bit, m_brand_product_type int, m_is_beforehandload bit
);
CREATE TABLE IF NOT EXISTS T_Area (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_country_id int, m_area_id int, m_key varchar(50),
    m_name varchar(100), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_City (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_area_id int, m_city_id int, m_name varchar(100),
    m_zone_code varchar(50), m_postalcode varchar(50), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Area_Server_Relation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_area_id int, m_server_id int
);
CREATE TABLE IF NOT EXISTS T_Base_PartServerDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_area_id int, m_server_id int, m_part_server_id varchar(50)
);
CREATE TABLE IF NOT EXISTS T_ServerBizType_Relation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_server_id int, m_biztype_id int
);
CREATE TABLE IF NOT EXISTS T_BizTypeDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_biztype_id int, m_key varchar(50), m_name varchar(100),
    m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Base_RemoteService (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_user_type int, m_app_id varchar(50), m_service_id bigint,
    m_platform_type int, m_biztype_id int, m_interface varchar(255), m_object_type varchar(100),
    m_service_type varchar(50), m_uri varchar(255), m_summarize varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Associator_Grade (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_grade_id varchar(50), m_code int, m_name varchar(100),
    m_isgeneral bit
);
CREATE TABLE IF NOT EXISTS T_Grade_ModuleList (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_grade_id varchar(50), m_app_id varchar(50),
    m_app_name varchar(100), m_module_id varchar(50), m_name_en varchar(100), m_name_cn varchar(100)
);
CREATE TABLE IF NOT EXISTS T_System_GroupPolicyVersion (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_group_code int, m_version_code int, m_name varchar(100),
    m_version varchar(50), m_view_class varchar(100), m_editview_define blob
);
CREATE TABLE IF NOT EXISTS T_System_GroupPolicyDefine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_version_code int, m_code int, m_name varchar(100),
    m_value blob, m_processor_name varchar(100), m_program_summarize varchar(255)
);
CREATE TABLE IF NOT EXISTS T_WebCatalog (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_catalog_id varchar(50), m_url_key varchar(50),
    m_base_url varchar(255), m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_RequestWebParams (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_catalog_id varchar(50), m_name varchar(50), m_value varchar(255)
);
