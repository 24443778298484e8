// Stand-in for the central server: what ties events and actions to the resource they take as
// parameter, and the answers of external services to the commands sent to them through the server.
// The stand-in commands no outside service: it answers a service's description request from the
// data file (the events the service offers) and refuses every other command.
using System.Collections.Generic;
using CentralServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        private const string ServiceDescriptionCommand = "GetServiceDescription";

        /// <summary>
        /// The description each external service gives of itself, as JSON, by service id.
        /// </summary>
        private readonly Dictionary<int, string> _serviceDescriptions = new Dictionary<int, string>();

        private void LoadServiceDescriptions(JObject root)
        {
            foreach (var pair in (JObject)root["serviceDescriptions"] ?? new JObject())
                _serviceDescriptions[int.Parse(pair.Key)] = pair.Value.ToString(Formatting.None);
        }

        /// <summary>
        /// Whether the object is an event or action that takes one of the resources as its parameter.
        /// </summary>
        private static bool TakesAsParameter(CsObject csObject, HashSet<int> ids)
        {
            var parameterId = csObject is Event @event ? @event.ResourceParameterId : (csObject as Action)?.ResourceParameterId ?? 0;
            return parameterId != 0 && ids.Contains(parameterId);
        }

        /// <summary>
        /// A known service's description when the data file holds it; any other command to a known
        /// service is refused.
        /// </summary>
        public ServiceCommandResponse ExecuteServiceCommand(int externalServiceId, string request)
        {
            lock (_lock)
            {
                var errorCode = Find<ExternalService>(externalServiceId) == null ? CSException.ObjectNotFound : CSException.NotSupported;
                if (errorCode == CSException.NotSupported && GetCommand(request) == ServiceDescriptionCommand
                    && _serviceDescriptions.TryGetValue(externalServiceId, out var description))
                    return new ServiceCommandResponse { ErrorCode = CSException.NoError, Text = description };
                return new ServiceCommandResponse { ErrorCode = errorCode, Text = CSException.GetErrorMessage(errorCode) };
            }
        }

        private static string GetCommand(string request)
        {
            try
            {
                return JObject.Parse(request)["Command"]?.ToString();
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }
    }
}
