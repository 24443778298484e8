/*
 * Runs session-level tests against a real CentralServerHost process on the loopback address.
 * CentralServerHostFixture starts the host once for the whole test class, on a free port with the
 * seed data, waits for its LISTENING line and stops it by closing its standard input; every test
 * builds its connections from the fixture's Args. Because the host lives for the whole class,
 * objects created by one test stay on the server for later ones. The last two tests use
 * UiResourceCache alone, with no server, to check how removals and renames change the resource
 * snapshot and the default sort order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CentralServer;
using Garvanex.Data;
using Xunit;

namespace Garvanex.Tests.Data
{
    /// <summary>
    /// Starts the central-server stand-in as its own process on 127.0.0.1 with its seed file.
    /// </summary>
    public sealed class CentralServerHostFixture : IDisposable
    {
        private readonly Process _process;

        public CentralServerHostFixture()
        {
            // The host executable and the seed file are expected next to the test assembly.
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var exe = Path.Combine(baseDirectory, "CentralServerHost.exe");
            var seed = Path.Combine(baseDirectory, "central-server-seed.json");
            // The port must be known before the start, because it is passed on the command line
            // and reused by Args.
            Port = GetFreePort();
            var arguments = $"--port {Port} --data \"{seed}\" --exit-on-stdin-close";
            // Under Mono the Mono.Runtime type exists, and the .exe is run through the mono
            // launcher with its path as the first argument; otherwise it is started directly.
            var onMono = Type.GetType("Mono.Runtime") != null;
            // Standard input is redirected so Dispose can close it, which together with
            // --exit-on-stdin-close ends the host; standard output is redirected to read the start
            // line.
            var startInfo = new ProcessStartInfo(onMono ? "mono" : exe, onMono ? $"\"{exe}\" {arguments}" : arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };
            _process = Process.Start(startInfo);
            // Blocks until the host writes its first line. Null means the host exited without
            // writing; anything not starting with LISTENING throws, which fails every test of the
            // class.
            var line = _process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("LISTENING"))
                throw new InvalidOperationException("central server stand-in did not start: " + line);
        }

        public int Port { get; }

        public ConnectionArgs Args(string user, string password) =>
            new ConnectionArgs { Host = "127.0.0.1", Port = Port, Username = user, Password = password, AutoReconnect = false };

        private static int GetFreePort()
        {
            // Port 0 lets the OS pick a free loopback port; the listener is stopped at once so the
            // host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Closing stdin asks the host to exit; it gets five seconds before it is killed.
            _process.StandardInput.Close();
            if (!_process.WaitForExit(5000))
                _process.Kill();
            _process.Dispose();
        }
    }

    public class CentralServerSessionTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public CentralServerSessionTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// Each call opens a new connection and session as admin; the callers dispose the session.
        /// </summary>
        private Session Login() => new Session(GarvanexConnection.CreateConnection(_host.Args("admin", "admin")));

        [Fact]
        public void Login_with_the_right_password_opens_a_session_of_that_user()
        {
            using (var session = Login())
            {
                Assert.True(session.IsActive);
                var user = session.DataReader.GetCachedItem<User>(session.UserId);
                Assert.Equal("admin", user.LoginName);
                // The seed data gives admin the Management permission.
                Assert.Contains(AdminPermissions.Management, session.AdminPermissions);
            }
        }

        [Fact]
        public void Login_with_a_wrong_password_is_refused()
        {
            // A wrong password fails inside CreateConnection itself, before any Session is built.
            var ex = Assert.Throws<CSException>(() => GarvanexConnection.CreateConnection(_host.Args("admin", "wrong")));
            Assert.Equal(CSException.LoginFailed, ex.ErrorCode);
        }

        [Fact]
        public void Devices_and_their_channels_are_read_into_the_cache_and_linked_by_parent()
        {
            using (var session = Login())
            {
                var devices = session.DataReader.GetCache<Device>();
                var channels = session.DataReader.GetCache<DeviceChannel>();
                // This holds as long as both seeded titles are among the devices; other devices
                // may exist as well.
                Assert.Subset(new HashSet<string>(devices.Values.Select(x => x.Title)), new HashSet<string> { "Gate camera", "Parking encoder" });
                // Only channels under the seeded devices 1020 and 1030 are checked, sorted by
                // title.
                Assert.Equal(new[] { "Gate camera 1", "Parking east", "Parking west" }, channels.Values.Where(x => x.ParentId == 1020 || x.ParentId == 1030).Select(x => x.Title).OrderBy(x => x));
                // The parent found through the relations is the same cached Device object as the
                // one under the channel's ParentId.
                Assert.All(channels.Values, c => Assert.Same(devices[c.ParentId], CsRelationsHelper.Instance.GetParent(c, session.DataReader.Cache)));
            }
        }

        [Fact]
        public void A_created_object_gets_its_real_id_and_reaches_the_cache()
        {
            using (var session = Login())
            {
                // The id from IdGenerator is provisional; the server answers with the real id in
                // the result's Map.
                var folder = new Folder { Id = session.IdGenerator.GetNextId(), Title = "Lobby" };
                var request = new UpdateRequest();
                request.UpdateRequestObjects.Add(folder.ToUpdateRequestObject());

                var result = session.DataWriter.Persist(request, DatabaseType.Main);

                Assert.Equal(UpdateResult.ResultCode.NoError, result.ErrorCode);
                var realId = result.Map[folder.Id];
                // Real ids lie above the range kept for system objects.
                Assert.True(realId > SystemId.LastSystemObjectId);
                Assert.Equal("Lobby", session.DataReader.GetCachedItem<Folder>(realId).Title);
                // The new folder is in this session's cache right after Persist, and its record
                // state is Created.
                Assert.Equal(RecordState.Created, session.GetObjectRecordState(session.DataReader.GetCachedItem<Folder>(realId)));
            }
        }

        [Fact]
        public void A_connection_closes_when_its_last_reference_is_given_back_but_a_sessions_connection_stays_open()
        {
            using (var session = Login())
            {
                // This connection is opened on its own, outside any session.
                var jobConnection = GarvanexConnection.CreateConnection(_host.Args("admin", "admin"));
                using (jobConnection.UseRef())
                {
                    Assert.True(jobConnection.IsConnected);
                }
                // Giving back the only reference disconnects it.
                Assert.False(jobConnection.IsConnected);

                using (session.Connection.UseRef())
                {
                }
                // The session's connection stays open after a borrowed reference ends.
                Assert.True(session.Connection.IsConnected);
            }
        }

        [Fact]
        public void A_deleted_object_leaves_the_cache_of_another_session()
        {
            using (var writer = Login())
            using (var reader = Login())
            {
                var folder = new Folder { Id = writer.IdGenerator.GetNextId(), Title = "Storeroom" };
                var create = new UpdateRequest();
                create.UpdateRequestObjects.Add(folder.ToUpdateRequestObject());
                var id = writer.DataWriter.Persist(create, DatabaseType.Main).Map[folder.Id];
                // The reader session sees the new folder without a refresh.
                Assert.NotNull(reader.DataReader.GetCachedItem<Folder>(id));

                var delete = new UpdateRequest();
                delete.UpdateRequestObjects.Add(writer.DataReader.GetCachedItem<Folder>(id).ToDeleteRequestObject());
                Assert.Equal(UpdateResult.ResultCode.NoError, writer.DataWriter.Persist(delete, DatabaseType.Main).ErrorCode);

                // Refresh returns true for the Folder type, after which the deleted folder is gone
                // from the reader's cache.
                Assert.True(reader.DataReader.Refresh(new[] { CSObjectTypes.Folder }));
                Assert.Null(reader.DataReader.GetCachedItem<Folder>(id));
            }
        }

        [Fact]
        public void A_removed_resource_leaves_the_resource_snapshot_and_the_sort_order()
        {
            // No server is involved: resources and a relation are put into the cache by hand.
            var cache = new UiResourceCache();
            cache.AddOrUpdate(new Resource { Id = 1, Title = "Gate" });
            cache.AddOrUpdate(new Resource { Id = 2, Title = "Lobby" });
            cache.AddOrUpdate(new Resource { Id = 3, Title = "Yard" });
            // Relation 10 makes Lobby (2) a child of Gate (1).
            cache.AddOrUpdate(new Relation { Id = 10, ParentId = 1, ChildId = 2 });
            cache.RemoveResource(3);
            // UpdateUiResources builds the snapshot and the sort order; after removing Yard only 1
            // and 2 are ranked.
            cache.UpdateUiResources();
            Assert.Equal(new[] { 1, 2 }, cache.DefaultResourceSortOrder.Keys.OrderBy(x => x));

            cache.RemoveResource(2);
            var snapshot = cache.UpdateUiResources();

            // Removing Lobby also drops it from Gate's children.
            Assert.Equal(new[] { 1 }, snapshot.Keys);
            Assert.Empty(snapshot[1].Children);
            Assert.Equal(new[] { 1 }, cache.DefaultResourceSortOrder.Keys);
        }

        [Fact]
        public void A_resource_renamed_twice_in_one_batch_keeps_one_rank()
        {
            var cache = new UiResourceCache();
            cache.AddOrUpdate(new Resource { Id = 1, Title = "Gate" });
            cache.AddOrUpdate(new Resource { Id = 2, Title = "Lobby" });
            cache.UpdateUiResources();

            cache.AddOrUpdate(new Resource { Id = 1, Title = "Office" });
            cache.AddOrUpdate(new Resource { Id = 1, Title = "Yard" });
            // Gate is renamed twice before one update. Resource 1 ends with rank 2 and Lobby with
            // rank 1, two ranks for two resources, so the intermediate title Office left no extra
            // rank.
            cache.UpdateUiResources();

            Assert.Equal(2, cache.DefaultResourceSortOrder[1]);
            Assert.Equal(1, cache.DefaultResourceSortOrder[2]);
        }
    }
}
