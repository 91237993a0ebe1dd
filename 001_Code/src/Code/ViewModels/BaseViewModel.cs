using System.ComponentModel;
using ResumeManagerApp.Code.Interfaces;

namespace ResumeManagerApp.Code.ViewModels;

/// <summary>
/// Base of the view models and models that the views bind to: tells the bindings when a property changes
/// </summary>
public class BaseViewModel : INotifyPropertyChanged, IBaseViewModel
{
    /// <summary>
    /// Raised when a property changes
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Tells the bindings that the property of that name changed
    /// </summary>
    /// <param name="name">Property name</param>
    public void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}
