// Stand-in for the back-office server, which cannot be had here: answers from the customer
// records in a JSON file, read on every call, so a missing file acts as an unreachable server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using WeighbridgeModule.Model;

namespace WeighbridgeModule.Server
{
    class WeighbridgeService
    {
        readonly string _dataFile;

        public WeighbridgeService(string dataFile)
        {
            _dataFile = dataFile;
        }

        List<Customer> ReadCustomers()
        {
            return JsonSerializer.Deserialize<List<Customer>>(File.ReadAllText(_dataFile));
        }

        /// <summary>
        /// Records matching every given criterion: number 0 means any; name and address are
        /// case-insensitive parts of Name and AddressLine1.
        /// </summary>
        public List<Customer> FindCustomers(decimal number, string name, string address)
        {
            return ReadCustomers().FindAll(e => (number == 0 || e.CustomerNumber == number)
                && (e.Name ?? "").Contains(name, StringComparison.OrdinalIgnoreCase)
                && (e.AddressLine1 ?? "").Contains(address, StringComparison.OrdinalIgnoreCase));
        }

        public List<Customer> FindCustomers(List<decimal> numbers)
        {
            return ReadCustomers().FindAll(e => numbers.Contains(e.CustomerNumber));
        }

        public Customer GetCustomer(decimal number)
        {
            return ReadCustomers().FirstOrDefault(e => e.CustomerNumber == number);
        }
    }
}
