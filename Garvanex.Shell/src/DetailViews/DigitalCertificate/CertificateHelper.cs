using System;
using System.IO;
using System.Text;
using CentralServer;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.X509;

namespace Garvanex.Shell.Views.DetailViews.DigitalCertificate
{
    /// <summary>
    /// Makes and checks the certificate and private key a server serves HTTPS with: PEM (or DER)
    /// X.509 certificates and PKCS#8 or OpenSSL RSA keys, the latter possibly encrypted.
    /// </summary>
    public static class CertificateHelper
    {
        /// <summary>
        /// A self-signed certificate for <paramref name="commonName"/>, valid from today for
        /// <paramref name="days"/> days, with a new 2048-bit RSA key, both as PEM.
        /// </summary>
        public static void MakeCertificate(string commonName, int days, HttpsCertificate target)
        {
            var random = new SecureRandom();
            var keyGenerator = new RsaKeyPairGenerator();
            keyGenerator.Init(new KeyGenerationParameters(random, 2048));
            var keys = keyGenerator.GenerateKeyPair();

            var name = new X509Name("CN=" + commonName);
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigIntegers.CreateRandomInRange(BigInteger.One, BigInteger.ValueOf(long.MaxValue), random));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.Date);
            generator.SetNotAfter(DateTime.UtcNow.Date.AddDays(days));
            generator.SetPublicKey(keys.Public);
            var certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

            target.Certificate = ToPem(certificate);
            target.PrivateKey = ToPem(new Pkcs8Generator(keys.Private).Generate());
        }

        /// <summary>
        /// Whether the bytes hold a certificate that is valid today.
        /// </summary>
        public static bool ValidateCertificate(HttpsCertificate certificate)
        {
            if (certificate?.Certificate == null)
                return false;
            try
            {
                var parsed = new X509CertificateParser().ReadCertificate(certificate.Certificate);
                if (parsed == null)
                    return false;
                parsed.CheckValidity();
                return true;
            }
            catch (Exception ex) when (ex is GeneralSecurityException || ex is IOException || ex is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the bytes hold a private key that opens with the certificate's password.
        /// <paramref name="isEncrypted"/> tells that the key is encrypted and no password was given.
        /// </summary>
        public static bool ValidatePrivateKey(HttpsCertificate certificate, out bool isEncrypted)
        {
            isEncrypted = false;
            if (certificate?.PrivateKey == null)
                return false;

            var text = Encoding.ASCII.GetString(certificate.PrivateKey);
            try
            {
                if (!text.Contains("-----BEGIN"))
                    return PrivateKeyFactory.CreateKey(certificate.PrivateKey).IsPrivate;

                if (text.Contains("ENCRYPTED") && string.IsNullOrEmpty(certificate.Password))
                {
                    isEncrypted = true;
                    return false;
                }

                using (var reader = new StringReader(text))
                {
                    var key = new PemReader(reader, new PasswordFinder(certificate.Password)).ReadObject();
                    return key is AsymmetricCipherKeyPair || key is AsymmetricKeyParameter parameter && parameter.IsPrivate;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidCipherTextException || ex is PemException || ex is ArgumentException || ex is InvalidCastException)
            {
                return false;
            }
        }

        private static byte[] ToPem(object value)
        {
            using (var writer = new StringWriter())
            {
                var pem = new PemWriter(writer);
                pem.WriteObject(value);
                pem.Writer.Flush();
                return Encoding.ASCII.GetBytes(writer.ToString());
            }
        }

        private sealed class PasswordFinder : IPasswordFinder
        {
            private readonly string _password;

            public PasswordFinder(string password)
            {
                _password = password;
            }

            public char[] GetPassword() => (_password ?? string.Empty).ToCharArray();
        }
    }
}
