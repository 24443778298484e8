/*
 * Edits a central-server Device record. The constructor registers its pages; most are shown only
 * when the model applied on the Details page has a matching capability or feature. Saving builds a
 * configuration map: BeginSave starts it empty, OnSavePage lets each IConfigurationMapUpdater page
 * add entries, and FinalizeSave serializes it into resource.Configuration. RtspDeviceUrl checks
 * rtsp and rtsps URLs and splits them into a connection prefix and a request target.
 * InitializeFromRtspUrl uses such a URL to fill the Details and Network pages and the first
 * channel's configuration.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Shell.Views.TableViews;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    public class DeviceViewModel : ResourceViewModel<CentralServer.Device>
    {
        /// <summary>
        /// Written to the Network page by InitializeFromRtspUrl whatever the URL's RTSP port is;
        /// that port goes into the channel configuration instead.
        /// </summary>
        private const int DefaultDevicePort = 80;

        public DeviceViewModel()
            : base(CentralServer.DatabaseType.Default)
        {
            // Details is registered without delegates. The delegates of the other pages read its
            // DeviceModel, so they follow whichever model is currently applied there.
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            // A null device model hides this page, as it does every model-dependent page below.
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DeviceNetwork)
            {
                IsVisibleDelegate = () => DeviceDetailViewModel.DeviceModel != null
                    && DeviceDetailViewModel.DeviceModel.Capabilities.HasFlag(DeviceModelCapabilities.Ip)
            });
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DeviceUriBased)
            {
                IsVisibleDelegate = () => DeviceDetailViewModel.DeviceModel != null
                    && DeviceDetailViewModel.DeviceModel.Capabilities.HasFlag(DeviceModelCapabilities.Url)
            });
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DeviceChannels)
            {
                IsVisibleDelegate = () => DeviceDetailViewModel.DeviceModel != null
            });

            // The ?. chain compared with == true treats a null model or a null DataDictionary as a
            // missing feature.
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DeviceOnvif)
            {
                IsVisibleDelegate = () => DeviceDetailViewModel.DeviceModel?.DataDictionary?.ContainsKey(Garvanex.Data.DeviceModelFeature.DeviceOnvif) == true
            });

            // Loadability and visibility use the same feature test, so a model without the feature
            // neither loads nor shows this page.
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DeviceMobotixVaxAlprOnvifPlugin)
            {
                IsLoadableDelegate = () => DeviceDetailViewModel.DeviceModel?.DataDictionary?.ContainsKey(Garvanex.Data.DeviceModelFeature.DeviceMobotixVaxAlprOnvifPlugin) == true,
                IsVisibleDelegate = () => DeviceDetailViewModel.DeviceModel?.DataDictionary?.ContainsKey(Garvanex.Data.DeviceModelFeature.DeviceMobotixVaxAlprOnvifPlugin) == true
            });

            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DevicePanasonicAiRelayMapping)
            {
                IsLoadableDelegate = () => DeviceDetailViewModel.DeviceModel?.DataDictionary?.ContainsKey(Garvanex.Data.DeviceModelFeature.DevicePanasonicAiRelayMapping) == true,
                IsVisibleDelegate = () => DeviceDetailViewModel.DeviceModel?.DataDictionary?.ContainsKey(Garvanex.Data.DeviceModelFeature.DevicePanasonicAiRelayMapping) == true
            });
        }

        public DeviceDetailViewModel DeviceDetailViewModel
        {
            // The explicit cast throws if the Details page holds a different view model type.
            get { return ((DeviceDetailViewModel)PageViewModelInfos[PageViewType.Details].ViewModel); }
        }

        public NetworkPageDetailViewModel NetworkPageDetailViewModel
        {
            get { return (NetworkPageDetailViewModel)PageViewModelInfos[PageViewType.DeviceNetwork].ViewModel; }
        }

        /// <summary>
        /// Binds the static overload to this instance's pages. The channel item is the first entry
        /// in the channels list that has a DeviceChannel.
        /// </summary>
        internal bool InitializeFromRtspUrl(RtspDeviceUrl url, RtspDeviceUrl substreamUrl, DeviceModelWrapper model)
        {
            return InitializeFromRtspUrl(
                url,
                substreamUrl,
                model,
                DeviceDetailViewModel,
                NetworkPageDetailViewModel,
                DeviceDetailViewModel.ApplyDeviceModel,
                () => ((DeviceChannelsPageViewModel)PageViewModelInfos[PageViewType.DeviceChannels].ViewModel).Items.FirstOrDefault(x => x.DeviceChannel != null));
        }

        internal static bool InitializeFromRtspUrl(RtspDeviceUrl url, RtspDeviceUrl substreamUrl, DeviceModelWrapper model, DeviceDetailViewModel details, NetworkPageDetailViewModel network, Action<DeviceModelWrapper> applyDeviceModel, Func<DeviceChannelsListItem> getChannelItem)
        {
            details.Title = url.SuggestedTitle;
            applyDeviceModel(model);
            network.Host = url.Host;
            network.Port = DefaultDevicePort;
            // A credential missing from the URL leaves the page's existing value untouched.
            if (url.Username != null)
            {
                network.Username = url.Username;
            }
            if (url.Password != null)
            {
                network.IsSetPassword = true;
                network.Password = url.Password;
                // Both password fields receive the same value.
                network.Password2 = url.Password;
            }
            var item = getChannelItem();
            var channel = item?.DeviceChannel;
            if (channel == null)
            {
                return false;
            }
            // The substream URL supplies only SubstreamPath in the serialized data and may be
            // null.
            channel.ConfigurationData = url.CreateChannelConfigurationData(substreamUrl);
            // Called after ConfigurationData is set, so the new configuration is part of the
            // captured state.
            item.CaptureCurrentAsOriginal();

            return true;
        }

        /// <summary>
        /// Returns true at once when nothing is changed. Returns false when the user declines or
        /// ApplyChanges fails. After a successful apply it waits 500 ms before returning true.
        /// </summary>
        public async Task<bool> EnsureChanges()
        {
            if (!IsChanged)
            {
                return true;
            }

            if (DialogUtils.ShowApplyChanges() != DialogResult.Yes)
            {
                return false;
            }

            if (!ApplyChanges(true))
            {
                return false;
            }

            await Task.Delay(500);
            return true;
        }

        /// <summary>
        /// Returns null when ParentId is 0, when the token is cancelled, after maxRetryCount failed
        /// attempts, or when any exception reaches the outer catch. Example with maxRetryCount 3:
        /// attempts 1 and 2 fail and each is followed by a delay; attempt 3 fails with retryCount
        /// equal to 3, so the loop breaks.
        /// </summary>
        public async Task<DeviceConfigurationDefinitions> GetDeviceConfigurationDefinitions(CentralServer.Device device, int maxRetryCount, CancellationToken token)
        {
            if (device.ParentId == 0)
            {
                return null;
            }

            try
            {
                // Supplies the wait between attempts. It is built with 1 s and 5 s and advanced
                // after every wait.
                var step = new AutoIncrementalStep(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(5));

                // Starts at 1 and is only tested for equality, so a maxRetryCount below 1 never
                // matches, and attempts go on until the token is cancelled.
                var retryCount = 1;
                var connection = await Globals.GetConnectionAsync(device.ParentId);
                // The disposable from UseRef is held for the whole retry loop and released on
                // every return path.
                using (connection.UseRef())
                {
                    await connection.EnsureConnectionAsync(token);
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    while (token.IsCancellationRequested == false)
                    {
                        try
                        {
                            // Any exception from this call counts as a failed attempt.
                            return await connection.DataManager.DoAsync(x => x.GetDeviceConfigurationDefinitions(device.Id, DeviceConfigurationDefinitions.DefinitionFlags.Add), token);
                        }
                        catch (Exception)
                        {
                            if (retryCount == maxRetryCount)
                            {
                                break;
                            }
                        }

                        // With a cancelled token, this delay throws, and the outer catch turns
                        // that into null.
                        await Task.Delay(step.Step, token);
                        step.Increment();
                        retryCount++;
                    }

                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        #region IRelatedItemView

        /// <summary>
        /// Returns null when pending changes are not applied. Otherwise it returns one edit action
        /// per channel, or a single placeholder when the device has none.
        /// </summary>
        public override IList<UserAction> GetRelatedItemsActions()
        {
            if (!EnsureChangesApplied())
            {
                return null;
            }

            // Uses the _device snapshot taken in Load, not any unsaved edits.
            var actions = GetDeviceChannels(_device).Select(CreateEditRelatedObjectAction).ToList();
            if (actions.Count == 0)
            {
                actions.Add(CreateNoRelatedObjectAction());
            }

            return actions;
        }

        #endregion

        #region ResourceViewModel<Resource> Overrides

        protected override void BeforeLoad()
        {
            // Refreshes device and channel data for the Default database. GetDeviceChannels later
            // reads the channel cache from this same reader.
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Device, CSObjectTypes.DeviceChannel }, CentralServer.DatabaseType.Default);
        }

        protected override void BeginSave(CentralServer.Device resource, UpdateRequest request)
        {
            // A fresh map on every save keeps entries from an earlier save out of this one.
            _configuration = new Dictionary<string, object>();
        }

        protected override void FinalizeSave(CentralServer.Device resource, UpdateRequest updateRequest)
        {
            // A null or empty map stores null, so a save to which no page contributes clears
            // Configuration.
            resource.Configuration = _configuration != null && _configuration.Any() ? ConfigSerializer.Default.Serialize(_configuration) : null;
        }

        protected override CentralServer.Device GetNewItem()
        {
            var device = base.GetNewItem();
            // New devices default to the current session's server as parent.
            // GetDeviceConfigurationDefinitions picks its connection from ParentId.
            device.ParentId = Globals.CurrentSession.Server.Id;
            return device;
        }

        protected override void Load(CentralServer.Device resource, ObjectResult response)
        {
            // A clone is kept for building related items. Related items are shown only for records
            // that already exist.
            _device = resource.CloneEx();
            ShowRelatedItems = !resource.IsNew();
            UpdateState();
        }

        /// <summary>
        /// Pages that do not implement IConfigurationMapUpdater add nothing to the map.
        /// </summary>
        protected override void OnSavePage(IGarvanexPageViewModel page, CentralServer.Device resource, UpdateRequest updateRequest)
        {
            (page as IConfigurationMapUpdater)?.Update(_configuration);
        }

        #endregion

        #region Helpers

        private IList<DeviceChannel> GetDeviceChannels(CentralServer.Device device)
        {
            var channels = new List<DeviceChannel>();
            // The new-check reads _device, but the lookup uses the parameter's Id; the only caller
            // passes _device. A new device yields an empty list.
            if (_device.IsNew() == false)
            {
                var cache = Globals.CurrentSession.DataReader.GetCache<DeviceChannel>(CentralServer.DatabaseType.Default);
                // A lookup indexed with a missing key returns an empty sequence, so a device
                // without channels adds nothing.
                foreach (var item in cache.Values.ToLookup(x => x.ParentId)[device.Id])
                {
                    var channel = cache[item.Id];
                    channels.Add(channel);
                }
            }

            // Sorted by title using the application's default string comparer.
            channels = channels.OrderBy(x => x.Title, UiGlobals.Comparers.DefaultStringComparer)
                .ToList();

            return channels;
        }

        /// <summary>
        /// A related-items entry that opens the channel's editor.
        /// </summary>
        private UserAction CreateEditRelatedObjectAction(DeviceChannel channel)
        {
            return new UserAction(() => Utils.EditCSObject(channel))
            {
                Text = channel.Title
            };
        }

        /// <summary>
        /// The disabled related-items entry shown when the device has no channels.
        /// </summary>
        private UserAction CreateNoRelatedObjectAction()
        {
            // The second delegate always returns false, so ReloadObject cannot run through this
            // entry.
            return new UserAction(ReloadObject, () => false)
            {
                Text = Resources.DeviceViewModel_NoRelatedObjects_Text
            };
        }

        #endregion

        /// <summary>
        /// Null until the first save. It is filled between BeginSave and FinalizeSave.
        /// </summary>
        private IDictionary<string, object> _configuration;
        /// <summary>
        /// Snapshot of the loaded resource, set in Load.
        /// </summary>
        private CentralServer.Device _device;
    }

    /// <summary>
    /// Immutable, and created only through TryParse, so every instance has an rtsp or rtsps scheme,
    /// a non-IPv6 host and no fragment.
    /// </summary>
    internal sealed class RtspDeviceUrl
    {
        /// <summary>
        /// Stands in for a missing port only when HasSameConnection compares two URLs;
        /// CreateChannelConfigurationData still writes a null port.
        /// </summary>
        private const int DefaultRtspPort = 554;
        private const int DefaultRtspsPort = 332;

        private RtspDeviceUrl(Uri uri, string username, string password, int? port, string connectionPrefix, string requestTarget)
        {
            ConnectionPrefix = connectionPrefix;
            Host = uri.DnsSafeHost;
            Password = password;
            Port = port;
            RequestTarget = requestTarget;
            SuggestedTitle = uri.Host + (port.HasValue ? ":" + port.Value : string.Empty);
            UseRtsps = string.Equals(uri.Scheme, "rtsps", StringComparison.OrdinalIgnoreCase);
            Username = username;
        }

        /// <summary>
        /// The input text up to the first '/', '?' or '#' after "://": scheme, user info, host and
        /// port, as typed.
        /// </summary>
        public string ConnectionPrefix { get; }

        public string Host { get; }

        public string Password { get; }

        /// <summary>
        /// Null when the URL has no explicit port.
        /// </summary>
        public int? Port { get; }

        /// <summary>
        /// The rest of the input from the first '/', '?' or '#' after the authority, or empty when
        /// there is none.
        /// </summary>
        public string RequestTarget { get; }

        public string SuggestedTitle { get; }

        public bool UseRtsps { get; }

        public string Username { get; }

        /// <summary>
        /// Creates two entries: the path settings and the RTSP transport settings. The stream type
        /// is always Tcp, and Port stays null when it was implicit.
        /// </summary>
        public string CreateChannelConfigurationData(RtspDeviceUrl substreamUrl = null)
        {
            var data = new Dictionary<string, object>
            {
                [Garvanex.Data.DeviceModelFeature.ChannelRstpDevice] = new RstpDeviceConfiguration
                {
                    Path = RequestTarget,
                    SubstreamPath = substreamUrl?.RequestTarget
                },
                [Garvanex.Data.DeviceModelFeature.ChannelRtsp] = new RtspConfiguration
                {
                    Port = Port,
                    RtspStreamType = VMSManagedDevices.Serialization.Data.RtspStreamType.Tcp,
                    UseRtsps = UseRtsps
                }
            };

            return ConfigSerializer.Default.Serialize(data);
        }

        public bool TryParseSubstream(string value, out RtspDeviceUrl result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var trimmed = value.Trim();
            if (!LooksLikeAbsoluteUrl(trimmed))
            {
                // Text is concatenated as is, so a relative value needs its own leading '/' or
                // '?'.
                trimmed = ConnectionPrefix + trimmed;
            }

            if (!TryParse(trimmed, out var parsed) || !HasSameConnection(parsed))
            {
                return false;
            }

            result = parsed;
            return true;
        }

        public static bool TryParseConnection(string value, out RtspDeviceUrl result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var trimmed = value.Trim();
            var schemeEnd = trimmed.IndexOf("://", StringComparison.Ordinal);
            // Rejects input without "://" and input that starts with it.
            if (schemeEnd <= 0)
            {
                return false;
            }

            var authorityStart = schemeEnd + 3;
            var authorityEnd = trimmed.IndexOfAny(new[] { '/', '?', '#', '\\' }, authorityStart);
            return TryParse(authorityEnd < 0 ? trimmed : trimmed.Substring(0, authorityEnd), out result);
        }

        public static bool TryParse(string value, out RtspDeviceUrl result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var trimmed = value.Trim();
            // Whitespace, control characters and backslashes anywhere in the string make the parse
            // fail.
            foreach (var character in trimmed)
            {
                if (char.IsWhiteSpace(character) || char.IsControl(character) || character == '\\')
                {
                    return false;
                }
            }

            // Checked before unescaping, so every '%' must already be followed by two hex digits.
            if (!HasValidPercentEncoding(trimmed))
            {
                return false;
            }

            if (!Uri.TryCreate(trimmed, UriKind.Absolute, out var uri))
            {
                return false;
            }

            if (!string.Equals(uri.Scheme, "rtsp", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(uri.Scheme, "rtsps", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Requires a host, and rejects IPv6 literals and any fragment.
            if (string.IsNullOrEmpty(uri.DnsSafeHost)
                || uri.HostNameType == UriHostNameType.IPv6
                || !string.IsNullOrEmpty(uri.Fragment))
            {
                return false;
            }

            // The authority is cut from the raw text instead of from the Uri, so the port and
            // credentials are read exactly as written.
            var authorityStart = trimmed.IndexOf("://", StringComparison.Ordinal) + 3;
            var authorityEnd = trimmed.IndexOfAny(new[] { '/', '?', '#' }, authorityStart);
            var authority = authorityEnd < 0 ? trimmed.Substring(authorityStart) : trimmed.Substring(authorityStart, authorityEnd - authorityStart);
            // Fails for ports outside 1 to 65535, for an empty port as in "cam:", or for several
            // colons as in "cam:80:90".
            if (!TryGetExplicitPort(authority, out var port))
            {
                return false;
            }

            string username = null;
            string password = null;
            var userInfoEnd = authority.IndexOf('@');
            if (userInfoEnd >= 0)
            {
                // More than one '@' in the authority is rejected.
                if (userInfoEnd != authority.LastIndexOf('@'))
                {
                    return false;
                }

                var userInfo = authority.Substring(0, userInfoEnd);
                // The first ':' separates the user name, so a password may itself contain ':'.
                // "u@cam" gives a null password, "u:@cam" gives an empty one, and ":pw@cam" fails.
                var passwordSeparator = userInfo.IndexOf(':');
                var encodedUsername = passwordSeparator >= 0 ? userInfo.Substring(0, passwordSeparator) : userInfo;
                var encodedPassword = passwordSeparator >= 0 ? userInfo.Substring(passwordSeparator + 1) : null;
                if (string.IsNullOrEmpty(encodedUsername))
                {
                    return false;
                }

                try
                {
                    username = Uri.UnescapeDataString(encodedUsername);
                    password = encodedPassword == null ? null : Uri.UnescapeDataString(encodedPassword);
                }
                catch (UriFormatException)
                {
                    return false;
                }
            }

            var connectionPrefix = authorityEnd < 0 ? trimmed : trimmed.Substring(0, authorityEnd);
            var requestTarget = authorityEnd < 0 ? string.Empty : trimmed.Substring(authorityEnd);
            result = new RtspDeviceUrl(uri, username, password, port, connectionPrefix, requestTarget);
            return true;
        }

        private bool HasSameConnection(RtspDeviceUrl other)
        {
            return other != null
                && UseRtsps == other.UseRtsps
                && string.Equals(Host, other.Host, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Username, other.Username, StringComparison.Ordinal)
                && string.Equals(Password, other.Password, StringComparison.Ordinal)
                && (Port ?? GetDefaultPort()) == (other.Port ?? other.GetDefaultPort());
        }

        private int GetDefaultPort()
        {
            return UseRtsps ? DefaultRtspsPort : DefaultRtspPort;
        }

        private static bool LooksLikeAbsoluteUrl(string value)
        {
            var schemeEnd = value.IndexOf("://", StringComparison.Ordinal);
            return schemeEnd > 0 && Uri.CheckSchemeName(value.Substring(0, schemeEnd));
        }

        /// <summary>
        /// Reads the host part after the last '@'. Returns true with a null port when none is
        /// written, and false when the port text is malformed or out of range.
        /// </summary>
        private static bool TryGetExplicitPort(string authority, out int? port)
        {
            port = null;
            var hostStart = authority.LastIndexOf('@') + 1;
            var hostAndPort = authority.Substring(hostStart);
            string portText;
            if (hostAndPort.StartsWith("[", StringComparison.Ordinal))
            {
                var bracketEnd = hostAndPort.IndexOf(']');
                if (bracketEnd < 0)
                {
                    return false;
                }

                var suffix = hostAndPort.Substring(bracketEnd + 1);
                if (suffix.Length == 0)
                {
                    return true;
                }

                if (!suffix.StartsWith(":", StringComparison.Ordinal))
                {
                    return false;
                }

                portText = suffix.Substring(1);
            }
            else
            {
                var colon = hostAndPort.LastIndexOf(':');
                if (colon < 0)
                {
                    return true;
                }

                // More than one colon outside brackets is rejected.
                if (colon != hostAndPort.IndexOf(':'))
                {
                    return false;
                }

                portText = hostAndPort.Substring(colon + 1);
            }

            // NumberStyles.None accepts digits only, with no sign or spaces. Values must lie
            // between 1 and 65535.
            if (!int.TryParse(portText, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var parsedPort) || parsedPort < 1 || parsedPort > 65535)
            {
                return false;
            }

            port = parsedPort;
            return true;
        }

        private static bool HasValidPercentEncoding(string value)
        {
            for (var index = 0; index < value.Length; index++)
            {
                if (value[index] != '%')
                {
                    continue;
                }

                // A '%' needs two hex digits after it, so "%2F" passes but "%2", "%G1" and a
                // trailing '%' fail.
                if (index + 2 >= value.Length || !IsHex(value[index + 1]) || !IsHex(value[index + 2]))
                {
                    return false;
                }

                // Skips the two digits just checked.
                index += 2;
            }

            return true;
        }

        private static bool IsHex(char value)
        {
            // Accepts only ASCII digits and the letters a to f in either case.
            return value >= '0' && value <= '9' || value >= 'a' && value <= 'f' || value >= 'A' && value <= 'F';
        }
    }
}
