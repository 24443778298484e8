/*
 * Rewrites, in place, the objects a server returned for a source object so they can be stored as a
 * copy of it. The single method walks the response one type at a time through GetCsObjects.
 * Records whose own Id equals the source's Id take the copy's Id. Records that point at the source
 * through a reference field get a fresh Id from the session's IdGenerator and have that reference
 * moved to the copy. Unrelated records stay as they were, nothing is returned, and the caller
 * keeps using the same response object.
 */
using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell;
using Action = CentralServer.Action;

namespace Garvanex.Shell.Helpers {
	/// <summary>
	/// Holds no state of its own: it changes only the response passed in and draws from the
	/// session-wide id generator.
	/// </summary>
	public static class ResponseCopyHelper {
		/// <summary>
		/// Rewrites the objects of a server response so that they belong to the copy: objects that carry the Id of the source get the Id of the copy, and objects that depend on the source get a new Id from CurrentSession.IdGenerator and point to the copy.
		/// </summary>
		public static void ProcessResponseAsCopy(ObjectResult response, ICSObject source, ICSObject copy) {

			// Resource, Map and the many loops of this shape below only rename the object itself:
			// with source.Id 5 and copy.Id 9, an object with Id 5 becomes Id 9 and one with Id 6
			// is left alone.
			foreach(Resource obj in response.GetCsObjects<Resource>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}

			foreach(Map obj in response.GetCsObjects<Map>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}

			foreach(GeoMap obj in response.GetCsObjects<GeoMap>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}

			// A relation is a dependent record. A match on either end gives it one new Id, then
			// each end equal to the source moves to the copy. With source 5 and copy 9, Parent 5 /
			// Child 7 becomes Parent 9 / Child 7 under a new Id, and a relation from 5 to 5
			// becomes 9 to 9.
			foreach(Relation obj in response.GetCsObjects<Relation>()) {
				if(obj.ParentId == source.Id || obj.ChildId == source.Id) {
					// Each call draws one Id from the session generator, so three matching
					// relations consume three Ids; Globals.CurrentSession is read only when such a
					// match occurs.
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId(); 
					
					if(obj.ParentId == source.Id)
						obj.ParentId = copy.Id;
					if(obj.ChildId == source.Id)
						obj.ChildId = copy.Id;
				}
			}

			// Folder links are matched by ResourceId alone, so only that field follows the copy
			// and every other field is kept.
			foreach(ResourceFolderRelation obj in response.GetCsObjects<ResourceFolderRelation>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}

			// Permissions are matched on both the recipient and the resource side, since the
			// source may appear as either; like relations, they get a single new Id even when both
			// sides match.
			foreach(Permission obj in response.GetCsObjects<Permission>()) {
				if(obj.RecipientId == source.Id || obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					
					if(obj.RecipientId == source.Id)
						obj.RecipientId = copy.Id;
					if(obj.ResourceId == source.Id)
						obj.ResourceId = copy.Id;
				}
			}
			
			// Binary data, map items and the later schedule items, icons, user profiles, event
			// schedule items and connections follow one pattern: a new Id plus ResourceId moved to
			// the copy.
			foreach(BinaryData obj in response.GetCsObjects<BinaryData>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}

			foreach(MapItem obj in response.GetCsObjects<MapItem>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}
			
			foreach(ControlPanel obj in response.GetCsObjects<ControlPanel>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			
			// Panel items are keyed by ControlPanelId rather than ResourceId, and that is the
			// field redirected.
			foreach(ControlPanelItem obj in response.GetCsObjects<ControlPanelItem>()) {
				if(obj.ControlPanelId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ControlPanelId = copy.Id;
				}
			}
			foreach(MapGroup obj in response.GetCsObjects<MapGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(ControlPanelGroup obj in response.GetCsObjects<ControlPanelGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}


			foreach(RecordingConfig obj in response.GetCsObjects<RecordingConfig>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;

			}
			foreach(RecordingProfile obj in response.GetCsObjects<RecordingProfile>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(RecordingSchedule obj in response.GetCsObjects<RecordingSchedule>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(RecordingScheduleItem obj in response.GetCsObjects<RecordingScheduleItem>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}
			foreach(LayoutTemplate obj in response.GetCsObjects<LayoutTemplate>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Layout obj in response.GetCsObjects<Layout>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(LayoutGroup obj in response.GetCsObjects<LayoutGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}

			foreach (VideoWall obj in response.GetCsObjects<VideoWall>())
			{
				if (obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach (VideoWallGroup obj in response.GetCsObjects<VideoWallGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}

			foreach(UserButton obj in response.GetCsObjects<UserButton>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(UserButtonGroup obj in response.GetCsObjects<UserButtonGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(ResourceIcon obj in response.GetCsObjects<ResourceIcon>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}
			// Users and user groups are renamed like other top-level objects; permissions naming
			// them as recipient were already redirected in the permission loop.
			foreach(User obj in response.GetCsObjects<User>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(UserGroup obj in response.GetCsObjects<UserGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(UserProfile obj in response.GetCsObjects<UserProfile>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}
			foreach(VisualGroup obj in response.GetCsObjects<VisualGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			
			foreach(ClientUnit obj in response.GetCsObjects<ClientUnit>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(ClientUnitGroup obj in response.GetCsObjects<ClientUnitGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(FailoverCluster obj in response.GetCsObjects<FailoverCluster>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			// A server copy also gets a new VideoSharingGuid and a Key built from a new Guid's
			// default string form (hyphenated hex), so neither value is shared with the source.
			foreach(Server obj in response.GetCsObjects<Server>()) {
				if(obj.Id == source.Id) {
					obj.Id = copy.Id;
					obj.VideoSharingGuid = Guid.NewGuid();
					obj.Key = Guid.NewGuid().ToString();
				}
			}
			foreach(ServerGroup obj in response.GetCsObjects<ServerGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Policies obj in response.GetCsObjects<Policies>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			// Drops the whole DeviceMicrosoftSqlServerConverter entry from ListDictionary, so
			// objects of that type, matching or not, leave the response instead of being renamed.
			response.ListDictionary.Remove(CSObjectTypes.DeviceMicrosoftSqlServerConverter);
			foreach(SharedChannel obj in response.GetCsObjects<SharedChannel>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(ExternalServiceGroup obj in response.GetCsObjects<ExternalServiceGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(DataSource obj in response.GetCsObjects<DataSource>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(DataSourceProfile obj in response.GetCsObjects<DataSourceProfile>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			
			// A data channel copy gets a new SourceGuid alongside the copy's Id, so source and
			// copy do not share that Guid.
			foreach(DataChannel obj in response.GetCsObjects<DataChannel>()) {
				if(obj.Id == source.Id) {
					obj.Id = copy.Id;
					obj.SourceGuid = Guid.NewGuid();
				}
			}

			foreach(DataChannelGroup obj in response.GetCsObjects<DataChannelGroup>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(GsmModem obj in response.GetCsObjects<GsmModem>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(ModbusClient obj in response.GetCsObjects<ModbusClient>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(MqttClient obj in response.GetCsObjects<MqttClient>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(ReportConfig obj in response.GetCsObjects<ReportConfig>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}

			foreach(EventSchedule obj in response.GetCsObjects<EventSchedule>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(EventScheduleItem obj in response.GetCsObjects<EventScheduleItem>()) {
				if(obj.ResourceId == source.Id) {
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
					obj.ResourceId = copy.Id;
				}
			}
			foreach(ScheduledPermission obj in response.GetCsObjects<ScheduledPermission>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Event obj in response.GetCsObjects<Event>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Action obj in response.GetCsObjects<Action>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(GlobalEvent obj in response.GetCsObjects<GlobalEvent>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(EventCondition obj in response.GetCsObjects<EventCondition>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Indicator obj in response.GetCsObjects<Indicator>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(SoftwareCounter obj in response.GetCsObjects<SoftwareCounter>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(VcaCounter obj in response.GetCsObjects<VcaCounter>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(OpcClientConfig obj in response.GetCsObjects<OpcClientConfig>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Variable obj in response.GetCsObjects<Variable>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(Tag obj in response.GetCsObjects<Tag>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(SubjectFr obj in response.GetCsObjects<SubjectFr>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(SubjectLpr obj in response.GetCsObjects<SubjectLpr>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			// ResourceId is redirected before the new Id is drawn; the two assignments are
			// independent, so their order has no effect.
			foreach(Connection obj in response.GetCsObjects<Connection>()) {
				if(obj.ResourceId == source.Id) {
					obj.ResourceId = copy.Id;
					obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
				}
			}
			foreach(Network obj in response.GetCsObjects<Network>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			// Besides the Id, a matching database gets a SystemId in Guid "N" format, 32 hex
			// digits without hyphens, unlike the hyphenated Key given to servers.
			foreach(TimeSeriesDatabase obj in response.GetCsObjects<TimeSeriesDatabase>()) {
				if(obj.Id == source.Id) {
					obj.Id = copy.Id;
					//We change the system id of the copy so the copy will use its own database rather than the cloned one.
					obj.SystemId = Guid.NewGuid().ToString( "N" );
				}
			}
			foreach(MailServer obj in response.GetCsObjects<MailServer>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			foreach(OnvifServer obj in response.GetCsObjects<OnvifServer>()) {
				if(obj.Id == source.Id)
					obj.Id = copy.Id;
			}
			// ONVIF server channels refer to their server through ParentId, so a match gives the
			// channel a new Id and a ParentId pointing at the copy.
			foreach (OnvifServerChannel obj in response.GetCsObjects<OnvifServerChannel>())
			{
                if (obj.ParentId == source.Id) {
                    obj.Id = Globals.CurrentSession.IdGenerator.GetNextId();
                    obj.ParentId = copy.Id;
                }
			}
			// This is the last rename; any object type this method does not list keeps its
			// original Ids and references.
			foreach (BookmarkEscalationRule obj in response.GetCsObjects<BookmarkEscalationRule>()) {
				if (obj.Id == source.Id)
					obj.Id = copy.Id;
			}
		}
	}
}
