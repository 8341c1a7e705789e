/*
 * Declares an empty enum, so only its default zero value exists.
 */
namespace WeighbridgeModule.Model
{
    enum SyncStatus
    {
    }
}
