// Stand-in for Microsoft.Maui.Essentials, namespace Microsoft.Maui.ApplicationModel.Communication: Email. The message
// the phone would hand to its mail app is printed on standard output.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.ApplicationModel.Communication;

/// <summary>A file attached to an e-mail.</summary>
public class EmailAttachment : FileBase
{
    /// <summary>Attaches the file at a full path.</summary>
    public EmailAttachment(string fullPath) : base(fullPath)
    {
    }
}

/// <summary>An e-mail to compose.</summary>
public class EmailMessage
{
    /// <summary>The subject line.</summary>
    public string? Subject { get; set; }

    /// <summary>The text.</summary>
    public string? Body { get; set; }

    /// <summary>The recipients.</summary>
    public List<string>? To { get; set; } = [];

    /// <summary>The attached files.</summary>
    public List<EmailAttachment>? Attachments { get; set; } = [];
}

/// <summary>Composes e-mails in the device's mail app.</summary>
public interface IEmail
{
    /// <summary>Whether the device can compose an e-mail.</summary>
    bool IsComposeSupported { get; }

    /// <summary>Opens the mail app with the message.</summary>
    Task ComposeAsync(EmailMessage? message);
}

/// <summary>Composes e-mails: here the message is printed on standard output.</summary>
public static class Email
{
    static readonly IEmail current = new EmailImplementation();

    /// <summary>The mail app of this device.</summary>
    public static IEmail Default => current;

    /// <summary>Opens the mail app with the message.</summary>
    public static Task ComposeAsync(EmailMessage? message) => Default.ComposeAsync(message);

    sealed class EmailImplementation : IEmail
    {
        public bool IsComposeSupported => true;

        public Task ComposeAsync(EmailMessage? message)
        {
            ArgumentNullException.ThrowIfNull(message);
            Console.WriteLine("[Email] To: " + string.Join(", ", message.To ?? []));
            Console.WriteLine("[Email] Subject: " + message.Subject);
            foreach (EmailAttachment attachment in message.Attachments ?? [])
            {
                Console.WriteLine("[Email] Attachment: " + attachment.FullPath);
            }

            Console.WriteLine(message.Body);
            Console.WriteLine("[Email] end");
            return Task.CompletedTask;
        }
    }
}
