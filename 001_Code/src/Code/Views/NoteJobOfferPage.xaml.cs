/*
 * Code-behind for a XAML content page whose constructor only builds the layout declared in XAML.
 */
using ResumeManagerApp.Code.Resx;

namespace ResumeManagerApp.Code.Views;

public partial class NoteJobOfferPage : ContentPage
{

    public NoteJobOfferPage()
    {
        InitializeComponent();
    }

}
