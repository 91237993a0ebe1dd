/*
 * Shows and edits a resume's state entries. The constructor builds the view model for the given
 * resume id and adds one StatesOptionView per stored state to a stack. Picking an option appends a
 * new entry dated today, unless a visible entry with the same option name is already there. Both
 * the shell back button and the hardware back override remove this page from the navigation stack.
 */
using System;
using Microsoft.Maui.Controls;
using ResumeManagerApp.Code.ViewModels;
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.Controls;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Views;

public partial class ResumeStatesOptionsPage : ContentPage
{
    #region Constructors
    public ResumeStatesOptionsPage()
	{
		InitializeComponent();
	}

    public ResumeStatesOptionsPage(int resumeId)
    {
        InitializeComponent();
        this.ResumeId = resumeId;
        ViewModel = new VMResumeStatesOptionsPage(ResumeId);
        // The page itself is the binding context, so XAML bindings resolve against page properties
        // such as ViewModel.
        BindingContext = this;
        // Index 0 is skipped by the change handler, so this initial selection adds no entry.
        PickerStateOptions.SelectedIndex = 0;
        LoadStateOptions();

        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            Command = new Command(() => OnBackButtonPressed())
        });
    }
    #endregion

    #region Properities
    public int ResumeId { get; set; }
    public VMResumeStatesOptionsPage ViewModel { get; set; }
    public int StateOptionIndex { get; set; }
    #endregion

    #region Methods
    #region Private
    private void LoadStateOptions()
    {
        foreach (ResumeState state in ViewModel.ResumeStates)
        {
            // The stored StateId is cast to the enum, so a StateId of 2 becomes the option whose
            // value is 2.
            StatesOptionView view = new((ResumeStatusOptions)state.StateId, ResumeId)
            {
                StateId = state.StateId,
                Date = state.Date
            };
            StackStatesOptions.Children.Add(view);
        }
    }
    #endregion

    #region Protected
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled.
        Navigation.RemovePage(this);
        return true;
    }
    #endregion
    #endregion

    #region Events
    #region OnSelectedIndexInPickerChanged
    private void PickerStateOptions_SelectedIndexChanged(object sender, EventArgs e)
    {
        Picker picker = sender as Picker;
        bool existsOption = false;
        try
        {
            // Each index above 0 is cast to ResumeStatusOptions, so picker item order must match
            // the enum values.
            if (picker.SelectedIndex > 0)
            {
                var statesOptionView = new StatesOptionView((ResumeStatusOptions)picker.SelectedIndex, ResumeId);

                foreach (IView view in StackStatesOptions.Children)
                {
                    // Only visible entries with the same option name block adding; hidden ones do
                    // not.
                    if ((view as StatesOptionView).OptionName.Equals(statesOptionView.OptionName))
                    {
                        if ((view as StatesOptionView).IsVisible)
                        {
                            existsOption = true;
                            break;
                        }
                    }
                }
                if (existsOption) return;

                statesOptionView.StateId = picker.SelectedIndex;
                statesOptionView.ResumeId = this.ResumeId;
                statesOptionView.Date = DateTime.Now.ToShortDateString();
                StackStatesOptions.Children.Add(statesOptionView);
            }
        }
        catch (Exception ex)
        {
            // Any failure while adding shows an alert; the returned task is not awaited.
            DisplayAlert(AppResource.ResumesStateOptionsMessage, 
                ex.Message, "OK");
        }
    }
    #endregion
    #endregion
}
