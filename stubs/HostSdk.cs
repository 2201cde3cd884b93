// Stand-in for the host SDK and its SMBIOS reader: only what the plug-in and the example use.
using System;
using System.Collections.Generic;
using System.IO;
using Intel.Unite.Common.Logging;

namespace Intel.Unite.Common.Logging
{
    public enum LogLevel
    {
        Verbose
    }

    public class LogManager
    {
        public void LogMessage(LogLevel level, string source, string message)
        {
            Console.WriteLine($"[{level}] {source}: {message}");
        }
    }
}

namespace Intel.Unite.Windows.Core.Context
{
    public class CoreRuntimeContext
    {
        public LogManager LogManager { get; } = new LogManager();
    }
}

namespace Intel.Unite.Windows.Core.VproAndPlatformCheck
{
    public interface IVproAndPlatformCheckPlugin
    {
        IPluginInfo PluginInfo { get; }
        IChecker Checker { get; }
        bool IsValidSku(ISmBiosManager smbios);
    }

    public interface IPluginInfo
    {
        string Name { get; }
        Guid Id { get; }
    }

    public class PluginInfo : IPluginInfo
    {
        public string Name { get; set; }
        public string Company { get; set; }
        public string Copyright { get; set; }
        public string Description { get; set; }
        public Guid Id { get; set; }
    }

    public interface IChecker
    {
        bool CheckCorporation(string corp);
        bool CheckProduct(List<string> products);
        bool AdditionalCheck(List<string> items);
    }

    public interface ISmBiosManager
    {
        List<SmBiosTable> GetTablesByType(byte type);
    }

    public class SmBiosTable
    {
        public byte[] FormattedData { get; set; }
    }

    public class SmBiosDataMissingException : Exception
    {
        public SmBiosDataMissingException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Reads a raw SMBIOS structure table file, as in /sys/firmware/dmi/tables/DMI.
    /// </summary>
    public class SmBiosManager : ISmBiosManager
    {
        #region Variables
        private readonly string _path;
        #endregion

        #region Constructor
        public SmBiosManager(string path)
        {
            _path = path;
        }
        #endregion

        /// <summary>
        /// Reads the file at each call. A structure is its type (byte 0), formatted length
        /// (byte 1) and formatted bytes, then strings that end in two zero bytes.
        /// </summary>
        public List<SmBiosTable> GetTablesByType(byte type)
        {
            byte[] data = File.ReadAllBytes(_path);
            var tables = new List<SmBiosTable>();
            int offset = 0;

            while (offset < data.Length)
            {
                int end = offset + data[offset + 1];
                if (data[offset] == type)
                {
                    tables.Add(new SmBiosTable { FormattedData = data[offset..end] });
                }

                while (data[end] != 0 || data[end + 1] != 0)
                {
                    end++;
                }
                offset = end + 2;
            }

            return tables;
        }
    }
}
