/*
 * Tax setting row; it is valid only when it has a non-empty tax code and a rate from 0 up to, but
 * not including, 1.
 */
namespace WeighbridgeModule.Model
{
    class InvoiceSetting
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }

        public decimal TaxRate { get; set; }

        public string TaxCode { get; set; }

        public bool IsValid
        {
            get
            {
                return !string.IsNullOrEmpty(TaxCode) && TaxRate >= 0 && TaxRate < 1;
            }
        }

        public override string ToString()
        {
            // The rate is shown as a percentage, so 0.1 prints as 10.00%.
            return $"[InvoiceSetting: \"{TaxCode}\"={TaxRate * 100:0.00}%]";
        }
    }
}
