/*
 * Keeps a table, filled once in the constructor, of which key property on each stored object type
 * points at another object, and whether that link makes the other object a parent or a dependency.
 * Definitions are grouped by the owning type's object type code, and each carries a property
 * wrapper, a compiled getter and index settings for reading the key. GetParent finds the owning
 * object's definitions, takes the first one flagged as a parent and resolves its key in an entity
 * set. Links declared against the IResource interface are looked up in the Resource table, and the
 * result is then swapped for the concrete typed object when the set holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvanex.Infrastructure.Utililities;
using CentralServer;

namespace Garvanex.Data
{
    public class CsRelationsHelper
    {
        /// <summary>
        /// Built during type initialisation, so its table is complete before any caller can reach
        /// it.
        /// </summary>
        public static readonly CsRelationsHelper Instance = new CsRelationsHelper();

        /// <summary>
        /// Keyed by the owning type's object type code; a type with several keys, such as
        /// Permission with ResourceId and RecipientId, has several entries in its list, kept in
        /// registration order.
        /// </summary>
        private readonly IDictionary<CSObjectTypes, IList<CsRelationDefinition>> _relations;

        /// <summary>
        /// Registers the key properties by which stored objects point at the object they belong to.
        /// </summary>
        public CsRelationsHelper()
        {
            _relations = new Dictionary<CSObjectTypes, IList<CsRelationDefinition>>();
            // Registration order matters within one owning type, because GetParent uses only the
            // first parent-flagged entry; for Permission that is ResourceId, since RecipientId is
            // a Dependency.
            AddRelation<DeviceChannel, int>(x => x.ParentId, typeof(Device), RelationTypes.Parent);
            AddRelation<Device, int>(x => x.ParentId, typeof(Server), RelationTypes.Parent);
            AddRelation<ServerStorage, int>(x => x.ServerId, typeof(Server), RelationTypes.Parent);
            AddRelation<BinaryData, int>(x => x.ResourceId, typeof(IResource), RelationTypes.Parent);
            AddRelation<MapItem, int>(x => x.ResourceId, typeof(Map), RelationTypes.Parent);
            AddRelation<Permission, int>(x => x.ResourceId, typeof(IResource), RelationTypes.Parent);
            AddRelation<Permission, int>(x => x.RecipientId, typeof(IResource), RelationTypes.Dependency);
            AddRelation<ResourceFolderRelation, int>(x => x.ResourceId, typeof(IResource), RelationTypes.Parent);
            AddRelation<ResourceFolderRelation, int>(x => x.FolderId, typeof(Folder), RelationTypes.Dependency);
            AddRelation<UserFolderRelation, int>(x => x.UserId, typeof(User), RelationTypes.Parent);
            AddRelation<UserFolderRelation, int>(x => x.FolderId, typeof(Folder), RelationTypes.Dependency);
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so anything added through it changes
        /// what GetParent sees for every user of Instance.
        /// </summary>
        public IDictionary<CSObjectTypes, IList<CsRelationDefinition>> Relations
        {
            get { return _relations; }
        }

        /// <summary>
        /// Flattens the definitions of all types into one lazy sequence, which is re-evaluated on
        /// each enumeration.
        /// </summary>
        private IEnumerable<CsRelationDefinition> GetRelations()
        {
            return Relations.SelectMany(relation => relation.Value);
        }

        /// <summary>
        /// Returns null when the type has no registered links, has no parent-flagged link, or its
        /// key finds nothing in set. The loop returns on the first parent-flagged definition even
        /// if that one resolves to nothing.
        /// </summary>
        public ICSObject GetParent(ICSObject csObject, EntitySet set)
        {
            IList<CsRelationDefinition> list;
            if (Relations.TryGetValue(csObject.ObjectType, out list))
            {
                foreach (var relationDefinition in list)
                {
                    // HasFlag lets a definition that combines Parent with other flags count as a
                    // parent link.
                    if (relationDefinition.RelationTypes.HasFlag(RelationTypes.Parent))
                    {
                        // Passing true asks for a resource parent to come back as its concrete
                        // typed object rather than as the generic Resource row.
                        var parentRelation = GetParentDependency(csObject, set, relationDefinition, true);
                        return parentRelation == null ? null : parentRelation.RelatedObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the key from csObject, for example a DeviceChannel's ParentId, and looks it up in
        /// set under the target type. It returns null when nothing has that key, otherwise the pair
        /// wrapped in a CsRelation.
        /// </summary>
        private CsRelation GetParentDependency(ICSObject csObject, EntitySet set,
            CsRelationDefinition relationDefinition, bool getRealObject)
        {
            var index = relationDefinition.PropertyWrapper.Get(csObject);
            var type = relationDefinition.RelatedType;
            // IResource is an interface, so lookups declared against it go to the Resource table
            // instead.
            if (type == typeof(IResource))
            {
                type = typeof(Resource);
            }

            if (!set.TryGetItem(type, index, out var obj))
            {
                return null;
            }

            // The resource's type is mapped to a concrete object type, and the same Id is looked
            // up there. If that second lookup fails, the Resource row is kept.
            if (getRealObject && type == typeof(Resource) && obj is Resource resourceObject)
            {
                var csObjectInfo = resourceObject.Type.GetCsObjectInfo();
                if (set.TryGetItem(csObjectInfo.Type, resourceObject.Id, out var target))
                {
                    obj = target;
                }
            }

            // A result that does not implement ICSObject would throw InvalidCastException here.
            return new CsRelation(csObject, relationDefinition, (ICSObject)obj);
        }

        /// <summary>
        /// Builds one definition from a property lambda and appends it to the list for TTable's
        /// object type, creating the list on first use. Name becomes "Type.Property", for example
        /// "Permission.RecipientId". Registering the same property twice is not rejected and would
        /// add a second entry.
        /// </summary>
        private void AddRelation<TTable, TKey>(Expression<Func<TTable, TKey>> propertyLambda, Type relatedType,
            RelationTypes relationTypes, Action<TTable> customAction = null) where TTable : ICSObject
        {
            // CustomAction wraps the typed callback so it takes object and casts back to TTable.
            // Each CreateIndex call returns a new, empty Index whose keys and values are both of
            // the key type.
            var relationDefinition = new CsRelationDefinition
            {
                Name = typeof(TTable).Name + "." + ReflectionHelpers.GetPropertyName(propertyLambda),
                RelationTypes = relationTypes,
                PropertyWrapper = new PropertyWrapper<TTable, TKey>(propertyLambda),
                Type = typeof(TTable),
                CsObjectType = ServerDataExtensions.GetCsObjectType<TTable>(),
                RelatedType = relatedType,
                CustomAction = customAction == null ? (Action<object>)null : x => customAction((TTable)x),
                IndexInfo = new IndexInfo<TTable, TKey>
                {
                    Name = ReflectionHelpers.GetPropertyName(propertyLambda),
                    ValueGetter = propertyLambda.Compile(),
                    CreateIndex = () => new Index<TKey, TKey>()
                }
            };

            IList<CsRelationDefinition> relationDefinitions;
            if (!Relations.TryGetValue(relationDefinition.CsObjectType, out relationDefinitions))
            {
                relationDefinitions = new List<CsRelationDefinition>();
                Relations.Add(relationDefinition.CsObjectType, relationDefinitions);
            }

            relationDefinitions.Add(relationDefinition);
        }
    }

    /// <summary>
    /// Describes one registered link: the owning type and its code, the key property, the target
    /// type and the link's kind.
    /// </summary>
    public class CsRelationDefinition
    {
        public CSObjectTypes CsObjectType { get; set; }
        public Action<object> CustomAction { get; set; }
        public RelationTypes RelationTypes { get; set; }
        public Type RelatedType { get; set; }
        public IIndexInfo IndexInfo { get; set; }
        public string Name { get; set; }
        public IPropertyWrapper PropertyWrapper { get; set; }
        public Type Type { get; set; }
    }

    /// <summary>
    /// One resolved link: the owning object and its id, the object its key pointed at, and the
    /// definition that produced it.
    /// </summary>
    public class CsRelation
    {
        public readonly CsId Id;
        public readonly ICSObject Object;
        public readonly ICSObject RelatedObject;
        public readonly CsRelationDefinition RelationDefinition;

        public CsRelation(ICSObject csObject, CsRelationDefinition relationDefinition, ICSObject relatedObject)
        {
            Object = csObject;
            // Derived from csObject when the relation is built; CsRelationComparer orders
            // relations by it.
            Id = new CsId(csObject);
            RelatedObject = relatedObject;
            RelationDefinition = relationDefinition;
        }
    }

    /// <summary>
    /// Orders relations by the owning object's CsId and puts nulls first; two relations of the same
    /// object compare equal whatever their definitions.
    /// </summary>
    public class CsRelationComparer : IComparer<CsRelation>
    {
        public int Compare(CsRelation x, CsRelation y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            return x.Id.CompareTo(y.Id);
        }
    }
}
