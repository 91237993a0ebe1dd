/*
 * Builds the picker data for one resume's states: a list of state options headed by a prompt
 * entry, plus the states already recorded for that resume, which are read again from the database
 * on every access.
 */
using System.Collections.ObjectModel;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using System.Collections.Generic;

namespace ResumeManagerApp.Code.ViewModels
{
    public class VMResumeStatesOptionsPage : BaseViewModel
    {
        public VMResumeStatesOptionsPage() { }
        public VMResumeStatesOptionsPage(int resumeId)
        {
            ResumeStatesOptions = DBSelect<object>.SelectResumeStates(true);
            // Slot 0 holds a placeholder with Id 0 and the prompt text, so the picker starts on
            // the prompt and not on a real state.
            ResumeStatesOptions.Insert(0, new ResumeState());
            ResumeStatesOptions[0].Id = 0;
            ResumeStatesOptions[0].Name = AppResource.ChangeResumeSelect;
            ResumeId = resumeId;
        }

        public ObservableCollection<ResumeState> ResumeStatesOptions { get; set; }

        public List<ResumeState> ResumeStates
        {
            get => DBSelect<int>.SelectResumeStatesOptions(ResumeId);
        }

        public int ResumeId { get; set; }
    }
}
