/*
 * Console entry point: when the handler finds an earlier edition installed, it calls moveRegistry
 * and then startUninstall, in that order; otherwise it only prints that nothing was found.
 */
using System;

using Helper.Registry;

namespace dSynch2
{
    class Program
    {
        static void Main()
        {
            IRegistryHandler regHandler = new RegistryHandler();
            if (OldVersionHandler.isOldVersionInstalled(regHandler))
            {
                OldVersionHandler.moveRegistry(regHandler);
                OldVersionHandler.startUninstall(regHandler);
                Console.WriteLine("Settings moved, uninstaller started.");
            }
            else Console.WriteLine("No old edition installed.");
        }
    }
}
