/*
 * Page model of the audit filter that picks the database (one entry per SourceDatabase value) and
 * the server the journal is read from. Parent must be set before Load or either setter runs. Load
 * copies both values from Parent.AuditQuery, and Save writes them back. Each real change asks the
 * parent to refresh its first record time.
 */
using System;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Views;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// Which journal is read: the database (current or archive) and the server.
    /// </summary>
    [View(typeof(FilterDatabasePageView))]
    public class FilterDatabasePageViewModel : PageViewModel
    {
        private AuditData.SourceDatabase _database;
        private int _serverId;

        public FilterDatabasePageViewModel()
        {
            // Each enum value becomes one entry, titled with the enum's own name.
            Databases = new BindingList<ILookupEntry>(Enum.GetValues(typeof(AuditData.SourceDatabase)).Cast<AuditData.SourceDatabase>()
                .Select(x => (ILookupEntry)new LookupEntry<AuditData.SourceDatabase>(x, x.ToString()))
                .ToList());
            // The server list is read once, at construction, from the session cache and ordered by
            // title; servers cached later only appear in a new model.
            Servers = new BindingList<ILookupEntry>(Globals.CurrentSession.DataReader.GetCache<Server>().Values
                .OrderBy(x => x.Title)
                .Select(x => (ILookupEntry)new LookupEntry<int>(x.Id, x.Title))
                .ToList());
        }

        public FilterViewModel Parent { get; set; }

        public BindingList<ILookupEntry> Databases { get; }

        public BindingList<ILookupEntry> Servers { get; }

        [TrackChanges]
        public AuditData.SourceDatabase Database
        {
            get => _database;
            set
            {
                // The parent is refreshed only when SetField2 returns true, so assigning the value
                // already held triggers no refresh.
                if (SetField2(ref _database, value))
                {
                    Parent.UpdateFirstRecordTime();
                }
            }
        }

        [TrackChanges]
        public int ServerId
        {
            get => _serverId;
            set
            {
                if (SetField2(ref _serverId, value))
                {
                    Parent.UpdateFirstRecordTime();
                }
            }
        }

        public override void Load()
        {
            // The fields are assigned directly, not through the setters, so loading refreshes the
            // parent once below instead of once per changed value; the two notifications then
            // update the bound editors.
            _database = Parent.AuditQuery.Database;
            _serverId = Parent.AuditQuery.ServerId;
            RaisePropertyChanged(nameof(Database));
            RaisePropertyChanged(nameof(ServerId));
            Parent.UpdateFirstRecordTime();
            base.Load();
        }

        public override void Save()
        {
            Parent.AuditQuery.Database = Database;
            Parent.AuditQuery.ServerId = ServerId;
            base.Save();
        }
    }
}
