using System.Collections.Generic;
using CentralServer.Audit;

namespace CentralServer
{
    // Server settings edited on the administration client's connection, security policy,
    // authentication policy, audit policy and external databases pages.
    public partial class Server
    {
        /// <summary>
        /// Network the server is reached through; 0 when the server is reached directly at
        /// <see cref="Host"/>.
        /// </summary>
        public int NetworkId { get; set; }

        /// <summary>
        /// Port of the server's HTTP endpoint.
        /// </summary>
        public int HttpPort { get; set; } = 80;

        /// <summary>
        /// Whether the server also serves HTTPS on <see cref="HttpsPort"/>.
        /// </summary>
        public bool EnableHttps { get; set; }

        /// <summary>
        /// Port of the server's HTTPS endpoint.
        /// </summary>
        public int HttpsPort { get; set; } = 443;

        /// <summary>
        /// Id of the digital certificate the HTTPS endpoint serves; 0 for none.
        /// </summary>
        public int DigitalCertificateId { get; set; }

        /// <summary>
        /// Whether the server streams live video to the clients by multicast.
        /// </summary>
        public bool EnableMulticastMode { get; set; }

        /// <summary>
        /// Cipher the connections to the server are encrypted with.
        /// </summary>
        public EncryptionCipher EncryptionCipher { get; set; }

        /// <summary>
        /// Address the server is reached at from the internet (through its network).
        /// </summary>
        public string InternetHost { get; set; }

        /// <summary>
        /// Port of the server's own protocol as seen from the internet.
        /// </summary>
        public int InternetPort { get; set; }

        /// <summary>
        /// HTTP port as seen from the internet.
        /// </summary>
        public int InternetHttpPort { get; set; }

        /// <summary>
        /// HTTPS port as seen from the internet.
        /// </summary>
        public int InternetHttpsPort { get; set; }

        /// <summary>
        /// Port the server answers SNMP requests on.
        /// </summary>
        public int SnmpPort { get; set; } = 161;

        /// <summary>
        /// Community string SNMP requests must carry.
        /// </summary>
        public string SnmpCommunity { get; set; } = "public";

        /// <summary>
        /// Port of the server's RTSP endpoint.
        /// </summary>
        public int RtspPort { get; set; } = 554;

        /// <summary>
        /// Whether the server announces itself by mDNS, and whether it may be configured through it.
        /// </summary>
        public ConfigMode MDnsMode { get; set; }

        /// <summary>
        /// Fewest characters a user password may have; 0 for no limit.
        /// </summary>
        public int MinimumPasswordLength { get; set; }

        /// <summary>
        /// Whether a user password must mix upper-case letters, lower-case letters and digits.
        /// </summary>
        public bool RequireComplexPasswords { get; set; }

        /// <summary>
        /// Days after which a user must change the password; 0 when passwords never expire.
        /// </summary>
        public int PasswordExpirationDays { get; set; }

        /// <summary>
        /// Failed logins in a row after which the user is locked out; 0 when users are never locked
        /// out.
        /// </summary>
        public int MaxFailedLoginAttempts { get; set; }

        /// <summary>
        /// How long a locked-out user has to wait, in minutes.
        /// </summary>
        public int LockoutDurationMinutes { get; set; } = 15;

        /// <summary>
        /// Whether users may log in with the user name and password the server keeps.
        /// </summary>
        public bool IsServerAuthenticationEnabled { get; set; } = true;

        /// <summary>
        /// Whether users may log in through an OAuth 2 identity provider.
        /// </summary>
        public bool IsOAuthAuthenticationEnabled { get; set; }

        /// <summary>
        /// Kinds of events the server writes to its audit journal; null writes every kind.
        /// </summary>
        public List<EventType> AuditedEventTypes { get; set; }

        /// <summary>
        /// Days the audit journal keeps a record; 0 keeps records for ever.
        /// </summary>
        public int AuditRetentionDays { get; set; }

        /// <summary>
        /// Databases outside the system the server reads data from (for example a POS or access
        /// control database).
        /// </summary>
        public List<ExternalDatabaseConnection> ExternalDatabases { get; set; } = new List<ExternalDatabaseConnection>();
    }
}
