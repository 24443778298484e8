/*
 * Passes id requests to the IdGenerator given at construction and wraps a given id in a new
 * UnknownResource.
 */
using CentralServer;

namespace Garvanex.Data
{
    public class CsObjectFactory
    {
        private readonly IdGenerator _resourceIdGenerator;

        public CsObjectFactory(IdGenerator idGenerator)
        {
            _resourceIdGenerator = idGenerator;
        }

        /// <summary>
        /// Each call uses the shared generator.
        /// </summary>
        public int GetNextId()
        {
            return _resourceIdGenerator.GetNextId();
        }

        public Resource GetUnknownResource(int id)
        {
            return new UnknownResource(id);
        }
    }
}
