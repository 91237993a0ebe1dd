namespace ResumeManagerApp.Code.Cv.Code.Models
{
    /// <summary>
    /// A line of the CV, kept in CV_Data.json: a branch header (BranchName only) or an entry of the branch above it
    /// </summary>
    public class CVData
    {
        /// <summary>Branch that the line heads</summary>
        public CVBranchName BranchName { get; set; } = new();

        /// <summary>Entry caption</summary>
        public string Name { get; set; }

        /// <summary>Entry text</summary>
        public string Text { get; set; }

        /// <summary>Entry date (from - till)</summary>
        public string Date { get; set; }

        /// <summary>First sub text</summary>
        public string SubText1 { get; set; }

        /// <summary>Second sub text</summary>
        public string SubText2 { get; set; }
    }
}
