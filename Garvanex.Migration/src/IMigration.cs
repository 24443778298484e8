/*
 * Describes one migrated object: its source and target, the chosen action among those offered,
 * selection and visibility flags, and the other migrations it depends on. It also exposes
 * validation and display text. MigrationManager initializes every migration before selecting or
 * refreshing any.
 */
namespace Garvanex.Migration
{
    using System.Collections.Generic;
	using Garvanex.Infrastructure.Validation;
    using CentralServer;

    public interface IMigration
    {
        bool IsValid { get; }
        bool IsSelected { get; set; }
        bool IsVisible { get; set; }
        MigrationAction MigrationAction { get; set; }
        IList<MigrationAction> MigrationActions { get; }
        ICSObject Source { get; }
        ICSObject Target { get; }
        ISet<IMigration> Dependencies { get; }
		void Initialize();
        void Refresh();
        void Validate();
        void RefreshTarget();
        CSObjectTypes CSObjectType { get; }
        IValidator GetValidator();
        string GetSourceReferencesText();
        string GetTargetReferencesText();
        string GetTargetText();
        string GetSourceText();
    }
}
