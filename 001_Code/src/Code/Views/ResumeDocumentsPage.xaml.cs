/*
 * A content page whose constructor only loads its XAML-declared layout.
 */
namespace ResumeManagerApp.Code.Views;

public partial class ResumeDocumentsPage : ContentPage
{
    #region Constructors and Destructors

    public ResumeDocumentsPage()
    {
        // Builds the controls declared in XAML; named elements are null until this runs.
        this.InitializeComponent();
    }

    #endregion
}
