/*
 * Runs configuration migrations against the hosted central server and reads back what was stored.
 * Every context is built from a fresh entity set and filled with the server's current data first.
 * It is then filled with a source configuration, initialized, and has every migration selected
 * before Migrate or Migrate2 runs; Prepare keeps that order. The first test goes through the XML
 * import tool and answers its review dialog from the DialogShowing event. The other tests call the
 * migration manager directly and check both its boolean result and the objects that reached the
 * server.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Migration;
using Garvanex.Migration.Migrations;
using Garvanex.Migration.SourceDataProviders.Xml;
using Garvanex.Migration.SourceObjects;
using Garvanex.Migration.Views;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Migration
{
    public class MigrationTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public MigrationTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// Each call opens a new admin session, which the caller disposes.
        /// </summary>
        private Session Login() => new Session(GarvanexConnection.CreateConnection(_host.Args("admin", "admin")));

        private static ConfigurationMigrationContext CreateContext(Session session)
        {
            // The session is set before FillServerData, so the server's current objects are
            // already in the context when source data is added by Fill.
            var context = new ConfigurationMigrationContext(ServerDataExtensions.CreateEntitySet(false)) { Session = session };
            context.MigrationManager.FillServerData();
            return context;
        }

        private static ConfigurationMigrationContext Prepare(Session session, Configuration configuration)
        {
            var context = CreateContext(session);
            // Inititalize runs after Fill and before SelectAll, the same order the
            // XmlMigrationContext test follows by hand.
            context.Fill(new XmlSourceDataProvider(context, configuration));
            context.Inititalize();
            context.SelectAll();
            return context;
        }

        /// <summary>
        /// Puts every requested type into one ObjectRequest and fetches them in a single call.
        /// </summary>
        private static ObjectResult Read(Session session, params CSObjectTypes[] types)
        {
            var request = new ObjectRequest();
            foreach (var type in types)
                request.Add(type);
            return session.DataManager.GetObjects(request);
        }

        [Fact]
        public void An_xml_configuration_is_imported_through_the_review_dialog_merging_by_title_and_adding_the_rest()
        {
            // Each user points by ParentId at a group's id inside this file. These ids are the
            // source's own, not ids the server assigned.
            const string xml = @"<Configuration>
  <Server><Id>1</Id><Title>Old site</Title></Server>
  <UserGroups>
    <UserGroup><Id>50</Id><Title>Operators</Title></UserGroup>
    <UserGroup><Id>51</Id><Title>Guards</Title></UserGroup>
  </UserGroups>
  <Users>
    <User><Id>60</Id><Title>operator</Title><LoginName>operator</LoginName><FullName>Imported operator</FullName><ParentId>50</ParentId></User>
    <User><Id>61</Id><Title>guard</Title><LoginName>guard</LoginName><FullName>Gate guard</FullName><ParentId>51</ParentId></User>
  </Users>
</Configuration>";
            // The import tool reads from a path, so the XML is written to a temporary file that
            // the finally block deletes.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            MigrationDialogViewModel dialog = null;
            var applied = false;
            // Every dialog shown is cancelled before display. Only a form holding a MigrationView
            // is answered, by calling Apply on its view model, and the result is kept in applied
            // for the assertion.
            System.EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                e.Cancel = true;
                var view = e.Form.Controls.OfType<MigrationView>().SingleOrDefault();
                if (view == null)
                    return;
                dialog = (MigrationDialogViewModel)view.ViewModel;
                applied = dialog.Apply();
            };
            // DialogShowing is reached through the type, so the handler is shared by all code. It
            // is attached just before the import and detached in finally, so it cannot answer
            // dialogs of later tests.
            DialogUtils.DialogShowing += answer;
            try
            {
                using (var session = Login())
                {
                    var context = CreateContext(session);

                    Tools.ImportConfgigurationFromXml(path, context);

                    Assert.True(applied);
                    var users = Read(session, CSObjectTypes.User, CSObjectTypes.UserGroup);
                    // One operator whose full name stays Night operator shows that the source user
                    // was merged into the server's user with the same title. The server's full
                    // name was kept instead of Imported operator.
                    var operators = users.GetCsObjects<User>().Where(x => x.Title == "operator").ToList();
                    Assert.Single(operators);
                    Assert.Equal("Night operator", operators[0].FullName);
                    var guards = users.GetCsObjects<UserGroup>().Single(x => x.Title == "Guards");
                    var guard = users.GetCsObjects<User>().Single(x => x.Title == "guard");
                    Assert.Equal("Gate guard", guard.FullName);
                    // The guard's ParentId equals the server id of Guards rather than source id
                    // 51, so the reference was remapped on import.
                    Assert.Equal(guards.Id, guard.ParentId);
                    Assert.Single(users.GetCsObjects<UserGroup>(), x => x.Title == "Operators");
                    // After the import every user and group is found on the server.
                    Assert.All(context.MigrationData.GetMigrations(), x => Assert.Equal(MigrationAction.Merge, x.MigrationAction));
                    Assert.Contains("User: 0 to add, 2 to merge, 2 in total", dialog.MigrationViewModel.Messages);
                }
            }
            finally
            {
                DialogUtils.DialogShowing -= answer;
                File.Delete(path);
            }
        }

        [Fact]
        public void The_xml_context_adds_devices_with_the_servers_matching_model_and_leaves_out_kinds_it_does_not_move()
        {
            // Source device 90 points at source server 7 and source model 55, not at objects of
            // the target server.
            var configuration = new Configuration
            {
                Server = new Server { Id = 7, Title = "Old site" },
                Devices = { new SourceDevice { Device = new Device { Id = 90, Title = "Yard encoder", ParentId = 7, ModelId = 55 }, SourceModelInfo = new SourceModelInfo { Id = 55, Vendor = "Generic", Title = "Generic RTSP encoder" } } },
                Users = { new User { Id = 91, Title = "yard-user", LoginName = "yard-user" } },
            };
            using (var session = Login())
            {
                // An XmlMigrationContext is used here instead of the ConfigurationMigrationContext
                // that Prepare builds, with the same order of calls written out.
                var context = new XmlMigrationContext(ServerDataExtensions.CreateEntitySet(false)) { Session = session };
                context.MigrationManager.FillServerData();
                context.Fill(new XmlSourceDataProvider(context, configuration));
                context.Inititalize();
                context.SelectAll();

                Assert.True(context.MigrationManager.Migrate());

                var stored = Read(session, CSObjectTypes.Device, CSObjectTypes.User);
                var device = stored.GetCsObjects<Device>().Single(x => x.Title == "Yard encoder");
                // The stored device no longer carries source model id 55 but 99980, and its parent
                // is the logged-in server rather than source server 7.
                Assert.Equal(99980, device.ModelId);
                Assert.Equal(session.Server.Id, device.ParentId);
                // The user in the same configuration is not stored by this context, even though
                // SelectAll selected every migration.
                Assert.DoesNotContain(stored.GetCsObjects<User>(), x => x.Title == "yard-user");
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Migrate_and_Migrate2_report_failure_when_the_server_refuses_the_update(bool migrate2)
        {
            // Each case gets its own title, so both runs against the same server never see each
            // other's objects.
            var title = "refused-" + migrate2;
            var configuration = new Configuration
            {
                // The parent is neither imported nor on the server, so the server refuses the user.
                Users = { new User { Id = 70, Title = title, LoginName = title, ParentId = 987654 } },
                UserGroups = { new UserGroup { Id = 71, Title = "group-" + title } },
            };
            using (var session = Login())
            {
                var context = Prepare(session, configuration);

                // Both entry points run on an identically prepared context, and either must return
                // false.
                var result = migrate2 ? context.MigrationManager.Migrate2() : context.MigrationManager.Migrate();

                Assert.False(result);
                var stored = Read(session, CSObjectTypes.User, CSObjectTypes.UserGroup);
                // Neither the refused user nor the valid group in the same batch is stored, so a
                // refused update leaves nothing of the batch on the server.
                Assert.DoesNotContain(stored.GetCsObjects<User>(), x => x.Title == title);
                Assert.DoesNotContain(stored.GetCsObjects<UserGroup>(), x => x.Title == "group-" + title);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Migrate2_puts_file_content_in_place_of_its_placeholder_and_fails_when_it_cannot(bool withFile)
        {
            // The title differs per case, so the stored BinaryData of one case is never counted in
            // the other.
            var title = "chime-" + withFile;
            var content = new byte[] { 1, 2, 3, 4 };
            var configuration = new Configuration
            {
                SoundFiles = { new SoundFile { Id = 80, Title = title } },
                BinaryData = { new BinaryData { Id = 81, ResourceId = 80, Name = title + ".wav", Data = content } },
            };
            using (var session = Login())
            {
                var context = Prepare(session, configuration);
                var fileMigration = context.MigrationData.Find(CSObjectTypes.SoundFile, 80);
                // The content migration already has a TargetStub after Prepare. When its file is
                // not migrated, the stored data is that stub serialized as an ImportSource, as the
                // else branch checks.
                var contentMigration = (BinaryDataMigration)context.MigrationData.Find(CSObjectTypes.BinaryData, 81);
                Assert.NotNull(contentMigration.TargetStub);
                // In the false case the sound file is deselected. The content then has no migrated
                // owner, so Migrate2 returns false while the data is still stored.
                fileMigration.IsSelected = withFile;

                var result = context.MigrationManager.Migrate2();

                Assert.Equal(withFile, result);
                var stored = Read(session, CSObjectTypes.SoundFile, CSObjectTypes.BinaryData);
                var data = stored.GetCsObjects<BinaryData>().Where(x => x.Name == title + ".wav").ToList();
                if (withFile)
                {
                    var file = stored.GetCsObjects<SoundFile>().Single(x => x.Title == title);
                    Assert.Equal(content, data.Single().Data);
                    // The content is linked to the server id of the new sound file instead of
                    // source id 80.
                    Assert.Equal(file.Id, data.Single().ResourceId);
                }
                else
                {
                    // Without its file the placeholder stays as it was sent.
                    Assert.True(data.Single().Data.GetString().TryDeserializeXml(out ImportSource _));
                }
            }
        }
    }
}
