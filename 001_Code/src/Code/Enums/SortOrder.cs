/*
 * Sort direction choices; NotDefined is the default zero value.
 */
namespace ResumeManagerApp.Code.Enums
{
    public enum SortOrder
    {
        NotDefined,
        Esc,
        Desc
    }
}
