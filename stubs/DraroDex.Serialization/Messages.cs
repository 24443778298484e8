// Stand-in for the DraroDex service's serialization library (not served by any registry): the
// types the administration client exchanges with the service through the central server, as plain
// JSON data classes. Only the members the client uses.
namespace DraroDex.Serialization
{
    /// <summary>
    /// Kinds of alarm the service raises (the sections of its analytics).
    /// </summary>
    public enum AlarmType
    {
        FaceMatching = 0,
        PeopleMatching = 1,
        RegisteredPlate = 2,
        UnregisteredPlate = 3,
        Scream = 4,
    }

    /// <summary>
    /// A matching list of the service that an alarm is raised against.
    /// </summary>
    public class Watchlist
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// An event the administration client defines on the service: an alarm kind, filtered to the
    /// given watchlists.
    /// </summary>
    public class Event
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public AlarmType AlarmType { get; set; }

        public Watchlist[] Watchlists { get; set; }
    }

    /// <summary>
    /// Where the service listens and how to log in.
    /// </summary>
    public class Connection
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public bool IsHttps { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// The stored configuration of a DraroDex external service.
    /// </summary>
    public class ServiceConfiguration
    {
        public Connection Connection { get; set; }

        public Event[] Events { get; set; }
    }

    /// <summary>
    /// Asks the service what alarms it can raise.
    /// </summary>
    public class ServiceDescriptionRequest
    {
        public string Command { get; set; } = "GetServiceDescription";
    }

    /// <summary>
    /// One alarm kind the service offers, with the watchlists it can be filtered to.
    /// </summary>
    public class AlarmDescription
    {
        public AlarmType AlarmType { get; set; }

        public Watchlist[] Watchlists { get; set; }
    }

    public class ServiceDescriptionResponse
    {
        public AlarmDescription[] AlarmDescriptions { get; set; }
    }
}
