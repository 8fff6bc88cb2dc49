-- The server's tables in plain SQLite, columns read from the code's SQL.
-- Row versions: each column declared timestamp (m_time) is SQL Server's rowversion, raised from one
-- database-wide counter on each insert and update of its row (the data stand-in's triggers, stubs/OleDb);
-- it reads as 8 bytes, and as a number in "(m_time + 0)".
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
    m_time timestamp,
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
    m_name_en varchar(100), m_brand_product_type int, m_is_display bit, m_is_beforehandload bit, m_rec_state int, m_time timestamp,
    m_id int, m_is_test bit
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
    m_time timestamp,
    m_previewbitmap varchar(255), m_materialcolor image, m_color_rgb int, m_colorfile varchar(255), m_stdmatparamsname varchar(100),
    m_matparams1 varchar(255), m_matparams2 varchar(255), m_matparams3 varchar(255), m_rec_state tinyint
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
    m_color_price blob,
    m_descriptionData blob,
    m_remark varchar(255),
    m_rec_state int,
    m_time timestamp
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
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_PriceGroup_PriceGrade (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_price_group_id int,
    m_grade_name varchar(50),
    m_value float,
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_AdjustSize_Detail (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_adjustmode_id int,
    m_size_spec varchar(50),
    m_size_sn int,
    m_size_value float,
    m_rec_state int,
    m_time timestamp
);

-- Part defines of a brand, as 002 CPartDefineInfoDBPacker packs them (PartDefineFieldDefine and the other
-- *FieldDefine structs of 002 DataLayDefine; m_partdefine: the define's XML).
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
    m_time timestamp,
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
    m_time timestamp,
    m_rec_state tinyint
);

-- 015 part platform server. m_time is the row version: the code reads it as "(m_time + 0)" and publishes
-- rows above a client's last one.
-- Brand versions (002 TBrandMilestone, TBrandMilestoneDetail) and the tables that decide what is copied
-- (BrandCopyFilterTableFieldDefine) and published (Brand-, BrandPartition-, BrandPricePublishTableFieldDefine,
-- BrandDownloadFilterTableFieldDefine).
CREATE TABLE IF NOT EXISTS T_Brand_Milestone (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_inner_version bigint, m_publish_version bigint,
    m_price_inner_version bigint, m_price_publish_version bigint, m_rec_state int, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Brand_MilestoneDetail (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_table_name varchar(100),
    m_publish_row_version bigint, m_rec_state int, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_BrandCopyTable (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_name varchar(100), m_iscopy bit, m_rec_state int, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Brand_PublishTable (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_tablename varchar(100), m_is_publish bit, m_remark varchar(255), m_rec_state int, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Partition_PublishTable (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_tablename varchar(100), m_is_publish bit, m_exception_brand varchar(255),
    m_is_remote_publish bit, m_remote_exception_brand varchar(255), m_remark varchar(255), m_rec_state int, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Price_PublishTable (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_tablename varchar(100), m_is_publish bit, m_remark varchar(255), m_rec_state int, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Brand_FilterTable (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_tablename varchar(100), m_brand_id varchar(50), m_remark varchar(255), m_rec_state int, m_time timestamp
);
-- Partition parameters of a brand (002 TBrandPartitionParameterFieldDefine).
CREATE TABLE IF NOT EXISTS T_Brand_Partition_Parameter (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_param_id int, m_brand_id varchar(50), m_name varchar(100), m_display_name varchar(100),
    m_default_value varchar(255), m_value varchar(255), m_type int, m_remark varchar(255), m_rec_state int, m_time timestamp
);
-- Part define sorts, property editors, colour sorts, materials and users' colours (002 DataLayDefine field defines).
CREATE TABLE IF NOT EXISTS T_Model_PartDefineSort (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_parentsort_id varchar(50), m_sort_id varchar(50),
    m_sort_code varchar(50), m_minorIndex int, m_caption varchar(100), m_partdifine_sort image, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_PropEditor (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_editor_id varchar(50), m_editor_code varchar(50),
    m_editor_type int, m_program_name varchar(255), m_ValueList image, m_ispropose bit, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_PropEditor_ValueList (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_editor_id varchar(50), m_value_id varchar(50),
    m_value varchar(255), m_display_name varchar(255), m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Model_MaterialColorSort (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_parentsort_id varchar(50), m_sort_id varchar(50),
    m_sort_code varchar(50), m_minorIndex int, m_caption varchar(100), m_materialcolor_sort image, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Model_Material (
    m_id INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_color_id varchar(50), m_material_id varchar(50), m_code varchar(50),
    m_name varchar(100), m_material varchar(100), m_singleweight float, m_pricegrade tinyint, m_remark varchar(255), m_rec_state tinyint, m_time timestamp,
    m_thick float, m_price float
);
CREATE TABLE IF NOT EXISTS T_User_MaterialColor (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_account_code varchar(50), m_brand_id varchar(50), m_color_id varchar(50),
    m_color_code varchar(50), m_rec_state tinyint, m_row_version bigint
);
-- Product catalogs with their designers and search engines, designers with their sectors and parameters,
-- styles (002 ProductCatalog-, SearchEngine-, Designer-, DesignerSectors-, DesignerParamsFieldDefine;
-- C_ProductStyleDBManager's SQL), brand resources (BrandRes-, BrandCalculateModeFieldDefine).
CREATE TABLE IF NOT EXISTS T_ProductCatalog (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_catalog_id varchar(50), m_index int, m_code varchar(50),
    m_name varchar(100), m_key varchar(100), m_catalog_path varchar(255), m_isshortcut bit, m_shortcut_sort varchar(50), m_visible bit,
    m_from_ground float, m_is_top_to_ground bit, m_has_desktop bit, m_has_plinth bit, m_remark varchar(255), m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_ProductCatalog_Designer (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_catalog_id varchar(50), m_designer_id varchar(50),
    m_order int, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_ProductCatalog_SearchEngine (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_catalog_id varchar(50), m_engine_id varchar(50),
    m_code varchar(50), m_name varchar(100), m_facts image, m_plugin_id varchar(50), m_program_name varchar(255), m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_ProductDesigner (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_designer_id varchar(50), m_plugin_id varchar(50),
    m_code varchar(50), m_name varchar(100), m_picture_path varchar(255), m_program_name varchar(255), m_remark varchar(255),
    m_program_description varchar(255), m_partdefine_id varchar(50), m_template_id varchar(50), m_belrevia_dimension_program_id varchar(50),
    m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Designer_Sectors (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_designer_id varchar(50), m_sector_id varchar(50),
    m_name varchar(100), m_display_name varchar(100), m_facts image, m_sector_searcher_id varchar(50), m_sector_designer_id varchar(50),
    m_description varchar(255), m_remark varchar(255), m_iscustom bit, m_default_partdefine_id varchar(50), m_default_template_id varchar(50),
    m_default_params image, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Designer_Params (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_designer_id varchar(50), m_param_id varchar(50),
    m_name varchar(100), m_display_name varchar(100), m_editor_id varchar(50), m_value_type int, m_defvalue varchar(255), m_is_show bit,
    m_description varchar(255), m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_ProductStyle (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_catalog_id varchar(50), m_style_id varchar(50),
    m_designer_id varchar(50), m_code varchar(50), m_name varchar(100), m_previewfile varchar(255), m_preview_bmp image,
    m_minwidth int, m_maxwidth int, m_minheight int, m_maxheight int, m_data image, m_flashfile varchar(255), m_rule_id varchar(50),
    m_order int, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Factory_ProductStyle (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_catalog_id varchar(50), m_style_id varchar(50),
    m_designer_id varchar(50), m_code varchar(50), m_name varchar(100), m_previewfile varchar(255), m_preview_bmp image,
    m_minwidth int, m_maxwidth int, m_minheight int, m_maxheight int, m_data image, m_flashfile varchar(255), m_rule_id varchar(50),
    m_order int, m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_FactoryStyle_Size (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_style_id varchar(50), m_d1 float, m_d2 float, m_d3 float,
    m_rec_state tinyint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Brand_Res (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_calculate_mode_id bigint, m_code varchar(50), m_name varchar(50),
    m_rec_state tinyint, m_sync_id bigint, m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Brand_CalculateMode (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_brand_id varchar(50), m_calculate_mode_id bigint, m_calculate_1 varchar(50),
    m_calculate_2 varchar(50), m_calculate_3 varchar(50), m_displayname_1 varchar(50), m_displayname_2 varchar(50),
    m_displayname_3 varchar(50), m_rec_state tinyint, m_sync_id bigint, m_time timestamp
);
-- The YCM brand data (CYCMBrandDataPublishManager/-SubscribeManager, 010's YCM publish and install):
-- makers, goods sorts and goods, keyed by m_ID; goods point at their maker and sort.
CREATE TABLE IF NOT EXISTS T_Manufacturer (
    m_ID INTEGER PRIMARY KEY AUTOINCREMENT, m_Name varchar(100), m_Code varchar(50)
);
CREATE TABLE IF NOT EXISTS T_GoodsSort (
    m_ID INTEGER PRIMARY KEY AUTOINCREMENT, m_Name varchar(100)
);
CREATE TABLE IF NOT EXISTS T_Goods (
    m_ID INTEGER PRIMARY KEY AUTOINCREMENT, m_Name varchar(100), m_ManufacturerID int, m_SortID int
);
-- 028: the part prices of IPartPriceServices (CPartPriceDBManager): each price part's grade prices and
-- size adjustments (002 PartPriceGradeFieldDefine, PartAdjustSizeFieldDefine).
CREATE TABLE IF NOT EXISTS T_PricePart_PriceGrade (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_brand_id varchar(50), m_pricepart_id varchar(50), m_grade tinyint, m_price float
);
CREATE TABLE IF NOT EXISTS T_Price_AdjustSize_Detail (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT, m_sn int, m_size_sn int, m_brand_id varchar(50), m_pricepart_id varchar(50),
    m_size_spec varchar(50), m_size_value float
);

-- 029 price master data (the C<X>Manager services; columns from their SQL and the 013 client tables).
CREATE TABLE IF NOT EXISTS T_ComponentSort (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_sort_id varchar(50),
    m_parentsort_id varchar(50),
    m_code varchar(50),
    m_caption varchar(100),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_WorkingSort (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_sort_id varchar(50),
    m_code varchar(50),
    m_name varchar(100),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_RawMaterial (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_rawmaterial_id varchar(50),
    m_code varchar(50),
    m_name varchar(100),
    m_rawmaterial_kind int,
    m_remark varchar(255),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_StatSort (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_statsort_id varchar(50),
    m_code varchar(50),
    m_name varchar(100),
    m_report_name varchar(100),
    m_report_displayname varchar(100),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_StatDetail (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_statsort_id varchar(50),
    m_statdetail_id varchar(50),
    m_name varchar(100),
    m_remark varchar(255),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_Stat_Relation (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_component_code varchar(50),
    m_statsort_id varchar(50),
    m_statdetail_id varchar(50),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_PropertyKeyWord (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_keyword varchar(100),
    m_group_id varchar(50),
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_AdjustSize_Mode (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_brand_id varchar(50),
    m_adjustmode_id int,
    m_code varchar(50),
    m_name varchar(100),
    m_rec_state int,
    m_time timestamp
);
CREATE TABLE IF NOT EXISTS T_BrandInfo (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_account_code varchar(50),
    m_brand_id varchar(50),
    m_brand_name varchar(100),
    m_display_detail varchar(255),
    m_is_owner bit,
    m_is_custom bit,
    m_is_calculatebylocal bit,
    m_time timestamp
);

-- 029 business data (the CBasePartDocumentFieldDefine, PartDocumentFieldDefine, DocAreaFieldDefine, CustomerFieldDefine,
-- BizPartFieldDefine, BizPartComponentFieldDefine, TSinglePartProcessModeFieldDefine and TOrderFieldDefine columns)
-- and 014 quote price bills (NewQuoteBillFieldDefine, TQuotePriceBillDetail, TAreaQuotePriceBillDetail).
CREATE TABLE IF NOT EXISTS T_Project (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_project_id varchar(255),
    m_code varchar(255),
    m_name varchar(255),
    m_create_date datetime,
    m_update_date datetime
);
CREATE TABLE IF NOT EXISTS T_PartDocument (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_organ_name varchar(255),
    m_order_status int,
    m_code varchar(255),
    m_name varchar(255),
    m_customer_id varchar(255),
    m_customer_name varchar(255),
    m_customer_phone varchar(255),
    m_sum_money float,
    m_discount_money float,
    m_actual_money float,
    m_shipment_address varchar(255),
    m_quote_date datetime,
    m_usefullife_date datetime,
    m_shipment_date datetime,
    m_undertaker varchar(255),
    m_phone varchar(255),
    m_mobile_phone varchar(255),
    m_fax varchar(255),
    m_email varchar(255),
    m_remark varchar(255),
    m_cbill_code varchar(255),
    m_project_id varchar(255),
    m_document_id varchar(255),
    m_apply_date datetime,
    m_update_flag int
);
CREATE TABLE IF NOT EXISTS T_PartDocument_Area (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_project_id varchar(255),
    m_document_id varchar(255),
    m_area_id varchar(255),
    m_name varchar(255),
    m_designer_setting blob
);
CREATE TABLE IF NOT EXISTS T_Customer (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_customer_id varchar(255),
    m_code varchar(255),
    m_name varchar(255),
    m_linkman varchar(255),
    m_phone varchar(255),
    m_mobile varchar(255),
    m_fax varchar(255),
    m_email varchar(255),
    m_postalcode varchar(255),
    m_city varchar(255),
    m_zone varchar(255),
    m_address varchar(255),
    m_factroyaddress varchar(255),
    m_webaddress varchar(255),
    m_unifycode varchar(255),
    m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Part (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_project_id varchar(255),
    m_partdoc_id varchar(255),
    m_area_id varchar(255),
    m_brand_id varchar(255),
    m_stat_code varchar(255),
    m_host_part_id varchar(255),
    m_parent_part_id varchar(255),
    m_bizpart_id varchar(255),
    m_part_id varchar(255),
    m_partdefine_id varchar(255),
    m_designer_id varchar(255),
    m_code varchar(255),
    m_name varchar(255),
    m_object_name varchar(255),
    m_sizespec varchar(255),
    m_color_code varchar(255),
    m_productkind int,
    m_d1name varchar(255),
    m_d2name varchar(255),
    m_d3name varchar(255),
    m_d1 float,
    m_d2 float,
    m_d3 float,
    m_acreage float,
    m_volume float,
    m_weight float,
    m_amount float,
    m_single_amount float,
    m_price float,
    m_money float,
    m_unit varchar(255),
    m_process_mode varchar(255),
    m_design_data blob,
    m_custom_sort int,
    m_bitmap blob,
    m_islast bit,
    m_properties blob,
    m_remark varchar(255),
    m_hasownprice bit,
    m_part_path varchar(255),
    m_is_quoteprice bit,
    m_quote_sort int,
    m_is_belrevia_draw bit,
    m_drawing_no varchar(255),
    m_group_index int,
    m_item_tag varchar(255),
    m_detailitem_tag varchar(255),
    m_iscreatedbyeditor bit,
    m_isshow bit,
    m_isvirtual bit,
    m_isdetail bit,
    m_isproductpart bit,
    m_part_location varchar(255),
    m_rec_state int
);
CREATE TABLE IF NOT EXISTS T_Part_Component (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_project_id varchar(255),
    m_partdoc_id varchar(255),
    m_area_id varchar(255),
    m_brand_id varchar(255),
    m_stat_code varchar(255),
    m_host_part_id varchar(255),
    m_parent_part_id varchar(255),
    m_bizpart_id varchar(255),
    m_part_id varchar(255),
    m_partdefine_id varchar(255),
    m_designer_id varchar(255),
    m_code varchar(255),
    m_name varchar(255),
    m_object_name varchar(255),
    m_sizespec varchar(255),
    m_color_code varchar(255),
    m_productkind int,
    m_d1name varchar(255),
    m_d2name varchar(255),
    m_d3name varchar(255),
    m_d1 float,
    m_d2 float,
    m_d3 float,
    m_acreage float,
    m_volume float,
    m_weight float,
    m_amount float,
    m_single_amount float,
    m_price float,
    m_money float,
    m_unit varchar(255),
    m_process_mode varchar(255),
    m_design_data blob,
    m_custom_sort int,
    m_bitmap blob,
    m_islast bit,
    m_properties blob,
    m_remark varchar(255),
    m_hasownprice bit,
    m_part_path varchar(255),
    m_is_quoteprice bit,
    m_quote_sort int,
    m_is_belrevia_draw bit,
    m_drawing_no varchar(255),
    m_group_index int,
    m_item_tag varchar(255),
    m_detailitem_tag varchar(255),
    m_iscreatedbyeditor bit,
    m_isshow bit,
    m_isvirtual bit,
    m_isdetail bit,
    m_isproductpart bit,
    m_part_location varchar(255),
    m_rec_state int,
    m_thickness float,
    m_final_width float,
    m_final_length float,
    m_cut_width float,
    m_cut_length float,
    m_bare_length float,
    m_bare_width float,
    m_left_depth float,
    m_right_depth float,
    m_front_width float,
    m_texture_rotation varchar(255),
    m_texture_rotation_text varchar(255),
    m_edge_text varchar(255),
    m_line_hole varchar(255),
    m_slot varchar(255),
    m_edge varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Part_ProcessMode (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_project_id varchar(255),
    m_partdoc_id varchar(255),
    m_area_id varchar(255),
    m_brand_id varchar(255),
    m_stat_code varchar(255),
    m_host_part_id varchar(255),
    m_parent_part_id varchar(255),
    m_bizpart_id varchar(255),
    m_part_id varchar(255),
    m_partdefine_id varchar(255),
    m_designer_id varchar(255),
    m_code varchar(255),
    m_name varchar(255),
    m_object_name varchar(255),
    m_sizespec varchar(255),
    m_color_code varchar(255),
    m_productkind int,
    m_d1name varchar(255),
    m_d2name varchar(255),
    m_d3name varchar(255),
    m_d1 float,
    m_d2 float,
    m_d3 float,
    m_acreage float,
    m_volume float,
    m_weight float,
    m_amount float,
    m_single_amount float,
    m_price float,
    m_money float,
    m_unit varchar(255),
    m_process_mode varchar(255),
    m_design_data blob,
    m_custom_sort int,
    m_bitmap blob,
    m_islast bit,
    m_properties blob,
    m_remark varchar(255),
    m_hasownprice bit,
    m_part_path varchar(255),
    m_is_quoteprice bit,
    m_quote_sort int,
    m_is_belrevia_draw bit,
    m_drawing_no varchar(255),
    m_group_index int,
    m_item_tag varchar(255),
    m_detailitem_tag varchar(255),
    m_iscreatedbyeditor bit,
    m_isshow bit,
    m_isvirtual bit,
    m_isdetail bit,
    m_isproductpart bit,
    m_part_location varchar(255),
    m_rec_state int,
    m_thickness float,
    m_final_width float,
    m_final_length float,
    m_cut_width float,
    m_cut_length float,
    m_bare_length float,
    m_bare_width float,
    m_left_depth float,
    m_right_depth float,
    m_front_width float,
    m_texture_rotation varchar(255),
    m_texture_rotation_text varchar(255),
    m_edge_text varchar(255),
    m_line_hole varchar(255),
    m_slot varchar(255),
    m_edge varchar(255),
    m_owner_part_id varchar(255),
    m_owner_component_id varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Part_Property (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_brand_id varchar(255),
    m_part_id varchar(255),
    m_partprop_id varchar(255),
    m_name varchar(255),
    m_type int,
    m_bool_value bit,
    m_number_value float,
    m_string_value varchar(255),
    m_reference_value varchar(255)
);
CREATE TABLE IF NOT EXISTS T_Order (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_sn int,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_organ_name varchar(255),
    m_order_status int,
    m_code varchar(255),
    m_name varchar(255),
    m_customer_id varchar(255),
    m_customer_name varchar(255),
    m_customer_phone varchar(255),
    m_sum_money float,
    m_discount_money float,
    m_actual_money float,
    m_shipment_address varchar(255),
    m_quote_date datetime,
    m_usefullife_date datetime,
    m_shipment_date datetime,
    m_undertaker varchar(255),
    m_phone varchar(255),
    m_mobile_phone varchar(255),
    m_fax varchar(255),
    m_email varchar(255),
    m_remark varchar(255),
    m_cbill_code varchar(255),
    m_order_id varchar(255),
    m_order_code varchar(255),
    m_apply_man_code varchar(255),
    m_apply_date datetime,
    m_ccheck_code varchar(255),
    m_order_operation_date datetime,
    m_design_bill_id varchar(255)
);
CREATE TABLE IF NOT EXISTS T_NewQuotePriceBill (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_doc_token varchar(255),
    m_project_id varchar(255),
    m_organ_code varchar(255) DEFAULT '',
    m_design_bill_id varchar(255),
    m_quotebill_id varchar(255),
    m_sn int,
    m_quotebill_code varchar(255),
    m_name varchar(255),
    m_customer_id varchar(255),
    m_customer_name varchar(255),
    m_linkman varchar(255),
    m_customer_phone varchar(255),
    m_customer_mobile varchar(255),
    m_customer_fax varchar(255),
    m_customer_email varchar(255),
    m_customer_address varchar(255),
    m_undertaker varchar(255),
    m_undertaker_phone varchar(255),
    m_undertaker_mobile varchar(255),
    m_undertaker_fax varchar(255),
    m_undertaker_email varchar(255),
    m_sum_money float,
    m_discount_money float,
    m_actual_money float,
    m_shipment_address varchar(255),
    m_quote_date datetime,
    m_usefullife_date datetime,
    m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_QuotePriceDetail (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_doc_token varchar(255),
    m_organ_code varchar(255),
    m_quotebill_id varchar(255),
    m_area_id varchar(255),
    m_area_name varchar(255),
    m_custom_sort int,
    m_quote_sort int,
    m_code varchar(255),
    m_name varchar(255),
    m_sizespec varchar(255),
    m_color_code varchar(255),
    m_total_amount float,
    m_amount float,
    m_unit varchar(255),
    m_process_mode varchar(255),
    m_price float,
    m_money float,
    m_remark varchar(255)
);
CREATE TABLE IF NOT EXISTS T_AreaQuotePrice (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_quotebill_id varchar(255),
    m_area_id varchar(255),
    m_area_name varchar(255),
    m_money float
);

-- 029 price publish (CFactoryPriceDataPublishManager): the tables a brand's price publish copies
-- (BrandPricePublishTableFieldDefine) and the brands' publish versions (T_Brand_Milestone).
-- account services: 023 CAccountDBManager and its fellows, the server side of 007's admin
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

-- 026: the process analysis' cutting files of a design bill's boards (029 TProcessAnalyseFile)
CREATE TABLE IF NOT EXISTS T_ProcessAnalyseFile (
    m_rid INTEGER PRIMARY KEY AUTOINCREMENT,
    m_organ_code varchar(255),
    m_doc_token varchar(255),
    m_partdoc_id varchar(255),
    m_part_id varchar(255),
    m_topface_cnc_file blob,
    m_bottom_face_cnc_file blob,
    m_file_ext_name varchar(50)
);
