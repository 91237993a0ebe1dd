/*
 * Shows one firm application's date, subject and status, and saves its comment to the database
 * through the Comment setter, which the constructor also calls once FirmId is set.
 */
using Microsoft.Maui.Controls.Xaml;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FirmApplicationsView : ContentView
{
	private string comment;
	
	public FirmApplicationsView(FirmApplication firmApplication, string comment, bool isCommentVisible)
	{
		InitializeComponent();
	   
		// Must be set before Comment, because the setter writes the comment to the database under
		// this id.
		FirmId = firmApplication.FirmId;
		LabelAppDate.Text = firmApplication.AppDate;
		
		// A null subject gives a null length, so the label keeps its height.
		if (firmApplication.SubjectLine?.Length > 25)
		{
			LabelSubjectLine.HeightRequest += 55;
		}
		
		LabelSubjectLine.Text = firmApplication.SubjectLine;
		LabelAppStatus.Text = firmApplication.AppStatus;
		Comment = comment;
		StackComment.IsVisible = isCommentVisible;
		          
		BindingContext = this;
	}
	
	public int FirmId { get; set; }

	public string Comment
	{
		get => comment; 
		set
		{
			comment = value;
			OnPropertyChanged(nameof(Comment));
			DBUpdate<string>.UpdateFirmComment(FirmId, comment.Trim());
		}
	}
}
