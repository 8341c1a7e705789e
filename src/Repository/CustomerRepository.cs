/*
 * Writes customers into the shared SQLite cache through SQLiteDb.Conn, replacing rows that clash
 * on a key instead of failing on duplicates.
 */
using System.Collections.Generic;
using WeighbridgeModule.Model;

namespace WeighbridgeModule.Repository
{
    static class CustomerRepository
    {
        public static void SaveCustomers(List<Customer> customers)
        {
            SQLiteDb.Conn.InsertAll(customers, "OR REPLACE");
        }

        public static void SaveCustomer(Customer customer)
        {
            SQLiteDb.Conn.InsertOrReplace(customer);
        }
    }
}
