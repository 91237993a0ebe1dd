namespace ResumeManagerApp.Code.Enums
{
    /// <summary>
    /// Processing status of the applications
    /// </summary>
    public enum ResumeStatusOptions
    {
        /// <summary>
        /// None is 0, so an unset status reads as None.
        /// </summary>
        None,
        ConfirmationOn,
        PhoneInterviewOn,
        InterviewOn,
        FirmResponseOn,
        InquiryOn,
        MyResponseOn
    }
}
