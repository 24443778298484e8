/*
 * Grants access by checking required features against Globals.Features, requiring all or any of
 * them to be present and optionally inverting the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    public class FeatureRestriction : IRestriction
    {
        private readonly IReadOnlyCollection<Feature> _features;
        private readonly FeatureRestrictionType _restrictionType;
        private readonly bool _contains;

        /// <summary>
        /// Default form: every listed feature must be present, and the result is not inverted.
        /// </summary>
        public FeatureRestriction(IEnumerable<Feature> requiredFeatures)
        {
            _contains = true;
            _restrictionType = FeatureRestrictionType.All;
            // The sequence is copied, so later changes to the caller's collection have no effect;
            // a null sequence makes the List constructor throw.
            _features = new List<Feature>(requiredFeatures).AsReadOnly();
        }

        public FeatureRestriction(FeatureRestrictionType restrictionType, bool contains, IEnumerable<Feature> requiredFeatures)
        {
            _contains = contains;
            _restrictionType = restrictionType;
            _features = new List<Feature>(requiredFeatures).AsReadOnly();
        }

        /// <summary>
        /// Called with no features, the list is empty: All then grants access and Any denies it.
        /// </summary>
        public FeatureRestriction(params Feature[] requiredObjectType)
            : this((IEnumerable<Feature>)requiredObjectType)
        {
        }

        public FeatureRestriction(FeatureRestrictionType restrictionType, bool contains, params Feature[] requiredObjectType)
            : this(restrictionType, contains, (IEnumerable<Feature>)requiredObjectType)
        {
        }

        public bool CheckAccess()
        {
            bool value = false;
            if (_features != null)
            {
                switch (_restrictionType)
                {
                    case FeatureRestrictionType.All:
                        value = _features.All(Globals.Features.Contains);
                        break;
                    case FeatureRestrictionType.Any:
                        value = _features.Any(Globals.Features.Contains);
                        break;
                    default:
                        // Any other enum value throws rather than deciding access.
                        throw new ArgumentOutOfRangeException();
                }
            }
            // With contains false the check is inverted; for example Any with contains false
            // grants access only when none of the features is present.
            if (!_contains)
                return !value;
            return value;
        }
    }
}
