using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// What the client knows about one kind of server object: its class, its resource type, whether
    /// it groups other resources, and the view that edits it.
    /// </summary>
    public partial class CsObjectInfo
    {
        /// <summary>
        /// A kind's own detail view in the administration client (DetailViews.Device.DeviceView for Device),
        /// found at run time because this library sits below it.
        /// </summary>
        private const string OwnViewTypeNameFormat = "Garvanex.Shell.Views.DetailViews.{0}.{0}View, Garvanex.Shell";

        /// <summary>
        /// The client's editor of groups, made for the group's class.
        /// </summary>
        private const string GenericGroupViewTypeName = "Garvanex.Shell.Views.DetailViews.GenericGroup.GenericGroupView`1, Garvanex.Shell";

        private Type _defaultViewType;
        private bool _defaultViewTypeResolved;

        public CsObjectInfo(Type type, CSObjectTypes csObjectType, ResourceType resourceType)
        {
            Type = type;
            CsObjectType = csObjectType;
            ResourceType = resourceType;
            Name = csObjectType.ToString();
        }

        public Type Type { get; }

        public CSObjectTypes CsObjectType { get; }

        public ResourceType ResourceType { get; }

        public string Name { get; }

        public bool IsGroup => MemberPredicate != null;

        /// <summary>
        /// Icon of this kind.
        /// </summary>
        public ImageType ImageType => CsObjectImages.GetImageType(CsObjectType, ResourceType);

        /// <summary>
        /// For a group kind: tells whether a resource may be a member; null for other kinds.
        /// </summary>
        public Func<IResource, bool> MemberPredicate { get; set; }

        /// <summary>
        /// The view that creates and edits objects of this kind: its own detail view, named after the kind or
        /// else after its resource type (DetailViews.Channel.ChannelView for DeviceChannel); for a kind named
        /// "...Group" without one, the generic group view. Null for other kinds, for kinds that are not
        /// resources, and when the client is not loaded.
        /// </summary>
        public Type DefaultViewType
        {
            get
            {
                if (!_defaultViewTypeResolved)
                {
                    _defaultViewType = ResourceType == ResourceType.Unknown ? null
                        : Type.GetType(string.Format(OwnViewTypeNameFormat, Name), false)
                          ?? Type.GetType(string.Format(OwnViewTypeNameFormat, ResourceType), false)
                          ?? (Name.EndsWith("Group") ? Type.GetType(GenericGroupViewTypeName, false)?.MakeGenericType(Type) : null);
                    _defaultViewTypeResolved = true;
                }
                return _defaultViewType;
            }
        }

        /// <summary>
        /// The view that edits the object: the default view of its kind. System objects (the central server,
        /// the built-in users and groups) are edited too; their pages keep what must not change.
        /// </summary>
        public Type GetEditViewType(ICSObject csObject)
        {
            return DefaultViewType;
        }

        /// <summary>
        /// Whether a copy of the object can be opened for editing: the object has an edit view.
        /// </summary>
        public bool CanEditCopy(ICSObject csObject)
        {
            return GetEditViewType(csObject) != null;
        }

        /// <summary>
        /// Whether objects of this kind can be created here: the kind has a view to create them.
        /// </summary>
        public bool IsNewAllowed => DefaultViewType != null;

        /// <summary>
        /// Caption of the command that creates an object of this kind.
        /// </summary>
        public string NewItemCommandTitle => string.Format(Properties.Resources.CsObjectInfo_NewItemCommandTitle_Format, DisplayName);

        /// <summary>
        /// The kind's name as words ("DataSourceProfile" reads "Data source profile").
        /// </summary>
        private string DisplayName
        {
            get
            {
                var text = new System.Text.StringBuilder();
                foreach (var c in Name)
                {
                    if (char.IsUpper(c) && text.Length > 0)
                        text.Append(' ').Append(char.ToLowerInvariant(c));
                    else
                        text.Append(c);
                }
                return text.ToString();
            }
        }
    }

    public static class ServerDataExtensions
    {
        public static readonly IReadOnlyDictionary<Type, CsObjectInfo> CsObjectInfoMapByType;

        public static readonly IReadOnlyDictionary<CSObjectTypes, CsObjectInfo> CsObjectInfoMapByCsObjectTypes;

        private static readonly Dictionary<ResourceType, CSObjectTypes> ResourceTypeToCsObjectTypes = new Dictionary<ResourceType, CSObjectTypes>();

        static ServerDataExtensions()
        {
            foreach (ResourceType resourceType in Enum.GetValues(typeof(ResourceType)))
            {
                if (Enum.TryParse(resourceType.ToString(), out CSObjectTypes csObjectType) && CsObjectTypeMap.GetType(csObjectType) != null)
                    ResourceTypeToCsObjectTypes[resourceType] = csObjectType;
            }
            ResourceTypeToCsObjectTypes[ResourceType.Channel] = CSObjectTypes.DeviceChannel;

            var byType = new Dictionary<Type, CsObjectInfo>();
            var byCsObjectTypes = new Dictionary<CSObjectTypes, CsObjectInfo>();
            foreach (var csObjectType in CsObjectTypeMap.ObjectTypes)
            {
                var type = CsObjectTypeMap.GetType(csObjectType);
                var resourceType = GetResourceType(type);
                var info = new CsObjectInfo(type, csObjectType, resourceType);
                byType[type] = info;
                byCsObjectTypes[csObjectType] = info;
            }

            var wrapperInfo = new CsObjectInfo(typeof(DeviceModelWrapper), CSObjectTypes.DeviceModelWrapper, ResourceType.Unknown);
            byType[typeof(DeviceModelWrapper)] = wrapperInfo;
            byCsObjectTypes[CSObjectTypes.DeviceModelWrapper] = wrapperInfo;

            byCsObjectTypes[CSObjectTypes.DeviceGroup].MemberPredicate = x => x.Type == ResourceType.Device;
            byCsObjectTypes[CSObjectTypes.DeviceChannelGroup].MemberPredicate = x => x.Type == ResourceType.Channel;
            byCsObjectTypes[CSObjectTypes.UserGroup].MemberPredicate = x => x.Type == ResourceType.User;

            CsObjectInfoMapByType = byType;
            CsObjectInfoMapByCsObjectTypes = byCsObjectTypes;
        }

        private static ResourceType GetResourceType(Type type)
        {
            if (!typeof(Resource).IsAssignableFrom(type) || type == typeof(Resource))
                return ResourceType.Unknown;
            return ((Resource)Activator.CreateInstance(type)).Type;
        }

        public static CSObjectTypes GetCsObjectType<T>()
        {
            return GetCsObjectType(typeof(T));
        }

        public static CSObjectTypes GetCsObjectType(this Type type)
        {
            return CsObjectInfoMapByType.TryGetValue(type, out var info) ? info.CsObjectType : CsObjectTypeMap.GetCsObjectType(type);
        }

        public static Type GetObjectType(this CSObjectTypes csObjectType)
        {
            return CsObjectInfoMapByCsObjectTypes.TryGetValue(csObjectType, out var info) ? info.Type : null;
        }

        public static CsObjectInfo GetCsObjectInfo(this Type type)
        {
            return CsObjectInfoMapByType[type];
        }

        public static CsObjectInfo GetCsObjectInfo(this CSObjectTypes csObjectType)
        {
            return CsObjectInfoMapByCsObjectTypes[csObjectType];
        }

        /// <summary>
        /// The info of the typed class behind a resource type; an untyped resource gives the info of
        /// <see cref="Resource"/>.
        /// </summary>
        public static CsObjectInfo GetCsObjectInfo(this ResourceType resourceType)
        {
            return CsObjectInfoMapByCsObjectTypes[resourceType.ToCSObjectTypes()];
        }

        public static CSObjectTypes ToCSObjectTypes(this ResourceType resourceType)
        {
            return ResourceTypeToCsObjectTypes.TryGetValue(resourceType, out var csObjectType) ? csObjectType : CSObjectTypes.Resource;
        }

        /// <summary>
        /// Objects with a temporary (negative) id have not reached the server yet.
        /// </summary>
        public static bool IsNew(this ICSObject csObject)
        {
            return csObject.Id < 0;
        }

        public static UpdateRequestObject ToUpdateRequestObject(this ICSObject csObject)
        {
            return new UpdateRequestObject(csObject.IsNew() ? RequestOperationType.New : RequestOperationType.Update, csObject)
            {
                Cookie = Utils.GetUniqueCookie()
            };
        }

        public static UpdateRequestObject ToDeleteRequestObject(this ICSObject csObject)
        {
            return new UpdateRequestObject(RequestOperationType.Delete, csObject)
            {
                Cookie = Utils.GetUniqueCookie()
            };
        }

        /// <summary>
        /// An entity set with a map for every known class; with <paramref name="withWrappers"/> it
        /// also holds the client-side device model wrappers.
        /// </summary>
        public static EntitySet CreateEntitySet(bool withWrappers)
        {
            var set = new EntitySet();
            foreach (var info in CsObjectInfoMapByCsObjectTypes.Values)
            {
                if (info.Type == typeof(DeviceModelWrapper) && !withWrappers)
                    continue;
                var unused = set[info.Type];
            }
            return set;
        }

        /// <summary>
        /// An empty entity set with a map for each of the given kinds.
        /// </summary>
        public static EntitySet CreateEntitySet(IEnumerable<CSObjectTypes> objectTypes)
        {
            var set = new EntitySet();
            foreach (var objectType in objectTypes)
            {
                var unused = set[objectType];
            }
            return set;
        }

        public static T CloneEx<T>(this T csObject) where T : ICSObject
        {
            return (T)csObject.Clone();
        }
    }
}
