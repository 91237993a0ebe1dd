namespace ResumeManagerApp.Code.Cv.Code.Models
{
    /// <summary>
    /// An entry of the CV's personal data (name, birth data, address...), kept in CV_Personal.json
    /// </summary>
    public class PersonalData
    {
        /// <summary>Caption of the entry</summary>
        public string Name { get; set; }

        /// <summary>Value of the entry</summary>
        public string Text { get; set; }
    }
}
