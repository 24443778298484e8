/*
 * Declares a callback type that takes an UpdateRequest and returns an UpdateResult.
 */
using CentralServer;

namespace Garvanex.Data {
    public delegate UpdateResult UpdateObjects(UpdateRequest request);
}
