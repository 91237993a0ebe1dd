/*
 * Event data carrying the ResumeDetails for which a vacancy status check is requested.
 */
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Events;

public class VacancyCheckEventArgs : EventArgs
{
    public VacancyCheckEventArgs(ResumeDetails resumeDetails)
    {
        Resume = resumeDetails;
    }

    public ResumeDetails Resume { get; set; }
}
