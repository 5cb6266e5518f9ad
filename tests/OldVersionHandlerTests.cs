/*
 * xUnit tests that simulate installed editions by writing Uninstall entries under the local
 * machine hive and settings under a vendor key in the current user hive, then check
 * OldVersionHandler against them. xUnit creates a fresh instance for each test and calls Dispose
 * afterwards, so these keys are removed after every test and the detection test's first assertion
 * sees no leftovers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using Helper.Registry;
using Microsoft.Win32;
using Xunit;

namespace dSynch2
{
    public class OldVersionHandlerTests : IDisposable
    {
        const String Uninstall = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";
        RegistryKey vendorKey = Registry.CurrentUser.CreateSubKey(@"Software\Zalvoza ltd.");
        RegistryHandler regHandler = new RegistryHandler();

        void register(String appName, String uninstallString)
        {
            Registry.LocalMachine.CreateSubKey(Uninstall + appName).SetValue("UninstallString", uninstallString);
        }

        public void Dispose()
        {
            // Passing false stops an error when a test never registered that entry, unlike the
            // vendor key delete below.
            Registry.LocalMachine.DeleteSubKeyTree(Uninstall + "eSyncBeta", false);
            Registry.LocalMachine.DeleteSubKeyTree(Uninstall + "eSync", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Zalvoza ltd.");
        }

        [Fact]
        public void isOldVersionInstalled()
        {
            Assert.False(OldVersionHandler.isOldVersionInstalled(regHandler));
            register("eSync", "/nonexistent");
            Assert.True(OldVersionHandler.isOldVersionInstalled(regHandler));
        }

        [Fact]
        public void startUninstall()
        {
            String script = Path.GetTempFileName();
            // When run, the script deletes itself, so its disappearance within the 5000 ms polling
            // window shows the uninstall command was executed.
            File.WriteAllText(script, "#!/bin/sh\nrm $0");
            Process.Start("chmod", "+x " + script).WaitForExit();
            register("eSyncBeta", "\"" + script + "\" /S");
            register("eSync", "/nonexistent");
            OldVersionHandler.startUninstall(regHandler);
            Assert.True(SpinWait.SpinUntil(() => !File.Exists(script), 5000));
        }

        [Fact]
        public void moveRegistry()
        {
            vendorKey.CreateSubKey("eSync").SetValue("Shared", "release");
            vendorKey.CreateSubKey("eSyncBeta").SetValue("Shared", "beta");
            vendorKey.CreateSubKey(@"eSyncBeta\Sub").SetValue("BetaOnly", "beta");
            OldVersionHandler.moveRegistry(regHandler);
            RegistryKey dSynch2Key = vendorKey.OpenSubKey("dSynch2");
            // Where both keys share a value name, the test expects the release value to win, while
            // subkeys found only in the beta key are still carried over.
            Assert.Equal("release", dSynch2Key.GetValue("Shared"));
            Assert.Equal("beta", dSynch2Key.OpenSubKey("Sub").GetValue("BetaOnly"));
        }
    }
}
