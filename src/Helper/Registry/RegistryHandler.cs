/*
 * Reads an application's uninstall command from the machine-wide Uninstall registry area and
 * copies whole registry key trees, including values and nested subkeys.
 */
using System;

using Microsoft.Win32;

namespace Helper.Registry
{
    class RegistryHandler : IRegistryHandler
    {
        public object getUninstallString(String appName)
        {
            // GetValue returns null both when the key is missing and when the key has no such
            // value.
            return Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Uninstall\" + appName, "UninstallString", null);
        }

        public void recurseCopyKey(RegistryKey srcKey, RegistryKey destKey, bool overwrite)
        {
            if (srcKey == null)
                return;
            foreach (String name in srcKey.GetValueNames())
                if (overwrite || destKey.GetValue(name) == null)
                    destKey.SetValue(name, srcKey.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), srcKey.GetValueKind(name));
            foreach (String name in srcKey.GetSubKeyNames())
                recurseCopyKey(srcKey.OpenSubKey(name), destKey.CreateSubKey(name), overwrite);
        }
    }
}
