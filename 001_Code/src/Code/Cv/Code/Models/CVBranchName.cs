namespace ResumeManagerApp.Code.Cv.Code.Models
{
    /// <summary>
    /// A branch (section) of the CV, e.g. work experience or education
    /// </summary>
    public class CVBranchName
    {
        /// <summary>Branch name</summary>
        public string Name { get; set; }

        /// <summary>Whether the branch's entries carry a date (from - till)</summary>
        public bool IsDate { get; set; }
    }
}
