using System;
using CentralServer;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Data
{
    /// <summary>
    ///     Marks a member that is available only when the session's licence grants all the given features.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class RequiredFeatureAttribute : Attribute
    {
        public RequiredFeatureAttribute(params Feature[] features)
        {
            Restriction = new FeatureRestriction(features);
        }

        public IRestriction Restriction { get; }
    }
}
