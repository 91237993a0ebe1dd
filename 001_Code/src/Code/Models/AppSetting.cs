/*
 * Holds one named application setting whose value may be any object.
 */
namespace ResumeManagerApp.Code.Models
{
    public class AppSetting
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public AppSetting()
        {
        }
    }
}
