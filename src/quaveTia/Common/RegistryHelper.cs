/*
 * Reads and writes string values under HKEY_LOCAL_MACHINE through Microsoft.Win32.Registry.
 */
using System;
using Microsoft.Win32;

namespace quaveTia.Common
{
    public static class RegistryHelper
    {
        public static bool SetValue(string p_KeyName,string p_KeyValue)
        {
            bool ret = false;
            // SetValue writes into one fixed subkey of HKLM\Software, creating it if needed.
            // Opening Software for writing usually needs administrator rights.
            RegistryKey reg = Registry.LocalMachine;
            RegistryKey reg1 = reg.OpenSubKey("Software", true);
            RegistryKey reg_1 = reg1.CreateSubKey("baoTest");
            reg_1.SetValue(p_KeyName, p_KeyValue, RegistryValueKind.String);
            reg_1.Close();
            reg1.Close();
            ret = true;
            return ret;
        }

        public static string GetValue(string p_KeyPath,string p_KeyName)
        {
            string ret = string.Empty;
            RegistryKey reg = Registry.LocalMachine;
            RegistryKey reg1 = reg.OpenSubKey(p_KeyPath, false);
            // GetValue takes a path relative to HKLM. A missing key or value makes this line throw
            // NullReferenceException.
            ret = reg1.GetValue(p_KeyName).ToString();
            return ret;
        }
    }
}
