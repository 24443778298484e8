/*
 * Makes a certificate through CreateCertificateDialogViewModel and feeds its bytes to the
 * CertificateHelper checks used on HTTPS certificates. OkCommand fills the Cert it was given, and
 * the PEM certificate and unencrypted key are then copied into an HttpsCertificate and validated.
 */
using System.Text;
using CentralServer;
using Garvanex.Shell.Views.DetailViews.DigitalCertificate;
using Xunit;

namespace Garvanex.Tests.Shell.Server
{
    /// <summary>
    /// The certificate dialogs of a server's HTTPS settings (nothing in the client opens them yet).
    /// </summary>
    public class DigitalCertificateDialogTests
    {
        [Fact]
        public void A_made_certificate_and_its_key_pass_the_checks_of_the_import()
        {
            var cert = new Cert();
            var create = new CreateCertificateDialogViewModel(cert) { CommonName = "server.test" };
            create.OkCommand.Execute(null);

            Assert.True(create.Result.IsSuccess);
            // The certificate bytes are PEM text, so they begin with the certificate header.
            Assert.StartsWith("-----BEGIN CERTIFICATE-----", Encoding.ASCII.GetString(cert.Certificate));
            var https = new HttpsCertificate { Certificate = cert.Certificate, PrivateKey = cert.PivateKey };
            Assert.True(CertificateHelper.ValidatePrivateKey(https, out var isEncrypted));
            // The key the dialog makes is not encrypted.
            Assert.False(isEncrypted);
            Assert.True(CertificateHelper.ValidateCertificate(https));
            // Any other bytes are no certificate.
            Assert.False(CertificateHelper.ValidateCertificate(new HttpsCertificate { Certificate = Encoding.ASCII.GetBytes("not a certificate") }));
        }
    }
}
