/*
 * Route summary row keyed by a string Id, holding route number, truck, optional date, service code
 * and service type.
 */
using System;

namespace WeighbridgeModule.Model
{
    [Serializable]
    class RouteSummary
    {
        [SQLite.PrimaryKey, SQLite.Unique]
        public string Id { get; set; }

        public string RouteNumber { get; set; }

        public string TruckNumber { get; set; }

        public DateTime? RouteDate { get; set; }

        public string ServiceCode { get; set; }

        public ServiceType ServiceType { get; set; }
    }
}
