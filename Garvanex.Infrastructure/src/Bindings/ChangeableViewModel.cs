/*
 * Decides whether a view model differs from the state recorded by ResetChanges. Tracked members
 * are found once per type by reflection and cached, and each instance may add its own through
 * TrackChanges. ResetChanges copies their values into _snapshot, and GetHasChanges compares
 * against it and also asks IChangeable values, registered sub-models and registered delegates.
 * Sub-models are subscribed so that their notices call Update, which re-evaluates IsChanged
 * through OnUpdating and UpdateState. IsChangedChanged and a PropertyChanged for IsChanged fire
 * only when the result flips.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// View model that knows whether it differs from its state at the last
    /// <see cref="ResetChanges"/>. The state is made of the members marked with
    /// <see cref="TrackChangesAttribute"/>, the registered sub-models and the registered delegates.
    /// </summary>
    public class ChangeableViewModel : ValidatableViewModel, IChangeable
    {
        /// <summary>
        /// Shared across instances and threads, so each view model type is searched only once.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, TrackedMember[]> MemberCache =
            new ConcurrentDictionary<Type, TrackedMember[]>();

        /// <summary>
        /// Keyed by member name, or by dotted path for members added through TrackChanges; a member
        /// without an entry never counts as changed.
        /// </summary>
        private readonly Dictionary<string, object> _snapshot = new Dictionary<string, object>();
        /// <summary>
        /// Holds a list of pairs rather than a dictionary, so several delegates may share one
        /// category, or share having none.
        /// </summary>
        private readonly List<KeyValuePair<string, Func<bool>>> _isChangedDelegates = new List<KeyValuePair<string, Func<bool>>>();
        /// <summary>
        /// Holds getters rather than instances, so a sub-model registered through a property is
        /// read again on every use.
        /// </summary>
        private readonly Dictionary<string, Func<object>> _subModels = new Dictionary<string, Func<object>>();
        /// <summary>
        /// Every object that received this view model's handlers, kept so that none is subscribed
        /// twice.
        /// </summary>
        private readonly HashSet<INotifyPropertyChanged> _subscribed = new HashSet<INotifyPropertyChanged>();
        private TrackedMember[] _trackedMembers;
        /// <summary>
        /// The last value reported for IsChanged, kept so the events fire only when it flips.
        /// </summary>
        private bool _isChanged;

        /// <summary>
        /// Raised when <see cref="IsChanged"/> flips.
        /// </summary>
        public event EventHandler IsChangedChanged;

        /// <summary>
        /// Raised after <see cref="ResetChanges"/> took a new snapshot.
        /// </summary>
        public event EventHandler ChangesReset;

        /// <summary>
        /// Computed anew on every read; unlike RefreshIsChanged, reading it raises nothing.
        /// </summary>
        public bool IsChanged => GetHasChanges();

        /// <summary>
        /// Takes the current values as the unchanged state, resets the sub-models, then refreshes.
        /// </summary>
        public void ResetChanges()
        {
            _snapshot.Clear();
            foreach (var member in GetTrackedMembers())
            {
                var value = member.GetValue(this);
                // A member with a DefaultValue keeps that value as its reference, so it counts as
                // changed whenever it differs from it, even right after a reset.
                _snapshot[member.Name] = member.HasDefaultValue ? member.DefaultValue : member.Snapshot(value);
                // Only values that are ChangeableViewModel instances are reset here; other
                // IChangeable values keep their own state.
                if (member.IsSubModel || value is IChangeable)
                    (value as ChangeableViewModel)?.ResetChanges();
            }

            foreach (var subModel in _subModels.Values)
                (subModel() as ChangeableViewModel)?.ResetChanges();

            // Subscribing here picks up sub-models that were assigned since they were registered.
            SubscribeSubModels();
            ChangesReset?.Invoke(this, EventArgs.Empty);
            // Runs last, so the re-evaluated IsChanged is raised after the ChangesReset handlers
            // have run.
            UpdateState();
        }

        /// <summary>
        /// Whether anything of the category (everything for null) differs from the last reset.
        /// </summary>
        public bool GetHasChanges(string category = null)
        {
            // With a category, only members and delegates of that category count, and sub-models
            // are skipped. For example, with category "A", a delegate registered without a
            // category is not asked, though it is asked when category is null.
            foreach (var member in GetTrackedMembers())
            {
                if (category != null && member.Category != category)
                    continue;
                if (IsMemberChanged(member))
                    return true;
            }

            if (category == null && _subModels.Values.Select(x => x()).OfType<IChangeable>().Any(x => x.IsChanged))
                return true;

            return _isChangedDelegates.Any(x => (category == null || x.Key == category) && x.Value());
        }

        public bool IsPropertyChanged(string propertyName)
        {
            var member = GetTrackedMembers().FirstOrDefault(x => x.Name == propertyName);
            if (member != null)
                return IsMemberChanged(member);

            // A name that is not tracked falls back to a sub-model registered under that name; an
            // unknown name reports false.
            return _subModels.TryGetValue(propertyName, out var subModel) && subModel() is IChangeable changeable &&
                   changeable.IsChanged;
        }

        public bool IsPropertyChanged<T>(Expression<Func<T>> property)
        {
            return IsPropertyChanged(ReflectionHelpers.GetPropertyName(property));
        }

        /// <summary>
        /// Tracks a property or field like <see cref="TrackChangesAttribute"/> does, for members
        /// that carry no attribute; the member may also belong to an object this one holds
        /// (<c>() =&gt; _data.Title</c>), which is then read again on every check. Tracking starts
        /// from the member's current value.
        /// </summary>
        protected void TrackChanges<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression;
            if (!(body?.Member is PropertyInfo) && !(body?.Member is FieldInfo))
                throw new ArgumentException($"The expression '{property}' does not read a property or field.", nameof(property));

            var path = body.Member.Name;
            // Builds the dotted path from the innermost member outward: () => _data.Title gives
            // "_data.Title", and () => Title gives "Title".
            for (var owner = body.Expression as MemberExpression; owner != null; owner = owner.Expression as MemberExpression)
                path = owner.Member.Name + "." + path;

            var members = GetTrackedMembers();
            var tracked = members.FirstOrDefault(x => x.Name == path);
            if (tracked == null)
            {
                var getter = property.Compile();
                tracked = TrackedMember.FromGetter(path, typeof(T), _ => getter(), new TrackChangesAttribute());
                // The instance gets its own array and the shared cache array stays as found, so
                // other instances of the type are not affected.
                _trackedMembers = members.Concat(new[] { tracked }).ToArray();
            }

            // The snapshot is taken even when the member was already tracked, so calling again
            // restarts tracking from the current value.
            _snapshot[tracked.Name] = tracked.Snapshot(tracked.GetValue(this));
        }

        /// <summary>
        /// Adds a delegate that reports a change the tracked members cannot see.
        /// </summary>
        protected void RegisterGetIsChangedDelegate(Func<bool> getIsChanged, string category = null)
        {
            _isChangedDelegates.Add(new KeyValuePair<string, Func<bool>>(category, getIsChanged));
        }

        /// <summary>
        /// Adds the object returned by the property as a sub-model: its change state and its
        /// errors count for this view model, and its notices refresh it.
        /// </summary>
        protected void RegisterSubModel<T>(Expression<Func<T>> property)
        {
            var getter = property.Compile();
            // The getter is stored rather than its result, so a later replacement of the
            // property's value is followed.
            _subModels[ReflectionHelpers.GetPropertyName(property)] = () => getter();
            SubscribeSubModels();
        }

        protected void RegisterSubModel(string name, object subModel)
        {
            // This overload fixes the instance given now.
            _subModels[name] = () => subModel;
            SubscribeSubModels();
        }

        /// <summary>
        /// Stores <paramref name="subModel"/> in the owner's property (a private setter will do) and
        /// registers it under the property's name as a sub-model.
        /// </summary>
        protected void AssignSubmodel<TViewModel, TProperty>(TViewModel owner, Expression<Func<TViewModel, TProperty>> property,
            TProperty subModel)
        {
            var name = ReflectionHelpers.GetPropertyName(property);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var info = typeof(TViewModel).GetProperty(name, flags);
            var setter = info?.DeclaringType?.GetProperty(name, flags)?.GetSetMethod(true)
                         ?? throw new ArgumentException($"The property '{name}' cannot be set.", nameof(property));
            setter.Invoke(owner, new object[] { subModel });
            RegisterSubModel(name, subModel);
        }

        /// <summary>
        /// Replaces a sub-model held in a field: the old one is let go, the new one is followed;
        /// returns whether the instance changed.
        /// </summary>
        protected bool SetSubmodel<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) where T : class
        {
            if (ReferenceEquals(field, value))
                return false;

            // Only an old value that this view model had subscribed loses the handlers.
            if (field is INotifyPropertyChanged old && _subscribed.Remove(old))
            {
                old.PropertyChanged -= SubModel_PropertyChanged;
                if (old is ViewModel oldViewModel)
                    oldViewModel.StateChanged -= SubModel_StateChanged;
            }

            field = value;
            // The new value gets handlers only if a tracked sub-model member or a registered
            // sub-model getter returns it.
            SubscribeSubModels();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Re-evaluates the change state and refreshes.
        /// </summary>
        public override void UpdateState()
        {
            // Refreshes IsChanged before base.UpdateState runs.
            RefreshIsChanged();
            base.UpdateState();
        }

        protected override void OnUpdating()
        {
            // Subscribing before the check lets sub-models assigned since the last refresh be
            // counted and followed.
            SubscribeSubModels();
            RefreshIsChanged();
            base.OnUpdating();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only notices for tracked members re-evaluate IsChanged; the notice for IsChanged
            // itself does not, unless IsChanged is tracked.
            if (GetTrackedMembers().Any(x => x.Name == propertyName))
                RefreshIsChanged();
        }

        protected override IEnumerable<IErrorSource> GetValidationSources()
        {
            // Distinct keeps an object that is both tracked and registered from having its errors
            // counted twice.
            return base.GetValidationSources()
                .Concat(GetTrackedMembers().Where(x => x.ReadOnRegistration).Select(x => x.GetValue(this)).OfType<IErrorSource>())
                .Concat(_subModels.Values.Select(x => x()).OfType<IErrorSource>())
                .Distinct();
        }

        private void RefreshIsChanged()
        {
            var isChanged = GetHasChanges();
            if (isChanged == _isChanged)
                return;

            _isChanged = isChanged;
            IsChangedChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(IsChanged));
        }

        private bool IsMemberChanged(TrackedMember member)
        {
            // ProblemsOnly members are followed for their notices but never count as changes.
            if (member.ProblemsOnly)
                return false;

            var value = member.GetValue(this);
            // Unless Equality is set, a value that reports its own change makes the member
            // changed, even when it is the same instance as at the reset.
            if (!member.Equality && value is IChangeable changeable && changeable.IsChanged)
                return true;

            // Sub-model members are judged only by their own IsChanged, never by identity or
            // snapshot.
            if (member.IsSubModel || !_snapshot.TryGetValue(member.Name, out var original))
                return false;

            return !member.AreEqual(original, value);
        }

        private void SubscribeSubModels()
        {
            // Only members read on registration and registered sub-models are collected; the view
            // model itself is excluded so that its own notices do not loop back into Update.
            var current = GetTrackedMembers()
                .Where(x => (x.IsSubModel || x.ProblemsOnly) && x.ReadOnRegistration)
                .Select(x => x.GetValue(this))
                .Concat(_subModels.Values.Select(x => x()))
                .OfType<INotifyPropertyChanged>()
                .Where(x => !ReferenceEquals(x, this));

            foreach (var subModel in current)
            {
                // Handlers are only added here; they are removed only in SetSubmodel.
                if (!_subscribed.Add(subModel))
                    continue;
                subModel.PropertyChanged += SubModel_PropertyChanged;
                if (subModel is ViewModel viewModel)
                    viewModel.StateChanged += SubModel_StateChanged;
            }
        }

        /// <summary>
        /// A notice of a sub-model refreshes this view model; the notices a sub-model raises during
        /// its own refresh refresh it once, when that refresh ends, rather than once each.
        /// </summary>
        private void SubModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsUpdateSuspended && !(sender is ViewModel { IsUpdating: true }))
                Update();
        }

        private void SubModel_StateChanged(object sender, EventArgs e)
        {
            if (!IsUpdateSuspended)
                Update();
        }

        private TrackedMember[] GetTrackedMembers()
        {
            // Once set, the instance's own array wins, so members added by TrackChanges survive
            // later calls.
            return _trackedMembers ?? (_trackedMembers = MemberCache.GetOrAdd(GetType(), TrackedMember.Find));
        }

        /// <summary>
        /// Describes one tracked member: how to read it from its owner, how to snapshot and compare
        /// its value, and the options of its TrackChangesAttribute.
        /// </summary>
        private sealed class TrackedMember
        {
            private readonly Func<object, object> _getter;
            private readonly object _comparer;

            private TrackedMember(MemberInfo member, Type valueType, Func<object, object> getter, TrackChangesAttribute attribute)
                : this(member.Name, valueType, getter, attribute)
            {
            }

            private TrackedMember(string name, Type valueType, Func<object, object> getter, TrackChangesAttribute attribute)
            {
                Name = name;
                _getter = getter;
                Category = attribute.Category;
                Equality = (attribute.Options & TrackChangesDetectionOptions.Equality) != 0;
                IsSubModel = (attribute.Options & TrackChangesDetectionOptions.TrackSubModelChanges) != 0;
                ProblemsOnly = (attribute.Options & TrackChangesDetectionOptions.ProblemsOnly) != 0;
                ReadOnRegistration = attribute.ReadOnRegistration;
                // A null DefaultValue means the member has no default, so null cannot serve as
                // one.
                HasDefaultValue = attribute.DefaultValue != null;
                DefaultValue = attribute.DefaultValue;
                if (attribute.ComparerType != null)
                    _comparer = Activator.CreateInstance(attribute.ComparerType, true);
                // Strings are enumerable but are compared as whole values, and a sequence that has
                // a comparer is handed to the comparer as it is.
                IsSequence = _comparer == null && valueType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(valueType);
            }

            public string Name { get; }
            public string Category { get; }
            public bool Equality { get; }
            public bool IsSubModel { get; }
            public bool ProblemsOnly { get; }
            public bool ReadOnRegistration { get; }
            public bool HasDefaultValue { get; }
            public object DefaultValue { get; }
            private bool IsSequence { get; }

            public object GetValue(object owner)
            {
                return _getter(owner);
            }

            /// <summary>
            /// Sequences without a comparer are copied, so changes made in place show up.
            /// </summary>
            public object Snapshot(object value)
            {
                return IsSequence && value is IEnumerable sequence ? sequence.Cast<object>().ToList() : value;
            }

            public bool AreEqual(object original, object value)
            {
                // The non-generic comparer interface is tried first; otherwise the Equals of the
                // first IEqualityComparer<T> the comparer implements is called through reflection.
                if (_comparer is IEqualityComparer comparer)
                    return comparer.Equals(original, value);

                if (_comparer != null)
                {
                    var method = _comparer.GetType().GetInterfaces()
                        .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEqualityComparer<>))
                        .Select(x => x.GetMethod("Equals"))
                        .First();
                    return (bool) method.Invoke(_comparer, new[] {original, value});
                }

                if (IsSequence)
                {
                    if (original == null || value == null)
                        return original == null && value == null;
                    // The original is the List<object> made by Snapshot, so the cast holds. Order
                    // matters: [1, 2] against [2, 1] counts as changed.
                    return ((IEnumerable<object>) original).SequenceEqual(((IEnumerable) value).Cast<object>());
                }

                return Equals(original, value);
            }

            public static TrackedMember FromProperty(PropertyInfo property, TrackChangesAttribute attribute)
            {
                return new TrackedMember(property, property.PropertyType, property.GetValue, attribute);
            }

            public static TrackedMember FromGetter(string name, Type valueType, Func<object, object> getter, TrackChangesAttribute attribute)
            {
                return new TrackedMember(name, valueType, getter, attribute);
            }

            public static TrackedMember[] Find(Type type)
            {
                var result = new List<TrackedMember>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                // Walks from the actual type toward its bases and stops before
                // ChangeableViewModel. With DeclaredOnly, each level lists only its own members,
                // and a name already found on a more derived level is skipped, so the most derived
                // declaration wins.
                for (var t = type; t != null && t != typeof(ChangeableViewModel); t = t.BaseType)
                {
                    foreach (var property in t.GetProperties(flags))
                    {
                        var attribute = property.GetCustomAttribute<TrackChangesAttribute>(true);
                        // Indexers and write-only properties are skipped even when they are
                        // marked.
                        if (attribute != null && property.CanRead && property.GetIndexParameters().Length == 0 &&
                            result.All(x => x.Name != property.Name))
                            result.Add(FromProperty(property, attribute));
                    }

                    foreach (var field in t.GetFields(flags))
                    {
                        var attribute = field.GetCustomAttribute<TrackChangesAttribute>(true);
                        if (attribute != null && result.All(x => x.Name != field.Name))
                            result.Add(new TrackedMember(field, field.FieldType, field.GetValue, attribute));
                    }
                }

                return result.ToArray();
            }
        }
    }
}
