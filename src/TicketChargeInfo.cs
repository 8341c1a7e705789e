/*
 * Holds a ticket charge total excluding tax, along with MaxTieredPriceApplied and
 * TieredPriceDetail.
 */
namespace WeighbridgeModule.Model
{
    public class TicketChargeInfo
    {
        public decimal TotalChargeExcTax { get; set; }

        public int MaxTieredPriceApplied { get; set; }

        public string TieredPriceDetail { get; set; }
    }
}
