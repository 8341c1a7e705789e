using SQLite;
using System;

namespace WeighbridgeModule.Model
{
    /// <summary>
    /// Keyed by the string Id, not by VendorNumber.
    /// </summary>
    [Serializable]
    class Vendor
    {
        [PrimaryKey, Unique]
        public string Id { get; set; }

        /** Vendor number. */
        public decimal VendorNumber { get; set; }

        /** Vendor company name. */
        public string Name { get; set; }


        public VendorClassification Classification { get; set; }

        /** Waste types that the vendor supports. */
        public string WasteTypes { get; set; }
    }
}
