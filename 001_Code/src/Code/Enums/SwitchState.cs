/*
 * On/off flag; On is the default zero value.
 */
namespace ResumeManagerApp.Code.Enums
{
    public enum SwitchState
    {
        On,
        Off
    }
}
