using System;

namespace CentralServer
{
    /// <summary>
    /// Cipher a recording server encrypts a storage directory or a connection with.
    /// </summary>
    public enum EncryptionCipher
    {
        Null = 0,
        Aes128 = 1,
        Aes256 = 2,
    }

    /// <summary>
    /// A certificate with its private key for a server's HTTPS endpoint, as given by the user:
    /// imported from files or made on the spot.
    /// </summary>
    [Serializable]
    public class Cert
    {
        public byte[] Certificate { get; set; }

        public string CertificateFile { get; set; }

        public byte[] PivateKey { get; set; }

        public string PivateKeyFile { get; set; }

        /// <summary>
        /// Password of the private key, null when it has none.
        /// </summary>
        public string Pass { get; set; }
    }

    /// <summary>
    /// The certificate and private key a server serves HTTPS with (DER/PEM bytes).
    /// </summary>
    [Serializable]
    public class HttpsCertificate
    {
        public byte[] Certificate { get; set; }

        public byte[] PrivateKey { get; set; }

        /// <summary>
        /// Password of an encrypted private key, null when it has none.
        /// </summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// Where a rule of a POS data source profile cuts the receipt text.
    /// </summary>
    [Flags]
    public enum PosConfigRuleFlags
    {
        None = 0,
        BeginTransaction = 1,
        EndHeader = 2,
        BeginDetail = 4,
        EndDetail = 8,
        BeginFooter = 16,
        EndTransaction = 32,
    }
}
