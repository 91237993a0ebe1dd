/*
 * A color picker for the branch text color, built from eight fixed color buttons inside an
 * expander. The constructor that takes UserSettings builds the buttons and shows the current
 * BranchTextColor; clicking a button writes its color to the label, SelectedColor and
 * Settings.BranchTextColor. The expander handler shows or hides the button list.
 */
using CommunityToolkit.Maui.Core;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.Cv.Resx;

namespace ResumeManagerApp.Code.Cv.Code.Controls;

public partial class ColorPickerContent : ContentView
{
	/// <summary>
	/// Builds only the XAML: no color buttons are added and Settings stays null.
	/// </summary>
	public ColorPickerContent()
	{
		InitializeComponent();
	}
	public ColorPickerContent(UserSettings userSettings)
	{
		InitializeComponent();
		AddColors();
		Settings = userSettings;
		ExpanderColors.IsExpanded = false;
		LabelSelectedColor.IsVisible = true;
		LabelSelectedColor.Background = Settings.BranchTextColor;
		StackLayoutColors.IsVisible = true;
	}
	public Color SelectedColor
	{
		get;
		set;
	}
	public UserSettings Settings
	{
		get;
		set;
	}
	void AddColors()
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>
		{
			{ "Black", Colors.Black },
			{ "Blue", Colors.Blue },
			{ "Green", Colors.Green },
			{ "Orange", Colors.Orange },
			{ "Violet", Colors.Violet },
			{ "Red", Colors.Red },
			{ "Yellow", Colors.Yellow },
			{ "Pink", Colors.Pink },
		};
		foreach (KeyValuePair<string, Color> color in colors)
		{
			var button = new Button
			{
				HeightRequest = 25,
				WidthRequest = 75,
				BackgroundColor = color.Value,
				Padding = 2,
				CornerRadius = 10,
				Margin = new Thickness(0, 3),
				Text = color.Key
			};
			// Each iteration's color is captured separately, so a button always applies its own
			// color; Settings is read at click time, after the constructor has assigned it.
			button.Clicked += (object? o, EventArgs s) =>
			{
				LabelSelectedColor.Background = color.Value;
				SelectedColor = color.Value;
				Settings.BranchTextColor = color.Value;
			};
			this.StackLayoutColors.Children.Add(button);
		}
	}
	void ExpanderColors_ExpandedChanged(object sender, ExpandedChangedEventArgs e)
	{
		if (sender is CommunityToolkit.Maui.Views.Expander expander)
		{
			LabelSelectedColor.IsVisible = true;
			if (expander.IsExpanded)
			{
				StackLayoutColors.IsVisible = true;
				ExpImage.Source = "expand.png";
			}
			else
			{
				StackLayoutColors.IsVisible = false;
				ExpImage.Source = "collapse.png";
			}
		}
	}
}
