/*
 * Acts as the platform-check plugin. The constructor builds a fixed plugin description and a
 * vProChecker that shares the same runtime context. IsValidSku scans the SMBIOS Type-131 tables
 * through SearchInSmBios, which throws SmBiosDataMissingException when no table matches. So
 * IsValidSku either logs and returns true or lets that exception propagate.
 */
using System;
using Intel.Unite.Windows.Core.Context;
using Intel.Unite.Windows.Core.VproAndPlatformCheck;
using Intel.Unite.Common.Logging;


namespace Intel.Unite.vProCheck
{
    public class VProPlugin : IVproAndPlatformCheckPlugin
    {
        #region Variables
        private readonly CoreRuntimeContext _coreRuntimeContext;
        #endregion

        #region Constructor
        public VProPlugin(CoreRuntimeContext coreRuntimeContext)
        {
            // Id comes from Guid.NewGuid, so each plugin instance reports a different Id.
            PluginInfo = new PluginInfo
            {
                Name = "vProCheck",
                Company = "ExampleCorp",
                Copyright = "",
                Description = "",
                Id = Guid.NewGuid()
            };

            Checker = new vProChecker(coreRuntimeContext);
            _coreRuntimeContext = coreRuntimeContext;
        }
        #endregion

        public IPluginInfo PluginInfo { get; }
        public IChecker Checker { get; set; }

        public bool IsValidSku(ISmBiosManager smbios)
        {
            // Must run before the log and the return, because its exception is the only way this
            // method reports an invalid SKU.
            SearchInSmBios(smbios);

            _coreRuntimeContext.LogManager.LogMessage(LogLevel.Verbose, typeof(VProPlugin).Name, PluginInfo.Name + " Platform Check (SKU) is: " + "Valid");

            return true;
        }

        private void SearchInSmBios(ISmBiosManager smbios)
        {
            _coreRuntimeContext.LogManager.LogMessage(LogLevel.Verbose, typeof(VProPlugin).Name, "Checking Type-131 tables");
            bool found = false;

            try
            {
                foreach (var table in smbios.GetTablesByType(0x83)) // 0x83 = 131
                {
                    // The length test comes first so that the reads at indexes 24 and 56-59 stay
                    // in range; tables of any other length are skipped.
                    if (table.FormattedData.Length == 64 && // SMBIOS data is exactly 64 bytes
                        table.FormattedData[56] == 0x76 && table.FormattedData[57] == 0x50 && table.FormattedData[58] == 0x72 && table.FormattedData[59] == 0x6F) // ASCII "vPro" found here
                    {
                        if ((table.FormattedData[24] & 8) == 8) // bit 3 checks for "AMT Capability bit is set"
                        {
                            // One matching table is enough, and later tables cannot clear the
                            // flag.
                            found = true;
                        }
                    }
                }
            }
            catch
            {
                // Any exception while reading the tables, including one from a null smbios, counts
                // as not found and ends in the throw below.
                found = false; // search criteria not found
            }

            if (found)
            {
                _coreRuntimeContext.LogManager.LogMessage(LogLevel.Verbose, typeof(VProPlugin).Name, "vPro found.");
            }
            else
            {
                throw new SmBiosDataMissingException("vPro not found.");
            }
        }
    }
}
