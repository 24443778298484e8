using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Data
{
    /// <summary>
    /// One way of creating an object of a kind: the dialog that creates it, the captions of the
    /// create and copy commands, which existing objects it matches, and hooks run on the context
    /// before the dialog opens and after the object is created.
    /// </summary>
    public class CsObjectCreationParameters
    {
        public CsObjectCreationParameters(CSObjectTypes csObjectType, Type viewType)
        {
            CsObjectType = csObjectType;
            ViewType = viewType;
            Text = "New " + csObjectType;
            CopyText = "Copy " + csObjectType;
        }

        public CSObjectTypes CsObjectType { get; }

        public Type ViewType { get; }

        public string Text { get; set; }

        public string CopyText { get; set; }

        public BindingOptions BindingOption { get; set; } = BindingOptions.Default;

        public IList<IRestriction> Restrictions { get; } = new List<IRestriction>();

        /// <summary>
        /// Fills the context of the create dialog further; may be null.
        /// </summary>
        public Action<ResourceContext> ContextAction { get; set; }

        /// <summary>
        /// Run with the created object once the create dialog has saved it; may be null.
        /// </summary>
        public Action<ICSObject> AfterCreate { get; set; }

        /// <summary>
        /// Narrows the objects this set matches beyond their kind; null matches every object of the kind.
        /// </summary>
        public Func<ICSObject, bool> Predicate { get; set; }

        public bool CheckObject(ICSObject csObject)
        {
            return csObject != null && csObject.ObjectType == CsObjectType && (Predicate == null || Predicate(csObject));
        }
    }

    public static class CsObjectCreationParametersExtensions
    {
        /// <summary>
        /// The plain way of creating an object of the kind, with the kind's default view; none when
        /// the kind has no view.
        /// </summary>
        public static IEnumerable<CsObjectCreationParameters> CreateDefaultCsObjectCreationParameters(this CSObjectTypes csObjectType)
        {
            if (ServerDataExtensions.CsObjectInfoMapByCsObjectTypes.TryGetValue(csObjectType, out var info) && info.DefaultViewType != null)
            {
                yield return new CsObjectCreationParameters(csObjectType, info.DefaultViewType);
            }
        }
    }
}
