using System;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// How a tracked member takes part in the change state of its view model.
    /// </summary>
    [Flags]
    public enum TrackChangesDetectionOptions
    {
        /// <summary>
        /// The value is compared with the value at the last reset; a value that is itself
        /// <see cref="Utililities.IChangeable"/> also counts when it reports a change.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Only the comparison with the value at the last reset counts, even for changeable values.
        /// </summary>
        Equality = 1,

        /// <summary>
        /// The value is a sub-model: only its own change state counts (not a replacement of the
        /// instance), and its change notices refresh the owner.
        /// </summary>
        TrackSubModelChanges = 2,

        /// <summary>
        /// The value only contributes its validation errors, never a change.
        /// </summary>
        ProblemsOnly = 4,

        MustCallEquals = Equality,
        StructurallyEqual = Equality,
        Deep = TrackSubModelChanges,
        Recursive = TrackSubModelChanges,
        Changed = TrackSubModelChanges,
        NotifyAccess = TrackSubModelChanges,
        Invalidate = TrackSubModelChanges,
        RunValidation = TrackSubModelChanges,
        CheckHash = TrackSubModelChanges,
        ExcludeFromHashCode = TrackSubModelChanges,
        IgnoreRuntimeProperty = TrackSubModelChanges
    }

    /// <summary>
    /// Marks a property or field whose value makes up the change state of a
    /// <see cref="ChangeableViewModel"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class TrackChangesAttribute : Attribute
    {
        public TrackChangesAttribute()
        {
        }

        public TrackChangesAttribute(TrackChangesDetectionOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// Compares the values with a comparer of this type (IEqualityComparer or
        /// IEqualityComparer&lt;T&gt;, with a parameterless constructor).
        /// </summary>
        public TrackChangesAttribute(Type comparerType)
        {
            ComparerType = comparerType;
        }

        public TrackChangesDetectionOptions Options { get; }

        public Type ComparerType { get; }

        /// <summary>
        /// Group of the member for <see cref="ChangeableViewModel.GetHasChanges"/>.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// False keeps the value from being read when the view model gathers its sub-models and
        /// validation sources (for a computed value that is neither); it is then read only to
        /// compare it for changes.
        /// </summary>
        public bool ReadOnRegistration { get; set; } = true;

        /// <summary>
        /// When set, the member counts as changed whenever its value differs from this one, whatever
        /// it was at the last reset (for a flag the view model computes against its own baseline).
        /// </summary>
        public object DefaultValue { get; set; }
    }
}
