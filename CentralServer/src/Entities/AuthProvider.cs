/*
 * Holds the settings of an OAuth 2 sign-in provider as a stored resource: client credentials,
 * endpoint addresses, scope, grant type and token lifetime, plus an IsEnabled switch through
 * IEnableable.
 */
using System;

namespace CentralServer
{
    /// <summary>
    /// An OAuth 2 identity provider users can sign in with.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.OAuth2AuthProvider)]
    public class OAuth2AuthProvider : Resource, IEnableable
    {
        public enum ProviderTypes
        {
            Generic = 0,
            Google = 1,
            Microsoft = 2,
            Slack = 3,
        }

        public enum GrantTypes
        {
            AuthorizationCode = 0,
            AuthorizationCodeWithPkce = 1,
            Implicit = 2,
        }

        /// <summary>
        /// Values are bits, so ProviderFlags can hold several at once; test them with HasFlag or a
        /// mask, not with equality.
        /// </summary>
        [Flags]
        public enum Flags
        {
            None = 0,
            /// <summary>The callback is a local HTTP address whose port is chosen at sign-in.</summary>
            HttpLocalCallbackWithDynamicPort = 1,
        }

        /// <summary>
        /// The resource type is Component; the object kind comes from the attribute.
        /// </summary>
        public OAuth2AuthProvider() : base(ResourceType.Component)
        {
        }

        public ProviderTypes ProviderType { get; set; }

        public GrantTypes GrantType { get; set; }

        public Flags ProviderFlags { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string Scope { get; set; }

        public string AuthUrl { get; set; }

        public string AccessTokenUrl { get; set; }

        public string CallbackUrl { get; set; }

        /// <summary>
        /// A count of seconds; 3600 is one hour.
        /// </summary>
        public int TokenExpirationTimeSeconds { get; set; }

        public bool IsEnabled { get; set; }
    }
}
