// Stand-in for the AI analytics server that the DraroDex plug-in calls over HTTP: the in-memory
// store (cameras, thumbnails, alarms, matching lists, plate groups, plates, search sessions) and
// the queries the routes run on it. Everything is computed from what the seed file and the
// plug-in's own writes put here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace AIServer
{
    /// <summary>
    /// An error the plug-in sees as status "false" with one detail {code, message}.
    /// </summary>
    public class AIServerError : Exception
    {
        public string Code { get; }

        public AIServerError(string code, string message) : base(message)
        {
            Code = code;
        }
    }

    public class AIStore
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm" };

        /// <summary>
        /// Sections of a search body and the system type of the records each one selects.
        /// </summary>
        private static readonly Dictionary<string, string> SectionTypes = new Dictionary<string, string>
        {
            ["section_face"] = "face",
            ["section_people"] = "people",
            ["section_vehicle"] = "vehicle",
            ["section_lpr"] = "lpr",
            ["section_genesis"] = "genesis",
            ["section_container"] = "container",
            ["section_sound"] = "sound",
            ["section_aivmd"] = "aivmd",
            ["section_custom"] = "custom",
            ["section_anomaly"] = "anomaly",
            ["section_peoplecount"] = "occupancy",
        };

        /// <summary>
        /// Section names the routes use in paths and app types, mapped to the store's list names.
        /// </summary>
        private static readonly Dictionary<string, string> ListNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["face"] = "face", ["people"] = "people", ["vehicle"] = "vehicle", ["lpr"] = "lpr",
            ["genesis"] = "genesis", ["ocr"] = "genesis", ["container"] = "container",
        };

        private static readonly Dictionary<string, string> CsvHeaders = new Dictionary<string, string>
        {
            ["lpr"] = "license_plate_number,country,issuing_entity,owner_first_name,owner_last_name",
            ["genesis"] = "ocr_code",
            ["container"] = "container_code,size_code,country,owner_city,owner_company",
        };

        private static readonly Dictionary<string, string[]> CsvColumns = new Dictionary<string, string[]>
        {
            ["lpr"] = new[] { "license_plate_number", "country", "issuing_entity", "owner_first_name", "owner_last_name" },
            ["genesis"] = new[] { "license_plate_number" },
            ["container"] = new[] { "license_plate_number", "size_code", "country", "owner_city", "owner_company" },
        };

        private static readonly Dictionary<string, string> CsvFields = new Dictionary<string, string>
        {
            ["lpr"] = "license_plate_csvfile", ["genesis"] = "genesis_code_csvfile", ["container"] = "container_code_csvfile",
        };

        private static readonly Dictionary<string, string> CsvExportFields = new Dictionary<string, string>
        {
            ["lpr"] = "license_plate_csvfile", ["genesis"] = "genesis_csvfile", ["container"] = "container_csvfile",
        };

        private readonly object _lock = new object();
        private readonly Dictionary<string, List<JObject>> _lists = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, SearchSession> _sessions = new Dictionary<string, SearchSession>();
        private int _nextId = 1000;

        public string UserName { get; private set; }
        public string Password { get; private set; }
        public int MaxSessions { get; private set; }
        public JObject System { get; private set; }
        public List<JObject> Servers { get; private set; }
        public List<JObject> Cameras { get; private set; }
        public List<JObject> Thumbnails { get; private set; }
        public List<JObject> Alarms { get; private set; }
        public List<JObject> Groups { get; private set; }
        public List<JObject> Plates { get; private set; }

        private class SearchSession
        {
            public string Kind;
            public List<JObject> Results;
        }

        public static AIStore Load(string seedFile)
        {
            var seed = JObject.Parse(File.ReadAllText(seedFile, Encoding.UTF8));
            var store = new AIStore
            {
                UserName = (string)seed["user"]?["name"],
                Password = (string)seed["user"]?["password"],
                MaxSessions = (int?)seed["max_search_sessions"] ?? 4,
                System = (JObject)seed["system"] ?? new JObject(),
                Servers = Records(seed, "servers"),
                Cameras = Records(seed, "cameras"),
                Thumbnails = Records(seed, "thumbnails"),
                Alarms = Records(seed, "alarms"),
                Groups = Records(seed, "groups"),
                Plates = Records(seed, "plates"),
            };
            foreach (var name in ListNames.Values.Distinct())
                store._lists[name] = new List<JObject>();
            if (seed["matching_lists"] is JObject lists)
            {
                foreach (var p in lists.Properties())
                    store._lists[ListNames[p.Name]].AddRange(((JArray)p.Value).OfType<JObject>());
            }
            return store;
        }

        private static List<JObject> Records(JObject seed, string name)
        {
            return seed[name] is JArray a ? a.OfType<JObject>().ToList() : new List<JObject>();
        }

        private string NewId()
        {
            return (++_nextId).ToString(CultureInfo.InvariantCulture);
        }

        // ---------------------------------------------------------------- system, servers, cameras

        public JObject SystemInfo()
        {
            var result = (JObject)System.DeepClone();
            // Cameras that carry custom object labels are reported under aivmd_object_list.
            var labels = new JArray(Cameras.Where(c => c["others_label"] is JArray)
                .Select(c => new JObject { ["camera_id"] = c["camera_id"], ["label_name"] = c["others_label"].DeepClone() }));
            if (result["aivmd_object_list"] is JObject aivmd)
                aivmd["others_label"] = labels;
            return result;
        }

        public JObject ServersInfo(string status)
        {
            var servers = Servers.Where(s => string.IsNullOrEmpty(status) || Equals((string)s["status"], status));
            return new JObject
            {
                ["system_type_list"] = new JArray(new JObject
                {
                    ["system_type"] = "multi-AI",
                    ["srv_id_list"] = new JArray(servers.Select(s => s.DeepClone())),
                }),
            };
        }

        public JObject CamerasInfo(IList<string> serverIds)
        {
            var servers = Servers.Where(s => serverIds.Count == 0 || serverIds.Contains((string)s["srv_id"]));
            return new JObject
            {
                ["system_type_list"] = new JArray(new JObject
                {
                    ["system_type"] = "multi-AI",
                    ["srv_id_list"] = new JArray(servers.Select(s => new JObject
                    {
                        ["srv_id"] = s["srv_id"],
                        ["hostname"] = s["hostname"],
                        ["cameras"] = new JArray(Cameras.Where(c => Equals((string)c["srv_id"], (string)s["srv_id"]))
                            .Select(c => Without((JObject)c.DeepClone(), "srv_id", "others_label"))),
                    })),
                }),
            };
        }

        private static JObject Without(JObject o, params string[] names)
        {
            foreach (var n in names)
                o.Remove(n);
            return o;
        }

        // ---------------------------------------------------------------- search sessions

        /// <summary>
        /// Runs a thumbnail search and keeps its result as a session to be paged.
        /// </summary>
        public string SearchThumbnails(JObject body)
        {
            var found = Thumbnails.Where(t => InRange(body, (string)t["shot_date_time"]) && MatchesSection(body, t)).ToList();
            return OpenSession("thumbnail", Sort(body, found, "shot_date_time"));
        }

        /// <summary>
        /// Runs an alarm search and keeps its result as a session to be paged.
        /// </summary>
        public string SearchAlarms(JObject body)
        {
            var found = Alarms.Where(a => InRange(body, (string)a["alarm_date_time"]) && MatchesSection(body, a)).ToList();
            return OpenSession("alarm", Sort(body, found, "alarm_date_time"));
        }

        private string OpenSession(string kind, List<JObject> results)
        {
            lock (_lock)
            {
                if (_sessions.Count >= MaxSessions)
                    throw new AIServerError("S0012", "too many open search sessions");
                var id = Guid.NewGuid().ToString("N");
                _sessions[id] = new SearchSession { Kind = kind, Results = results };
                return id;
            }
        }

        /// <summary>
        /// One page of a session; from is 1-based, as the plug-in counts.
        /// </summary>
        public JObject Page(string kind, string sessionId, int from, int count)
        {
            SearchSession session;
            lock (_lock)
            {
                if (!_sessions.TryGetValue(sessionId, out session) || session.Kind != kind)
                    throw new AIServerError("S0010", "search session not found");
            }
            var start = Math.Max(from, 1) - 1;
            var page = session.Results.Skip(start).Take(Math.Max(count, 0));
            return new JObject
            {
                ["search_session_id"] = sessionId,
                ["result_count"] = session.Results.Count.ToString(CultureInfo.InvariantCulture),
                ["search_result"] = new JArray(page.Select(r => kind == "thumbnail" ? ThumbnailHit(r) : AlarmHit(r))),
            };
        }

        public void Cancel(string sessionId)
        {
            lock (_lock)
            {
                if (!_sessions.Remove(sessionId))
                    throw new AIServerError("S0010", "search session not found");
            }
        }

        private static JObject ThumbnailHit(JObject t)
        {
            // The record's kind goes out as the source type under the server's system type, as the plug-in reads a hit.
            var hit = new JObject { ["system_type"] = "multi-AI", ["source_type"] = t["system_type"] };
            foreach (var name in new[] { "shot_date_time", "camera_id", "srv_id", "thumbnail_key", "thumbnail_key_plate", "object_id",
                                          "coordinate_x", "coordinate_y", "face_coordinate_x", "face_coordinate_y", "face_width", "face_height",
                                          "upperbody_coordinate_x", "upperbody_coordinate_y", "upperbody_width", "upperbody_height" })
            {
                if (t[name] != null)
                    hit[name] = t[name];
            }
            hit["degree_of_similarity"] = t["degree_of_similarity"] ?? "";
            // The attributes the thumbnail was found with, each at full score.
            hit["high_score_attribute"] = new JArray(Attributes(t).Select(p => new JObject { ["item"] = p.Key, ["value"] = p.Value }));
            return hit;
        }

        private static JObject AlarmHit(JObject a)
        {
            var hit = (JObject)a.DeepClone();
            hit["notification_confirmed_flag"] = a["notification_confirmed_flag"] ?? "unchecked";
            return hit;
        }

        private static IEnumerable<KeyValuePair<string, string>> Attributes(JObject t)
        {
            return t["attributes"] is JObject attrs
                ? attrs.Properties().Where(p => p.Value.Type == JTokenType.String).Select(p => new KeyValuePair<string, string>(p.Name, (string)p.Value))
                : Enumerable.Empty<KeyValuePair<string, string>>();
        }

        private static bool InRange(JObject body, string when)
        {
            var at = ParseDate(when);
            var from = ParseDate((string)body["date_from"]);
            var to = ParseDate((string)body["date_to"]);
            return at.HasValue && (!from.HasValue || at >= from) && (!to.HasValue || at <= to);
        }

        private static DateTime? ParseDate(string s)
        {
            if (DateTime.TryParseExact(s ?? "", DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                return d;
            return null;
        }

        private static List<JObject> Sort(JObject body, List<JObject> found, string defaultItem)
        {
            var item = ((string)body["sort"]?["sort-item"] ?? defaultItem).Replace('-', '_');
            var ordered = found.OrderBy(r => (string)r[item] ?? "", StringComparer.Ordinal);
            return ("desc".Equals((string)body["sort"]?["asc-desc"]) ? ordered.Reverse() : ordered).ToList();
        }

        /// <summary>
        /// A record matches when a section of its system type is in the body and every filter of
        /// that section holds: its cameras, alarm types, matching lists, plate text, day/night and
        /// each list of attribute values the record carries.
        /// </summary>
        private static bool MatchesSection(JObject body, JObject record)
        {
            var type = (string)record["system_type"];
            var section = SectionTypes.Where(s => s.Value == type).Select(s => body[s.Key] as JObject).FirstOrDefault(s => s != null);
            if (section == null)
                return false;
            if (section["cameras"] is JArray cams && cams.Count > 0
                && !cams.Any(c => Equals((string)c["camera_id"], (string)record["camera_id"])
                                  && (c["srv_id"] == null || Equals((string)c["srv_id"], (string)record["srv_id"]))))
                return false;
            if (!ValueIn(section["alarm_type"], (string)record["alarm_type"]))
                return false;
            if (!ValueIn(section["matching_list_id"], (string)record["matching_list_id"]))
                return false;
            var plate = (string)section["license_plate"];
            if (!string.IsNullOrEmpty(plate)
                && ((string)record["attributes"]?["license_plate_number"] ?? "").IndexOf(plate, StringComparison.OrdinalIgnoreCase) < 0)
                return false;
            var dayNight = (string)section["day_night"];
            if (!string.IsNullOrEmpty(dayNight) && !dayNight.Equals((string)record["attributes"]?["day_night"], StringComparison.OrdinalIgnoreCase))
                return false;
            foreach (var attr in Attributes(record))
            {
                if (section[attr.Key] is JArray wanted && wanted.Count > 0
                    && !wanted.Any(w => attr.Value.Equals((string)w, StringComparison.OrdinalIgnoreCase)))
                    return false;
            }
            return true;
        }

        private static bool ValueIn(JToken filter, string value)
        {
            if (filter == null || filter.Type == JTokenType.Null)
                return true;
            if (filter is JArray list)
                return list.Count == 0 || list.Any(v => Equals((string)v, value));
            var one = (string)filter;
            return string.IsNullOrEmpty(one) || one == value;
        }

        // ---------------------------------------------------------------- thumbnails

        /// <summary>
        /// The thumbnail image, with what was detected in it when info is asked for.
        /// </summary>
        public JObject Thumbnail(string key, bool withInfo)
        {
            var t = Thumbnails.FirstOrDefault(x => Equals((string)x["thumbnail_key"], key))
                    ?? throw new AIServerError("E0404", "thumbnail not found: " + key);
            var result = new JObject { ["thumbnail_image"] = t["image"] };
            if (withInfo)
                AddDetectInfo(result, t);
            return result;
        }

        private static void AddDetectInfo(JObject result, JObject t)
        {
            var type = (string)t["system_type"];
            foreach (var attr in Attributes(t))
            {
                switch (attr.Key)
                {
                    case "license_plate_number":
                        result["license_plate_number"] = new JObject { ["plate_number"] = attr.Value };
                        break;
                    case "country":
                        result["license_plate_country"] = new JObject { ["country_code"] = attr.Value };
                        break;
                    case "issuing_entity":
                        result["license_plate_state"] = new JObject { ["state"] = attr.Value };
                        break;
                    case "day_night":
                    case "direction":
                    case "brand":
                    case "model":
                    case "size_code":
                    case "owner_city":
                    case "owner_company":
                        result[attr.Key] = attr.Value;
                        break;
                    case "vehicle_type":
                    case "vehicle_color":
                        // A vehicle thumbnail lists the scores; a plate thumbnail gives one object.
                        var scores = new JObject { [attr.Value] = "1" };
                        result[attr.Key] = type == "vehicle" ? (JToken)new JArray(scores) : scores;
                        break;
                    default:
                        result[attr.Key] = new JArray(new JObject { [attr.Value] = "1" });
                        break;
                }
            }
            if (type == "people" || type == "face")
            {
                result["whole_body"] = type == "people" ? "yes" : "no";
                result["upper_body"] = type == "people" ? "yes" : "no";
                result["face"] = "yes";
            }
            result["likelihood"] = 1.0;
        }

        /// <summary>
        /// Attributes of an image: the stored thumbnail with the same image answers, reduced to the
        /// attributes of the kind asked for.
        /// </summary>
        public JObject AttributesOf(JObject body)
        {
            var image = (string)body["image"];
            var kind = (string)body["type"];
            var t = Thumbnails.FirstOrDefault(x => !string.IsNullOrEmpty(image) && Equals((string)x["image"], image)
                                                   && (kind != "vehicle" || new[] { "vehicle", "lpr" }.Contains((string)x["system_type"]))
                                                   && (kind != "people" || (string)x["system_type"] == "people"))
                    ?? throw new AIServerError("E0003", "no " + kind + " found in the image");
            var result = new JObject { ["thumbnail_image"] = t["image"] };
            foreach (var attr in Attributes(t))
            {
                if (kind == "vehicle" && !attr.Key.StartsWith("vehicle_", StringComparison.Ordinal))
                    continue;
                result[attr.Key] = attr.Value;
                if (attr.Key.EndsWith("_color", StringComparison.Ordinal))
                    result[attr.Key + "_multi"] = new JArray(attr.Value);
            }
            return result;
        }

        // ---------------------------------------------------------------- alarms

        /// <summary>
        /// Marks an alarm unchecked, viewed or checked and stores its comment.
        /// </summary>
        public void CheckAlarm(JObject body)
        {
            var command = (string)body["command"];
            if (!new[] { "unchecked", "viewed", "checked" }.Contains(command))
                throw new AIServerError("E0002", "unknown command: " + command);
            var at = ParseDate((string)body["alarm_date_time"]);
            lock (_lock)
            {
                var alarm = Alarms.FirstOrDefault(a => Equals((string)a["camera_id"], (string)body["camera_id"]) && ParseDate((string)a["alarm_date_time"]) == at)
                            ?? throw new AIServerError("E0404", "alarm not found");
                alarm["notification_confirmed_flag"] = command;
                if (body["comment"] != null)
                    alarm["comment"] = body["comment"];
            }
        }

        // ---------------------------------------------------------------- matching lists

        /// <summary>
        /// Lists the entries of the section in the body that pass its conditions, paged by
        /// result_from (1-based) and result_count.
        /// </summary>
        public JObject MatchingListQuery(JObject body)
        {
            var (name, section) = BodySection(body);
            List<JObject> entries;
            lock (_lock)
                entries = _lists[name].Where(e => MatchesConditions(e, section["cond"] as JArray)).ToList();
            var from = int.TryParse((string)section["result_from"], out var f) ? Math.Max(f, 1) : 1;
            var count = int.TryParse((string)section["result_count"], out var c) ? c : entries.Count;
            return new JObject
            {
                ["result_count"] = entries.Count.ToString(CultureInfo.InvariantCulture),
                ["system_type"] = name,
                ["matching_list"] = new JArray(entries.Skip(from - 1).Take(count).Select(e => e.DeepClone())),
            };
        }

        private static bool MatchesConditions(JObject entry, JArray conds)
        {
            if (conds == null || conds.Count == 0)
                return true;
            bool? result = null;
            foreach (var cond in conds)
            {
                var actual = entry[(string)cond["column_search"]]?.ToString() ?? "";
                var value = (string)cond["value"] ?? "";
                var ok = "like".Equals((string)cond["comp"])
                    ? actual.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0
                    : actual.Equals(value, StringComparison.OrdinalIgnoreCase);
                result = result == null ? ok : "or".Equals((string)cond["option_search"]) ? result.Value || ok : result.Value && ok;
            }
            return result.Value;
        }

        public string AddMatchingList(JObject body)
        {
            var (name, section) = BodySection(body);
            var entry = (JObject)section.DeepClone();
            lock (_lock)
            {
                entry["matching_list_id"] = NewId();
                _lists[name].Add(entry);
            }
            return (string)entry["matching_list_id"];
        }

        public string UpdateMatchingList(string id, JObject body)
        {
            var (name, section) = BodySection(body);
            lock (_lock)
            {
                var entry = _lists[name].FirstOrDefault(e => Equals((string)e["matching_list_id"], id))
                            ?? throw new AIServerError("E0404", "matching list not found: " + id);
                foreach (var p in section.Properties().Where(p => p.Name != "matching_list_id"))
                    entry[p.Name] = p.Value.DeepClone();
            }
            return id;
        }

        public void DeleteMatchingList(string sectionName, string id)
        {
            if (!ListNames.TryGetValue(sectionName, out var name))
                throw new AIServerError("E0002", "unknown section: " + sectionName);
            lock (_lock)
            {
                if (_lists[name].RemoveAll(e => Equals((string)e["matching_list_id"], id)) == 0)
                    throw new AIServerError("E0404", "matching list not found: " + id);
            }
        }

        private static (string, JObject) BodySection(JObject body)
        {
            foreach (var p in body.Properties().Where(p => p.Name.StartsWith("section_", StringComparison.Ordinal) && p.Value is JObject))
            {
                if (ListNames.TryGetValue(p.Name.Substring("section_".Length), out var name))
                    return (name, (JObject)p.Value);
            }
            throw new AIServerError("E0002", "no matching list section in the request");
        }

        // ---------------------------------------------------------------- plate groups

        public JObject GroupList(string appType)
        {
            lock (_lock)
                return new JObject { ["group_list"] = new JArray(Groups.Where(g => string.IsNullOrEmpty(appType) || Equals((string)g["app_type"], appType)).Select(g => g.DeepClone())) };
        }

        public string AddGroup(JObject body)
        {
            var name = (string)body["group_name"];
            if (string.IsNullOrWhiteSpace(name))
                throw new AIServerError("E0002", "group_name is required");
            lock (_lock)
            {
                if (Groups.Any(g => Equals((string)g["app_type"], (string)body["app_type"]) && name.Equals((string)g["group_name"], StringComparison.OrdinalIgnoreCase)))
                    throw new AIServerError("E0005", "group name already used: " + name);
                var id = NewId();
                Groups.Add(new JObject { ["group_id"] = id, ["group_name"] = name, ["app_type"] = body["app_type"] });
                return id;
            }
        }

        public void UpdateGroup(string id, JObject body)
        {
            lock (_lock)
            {
                var g = Groups.FirstOrDefault(x => Equals((string)x["group_id"], id)) ?? throw new AIServerError("E0404", "group not found: " + id);
                var old = (string)g["group_name"];
                g["group_name"] = body["group_name"] ?? g["group_name"];
                // Plates follow their group's new name.
                foreach (var p in Plates.Where(p => Equals((string)p["group_name"], old) && Equals((string)p["app_type"], (string)g["app_type"])))
                    p["group_name"] = g["group_name"];
            }
        }

        public void DeleteGroup(string id)
        {
            lock (_lock)
            {
                if (Groups.RemoveAll(x => Equals((string)x["group_id"], id)) == 0)
                    throw new AIServerError("E0404", "group not found: " + id);
            }
        }

        // ---------------------------------------------------------------- plates

        /// <summary>
        /// Plates of one app type that pass the filters, paged; with get_csvfile the same plates
        /// as CSV ("column-only" gives the header line alone).
        /// </summary>
        public JObject PlateList(JObject body)
        {
            var appType = AppType(body);
            List<JObject> plates;
            lock (_lock)
            {
                plates = Plates.Where(p => Equals(AppType(p), appType)).Where(p => PlateMatches(p, body)).ToList();
            }
            var result = new JObject { ["total_count"] = plates.Count.ToString(CultureInfo.InvariantCulture) };
            var csv = (string)body["get_csvfile"];
            if (!string.IsNullOrEmpty(csv))
            {
                var text = csv == "column-only"
                    ? CsvHeaders[appType]
                    : string.Join("\r\n", plates.Select(p => string.Join(",", CsvColumns[appType].Select(c => CsvField((string)p[c])))));
                result[CsvExportFields[appType]] = Convert.ToBase64String(new UTF8Encoding(false).GetBytes(text));
                result["license_plate_list"] = new JArray();
                result["res_count"] = "0";
                return result;
            }
            var from = int.TryParse((string)body["result_from"], out var f) ? Math.Max(f, 1) : 1;
            var count = int.TryParse((string)body["result_count"], out var c) ? c : plates.Count;
            var page = plates.Skip(from - 1).Take(count).ToList();
            result["license_plate_list"] = new JArray(page.Select(p => p.DeepClone()));
            result["res_count"] = page.Count.ToString(CultureInfo.InvariantCulture);
            return result;
        }

        private static string AppType(JObject o)
        {
            var t = (string)o["app_type"];
            return string.IsNullOrEmpty(t) ? "lpr" : ListNames.TryGetValue(t, out var n) ? n : t;
        }

        private static bool PlateMatches(JObject plate, JObject filter)
        {
            foreach (var name in new[] { "license_plate_number", "owner_first_name", "owner_last_name", "owner_city", "owner_company" })
            {
                var want = (string)filter[name];
                if (!string.IsNullOrEmpty(want) && ((string)plate[name] ?? "").IndexOf(want, StringComparison.OrdinalIgnoreCase) < 0)
                    return false;
            }
            foreach (var name in new[] { "plate_list_id", "group_name", "country", "issuing_entity", "size_code" })
            {
                var want = (string)filter[name];
                if (!string.IsNullOrEmpty(want) && !want.Equals((string)plate[name], StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        private static string CsvField(string value)
        {
            value = value ?? "";
            return value.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        /// <summary>
        /// Adds one plate, or every row of the base64 CSV the body carries (header-less, in the
        /// export's columns; a CSV sent without app_type belongs to the list its field names).
        /// Returns the id of the last plate added.
        /// </summary>
        public string AddPlates(JObject body)
        {
            var appType = string.IsNullOrEmpty((string)body["app_type"]) ? CsvFields.FirstOrDefault(f => !string.IsNullOrEmpty((string)body[f.Value])).Key ?? AppType(body) : AppType(body);
            var csv = (string)body[CsvFields[appType]];
            var rows = new List<JObject>();
            if (!string.IsNullOrEmpty(csv))
            {
                var text = Encoding.UTF8.GetString(Convert.FromBase64String(csv));
                foreach (var line in text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var fields = SplitCsv(line);
                    var row = new JObject();
                    for (var i = 0; i < CsvColumns[appType].Length; i++)
                        row[CsvColumns[appType][i]] = i < fields.Count ? fields[i] : "";
                    row["group_name"] = body["group_name"];
                    rows.Add(row);
                }
            }
            else
            {
                var row = new JObject();
                foreach (var p in body.Properties().Where(p => p.Value.Type == JTokenType.String && !p.Name.EndsWith("csvfile", StringComparison.Ordinal)))
                    row[p.Name] = p.Value;
                rows.Add(row);
            }
            lock (_lock)
            {
                string id = null;
                foreach (var row in rows)
                {
                    var number = (string)row["license_plate_number"];
                    if (string.IsNullOrWhiteSpace(number))
                        throw new AIServerError("E0002", "license_plate_number is required");
                    if (Plates.Any(p => Equals(AppType(p), appType) && number.Equals((string)p["license_plate_number"], StringComparison.OrdinalIgnoreCase)
                                        && Equals((string)p["group_name"], (string)row["group_name"])))
                        throw new AIServerError("E0005", "plate already registered: " + number);
                    id = NewId();
                    row["plate_list_id"] = id;
                    row["app_type"] = appType;
                    Plates.Add(row);
                }
                return id;
            }
        }

        private static List<string> SplitCsv(string line)
        {
            var fields = new List<string>();
            var sb = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var ch = line[i];
                if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                else if (ch == '"') quoted = !quoted;
                else if (ch == ',' && !quoted) { fields.Add(sb.ToString().Trim()); sb.Clear(); }
                else sb.Append(ch);
            }
            fields.Add(sb.ToString().Trim());
            return fields;
        }

        public void UpdatePlate(string id, JObject body)
        {
            lock (_lock)
            {
                var plate = Plates.FirstOrDefault(p => Equals((string)p["plate_list_id"], id)) ?? throw new AIServerError("E0404", "plate not found: " + id);
                foreach (var p in body.Properties().Where(p => p.Value.Type == JTokenType.String && p.Name != "plate_list_id" && !p.Name.EndsWith("csvfile", StringComparison.Ordinal)))
                    plate[p.Name] = p.Value;
            }
        }

        public void DeletePlate(string id)
        {
            lock (_lock)
            {
                if (Plates.RemoveAll(p => Equals((string)p["plate_list_id"], id)) == 0)
                    throw new AIServerError("E0404", "plate not found: " + id);
            }
        }

        /// <summary>
        /// Brands and models the LPR app knows: those of the plate thumbnails in the store.
        /// </summary>
        public JObject AIAppInfo()
        {
            var lpr = Thumbnails.Where(t => (string)t["system_type"] == "lpr").Select(t => t["attributes"] as JObject).Where(a => a != null).ToList();
            return new JObject
            {
                ["section_lpr"] = new JObject
                {
                    ["brand"] = new JArray(lpr.Select(a => (string)a["brand"]).Where(b => !string.IsNullOrEmpty(b)).Distinct()),
                    ["model"] = new JArray(lpr.Select(a => (string)a["model"]).Where(b => !string.IsNullOrEmpty(b)).Distinct()),
                    // Each brand with the models seen under it.
                    ["all_list"] = new JArray(lpr.Where(a => !string.IsNullOrEmpty((string)a["brand"])).GroupBy(a => (string)a["brand"])
                        .Select(g => new JObject { ["brand"] = g.Key, ["model"] = new JArray(g.Select(a => (string)a["model"]).Where(m => !string.IsNullOrEmpty(m)).Distinct()) })),
                },
            };
        }
    }
}
