/*
 * Sends plain-text mail over SMTP with SSL. Host and port are read once from environment
 * variables, with defaults when they are unset. Both convenience overloads route to the
 * three-argument Send, which queues the work on the thread pool so the caller does not wait.
 * Failures are only logged, from the worker thread.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Threading;

public class EMail
{
    public static string SmtpHost = System.Environment.GetEnvironmentVariable("MULTISLOT_SMTP_HOST") ?? "smtp.gmail.com";
    public static int SmtpPort = int.Parse(System.Environment.GetEnvironmentVariable("MULTISLOT_SMTP_PORT") ?? "587");

    public static void SendSupport(string message, string mail)
    {
        // The support sender's address and text go into the body, because the message itself
        // always comes from the fixed app address.
        var newMessage = string.Format("Support Mail - {0} Message - {1}", mail, message);

        Send(newMessage, "app-mail@mailer.example", "Support");
    }

    public static void Send(string message)
    {
        Send(message, "app-mail@mailer.example", "MultiSlot application rate");
    }

    public static void Send(string message, string toMail, string subject)
    {
        // Message and client are created and disposed inside each work item, so concurrent sends
        // share no SMTP objects.
        ThreadPool.QueueUserWorkItem(methodInfo =>
        {
            try
            {
                var fromAddress = new MailAddress("app-mail@mailer.example");

                using (var msg = new MailMessage {From = fromAddress})
                {
                    msg.To.Add(toMail);
                    msg.Subject = subject;
                    msg.Body = message;

                    using (var smtp = new SmtpClient(SmtpHost)
                    {
                        Port = SmtpPort,
                        Credentials = new NetworkCredential(
                            "app-mail@mailer.example",
                            "SMTP_PASSWORD"),
                        EnableSsl = true
                    })
                    {
                        smtp.Send(msg);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Failed to send mail: " + e.Message);
            }
        });
    }
}
