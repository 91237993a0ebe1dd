/*
 * Up and down buttons for one branch on AddPersonalDataCvPage: each command moves the branch at
 * Index via Json and then calls the page's RestoreCVData, and the ends of the range are marked
 * red.
 */
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Views;
using Fenlemex.Api.Code;
using System.Windows.Input;

namespace ResumeManagerApp.Code.Cv.Code.Controls;

public partial class BranchUpDownContent : ContentView
{
	bool isUpVisible;
	bool isDownVisible;
	int index;

	public BranchUpDownContent(AddPersonalDataCvPage dataPage, string branchName, int branchIndex, int branchesAmount)
	{
		InitializeComponent();
		DataPage = dataPage;
		BranchName = branchName;
		Index = branchIndex;
		BranchesAmount = branchesAmount;
		InitCommands();
		// CheckVisibility runs again here because the Index setter above ran it before
		// BranchesAmount was set.
		CheckVisibility();
		// Set last so the XAML bindings to the commands and visibility flags resolve against this
		// control.
		BindingContext = this;
	}
	public AddPersonalDataCvPage DataPage
	{
		get;
		set;
	}
	public string BranchName
	{
		get;
		set;
	}
	public ICommand UpCommand
	{
		get;
		set;
	}
	public ICommand DownCommand
	{
		get;
		set;
	}
	public bool IsUpVisible
	{
		get => isUpVisible;
		set
		{
			isUpVisible = value;
			OnPropertyChanged();
		}
	}
	public bool IsDownVisible
	{
		get => isDownVisible;
		set
		{
			isDownVisible = value;
			OnPropertyChanged();
		}
	}
	public int Index
	{
		get => index;
		set
		{
			index = value;
			CheckVisibility();
			OnPropertyChanged();
		}
	}
	public int BranchesAmount
	{
		get;
		set;
	}
	void InitCommands()
	{
		this.UpCommand = new Command(() =>
		{
			Alert alert = new Alert();
			alert.WithOneButton(null, "Move Up", "UP", "OK");
			Json.MoveBranchUp(this.Index);
			this.DataPage.RestoreCVData();
		});
		this.DownCommand = new Command(() =>
		{
			Alert alert = new Alert();
			alert.WithOneButton(null, "Move Down", "DOWN", "OK");
			Json.MoveBranchDown(this.Index);
			this.DataPage.RestoreCVData();
		});
	}
	void CheckVisibility()
	{
		// Positions count from 1: with 3 branches, Index 1 turns BtnUp red and Index 3 turns
		// BtnDown red, while a single branch gets both.
		if (Index == 1)
		{
			IsUpVisible = false;
			BtnUp.BackgroundColor = Colors.Red;
		}
		if (Index == BranchesAmount)
		{
			IsDownVisible = false;
			BtnDown.BackgroundColor = Colors.Red;
		}
	}
}
