/*
 * Enumerates billing-info sources; Ticket is the single member.
 */
namespace WeighbridgeModule.Model
{
    public enum BillingInfoSource
    {
        Ticket
    }
}
