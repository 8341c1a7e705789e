using WeighbridgeModule.Server;

namespace WeighbridgeModule.Model
{
    /// <summary>
    /// A logged-in session; hands on the back-office server's service.
    /// </summary>
    class Session
    {
        public Session(WeighbridgeService service)
        {
            Service = service;
        }

        public WeighbridgeService Service { get; private set; }
    }
}
