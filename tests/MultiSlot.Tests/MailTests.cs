using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Xunit;

namespace MultiSlot.Tests
{
    public class MailTests
    {
        private const string Server = "/tmp/multislot-smtp/";

        [Fact]
        public void Support_mail_arrives_at_the_local_server()
        {
            EMail.SmtpHost = "localhost";
            EMail.SmtpPort = 2525;
            var serverCertificate = X509Certificate2.CreateFromPem(File.ReadAllText(Server + "cert.pem"));
#pragma warning disable SYSLIB0014
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                errors == SslPolicyErrors.None || serverCertificate.Equals(certificate);
#pragma warning restore SYSLIB0014
            var comment = Guid.NewGuid().ToString("N").Substring(0, 12);

            EMail.SendSupport(comment, "player@example.com");

            string mail = null;
            for (var waited = 0; mail == null && waited < 30000; waited += 100)
            {
                Thread.Sleep(100);
                mail = Directory.GetFiles(Server + "mail/new").Select(File.ReadAllText).FirstOrDefault(text => text.Contains(comment));
            }
            Assert.NotNull(mail);
            Assert.Contains("\nSubject: Support\n", mail);
            Assert.Contains("\nTo: app-mail@mailer.example\n", mail);
            Assert.Contains("\n\nSupport Mail - player@example.com Message - " + comment, mail);
        }
    }
}
