/*
 * Event data carrying the file path of a newly added attachment.
 */
namespace ResumeManagerApp.Code.Events;

public class AttachmentAddedEventArgs : EventArgs
{
    public AttachmentAddedEventArgs(string filePath)
	{
        FilePath = filePath;
    }

    public string FilePath { get; set; }
}
