/*
 * Runs the plug-in's SKU check from the command line: it builds the plug-in with a runtime
 * context, prints its name and id, then checks the SMBIOS structures read from a file and prints
 * the result or the missing-data message.
 */
using System;
using Intel.Unite.Windows.Core.Context;
using Intel.Unite.Windows.Core.VproAndPlatformCheck;

namespace Intel.Unite.vProCheck.Example
{
    /// <summary>
    /// Does the host's part: runs the plug-in's SKU check on an SMBIOS table file.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            IVproAndPlatformCheckPlugin plugin = new VProPlugin(new CoreRuntimeContext());
            Console.WriteLine(plugin.PluginInfo.Name + " " + plugin.PluginInfo.Id);

            // With no argument, it reads the raw SMBIOS table that Linux exposes through sysfs.
            string path = args.Length > 0 ? args[0] : "/sys/firmware/dmi/tables/DMI";
            try
            {
                Console.WriteLine("IsValidSku: " + plugin.IsValidSku(new SmBiosManager(path)));
            }
            catch (SmBiosDataMissingException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
