/*
 * Tests four storage helpers: a JSON settings file (ObjectSerialise), a LiteDB collection opened
 * twice on one file (LiteDbList), the process-wide IP and MAC registry
 * (NetworkTools.IPs.Instance), and the per-scale factor buffer (ListFactores). Every file-backed
 * test asks TempFile for a path in a new GUID-named folder, so no test reads another test's data.
 * The registry is a singleton, so its test can see records that other code left in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calbevan.Common;
using Calbevan.Common.Exceptions;
using Calbevan.Common.Storage;
using Calbevan.Feature.Base;
using Calbevan.Feature.Scale.Define.Storage;
using Calbevan.Tray.Defines.Enums.Scale;
using Xunit;

namespace Calbevan.Common.Tests
{
    public class SettingItem
    {
        /// <summary>
        /// The two defaults are what the ObjectSerialise tests look for to tell that the file was
        /// not used.
        /// </summary>
        public string ServiceNetworkAddress { get; set; } = "default";
        public int PortTcp { get; set; } = 12039;
    }

    public class Record
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class StorageTests
    {
        /// <summary>
        /// Only the path is made here, not the folder. The ObjectSerialise tests create the folder
        /// themselves, while LiteDbList and ListFactores receive the path as it is.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "calbevan-tests", Guid.NewGuid().ToString("N"), name);

        [Fact]
        public void ObjectSerialise_WritesDefaultsWhenMissing_AndReadsWhatIsThere()
        {
            var path = TempFile("SettingService.json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            // With no file at the path, Data holds the class defaults and the file is written out.
            var first = new ObjectSerialise<SettingItem>(path);
            Assert.Equal(12039, first.Data.PortTcp);
            Assert.True(File.Exists(path));

            File.WriteAllText(path, "{\"ServiceNetworkAddress\":\"127.0.0.1\",\"PortTcp\":5000}");
            var second = new ObjectSerialise<SettingItem>(path);
            Assert.Equal("127.0.0.1", second.Data.ServiceNetworkAddress);
            Assert.Equal(5000, second.Data.PortTcp);

            // Text that is not JSON at all also falls back to the defaults.
            File.WriteAllText(path, "not json");
            Assert.Equal("default", new ObjectSerialise<SettingItem>(path).Data.ServiceNetworkAddress);
        }

        [Fact]
        public void ObjectSerialise_KeepsAFileItCannotRead()
        {
            var path = TempFile("SettingService.json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // This is valid JSON, but PortTcp holds a string where an int is expected.
            File.WriteAllText(path, "{\"ServiceNetworkAddress\":\"127.0.0.1\",\"PortTcp\":\"x\"}");

            Assert.Equal("default", new ObjectSerialise<SettingItem>(path).Data.ServiceNetworkAddress);
            // The unreadable file is left byte for byte as it was, not overwritten with the
            // defaults.
            Assert.Equal("{\"ServiceNetworkAddress\":\"127.0.0.1\",\"PortTcp\":\"x\"}", File.ReadAllText(path));
        }

        [Fact]
        public void LiteDbList_TwoListsOnOneFileInOneProcess_SeeEachOthersItems()
        {
            var path = TempFile("GeneralData.db");
            var one = new LiteDbList<Record>(path, "Records");
            var two = new LiteDbList<Record>(path, "Records");

            // UpsetItem gives true when it adds a new Id and false when it replaces an existing
            // one. The second list replaces the record the first list added, because both lists
            // use the same file and collection.
            Assert.True(one.UpsetItem(new Record { Id = 7, Name = "first" }));
            Assert.False(two.UpsetItem(new Record { Id = 7, Name = "second" }));

            Assert.Equal("second", one.GetItem(7).Name);
            // An Id that is not stored gives null rather than an exception.
            Assert.Null(one.GetItem(8));
        }

        [Fact]
        public void IPs_RegistryMapsMacAndIpBothWays_AndReplacesAnIpsOldMac()
        {
            var ips = NetworkTools.IPs.Instance;
            // The last three octets come from the first six hex digits of the clock ticks, with
            // dashes inserted. For example, "1a2b3c" becomes "1a-2b-3c", giving the MAC
            // "aa-bb-cc-1a-2b-3c".
            var mac = "aa-bb-cc-" + DateTime.Now.Ticks.ToString("x6").Substring(0, 6).Insert(2, "-").Insert(5, "-");
            ips.CreateUniqueRecordAndSet("127.0.0.61", mac);

            // A lookup with colons and lower case finds the record stored with dashes, so the
            // lookup matches MACs across these spellings.
            Assert.Equal("127.0.0.61", ips.GetUniqueRecordByUniqueAddressAll(mac.Replace("-", ":").ToLower()).DestAddress);
            Assert.Equal(NetworkTools.IPs.GetUniqueFormatForMacAddress(mac), ips.GetUniqueRecordByDestAddressAll("127.0.0.61").UniqueAddress);

            ips.CreateUniqueRecordAndSet("127.0.0.61", "11-22-33-44-55-66");
            // Setting a new MAC for the same IP replaces the old one. The stored form has no
            // separators, so "11-22-33-44-55-66" is stored as "112233445566".
            Assert.Equal("112233445566", ips.GetUniqueRecordByDestAddressAll("127.0.0.61").UniqueAddress);

            // An unknown MAC throws ExceptionRecordDidntExist rather than returning null.
            Assert.Throws<ExceptionRecordDidntExist>(() => ips.GetUniqueRecordByUniqueAddressAll("00-00-5e-00-53-ff"));
        }

        [Fact]
        public void ListFactores_KeepsFactorsPerScale_AndClearsOneScale()
        {
            var factors = new ListFactores(TempFile("BufferScaleFactors.db"), EnScaleType.TozinLabel);
            // Each factor gets one item and the same date, so only the scale and the memory number
            // tell factors apart.
            ScaleFactorBase Factor(string mac, string number) => new ScaleFactorBase
            {
                ScaleMac = mac, MemoryNumber = number, Date = "1405/01/01",
                Items = new List<FactorItemBase> { new FactorItemBase() }
            };
            factors.UpsetFactor(Factor("A", "1"));
            factors.UpsetFactor(Factor("A", "2"));
            factors.UpsetFactor(Factor("B", "1"));

            // With a date, GetFactor gives one factor; without a date, it gives a collection that
            // can be counted.
            Assert.Equal("A", factors.GetFactor("A", "2", "1405/01/01").ScaleMac);
            Assert.Single(factors.GetFactor("B", "1"));

            // Clear returns how many factors it removed: here both of scale A's factors, while
            // scale B's factor stays.
            Assert.Equal(2, factors.Clear("A"));
            Assert.Empty(factors.GetFactor("A", "1"));
            Assert.Single(factors.GetFactor("B", "1"));
        }

        [Fact]
        public void ListFactores_RemovesAFactorByItsMemoryNumber()
        {
            var factors = new ListFactores(TempFile("BufferScaleFactors.db"), EnScaleType.TozinLabel);
            factors.UpsetFactor(new ScaleFactorBase { ScaleMac = "A", MemoryNumber = "7", Date = "1405/01/01", Items = new List<FactorItemBase> { new FactorItemBase() } });

            // The memory number is stored as the string "7" but is passed here as the int 7, and
            // the call reports one factor removed.
            Assert.Equal(1, factors.Remove("A", 7));
            Assert.Empty(factors.GetFactor("A", "7"));
        }
    }
}
