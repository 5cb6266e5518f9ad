/*
 * Interface for reading an application's uninstall command and copying registry key trees.
 */
using System;

using Microsoft.Win32;

namespace Helper.Registry
{
    interface IRegistryHandler
    {
        object getUninstallString(String appName);
        void recurseCopyKey(RegistryKey srcKey, RegistryKey destKey, bool overwrite);
    }
}
