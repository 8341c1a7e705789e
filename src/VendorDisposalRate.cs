/*
 * Disposal rate row for a vendor number and waste type, keyed by a string Id and carrying a unit
 * of measure.
 */
using System;

namespace WeighbridgeModule.Model
{
    [Serializable]
    class VendorDisposalRate
    {
        [SQLite.PrimaryKey, SQLite.Unique]
        public string Id { get; set; }

        public decimal VendorNumber { get; set; }

        public string WasteType { get; set; }

        /** Unit of measure. */
        public string Uom { get; set; }

        /// <summary>
        /// First of three parallel sets, each made of a Rate, a RateCharge and a Description, with
        /// no logic attached.
        /// </summary>
        public decimal Rate { get; set; }

        public decimal RateCharge { get; set; }

        public string Description { get; set; }

        public decimal Rate2 { get; set; }

        public decimal RateCharge2 { get; set; }

        public string Description2 { get; set; }

        public decimal Rate3 { get; set; }

        public decimal RateCharge3 { get; set; }

        public string Description3 { get; set; }
    }
}
