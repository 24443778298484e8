namespace Garvanex.Migration
{
    using System.Collections.Generic;
    using System.Linq;
    using CentralServer;
    using Garvanex.Data;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Validation;
    using Garvanex.Infrastructure.Validation.Generic;

    /// <summary>
    /// Common part of the migrations: finds the server object a source object may be merged into,
    /// offers the actions, and builds the target. A target to be added is a copy of the source
    /// with a temporary id whose references to other imported resources point at their targets.
    /// </summary>
    public abstract class MigrationBase : PropertyChangedNotifier, IMigration
    {
        private bool _isSelected;
        private bool _isVisible = true;
        private MigrationAction _migrationAction;
        private int _newId;
        private ICSObject _mergeTarget;
        private bool _mergeTargetFound;
        private ValidationResult _validationResult = new ValidationResult(null);

        protected MigrationBase(ICSObject source)
        {
            Source = source;
            MigrationActions = new List<MigrationAction>();
            Dependencies = new HashSet<IMigration>(MigrationComparer.Default);
        }

        public MigrationContext Context { get; internal set; }

        public ICSObject Source { get; }

        public ICSObject Target { get; protected set; }

        /// <summary>
        /// The server object found by <see cref="GetMergeTarget"/>, or null.
        /// </summary>
        public ICSObject MergeTarget
        {
            get
            {
                if (!_mergeTargetFound)
                {
                    FindMergeTarget();
                }

                return _mergeTarget;
            }
        }

        public CSObjectTypes CSObjectType => Source.ObjectType;

        public bool IsValid => _validationResult.IsValid;

        public IEnumerable<ValidationError> ValidationErrors => _validationResult.ValidationErrors;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        /// <summary>
        /// Changing the action builds the target again.
        /// </summary>
        public MigrationAction MigrationAction
        {
            get { return _migrationAction; }
            set
            {
                if (SetProperty(ref _migrationAction, value) && Target != null)
                {
                    Refresh();
                }
            }
        }

        public IList<MigrationAction> MigrationActions { get; private set; }

        public ISet<IMigration> Dependencies { get; }

        /// <summary>
        /// Id the target has on the server once sent: the merge target's id unless the object is
        /// added, else its temporary id.
        /// </summary>
        public int TargetId => MigrationAction != MigrationAction.Add && MergeTarget != null ? MergeTarget.Id : NewId;

        private int NewId => _newId != 0 ? _newId : (_newId = Context.IdGenerator.GetNextId());

        public void Initialize()
        {
            FindMergeTarget();
            _migrationAction = MigrationActions.Contains(MigrationAction.Merge) ? MigrationAction.Merge : MigrationActions.FirstOrDefault();
        }

        public void Refresh()
        {
            Dependencies.Clear();
            if (MigrationAction == MigrationAction.Merge && MergeTarget != null)
            {
                Target = MergeTarget;
            }
            else
            {
                var target = (ICSObject)Source.Clone();
                target.Id = NewId;
                target.AccessToData(new ReferenceMapper(this));
                Target = target;
                OnTargetCreated(target);
            }

            Validate();
            RaisePropertyChanged(nameof(Target));
        }

        /// <summary>
        /// Looks for the merge target again (after a migration, the objects it added are on the
        /// server) and takes it as the target when found.
        /// </summary>
        public void RefreshTarget()
        {
            FindMergeTarget();
            if (MergeTarget != null)
            {
                _migrationAction = MigrationAction.Merge;
                RaisePropertyChanged(nameof(MigrationAction));
            }

            Refresh();
        }

        public void Validate()
        {
            _validationResult = GetValidator().Validate(this);
            RaisePropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// An object to be added must not refer to an imported object that is added but not
        /// selected, since the server would never get it.
        /// </summary>
        public virtual IValidator GetValidator()
        {
            var validator = new Validator<MigrationBase>();
            validator.AddRule(x => x.Dependencies,
                x => x.MigrationAction != MigrationAction.Add || x.GetMissingDependencies().Count == 0,
                x => string.Format(Properties.Resources.Migration_DependencyNotSelected,
                    string.Join(", ", x.GetMissingDependencies().Select(d => d.GetSourceText()))));
            return validator;
        }

        public string GetSourceText()
        {
            return GetText(Source);
        }

        public string GetTargetText()
        {
            return GetText(Target);
        }

        public string GetSourceReferencesText()
        {
            return string.Join(", ", Dependencies.Select(x => x.GetSourceText()));
        }

        public string GetTargetReferencesText()
        {
            return string.Join(", ", Dependencies.Select(x => x.GetTargetText()));
        }

        protected abstract ICSObject GetMergeTarget();

        /// <summary>
        /// Merge (when a merge target was found) comes first, so it is the action chosen at
        /// first; Add is always offered.
        /// </summary>
        protected virtual IList<MigrationAction> GetMigrationActions(ICSObject mergeTarget)
        {
            if (mergeTarget != null)
            {
                return new[] { MigrationAction.Merge, MigrationAction.Add };
            }

            return new[] { MigrationAction.Add };
        }

        /// <summary>
        /// Lets a migration complete a new target after its references were mapped.
        /// </summary>
        protected virtual void OnTargetCreated(ICSObject target)
        {
        }

        /// <summary>
        /// Where a source reference points on the target server: at the target of the imported
        /// resource with that id, else unchanged.
        /// </summary>
        protected int MapReference(int sourceId)
        {
            var referenced = Context.MigrationData.FindResource(sourceId) as MigrationBase;
            return referenced != null && referenced != this ? referenced.TargetId : sourceId;
        }

        private void FindMergeTarget()
        {
            _mergeTargetFound = true;
            _mergeTarget = GetMergeTarget();
            MigrationActions = GetMigrationActions(_mergeTarget);
        }

        private List<IMigration> GetMissingDependencies()
        {
            return Dependencies.Where(x => x.MigrationAction == MigrationAction.Add && !x.IsSelected).ToList();
        }

        private static string GetText(ICSObject csObject)
        {
            if (csObject == null)
            {
                return string.Empty;
            }

            var resource = csObject as IResource;
            return resource != null ? resource.Title : csObject.ToString();
        }

        /// <summary>
        /// Points the id references (int values named ...Id) of a new target that name an imported
        /// resource at that resource's target, and records the dependency.
        /// </summary>
        private sealed class ReferenceMapper : IObjectDataAccessor
        {
            private readonly MigrationBase _migration;

            public ReferenceMapper(MigrationBase migration)
            {
                _migration = migration;
            }

            public object Access(string name, System.Type type, object value)
            {
                if (name == nameof(ICSObject.Id) || !name.EndsWith("Id") || !(value is int) || (int)value == 0)
                {
                    return value;
                }

                var referenced = _migration.Context.MigrationData.FindResource((int)value) as MigrationBase;
                if (referenced == null || referenced == _migration)
                {
                    return value;
                }

                _migration.Dependencies.Add(referenced);
                return referenced.TargetId;
            }
        }
    }
}
