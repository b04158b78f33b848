// Stand-in for the phone's OS (Xamarin.Essentials): the mail app. A composed message is written into
// the outbox folder of the phone's storage and printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum EmailBodyFormat
    {
        PlainText,
        Html
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public EmailBodyFormat BodyFormat { get; set; }
        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            string text = "To: " + string.Join(", ", message.To ?? new List<string>()) + Environment.NewLine
                + "Subject: " + message.Subject + Environment.NewLine + Environment.NewLine + message.Body;
            string path = Path.Combine(PhoneStorage.Folder("outbox"), DateTime.Now.ToString("yyyyMMdd_HHmmss_fffffff") + ".txt");
            File.WriteAllText(path, text);
            Console.WriteLine("[Mail] " + path + Environment.NewLine + text);
            return Task.CompletedTask;
        }
    }
}
