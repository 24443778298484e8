/*
 * Runs a client-side migration through one context, sharing its MigrationData, ServerData and
 * Session. It loads source data and refreshes the server entity maps, then initializes and selects
 * every migration. It then sends the new targets to the server, either in one request or, for
 * binary data with a stub, in two phases, and builds one summary message per object list.
 */
namespace Garvanex.Migration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
	using Garvanex.Migration.Migrations;
	using Garvanex.Migration.Properties;
    using CentralServer;
    using Garvanex.Data;
    using Garvanex.Infrastructure.Serialization;
    using Garvanex.Infrastructure.Extensions;

    /// <summary>
    /// Handles importing content into the servers.  On the client side.
    /// </summary>
    public class MigrationManager
    {
        #region Constructors
        public MigrationManager(MigrationContext context)
        {
            Context = context;
        }
        #endregion

        protected MigrationContext Context { get; private set; }
        private MigrationData MigrationData { get { return Context.MigrationData; } }
        private Garvanex.Data.Session Session { get { return Context.Session; } }

        public void Fill(ISourceDataProvider dataProvider)
        {
            // The naming strategy gets the source server's title before the provider fills. Null
            // is used when there is no source server or title.
            Context.ResourceNamingStrategy.ServerName = MigrationData.Get(x => x.SourceServer, (Server)null).Get(x => x.Title, (string)null);
            dataProvider.Fill();
        }

        public void FillServerData()
        {
            var serverData = Context.ServerData.GetEntityMap<DeviceModel>();
            // The device-model map is cleared and rebuilt from the server, keyed by model id.
            serverData.Clear();
            foreach (var deviceModel in Session.DataManager.Do(x => x.GetDeviceModels()))
            {
                serverData.Add(deviceModel.Id, deviceModel);
            }

            var objectRequest = new ObjectRequest();
			// Each object type is paired with the version held in its local entity map.
			foreach (var cstype in Context.ObjectTypes)
			{
				var server = Context.ServerData[cstype.GetObjectType()];
                objectRequest.Add(cstype, server.Version);
			}

            // One round trip serves all types, and each entity map then updates itself from the
            // shared result.
            var result = Session.DataManager.GetObjects(objectRequest);
			foreach (var cstype in Context.ObjectTypes)
			{
				var server = Context.ServerData[cstype.GetObjectType()];
                server.Update(cstype, result);
			}
		}

        /// <summary>
        /// Three separate passes mean Refresh on any migration runs only after every migration,
        /// including its dependencies, has been initialized and selected.
        /// </summary>
        public void Inititalize()
        {
            foreach (var i in Context.MigrationData.GetMigrations())
            {
                i.Initialize();
            }

            foreach (var i in Context.MigrationData.GetMigrations())
            {
                i.IsSelected = true;
            }

            foreach (var i in Context.MigrationData.GetMigrations())
            {
                i.Refresh();
            }
        }

        public bool Migrate()
        {
            var request = new UpdateRequest();

            // Only selected Add migrations with a new target are sent. Merge actions add nothing
            // here.
            foreach (var migration in Context.MigrationData.GetMigrations().Where(x => x.IsSelected && x.MigrationAction == MigrationAction.Add && x.Target.IsNew()))
            {
                request.UpdateRequestObjects.Add(migration.Target.ToUpdateRequestObject());
            }

            try
            {
                // Both a non-zero error code and any exception count as failure.
                var result = Context.UpdateObjects(request);
                return result.ErrorCode == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Migrate2()
        {
            var request = new UpdateRequest();

            var binaryDataMigrations = new List<BinaryDataMigration>();
            foreach (var migration in Context.MigrationData.GetMigrations().Where(x => x.IsSelected && x.MigrationAction == MigrationAction.Add && x.Target.IsNew()))
            {
                var binaryDataMigration = migration as BinaryDataMigration;
                // A binary-data migration with a stub uploads the stub first. Its real target is
                // written in a second phase once the server id is known.
                if (binaryDataMigration != null && binaryDataMigration.TargetStub != null)
                {
                    binaryDataMigrations.Add(binaryDataMigration);
                    request.UpdateRequestObjects.Add(binaryDataMigration.TargetStub.ToUpdateRequestObject());
                }
                else
                {
                    request.UpdateRequestObjects.Add(migration.Target.ToUpdateRequestObject());
                }
            }

            // Unlike Migrate, exceptions from this call reach the caller.
            var result = Context.UpdateObjects(request);
            if (result.ErrorCode != 0)
            {
                return false;
            }

            var list = new List<BinaryDataMigration>();
            foreach (var migration in binaryDataMigrations)
            {
                try
                {
					// The id the server assigned to the stub is looked up by the target's current
					// ResourceId.
					var id = result.Map[migration.Target.ResourceId];
					var objectRequest = new ObjectRequestEx { Resources = { new Resource { Id = id } }, ObjectTypes = { CSObjectTypes.BinaryData } };
					var data = Context.Session.DataManager.GetObjects(objectRequest);
					var binaryData = data.GetCsObjects<BinaryData>();
					var requestEx = new UpdateRequest();
					foreach (var bd in binaryData)
					{
						// A stub is recognised only by a matching name together with an equal
						// deserialized ImportSource.
						if (bd.Name == migration.TargetStub.Name)
						{
							ImportSource importSource = null;
							SerializationHelpers.TryDeserializeXml(bd.Data.GetString(), out importSource);
							if (migration.ImportSource.Equals(importSource))
							{
								// The stub's delete and the real target, now carrying the server
								// id, go in one request.
								migration.Target.ResourceId = id;
								requestEx.UpdateRequestObjects.Add(bd.ToDeleteRequestObject());
								requestEx.UpdateRequestObjects.Add(migration.Target.ToUpdateRequestObject());
							}
						}
					}

					// If no stub matched, this request is empty but is still sent.
					var updateResult = Context.UpdateObjects(requestEx);
					if (updateResult.ErrorCode != 0)
					{
						list.Add(migration);
					}
				}
				catch (Exception)
				{
					// Any exception marks only this migration as failed, and the loop goes on with
					// the rest.
					list.Add(migration);
				}
            }

            // A binary data replacement that failed leaves its placeholder on the server, so the
            // migration as a whole failed.
            return list.Count == 0;
        }

        public void RefreshTargets()
        {
            foreach (var migration in Context.MigrationData.GetMigrations())
            {
                migration.RefreshTarget();
            }
        }

        public IEnumerable<string> GetMessages()
        {
            foreach (var objectList in Context.MigrationData.ObjectLists)
            {
                string message;
                // Each object list gives at most one message, labelled with its table name.
                if (GetMessage(objectList.Key.GetTableName(), objectList.Value as IEnumerable<IMigration>, out message))
                {
                    yield return message;
                }
            }
        }

        private bool GetMessage(string text, IEnumerable<IMigration> items, out string message)
        {
            // An existing list is reused, so the sequence is enumerated only once.
            var migrations = items as IList<IMigration> ?? items.ToList();
            if (migrations.Any())
            {
                // For example, 10 migrations with 6 selected as Add and 2 selected as Merge fill
                // the format with 6, 2 and 10. Unselected migrations count only toward the total.
                message = string.Format(
                    Resources.MigrationViewModel_GetMessage_Format,
                    text,
                    migrations.Count(x => x.IsSelected && x.MigrationAction == MigrationAction.Add),
                    migrations.Count(x => x.IsSelected && x.MigrationAction == MigrationAction.Merge),
                    migrations.Count);
                return true;
            }
            // An empty list gives no message.
            message = null;
            return false;
        }
    }
}
