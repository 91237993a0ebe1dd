/*
 * Shows the applications of one firm as a vertical list of FirmApplicationsView controls, built
 * once in the constructor from the given list, with the page itself as binding context for
 * FirmName and FirmComment. The back button removes the page from the navigation stack before the
 * default back handling runs.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Storage;
using ResumeManagerApp.Code.Controls;
using ResumeManagerApp.Code.Models;


namespace ResumeManagerApp.Code.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FirmsListDetailsPage : ContentPage
{
    public string FirmName { get; set; }
    public string FirmComment { get; set; }

    public FirmsListDetailsPage(List<FirmApplication> firmApplications, string firmName, string comment)
    {
        InitializeComponent();

        this.FirmName = firmName;
        this.FirmComment = comment;
        // FirmComment must be assigned before this call, because each row view receives it.
        this.LoadFirmApplications(firmApplications);

        //Backbutton in code behind
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            Command = new Command(() => this.OnBackButtonPressed())
        });

        this.BindingContext = this;
    }

    protected override bool OnBackButtonPressed()
    {
        //Remove page from Navigation stack.
        //When the user then navigates to a new page, all Pages should be closed to the start page.
        base.Navigation.RemovePage(this);
        return base.OnBackButtonPressed();
    }

    private void LoadFirmApplications(List<FirmApplication> firmApplications)
    {
        int numberOfElements = firmApplications.Count;
        int currentElement = 0;

        foreach (FirmApplication firmApplication in firmApplications)
        {
            currentElement++;

            // The last argument is true only for the final item; with three applications only the
            // third gets true. An empty list adds no rows.
            LstInnerList.Children.Add(new FirmApplicationsView(firmApplication, this.FirmComment, numberOfElements == currentElement));
        }
    }
}
