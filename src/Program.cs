using System;
using System.Linq;
using System.Threading.Tasks;
using WeighbridgeModule.Model;
using WeighbridgeModule.Repository;
using WeighbridgeModule.Server;

namespace WeighbridgeModule
{
    class Program
    {
        const string Usage = @"Usage:
  find <number> <name> <address> [--server]
  customers <number>...
  customer <number> [--server]
  billing-test";

        internal static async Task<int> Main(string[] args)
        {
            SQLiteDb.Open(Environment.GetEnvironmentVariable("WEIGHBRIDGE_DB") ?? "weighbridge.db");
            var session = new Session(new WeighbridgeService(Environment.GetEnvironmentVariable("WEIGHBRIDGE_SERVER_DATA") ?? "stubs/customers.json"));
            var manager = new CustomerManager(session);
            // The flag is found anywhere in args, so it can also take a positional slot, as in
            // "find 1 --server x".
            bool onServer = args.Contains("--server");
            try
            {
                // A guard that fails, such as "find" with three arguments, skips its case and
                // falls through to the usage text.
                switch (args.FirstOrDefault())
                {
                    case "find" when args.Length >= 4:
                        manager.FindCustomers(args[1], args[2], args[3], onServer).ForEach(Print);
                        return 0;
                    // Every argument after the first is parsed as a decimal, so a --server flag
                    // here throws FormatException and ends in exit code 1.
                    case "customers" when args.Length >= 2:
                        (await manager.FindCustomers(args.Skip(1).Select(decimal.Parse).ToList())).ForEach(Print);
                        return 0;
                    case "customer" when args.Length >= 2:
                        var customer = manager.FindCustomer(args[1], onServer);
                        // An unknown number still returns 0, with a not-found message.
                        if (customer == null)
                        {
                            Console.WriteLine($"Customer {args[1]} not found.");
                        }
                        else
                        {
                            Print(customer);
                        }
                        return 0;
                    case "billing-test":
                        BillingInfo.Test();
                        return 0;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            Console.WriteLine(Usage);
            return 1;
        }

        /// <summary>
        /// Writes number and name, then the formatted address, then the purchase-order line only
        /// when one is required.
        /// </summary>
        static void Print(Customer customer)
        {
            Console.WriteLine($"{customer.CustomerNumber} {customer.Name}");
            Console.WriteLine(customer.GetFormatedAddress());
            if (customer.PurchaseOrderRequired)
            {
                Console.WriteLine("Purchase order required");
            }
        }
    }
}
