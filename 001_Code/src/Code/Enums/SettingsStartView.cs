namespace ResumeManagerApp.Code.Enums
{
    /// <summary>
    /// Values start at 1, so default(SettingsStartView) is 0 and matches no named value.
    /// </summary>
    public enum SettingsStartView
    {
        /// <summary>
        /// Show all Resumes
        /// </summary>
        All = 1,

        /// <summary>
        /// Show Resumes from last year
        /// </summary>
        LastYear,

        /// <summary>
        /// Show opened Resumes
        /// </summary>
        Opened,

        /// <summary>
        /// Show refused Resumes
        /// </summary>
        Refused
    }
}
