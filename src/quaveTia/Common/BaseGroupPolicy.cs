/*
 * Defines the string keys that name group policies and their properties, one class per policy
 * group, so every lookup uses one spelling. A prefix keeps each family apart: A_ for associator,
 * E_ for enterprise, C_ for child account, P_ for public login, R_ and R_E_ for registration, and
 * App_, App_E_ or App_C_ for the app-level sets. const members are copied into each referencing
 * assembly at compile time, while static readonly ones are read at run time, so changing a const
 * needs its callers rebuilt. Nothing here holds instance state or needs a call order.
 */
namespace quaveTia.Common
{
	/// <summary>
	/// LocalGroupPolicyKey 登录所用策训的关键字。
	/// </summary>
	public struct LoginGroupPolicyKey
	{
		/// <summary>
		/// These are plain static fields, not const or readonly, so any code can assign them, and
		/// each value equals its field's name. The struct has no instance fields, so an instance
		/// carries nothing.
		/// </summary>
		public static string IsVerifyMachine = "IsVerifyMachine";
		public static string IsCheckAccountState = "IsCheckAccountState";
		public static string IsCheckAppDate = "IsCheckAppDate";
		public static string IsCheckAppState = "IsCheckAppState";
	}

	/// <summary>
	/// Each value equals its field name, and AppGroupPolicy is the same string as
	/// CAppConfigKeyDefine.AppGroupPolicy.
	/// </summary>
	public class GroupPolicyNameDefine
	{
		/// <summary>
		/// The public empty constructor allows instances, but every member is static, so an
		/// instance holds no state; the same goes for the other such constructors here.
		/// </summary>
		public GroupPolicyNameDefine()
		{}
		public static readonly string UserAppGroupPolicy = "UserAppGroupPolicy";
		public static readonly string AppGroupPolicy = "AppGroupPolicy";
		public static readonly string RemoteLoginGroupPolicy = "RemoteLoginGroupPolicy";
		public static readonly string UserAppCertificateGroupPolicy = "UserAppCertificateGroupPolicy";
		public static readonly string ProductCertificateGroupPolicy = "ProductCertificateGroupPolicy";
	}

	public class AppPolicyNameDefine
	{
		public AppPolicyNameDefine()
		{}
		/// <summary>
		/// These carry the same text as CAppConfigKeyDefine.LocalLogin and RemoteLogin, so keys
		/// taken from either class compare equal.
		/// </summary>
		public static readonly string LocalLogin = "LocalLogin";
		public static readonly string RemoteLogin = "RemoteLogin";

		/// <summary>
		/// The App_ prefix keeps these strings distinct from the unprefixed
		/// AssociatorLoginGroupPolicy and EnterpriseLoginGroupPolicy of
		/// CRemoteLoginGroupPolicyName, so both sets fit in one keyed collection without a
		/// duplicate key.
		/// </summary>
		public static readonly string AssociatorLoginGroupPolicy = "App_AssociatorLoginGroupPolicy";
		public static readonly string EnterpriseLoginGroupPolicy = "App_EnterpriseLoginGroupPolicy";
		public static readonly string AccountRegisterGroupPolicy = "App_AccountRegisterGroupPolicy";
		public static readonly string AppActivateGroupPolicy = "App_AppActivateGroupPolicy";
	}

	public class AppPolicyPropertyNameDefine
	{
		public AppPolicyPropertyNameDefine()
		{}
		/// <summary>
		/// These three values match CAppConfigKeyDefine.EnableInputName, EnableInputPsw and
		/// DisplayActivateCode character for character.
		/// </summary>
		public static readonly string EnableInputName = "EnableInputName";
		public static readonly string EnableInputPsw = "EnableInputPsw";
		public static readonly string DisplayActivateCode = "DisplayActivateCode";
	}

	/// <summary>
	/// 本机登录策训中用户登录设置的字段。
	/// 新开发产品时可以参照合并此结构到本地产品
	/// 也可以增加新的字段 但新增加的字段必须用Const声明
	/// </summary>
	public class CAppAssociatorLoginGroupPolicyPropertyName
	{
		/// <summary>
		/// These are const, as the summary requires for new fields, so they can appear in switch
		/// cases. The nine keys mirror CAssociatorLoginGroupPolicyPropertyName one for one, with
		/// App_ in place of A_; for example, App_AutoRegist pairs with A_AutoRegist.
		/// </summary>
		public const string AutoRegist = "App_AutoRegist";
		public const string AutoRegistApp = "App_AutoRegistApp";
		public const string AutoBindMachine = "App_AutoBindMachine";
		public const string AutoBindMachineByUse = "App_AutoBindMachineByUse";
		public const string AutoRecordMachine = "App_AutoRecordMachine";
		public const string GotoWebsiteLogin = "App_GotoWebsiteLogin";
		public const string AutoRecordMachineToList = "App_AutoRecordMachineToList";
		public const string IsRegisterComputer = "App_IsRegisterComputer";
		public const string RegisterComputerAmount = "App_RegisterComputerAmount";
	}

	public class CAppEnterpriseUserLoginGroupPolicyPropertyName
	{
		/// <summary>
		/// These seven App_E_ keys pair with the E_ keys of
		/// CEnterpriseUserLoginGroupPolicyPropertyName. Unlike the associator set, there is no
		/// AutoRegist or GotoWebsiteLogin key.
		/// </summary>
		public const string AutoRegistApp = "App_E_AutoRegistApp";
		public const string AutoBindMachine = "App_E_AutoBindMachine";
		public const string AutoRecordMachine = "App_E_AutoRecordMachine";
		public const string AutoBindMachineByUse = "App_E_AutoBindMachineByUse";
		public const string AutoRecordMachineToList = "App_E_AutoRecordMachineToList";
		public const string IsRegisterComputer = "App_E_IsRegisterComputer";
		public const string RegisterComputerAmount = "App_E_RegisterComputerAmount";
	}

	public class CAppChildAccountLoginGroupPolicyPropertyName
	{
		public CAppChildAccountLoginGroupPolicyPropertyName()
		{}
		/// <summary>
		/// These are static readonly, so the four App_C_ values are read at run time and a changed
		/// value reaches callers without rebuilding them. They pair with the C_ keys of
		/// CChildAccountLoginGroupPolicyPropertyName.
		/// </summary>
		public static readonly string AutoBindMachine = "App_C_AutoBindMachine";
		public static readonly string AutoRecordMachine = "App_C_AutoRecordMachine";
		public static readonly string AutoBindMachineByUse = "App_C_AutoBindMachineByUse";
		public static readonly string AutoRecordMachineToList = "App_C_AutoRecordMachineToList";
	}

	public class CAppPublicGroupPolicyPropertyName
	{
		public CAppPublicGroupPolicyPropertyName()
		{}
		/// <summary>
		/// The value ends in List while the field name does not, so stored keys must use
		/// App_ActivateGroupPolicyList.
		/// </summary>
		public static readonly string ActivateGroupPolicy = "App_ActivateGroupPolicyList";
		public static readonly string DefaultBrandList = "App_DefaultBrandList";
	}

	public class CAppAssociatorRegisterGroupPolicyPropertyName
	{
		public CAppAssociatorRegisterGroupPolicyPropertyName()
		{}
		/// <summary>
		/// These three App_E_ keys reuse the names VerifyMode, AvailabilityMode and
		/// AvailabilityAmount from the R_ and R_E_ register sets, yet no other key in this file has
		/// the same string.
		/// </summary>
		public static readonly string VerifyMode = "App_E_VerifyMode";
		public static readonly string AvailabilityMode = "App_E_AvailabilityMode";
		public static readonly string AvailabilityAmount = "App_E_AvailabilityAmount";
	}

	public class CRemoteLoginGroupPolicyName
	{
		public CRemoteLoginGroupPolicyName()
		{}
		/// <summary>
		/// These group names have no prefix, and PublicLoginGroupPolicy and
		/// ChildAccountLoginGroupPolicy have no App_ counterpart in AppPolicyNameDefine.
		/// </summary>
		public static readonly string PublicLoginGroupPolicy = "PublicLoginGroupPolicy";
		public static readonly string AssociatorLoginGroupPolicy = "AssociatorLoginGroupPolicy";
		public static readonly string EnterpriseLoginGroupPolicy = "EnterpriseLoginGroupPolicy";
		public static readonly string ChildAccountLoginGroupPolicy = "ChildAccountLoginGroupPolicy";
	}

	public class CPublicLoginGroupPolicyPropertyName
	{
		public const string ProcessorName = "P_ProcessorName";
		public const string EnableUseEnterpriseAccount = "P_EnableUseEnterpriseAccount";
		public const string PromptDays = "P_PromptDays";
	}

	public class CAssociatorLoginGroupPolicyPropertyName
	{
		/// <summary>
		/// The associator certificate keys below also use the A_ prefix, but no two A_ strings
		/// coincide; for example, A_AutoBindMachine differs from A_AutoBindCertificate.
		/// </summary>
		public const string AutoRegist = "A_AutoRegist";
		public const string AutoRegistApp = "A_AutoRegistApp";
		public const string AutoBindMachine = "A_AutoBindMachine";
		public const string AutoBindMachineByUse = "A_AutoBindMachineByUse";
		public const string AutoRecordMachine = "A_AutoRecordMachine";
		public const string GotoWebsiteLogin = "A_GotoWebsiteLogin";
		public const string AutoRecordMachineToList = "A_AutoRecordMachineToList";
		public const string IsRegisterComputer = "A_IsRegisterComputer";
		public const string RegisterComputerAmount = "A_RegisterComputerAmount";
	}

	public class CEnterpriseUserLoginGroupPolicyPropertyName
	{
		/// <summary>
		/// These are the same seven names as the App_E_ set, with the shorter E_ prefix.
		/// </summary>
		public const string AutoRegistApp = "E_AutoRegistApp";
		public const string AutoBindMachine = "E_AutoBindMachine";
		public const string AutoRecordMachine = "E_AutoRecordMachine";
		public const string AutoBindMachineByUse = "E_AutoBindMachineByUse";
		public const string AutoRecordMachineToList = "E_AutoRecordMachineToList";
		public const string IsRegisterComputer = "E_IsRegisterComputer";
		public const string RegisterComputerAmount = "E_RegisterComputerAmount";
	}


	public class CChildAccountLoginGroupPolicyPropertyName
	{
		public CChildAccountLoginGroupPolicyPropertyName()
		{}
		/// <summary>
		/// The child-account login, register and certificate sets all use C_, yet their strings are
		/// all distinct, so the three sets share one key space.
		/// </summary>
		public static readonly string AutoBindMachine = "C_AutoBindMachine";
		public static readonly string AutoRecordMachine = "C_AutoRecordMachine";
		public static readonly string AutoBindMachineByUse = "C_AutoBindMachineByUse";
		public static readonly string AutoRecordMachineToList = "C_AutoRecordMachineToList";
	}

	public class CAccountRegisterGroupPolicyName
	{
		public CAccountRegisterGroupPolicyName()
		{}
		public static readonly string AssociatorRegisterGroupPolicy = "AssociatorRegisterGroupPolicy";
		public static readonly string EnterpriseRegisterGroupPolicy = "EnterpriseRegisterGroupPolicy";
		public static readonly string ChildAccountRegisterGroupPolicy = "ChildAccountRegisterGroupPolicy";
	}

	public class CAssociatorRegisterGroupPolicyPropertyName
	{
		public CAssociatorRegisterGroupPolicyPropertyName()
		{}
		/// <summary>
		/// These are eight R_ keys. The enterprise set below mirrors these names and adds
		/// PasswordLength, giving nine R_E_ keys.
		/// </summary>
		public static readonly string AccountPrefix = "R_AccountPrefix";
		public static readonly string VerifyMode = "R_VerifyMode";
		public static readonly string AvailabilityMode = "R_AvailabilityMode";
		public static readonly string AvailabilityAmount = "R_AvailabilityAmount";
		public static readonly string AssociatorGrade = "R_AssociatorGrade";
		public static readonly string LoginServer = "R_LoginServer";
		public static readonly string PasswordAvailability = "R_PasswordAvailability";
		public static readonly string Area = "R_Area";
	}

	public class CEnterpriseUserRegisterGroupPolicyPropertyName
	{
		public CEnterpriseUserRegisterGroupPolicyPropertyName()
		{}
		public static readonly string AccountPrefix = "R_E_AccountPrefix";
		public static readonly string VerifyMode = "R_E_VerifyMode";
		public static readonly string AvailabilityMode = "R_E_AvailabilityMode";
		public static readonly string AvailabilityAmount = "R_E_AvailabilityAmount";
		public static readonly string AssociatorGrade = "R_E_AssociatorGrade";
		public static readonly string LoginServer = "R_E_LoginServer";
		public static readonly string PasswordLength = "R_E_PasswordLength";
		public static readonly string PasswordAvailability = "R_E_PasswordAvailability";
		public static readonly string Area = "R_E_Area";
	}

	public class CChildAccountRegisterGroupPolicyPropertyName
	{
		public CChildAccountRegisterGroupPolicyPropertyName()
		{}
		/// <summary>
		/// This is the only child-account register key. It shares the field name AccountPrefix with
		/// the two sets above but not their string.
		/// </summary>
		public static readonly string AccountPrefix = "C_AccountPrefix";
	}

	public class CCertificateGroupPolicy
	{
		public CCertificateGroupPolicy()
		{}
		/// <summary>
		/// Each value equals its field name, and the three groups follow the same associator,
		/// enterprise and child-account split as the login and register groups.
		/// </summary>
		public static readonly string AssociatorCertificateGroupPolicy = "AssociatorCertificateGroupPolicy";
		public static readonly string EnterpriseCertificateGroupPolicy = "EnterpriseCertificateGroupPolicy";
		public static readonly string ChildAccountCertificateGroupPolicy = "ChildAccountCertificateGroupPolicy";
	}

	public class CAssociatorCertificateGroupPolicyPropertyName
	{
		public CAssociatorCertificateGroupPolicyPropertyName()
		{}
		/// <summary>
		/// There are nine A_ certificate keys here and the E_ set has the same nine names. The C_
		/// set has only six, with no AutoCreateCertificate, AutoDownloadCertificate or
		/// CheckCertificateUsefullife.
		/// </summary>
		public static readonly string AutoRegistCertificate = "A_AutoRegistCertificate";
		public static readonly string AutoBindCertificate = "A_AutoBindCertificate";
		public static readonly string AutoBindCertificateByUse = "A_AutoBindCertificateByUse";
		public static readonly string AutoCreateCertificate = "A_AutoCreateCertificate";
		public static readonly string AutoDownloadCertificate = "A_AutoDownloadCertificate";
		public static readonly string EnableManualCreateCertificate = "A_EnableManualCreateCertificate";
		public static readonly string AutoInstallCreateCertificate = "A_AutoInstallCreateCertificate";
		public static readonly string OverCertificate = "A_OverCertificate";
		public static readonly string CheckCertificateUsefullife = "A_CheckCertificateUsefullife";
	}

	public class CEnterpriseCertificateGroupPolicyPropertyName
	{
		public CEnterpriseCertificateGroupPolicyPropertyName()
		{}
		public static readonly string AutoRegistCertificate = "E_AutoRegistCertificate";
		public static readonly string AutoBindCertificate = "E_AutoBindCertificate";
		public static readonly string AutoBindCertificateByUse = "E_AutoBindCertificateByUse";
		public static readonly string AutoCreateCertificate = "E_AutoCreateCertificate";
		public static readonly string AutoDownloadCertificate = "E_AutoDownloadCertificate";
		public static readonly string EnableManualCreateCertificate = "E_EnableManualCreateCertificate";
		public static readonly string AutoInstallCreateCertificate = "E_AutoInstallCreateCertificate";
		public static readonly string OverCertificate = "E_OverCertificate";
		public static readonly string CheckCertificateUsefullife = "E_CheckCertificateUsefullife";
	}

	public class CChildAccountCertificateGroupPolicyPropertyName
	{
		public CChildAccountCertificateGroupPolicyPropertyName()
		{}
		public static readonly string AutoRegistCertificate = "C_AutoRegistCertificate";
		public static readonly string AutoBindCertificate = "C_AutoBindCertificate";
		public static readonly string AutoBindCertificateByUse = "C_AutoBindCertificateByUse";
		public static readonly string EnableManualCreateCertificate = "C_EnableManualCreateCertificate";
		public static readonly string AutoInstallCreateCertificate = "C_AutoInstallCreateCertificate";
		public static readonly string OverCertificate = "C_OverCertificate";
	}
}
