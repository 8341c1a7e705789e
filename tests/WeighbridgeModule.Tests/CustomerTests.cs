using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WeighbridgeModule.Model;
using WeighbridgeModule.Repository;
using WeighbridgeModule.Server;
using Xunit;

// The cache is one static connection, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeighbridgeModule.Tests
{
    /// <summary>
    /// The cache, the server stand-in and the manager, joined as Program joins them.
    /// </summary>
    public class CustomerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test has its own directory and
        /// files.
        /// </summary>
        readonly string _dir = Directory.CreateTempSubdirectory().FullName;
        readonly string _data;
        readonly CustomerManager _manager;

        public CustomerTests()
        {
            _data = Path.Combine(_dir, "customers.json");
            // Names 1001 and 1003 contain "smith", while 1002 has it only in its address. 1003 has
            // a blank AddressLine2 and no state or postcode. Only 1001's PurchaseOrderNum makes a
            // purchase order required.
            File.WriteAllText(_data, """
                [
                  { "CustomerNumber": 1001, "Name": "Smith Haulage", "AddressLine1": "12 Quarry Road", "City": "Brisbane", "State": "QLD", "PostalCode": "4013", "PurchaseOrderNum": "required" },
                  { "CustomerNumber": 1002, "Name": "Green Waste", "AddressLine1": "4 Smith Street" },
                  { "CustomerNumber": 1003, "Name": "Smithfield Builders", "AddressLine1": "88 Main Road", "AddressLine2": " ", "City": "Logan", "PurchaseOrderNum": "PO-1" }
                ]
                """);
            // Replaces the static connection with this test's own cache file, which is why tests
            // must not run in parallel.
            SQLiteDb.Open(Path.Combine(_dir, "cache.db"));
            _manager = new CustomerManager(new Session(new WeighbridgeService(_data)));
        }

        public void Dispose()
        {
            // The connection is closed first so the database file is no longer held open when the
            // directory is deleted.
            SQLiteDb.Conn.Close();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Sorted so the assertions do not depend on the order in which results come back.
        /// </summary>
        static decimal[] Numbers(List<Customer> customers)
        {
            return customers.Select(e => e.CustomerNumber).OrderBy(e => e).ToArray();
        }

        [Fact]
        public void FindCustomers_SavesTheServersMatchesAndAnswersFromTheCache()
        {
            // The cache starts empty, so a local search finds nothing. The server search matches
            // names only, so 1002 is left out.
            Assert.Empty(_manager.FindCustomers("", "smith", "", false));
            Assert.Equal(new[] { 1001m, 1003m }, Numbers(_manager.FindCustomers("", "smith", "", true)));
            File.Delete(_data);
            // With the server gone, the cached rows still match when number and address are null
            // and the name is in upper case.
            Assert.Equal(new[] { 1001m, 1003m }, Numbers(_manager.FindCustomers(null, "SMITH", null, false)));
        }

        [Fact]
        public void FindCustomers_NeedsACriterionAndMatchesAllFiltersTogether()
        {
            // Every address contains an "r", so this caches all three records for the local
            // searches below.
            _manager.FindCustomers("", "", "r", true);
            Assert.Equal(new[] { 1003m }, Numbers(_manager.FindCustomers("", "smith", "main", false)));
            Assert.Equal(new[] { 1002m }, Numbers(_manager.FindCustomers("1002", "", "street", false)));
            Assert.Empty(_manager.FindCustomers("1001", "green", "", false));
            File.Delete(_data);
            Assert.Empty(_manager.FindCustomers("abc", " ", "", true));
        }

        [Fact]
        public async Task FindCustomersByNumber_SavesTheServersAnswerThenReadsTheCache()
        {
            // 9999 is not on the server and is dropped, and an empty list gives an empty result.
            Assert.Equal(new[] { 1001m, 1003m }, Numbers(await _manager.FindCustomers(new List<decimal> { 1001, 1003, 9999 })));
            Assert.Empty(await _manager.FindCustomers(new List<decimal>()));
        }

        [Fact]
        public async Task ServerErrors_AreRethrownByTheCriteriaSearchWhileTheListSearchFallsBackToTheCache()
        {
            // Caches only 1002, so after the file is deleted the list search can return nothing
            // else. 1001 was never cached and -1002 matches no record.
            _manager.FindCustomers("1002", "", "", true);
            File.Delete(_data);
            Assert.Throws<FileNotFoundException>(() => _manager.FindCustomers("1002", "", "", true));
            Assert.Throws<FileNotFoundException>(() => _manager.FindCustomer("1002", true));
            Assert.Equal(new[] { 1002m }, Numbers(await _manager.FindCustomers(new List<decimal> { 1001, 1002, -1002 })));
        }

        [Fact]
        public void FindCustomer_FetchesOneFromTheServerOrTheCache()
        {
            // Null until fetched from the server, which also caches the record for the local read
            // that follows. An unknown number or an unparsable "abc" gives null.
            Assert.Null(_manager.FindCustomer("1002", false));
            Assert.Equal("Green Waste", _manager.FindCustomer("1002", true).Name);
            Assert.Equal("Green Waste", _manager.FindCustomer("1002", false).Name);
            Assert.Null(_manager.FindCustomer("9999", true));
            Assert.Null(_manager.FindCustomer("abc", true));
        }

        [Fact]
        public void Customer_ShowsItsAddressAndWhetherAPurchaseOrderIsRequired()
        {
            var smith = _manager.FindCustomer("1001", true);
            // The format is AddressLine1, a comma and newline, then City with ", State
            // PostalCode". For 1003 the blank AddressLine2 and missing fields leave just "88 Main
            // Road,\nLogan".
            Assert.Equal("12 Quarry Road,\nBrisbane, QLD 4013", smith.GetFormatedAddress());
            Assert.True(smith.PurchaseOrderRequired);
            var builders = _manager.FindCustomer("1003", true);
            Assert.Equal("88 Main Road,\nLogan", builders.GetFormatedAddress());
            Assert.False(builders.PurchaseOrderRequired);
        }

        [Fact]
        public void Cache_FindsASavedBillingInfoByItsId()
        {
            // The Id is built from the record's fields, so Find can look up the saved row by that
            // string.
            var info = new BillingInfo { ScaleSiteNumber = 2, WasteType = "GW", CustomerNumber = 1001, BillingUnit = "LT", BillingRate1 = 12.5m };
            SQLiteDb.Conn.Insert(info);
            var found = SQLiteDb.Conn.Find<BillingInfo>(info.Id);
            Assert.Equal("LT", found.BillingUnit);
            Assert.Equal(12.5m, found.BillingRate1);
        }

        [Fact]
        public async Task Program_FindPrintsTheMatchesAndFailsWhenTheServerCannotBeReached()
        {
            // Main reads these variables and reopens SQLiteDb on program.db, which replaces the
            // test's static connection.
            Environment.SetEnvironmentVariable("WEIGHBRIDGE_DB", Path.Combine(_dir, "program.db"));
            Environment.SetEnvironmentVariable("WEIGHBRIDGE_SERVER_DATA", _data);
            var stdout = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, await Program.Main(new[] { "find", "", "smith", "", "--server" }));
                Environment.SetEnvironmentVariable("WEIGHBRIDGE_SERVER_DATA", Path.Combine(_dir, "missing.json"));
                // The missing file makes the server search throw, so Main prints to standard
                // error, adds nothing to the captured stdout and returns 1. This is why the
                // expected output below holds only the first run.
                Assert.Equal(1, await Program.Main(new[] { "find", "1001", "", "", "--server" }));
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Equal("1001 Smith Haulage\n12 Quarry Road,\nBrisbane, QLD 4013\nPurchase order required\n1003 Smithfield Builders\n88 Main Road,\nLogan\n",
                output.ToString());
        }
    }
}
