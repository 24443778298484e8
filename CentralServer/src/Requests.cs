using System;
using System.Collections.Generic;
using System.Linq;

namespace CentralServer
{
    /// <summary>
    /// Asks for the objects of some types that changed after the versions given.
    /// </summary>
    [Serializable]
    public class ObjectRequest
    {
        public DatabaseType DatabaseType { get; set; }

        /// <summary>
        /// Version the client holds per type; -1 asks for everything.
        /// </summary>
        public Dictionary<CSObjectTypes, int> Versions { get; } = new Dictionary<CSObjectTypes, int>();

        public void Add(CSObjectTypes objectType, int version)
        {
            Versions[objectType] = version;
        }

        public void Add(CSObjectTypes objectType)
        {
            Add(objectType, -1);
        }
    }

    /// <summary>
    /// Asks for objects tied to some resources: the resources themselves, objects of the listed
    /// types hanging under them, or the objects that depend on them.
    /// </summary>
    [Serializable]
    public class ObjectRequestEx
    {
        public enum Type
        {
            /// <summary>The resources' typed objects and the objects of <see cref="ObjectTypes"/> that belong to them (an event or action also to the resource it takes as parameter).</summary>
            Default = 0,
            /// <summary>The resources, their typed objects and objects that belong to them.</summary>
            Resource = 1,
            /// <summary>Everything that would go when the resources are deleted.</summary>
            DependantObjectRequest = 2,
        }

        public Type RequestType { get; set; }

        public DatabaseType DatabaseType { get; set; }

        public List<IResource> Resources { get; } = new List<IResource>();

        public List<CSObjectTypes> ObjectTypes { get; } = new List<CSObjectTypes>();

        public void RequestObjectType(CSObjectTypes objectType)
        {
            if (!ObjectTypes.Contains(objectType))
                ObjectTypes.Add(objectType);
        }
    }

    /// <summary>
    /// What the server sent for one type.
    /// </summary>
    [Serializable]
    public class ObjectTypeResult
    {
        public CSObjectTypes ObjectType { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// True when <see cref="Objects"/> is the whole content, not a change list.
        /// </summary>
        public bool IsFull { get; set; }

        public List<ICSObject> Objects { get; set; } = new List<ICSObject>();

        public List<int> DeletedIds { get; set; } = new List<int>();
    }

    /// <summary>
    /// The server's answer to an object request.
    /// </summary>
    [Serializable]
    public class ObjectResult : IReadOnlyEntitySet
    {
        private readonly Dictionary<CSObjectTypes, ObjectTypeResult> _results = new Dictionary<CSObjectTypes, ObjectTypeResult>();

        [NonSerialized]
        private EntitySet _set;

        public IEnumerable<ObjectTypeResult> TypeResults => _results.Values;

        /// <summary>
        /// The results by type, to change in place (for example to drop a type).
        /// </summary>
        public Dictionary<CSObjectTypes, ObjectTypeResult> ListDictionary
        {
            get
            {
                _set = null;
                return _results;
            }
        }

        public ObjectTypeResult GetOrAdd(CSObjectTypes objectType)
        {
            if (!_results.TryGetValue(objectType, out var result))
            {
                result = new ObjectTypeResult { ObjectType = objectType };
                _results.Add(objectType, result);
                _set = null;
            }
            return result;
        }

        public bool TryGetTypeResult(CSObjectTypes objectType, out ObjectTypeResult result)
        {
            return _results.TryGetValue(objectType, out result);
        }

        public int GetVersion(CSObjectTypes objectType)
        {
            return _results.TryGetValue(objectType, out var result) ? result.Version : -1;
        }

        private EntitySet Set
        {
            get
            {
                if (_set == null)
                {
                    var set = new EntitySet();
                    foreach (var item in _results.Values.SelectMany(x => x.Objects))
                        set.Add(item);
                    _set = set;
                }
                return _set;
            }
        }

        public IEnumerable<T> GetCsObjects<T>() where T : ICSObject
        {
            return _results.Values.SelectMany(x => x.Objects).OfType<T>();
        }

        public IReadOnlyEntityMap<T> GetReadOnlyEntityMap<T>() where T : ICSObject => Set.GetReadOnlyEntityMap<T>();

        public bool TryGetItem(System.Type type, object key, out object item) => Set.TryGetItem(type, key, out item);
    }

    /// <summary>
    /// One change in an <see cref="UpdateRequest"/>.
    /// </summary>
    [Serializable]
    public class UpdateRequestObject
    {
        public UpdateRequestObject()
        {
        }

        public UpdateRequestObject(RequestOperationType operationType, ICSObject csObject)
        {
            OperationType = operationType;
            CSObject = csObject;
        }

        public RequestOperationType OperationType { get; set; }

        public ICSObject CSObject { get; set; }

        /// <summary>
        /// Lets the server name this object in its answer.
        /// </summary>
        public int Cookie { get; set; }
    }

    /// <summary>
    /// Changes sent together. Objects with negative ids are new; the server gives them real ids
    /// and reports the pairs in <see cref="UpdateResult.Map"/>. Temporary objects are applied before
    /// the others, which then overwrite them (for example a title swap through a temporary title).
    /// </summary>
    [Serializable]
    public class UpdateRequest
    {
        public List<UpdateRequestObject> UpdateRequestObjects { get; set; } = new List<UpdateRequestObject>();

        public List<UpdateRequestObject> TempUpdateRequestObjects { get; set; } = new List<UpdateRequestObject>();

        public int Cookie { get; set; }
    }

    [Serializable]
    public class UpdateResult
    {
        public static class ResultCode
        {
            public const int NoError = 0;
        }

        public int ErrorCode { get; set; }

        public string ErrorMsg { get; set; }

        /// <summary>
        /// Temporary id to the real id the server gave.
        /// </summary>
        public Dictionary<int, int> Map { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// Cookie of the request, or of the request object that failed.
        /// </summary>
        public int Cookie { get; set; }
    }
}
