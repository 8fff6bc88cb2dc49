using System;

namespace quaveTia.Common.Attributes
{
	/// <summary>
	/// 作用于服务类的注册信息: its key, name, caption, the assembly and class that implement it, and
	/// the web service (server assembly) that publishes it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class ClassInfoAttribute : System.Attribute
	{
		public ClassInfoAttribute(string AKey, string AName, string ACaption, string ACategory, string ARemark, string AAssemblyName, string AClassName)
		{
			Key = AKey;
			Name = AName;
			Caption = ACaption;
			Category = ACategory;
			Remark = ARemark;
			AssemblyName = AAssemblyName;
			ClassName = AClassName;
		}

		public string Key { get; private set; }
		public string Name { get; private set; }
		public string Caption { get; private set; }
		public string Category { get; private set; }
		public string Remark { get; private set; }
		public string AssemblyName { get; private set; }
		public string ClassName { get; private set; }
		public string WebServiceName { get; set; }
	}
}
