/*
 * Unit kinds that BillingInfo.GetBillingUnitType maps codes onto, such as KG to Weight.
 */
namespace WeighbridgeModule.Model
{
    public enum TicketBillingType
    {
        Quantity,
        Volume,
        Weight
    }
}
