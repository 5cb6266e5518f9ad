/*
 * Finds an uninstall command for an earlier product through the registry handler, checking the
 * "eSyncBeta" entry before "eSync". isOldVersionInstalled reports whether either entry exists,
 * startUninstall launches the found command without waiting for it, and moveRegistry copies both
 * older current-user settings keys into a "dSynch2" subkey beside them.
 */
using System;

using Helper.Registry;
using Microsoft.Win32;
using System.Diagnostics;

namespace dSynch2
{
    class OldVersionHandler
    {
        public static bool isOldVersionInstalled(IRegistryHandler regHandler)
        {
            String strUninstProg = null;
            // The beta entry wins, and "eSync" is looked up only when no beta entry was found.
            if (regHandler.getUninstallString("eSyncBeta") != null)
            {
                strUninstProg = regHandler.getUninstallString("eSyncBeta").ToString();
            }

            if (strUninstProg == null && (regHandler.getUninstallString("eSync") != null))
            {
                strUninstProg = regHandler.getUninstallString("eSync").ToString();
            }

            if(strUninstProg != null)
                return true;
            else return false;
        }

        public static void startUninstall(IRegistryHandler regHandler)
        {
            String strUninstProg = null;
            if (regHandler.getUninstallString("eSyncBeta") != null)
            {
                strUninstProg = regHandler.getUninstallString("eSyncBeta").ToString();
            }

            if (strUninstProg == null && (regHandler.getUninstallString("eSync") != null))
            {
                strUninstProg = regHandler.getUninstallString("eSync").ToString();
            }

            // If neither entry exists, this throws, so callers should check isOldVersionInstalled
            // first. A string naming no file is split into program and arguments.
            Process proc = new Process();
            ProcessStartInfo startInf = new ProcessStartInfo();
            String[] command = System.IO.File.Exists(strUninstProg) ? new[] { strUninstProg } : strUninstProg.TrimStart('"').Split(new[] { strUninstProg[0] == '"' ? '"' : ' ' }, 2);
            startInf.FileName = command[0];
            startInf.Arguments = command.Length > 1 ? command[1] : "";

            proc.StartInfo = startInf;
            proc.Start();
            // Disposing only releases the handle, so the uninstaller keeps running and is not
            // awaited.
            proc.Dispose();
        }


        public static void moveRegistry(IRegistryHandler regHandler)
        {
            RegistryKey eSyncBetaKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Zalvoza ltd.\eSyncBeta");
            RegistryKey eSyncKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Zalvoza ltd.\eSync");

            // CreateSubKey opens the subkey if it already exists, so repeated calls reuse it.
            RegistryKey dSynch2Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Zalvoza ltd.", true).CreateSubKey("dSynch2");

            // Both sources are copied into the same target, the beta key first and then eSync.
            regHandler.recurseCopyKey(eSyncBetaKey, dSynch2Key, true);
            regHandler.recurseCopyKey(eSyncKey, dSynch2Key, true);
        }
    }
}
