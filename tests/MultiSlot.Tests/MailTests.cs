/*
 * Sends mail through EMail to an SMTP server on localhost and checks the outcome. A support mail
 * must show up as a file under the server's mail folder. A send to a port that refuses it must end
 * in a log entry while the test goes on. Both tests poll every 100 ms for up to 30 seconds, as the
 * result may appear only after the call returns.
 */
using System;
using System.IO;
using System.Linq;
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
            // A random 12-character tag makes this mail's text unique, so other mails already in
            // the folder are not mistaken for it.
            var comment = Guid.NewGuid().ToString("N").Substring(0, 12);

            EMail.SendSupport(comment, "player@example.com");

            string mail = null;
            for (var waited = 0; mail == null && waited < 30000; waited += 100)
            {
                Thread.Sleep(100);
                // Reads every file in mail/new and keeps the first whose text holds the tag, or
                // null while none does.
                mail = Directory.GetFiles(Server + "mail/new").Select(File.ReadAllText).FirstOrDefault(text => text.Contains(comment));
            }
            Assert.NotNull(mail);
            Assert.Contains("\nSubject: Support\n", mail);
            Assert.Contains("\nTo: app-mail@mailer.example\n", mail);
            Assert.Contains("\n\nSupport Mail - player@example.com Message - " + comment, mail);
        }

        [Fact]
        public void A_mail_the_server_refuses_is_logged_and_the_game_goes_on()
        {
            EMail.SmtpHost = "localhost";
            EMail.SmtpPort = 1;

            EMail.Send("log", "player@example.com", "Log");

            for (var waited = 0; !Logger.GetText().Contains("Failed to send mail") && waited < 30000; waited += 100)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("Failed to send mail", Logger.GetText());
        }
    }
}
