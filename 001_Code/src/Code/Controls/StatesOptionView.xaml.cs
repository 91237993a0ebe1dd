/*
 * Shows one status option of a resume as a row with a date picker and a delete button, and stores
 * that option's date. The constructor loads the resume and limits the picker to a one-year window.
 * It then looks up the option's display name and turns on IsUpdate. From then on, date changes
 * from the picker or the Date setter insert a ResumeState for ResumeId and StateId. Deleting flags
 * this row, removes the flagged row from the parent StackLayout and deletes the matching record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using ResumeManagerApp.Code.Models;
using System.Collections.ObjectModel;
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.DB;

namespace ResumeManagerApp.Code.Controls;


public partial class StatesOptionView : ContentView
{
    private string date;
    private bool isControlDeleted;

    public StatesOptionView(Enums.ResumeStatusOptions option, int resumeId)
    {
        InitializeComponent();
        // IsUpdate stays false until setup ends, so a date event raised while the picker bounds
        // are set does not insert a state record.
        IsUpdate = false;

        ResumeDetails resumeDetails = DBSelect<int>.SelectResume(resumeId);
        DatePicker.MinimumDate = Convert.ToDateTime(resumeDetails.DateResume);
        // The allowed range runs from the resume's own date to the same day one year later.
        DatePicker.MaximumDate = DatePicker.MinimumDate.AddYears(1);
        ResumeId = resumeId;
        // OptionName is filled here; updates are skipped while it is empty.
        SetOption(option);
        // Bindings resolve against this control's own properties.
        BindingContext = this;
        IsUpdate = true;
    }
    public int ResumeId { get; set; }
    public int StateId { get; set; }
    public string OptionName { get; set; }
    public bool IsUpdate { get; set; }

    public string Date
    {
        get
        {
            if (!string.IsNullOrEmpty(date))
            {
                date.Replace("00:00:00", string.Empty).Trim();
            }

            return date;
        }
        set
        {
            // A trailing midnight time part is stripped before the value is stored and pushed into
            // the picker.
            date = value.Replace("00:00:00", string.Empty).Trim();
            OnPropertyChanged(nameof(Date));
            DatePicker.Date = Convert.ToDateTime(string.Format(date, "{0:d}"));
            // Records are written only after construction and only once an option name is known.
            if (!string.IsNullOrEmpty(OptionName) && IsUpdate)
            {
                UpdateResumeState();
            }
        }
    }
    public bool IsControlDeleted
    {
        get { return isControlDeleted; }
        set
        {
            isControlDeleted = value;
            OnPropertyChanged(nameof(IsControlDeleted));
        }
    }
    public Enums.ResumeStatusOptions Option { get; set; }

    /// <summary>
    /// Inserts the current ResumeId, StateId and Date as one ResumeState; any exception is rethrown
    /// to the caller.
    /// </summary>
    public void UpdateResumeState()
    {
        try
        {

            DB.DBInsert<object>.InsertResumeStatesOptions(new ResumeState
            {
                ResumeId = ResumeId,
                StateId = StateId,
                Date = Date
            });
        }
        catch (Exception)
        {
            throw;
        }
    }

    public void SetOption(Enums.ResumeStatusOptions option)
    {
         ObservableCollection<ResumeState> states = DB.DBSelect<object>.SelectResumeStates(true);

        // Each case picks the state whose Id equals the option's numeric enum value; First throws
        // if no such state exists. An option not listed here leaves OptionName unchanged.
        switch (option)
        {
            case Enums.ResumeStatusOptions.ConfirmationOn:
                OptionName = states.Where(o => o.Id == (int)Enums.ResumeStatusOptions.ConfirmationOn).First().Name;
                break;
            case Enums.ResumeStatusOptions.PhoneInterviewOn:
                OptionName = states.Where(o => o.Id == (int)Enums.ResumeStatusOptions.PhoneInterviewOn).First().Name;
                break;
            case Enums.ResumeStatusOptions.InterviewOn:
                OptionName = states.Where(o => o.Id == (int)Enums.ResumeStatusOptions.InterviewOn).First().Name;
                break;
            case Enums.ResumeStatusOptions.FirmResponseOn:
                OptionName = states.Where(o => o.Id == (int)Enums.ResumeStatusOptions.FirmResponseOn).First().Name;
                break;
            case Enums.ResumeStatusOptions.InquiryOn:
                OptionName = states.Where(o => o.Id == (int)Enums.ResumeStatusOptions.InquiryOn).First().Name;
                break;
            case Enums.ResumeStatusOptions.MyResponseOn:
                OptionName = states.Where(o => o.Id == (int)Enums.ResumeStatusOptions.MyResponseOn).First().Name;
                break;
        }
    }
    private void DeleteThisControl()
    {
        try
        {
            // The row to remove is the sibling flagged IsControlDeleted, so the flag must be set
            // before this runs; the database delete matches on ResumeId and StateId only.
            StackLayout parentStack = Parent as StackLayout;

            StatesOptionView optionView = null;

            foreach (StatesOptionView item in parentStack.Children.Cast<StatesOptionView>())
            {
                if (item.IsControlDeleted)
                {
                    optionView = item;
                    break;
                }
            }

            parentStack.Children.Remove(optionView);

            DB.DBDelete<object>.DeleteResumeStatesOptions(new ResumeState
            {
                ResumeId = ResumeId,
                StateId = StateId

            });
        }
        catch (Exception)
        {
            throw;
        }
    }
    private void BtnDelete_Clicked(object sender, EventArgs e)
    {
        // The flag is set first so DeleteThisControl can find this instance among the parent's
        // children.
        IsControlDeleted = true;
        DeleteThisControl();
    }

    private void DatePicker_DateSelected(object sender, Microsoft.Maui.Controls.DateChangedEventArgs e)
    {
        DateTime dateTime = (sender as DatePicker).Date;
        // Rebuilding from year, month and day drops the time of day before the value is formatted
        // as a short date.
        Date = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day).ToShortDateString();

        if (!string.IsNullOrEmpty(OptionName) && IsUpdate)
        {
            UpdateResumeState();
        }
    }
}
