using Microsoft.Maui.Graphics;

namespace ResumeManagerApp.Code.Cv.Code.Models
{
    /// <summary>
    /// Settings of the CV editor, kept in UserSettings.json
    /// </summary>
    public class UserSettings
    {
        /// <summary>City written in the CV's place and date</summary>
        public string City { get; set; }

        /// <summary>Whether the CV carries the user's signature</summary>
        public bool IsSignatureAdded { get; set; }

        /// <summary>Colour of the branch names</summary>
        public Color BranchTextColor { get; set; } = Colors.Black;

        /// <summary>Page background image</summary>
        public string BackgroundFile { get; set; } = "cv_background_blank.png";
    }
}
