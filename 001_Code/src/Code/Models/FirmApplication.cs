/*
 * Plain record of one application to a firm, linked by FirmId, with date and status kept as
 * strings.
 */
namespace ResumeManagerApp.Code.Models
{
    public class FirmApplication
    {
        public int FirmId { get; set; }
        public string AppDate { get; set; }
        public string SubjectLine { get; set; }
        public string AppStatus { get; set; }
    }
}
