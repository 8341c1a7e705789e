/*
 * Looks up customers, first downloading matches from the session's service into the local SQLite
 * table through CustomerRepository when asked to. It then always answers from the local table. The
 * criteria search and the single lookup let server errors escape. The batch lookup logs the error
 * and falls back to cached rows.
 */
using GenLib.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WeighbridgeModule.Repository;

namespace WeighbridgeModule.Model
{
    class CustomerManager
    {
        static readonly string LogSource = "CustomerManager";

        public CustomerManager(Session session)
        {
            Session = session;
        }

        public Session Session { get; private set; }

        public List<Customer> FindCustomers(string custNum, string name, string addr, bool onServer)
        {
            Logger.Info(LogSource, $"Finding customers: custNum={custNum}, name=\"{name}\", addr=\"{addr}\", onServer={onServer}");
            var results = new List<Customer>();
            decimal id;
            // A number that does not parse, or an empty one, becomes 0, which means no
            // customer-number filter. Parsing uses the current culture.
            if (!Decimal.TryParse(custNum, out id))
            {
                id = 0;
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                name = string.Empty;
            }
            if (string.IsNullOrWhiteSpace(addr))
            {
                addr = string.Empty;
            }
            // With no usable criteria, returns an empty list without contacting the server or the
            // database.
            if (id == 0 && string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(addr))
            {
                return results;
            }

            // A server failure is logged and rethrown, so the local search is skipped and the
            // caller sees the exception.
            if (onServer)
            {
                try
                {
                    CustomerRepository.SaveCustomers(
                        Session.Service.FindCustomers(id,name,addr)
                        );
                }
                catch (Exception ex)
                {
                    Logger.Warn(LogSource, $"Error occured when FindCustomers: {ex.Message}");
                    throw;
                }
            }

            // Filters accumulate, so every given criterion must match. Name and AddressLine1 are
            // matched as case-insensitive substrings by upper-casing both sides.
            TableQuery<Customer> table = SQLiteDb.Conn.Table<Customer>();
            if(id!=0)
            {
                table = table.Where(e => e.CustomerNumber == id);
            }
            if (!string.IsNullOrEmpty(name))
            {
                table = table.Where(e => e.Name.ToUpper().Contains(name.ToUpper()));
            }
            if (!string.IsNullOrEmpty(addr))
            {
                table = table.Where(e => e.AddressLine1.ToUpper().Contains(addr.ToUpper()));
            }           
            results = table.ToList();

            Logger.Info(LogSource, $"{results.Count} customers found.");
            return results;
        }

        public async Task<List<Customer>> FindCustomers(List<decimal> custNumbers)
        {
            var results = new List<Customer>();
            // Null or empty input returns an empty list before any logging or network call.
            if (custNumbers == null || custNumbers.Count == 0)
            {
                return results;
            }
            // Non-positive numbers are dropped after the empty check. A list made only of such
            // numbers still goes on, with an empty filter.
            custNumbers = custNumbers.FindAll(e => e > 0);
            Logger.Info(LogSource, $"Finding customers by id: {string.Join(",",custNumbers)}");

            {
                List<Customer> downloaded = null;
                try
                {
                    // The service call runs on the thread pool. Any failure in downloading or
                    // saving is only logged, so the local query below still runs against the
                    // cached rows.
                    downloaded = await Task.Run(() =>
                    Session.Service.FindCustomers(custNumbers)
                    );
                    CustomerRepository.SaveCustomers(downloaded);
                }
                catch(Exception ex)
                {
                    Logger.Warn(LogSource, $"Error occured when FindCustomers: {ex.Message}");
                }
            }

            // Returns only the locally stored rows whose number is in the filtered list, whether
            // or not the download succeeded.
            results = SQLiteDb.Conn.Table<Customer>().Where(item => custNumbers.Contains(item.CustomerNumber)).ToList();

            Logger.Info(LogSource, $"Found {results.Count} customers.");
            return results;
        }

        public Customer FindCustomer(string custNumber, bool onServer)
        {

            decimal custNum;
            // Returns null when the number does not parse, without contacting the server.
            if (!decimal.TryParse(custNumber, out custNum))
            {
                return null;
            }
            if (onServer)
            {
                // Exceptions from the service or the save are not caught here. Find returns null
                // when no local row has that number.
                CustomerRepository.SaveCustomer(Session.Service.GetCustomer(custNum));
            }
            return SQLiteDb.Conn.Find<Customer>(custNum);
        }
    }
}
