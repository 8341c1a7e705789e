/*
 * Declares an empty class with no members of its own.
 */
namespace WeighbridgeModule.Model
{
    class SyncInfo
    {
    }
}
