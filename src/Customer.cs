/*
 * Customer record stored in SQLite and keyed by customer number, with address, status, payment
 * method and timestamps. It decides whether a purchase order is required and formats a display
 * address.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WeighbridgeModule.Model
{
    [Serializable]
    class Customer
    {
        [PrimaryKey, Unique]
        public decimal CustomerNumber { get; set; }
        public string Name { get; set; }
        public string BranchId { get; set; }
        public string BranchTitle { get; set; }

        public string PurchaseOrderNum { get; set; }
        public bool PurchaseOrderRequired
        {
            get
            {
                // Compares case-insensitively. A null PurchaseOrderNum yields false.
                return string.Equals(PurchaseOrderNum, "REQUIRED", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public CustomerStatus Status { get; set; }

        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Suburb { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }

        public string GetFormatedAddress()
        {
            // The two address lines get "\n" appended, so an empty line becomes "\n" and is then
            // dropped by the trimmed emptiness check. Empty State and PostalCode leave " ", which
            // is dropped the same way.
            var formats = new List<string>()
            {
                AddressLine1+"\n", AddressLine2+"\n", Suburb, City, State+" "+PostalCode
            };
            formats = formats.FindAll(e => !string.IsNullOrEmpty(e) && !string.IsNullOrEmpty(e.Trim()));
            // Example: "1 Main St", null, "Eastside", "Town", "ST", "1234" joins to "1 Main St\n,
            // Eastside, Town, ST 1234". The Replace then turns that into "1 Main St,\nEastside,
            // Town, ST 1234".
            return string.Join(", ", formats).Replace("\n, ", ",\n");
        }

        public CustomerPaymentMethod PaymentMethod { get; set; }

        public DateTime? CreatedTime { get; set; }

        public DateTime? LastUpdatedTime { get; set; }
    }
}
