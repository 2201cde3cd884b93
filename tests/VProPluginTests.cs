/*
 * Tests the SKU check end to end by writing handmade SMBIOS structures to a temporary file and
 * reading them back through SmBiosManager. Table builds one structure, and IsValidSku joins the
 * structures into one file and runs the check. Each test then asserts on the result, the exception
 * message or the console output.
 */
using System;
using System.IO;
using System.Linq;
using Intel.Unite.Windows.Core.Context;
using Intel.Unite.Windows.Core.VproAndPlatformCheck;
using Xunit;

namespace Intel.Unite.vProCheck.Tests
{
    public class VProPluginTests
    {
        /// <summary>
        /// A type 131 structure with no strings; by default it passes the SKU check.
        /// </summary>
        private static byte[] Table(int length = 64, bool vPro = true, bool amt = true)
        {
            // The two extra bytes stay zero and end an empty string section. With length 64 the
            // structure spans 66 bytes, so the reader's next offset is 66.
            var table = new byte[length + 2];
            table[0] = 0x83;
            table[1] = (byte)length;
            if (vPro)
            {
                "vPro"u8.CopyTo(table.AsSpan(56));
            }
            if (amt)
            {
                table[24] = 8;
            }
            return table;
        }

        private static bool IsValidSku(params byte[][] tables)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, tables.SelectMany(t => t).ToArray());
            try
            {
                return new VProPlugin(new CoreRuntimeContext()).IsValidSku(new SmBiosManager(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MatchingTableAmongOthersIsValid()
        {
            var log = new StringWriter();
            // Console output is captured before the check runs, so the log lines it prints can be
            // asserted below.
            Console.SetOut(log);

            Assert.True(IsValidSku(Table(vPro: false), Table(), Table(amt: false)));
            Assert.Contains("vPro found.", log.ToString());
            Assert.Contains("vProCheck Platform Check (SKU) is: Valid", log.ToString());
        }

        [Fact]
        public void NoMatchingTableThrows()
        {
            // Each case breaks one condition that the passing table meets: no "vPro" bytes, no 8
            // at byte 24, or a formatted length of 65 instead of 64.
            foreach (byte[] table in new[] { Table(vPro: false), Table(amt: false), Table(length: 65) })
            {
                var e = Assert.Throws<SmBiosDataMissingException>(() => IsValidSku(table));
                Assert.Equal("vPro not found.", e.Message);
            }
        }

        [Fact]
        public void UnreadableTableFileThrows()
        {
            var smbios = new SmBiosManager(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            Assert.Throws<SmBiosDataMissingException>(() => new VProPlugin(new CoreRuntimeContext()).IsValidSku(smbios));
        }
    }
}
