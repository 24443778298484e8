using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Data
{
    /// <summary>
    /// One way of creating an object of a kind: the caption of its create command, the view that
    /// creates it and what the command depends on.
    /// </summary>
    public class CsObjectCreationParameters
    {
        public CsObjectCreationParameters(CSObjectTypes csObjectType, Type viewType, string text)
        {
            CsObjectType = csObjectType;
            ViewType = viewType;
            Text = text;
        }

        public CSObjectTypes CsObjectType { get; }

        /// <summary>
        /// The view that creates the object; its view model provides the object editor.
        /// </summary>
        public Type ViewType { get; }

        public string Text { get; }

        public BindingOptions BindingOption { get; set; } = BindingOptions.Default;

        public IList<IRestriction> Restrictions { get; } = new List<IRestriction>();

        /// <summary>
        /// Called with the object once it is saved.
        /// </summary>
        public Action<ICSObject> AfterCreate { get; set; }

        /// <summary>
        /// Fills the context the object is created in.
        /// </summary>
        public Action<ResourceContext> ContextAction { get; set; }

        /// <summary>
        /// Whether an existing object is one these parameters create: an object of the kind.
        /// </summary>
        public bool CheckObject(ICSObject csObject)
        {
            return csObject != null && csObject.ObjectType == CsObjectType;
        }
    }

    public static class CsObjectCreationParametersExtensions
    {
        /// <summary>
        /// The one default way to create objects of the kind: its default view with the kind's new
        /// item caption; none when the kind cannot be created here.
        /// </summary>
        public static IEnumerable<CsObjectCreationParameters> CreateDefaultCsObjectCreationParameters(this CSObjectTypes csObjectType)
        {
            if (!ServerDataExtensions.CsObjectInfoMapByCsObjectTypes.TryGetValue(csObjectType, out var info) || !info.IsNewAllowed)
                yield break;
            yield return new CsObjectCreationParameters(csObjectType, info.DefaultViewType, info.NewItemCommandTitle);
        }
    }
}
