namespace ResumeManagerApp.Code.Views;

/// <summary>
/// The states (ids of tbl_states) by which the details page shows its send button, attachments and status events.
/// </summary>
public enum ResumeStateEnum
{
    /// <summary>Reminder on (7): the last status event.</summary>
    FollowedUp = 7,

    /// <summary>No answer (8): status events below it are listed.</summary>
    AwaitingInterview = 8,

    /// <summary>No answer (8): nothing to send.</summary>
    Draft = 8,

    /// <summary>Rejection (9): nothing to send.</summary>
    Pending = 9,

    /// <summary>Not sent (10): the application is sent from its details, with attachments.</summary>
    Send = 10,

    /// <summary>Sent (11): it can be sent again.</summary>
    ToBeSent = 11,

    /// <summary>Employment (12): nothing to send, the route to the firm.</summary>
    Favorite = 12
}
