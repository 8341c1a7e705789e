/*
 * Service code row keyed by its string Id, with a service type and a description.
 */
using System;

namespace WeighbridgeModule.Model
{
    [Serializable]
    class ServiceCode
    {
        [SQLite.PrimaryKey, SQLite.Unique]
        public string Id { get; set; }
        public ServiceType Type { get; set; }
        public string Description { get; set; }
    }
}
