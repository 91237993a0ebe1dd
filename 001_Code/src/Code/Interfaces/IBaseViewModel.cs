/*
 * Contract for view models that raise property change notifications by name.
 */
namespace ResumeManagerApp.Code.Interfaces
{
    public interface IBaseViewModel
    {
        void OnPropertyChanged(string name);
    }
}
