using SQLite;
using WeighbridgeModule.Model;

namespace WeighbridgeModule.Repository
{
    /// <summary>
    /// The local cache: one connection for the whole program.
    /// </summary>
    static class SQLiteDb
    {
        public static SQLiteConnection Conn { get; private set; }

        /// <summary>
        /// Opens the cache file, creating it and the model classes' tables where missing.
        /// </summary>
        public static void Open(string path)
        {
            Conn = new SQLiteConnection(path);
            Conn.CreateTables(CreateFlags.None, typeof(Customer), typeof(BillingInfo), typeof(InvoiceSetting), typeof(Photo),
                typeof(RouteSummary), typeof(ServiceCode), typeof(Vendor), typeof(VendorDisposalRate));
        }
    }
}
