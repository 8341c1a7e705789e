/*
 * Declares an empty public enum, so only its default zero value exists.
 */
namespace WeighbridgeModule.Model
{
    public enum TicketServiceFunction
    {
    }
}
