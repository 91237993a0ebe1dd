/*
 * Builds the settings page in code as a ten-row, four-column grid of switches, entries and
 * pickers, whose values bind by path to the view model's settings and user data. The grid sits in
 * a scroll view above a banner ad. Shared helpers create bound, length-limited entries and wrap
 * each label and input pair in a framed grid cell.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Graphics;
using Plugin.MauiMTAdmob.Controls;
using Plugin.MauiMTAdmob.Extra;
using ResumeManagerApp.Code.Behaviors;
using ResumeManagerApp.Code.Resx;

namespace ResumeManagerApp.Code.Views;

public partial class SettingsPage : ContentPage
{
	private Entry TxtCheckJobOfferTerm;
	private Entry TxtResumeTerm;
	private Entry TxtFirstName;
	private Entry TxtLastName;
	private Entry TxtStreet;
	private Label LblHouseNumber;
	private Entry TxtHouseNumber;
	private Entry TxtPostalCode;
	private Entry TxtCity;
	private Picker PickerBenchmark;
	private Entry TxtAppTitle;
	private Picker PickerStartViews;

	// Switch events and record changes
	protected override void OnAppearing()
	{
		base.OnAppearing();

		// Runs after the base handler on every appearance, so the view model retrieves its data
		// each time the page is shown.
		ViewModel.Retrieve();
	}

	private void SwitchInterstitialOn_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Writes the view model's bound flag, not the event arguments, under the third bool
		// preference key.
		Preferences.Default.Set(GlobalSettings.PrefKeysBool[2], ViewModel.AppSettings.InterstitialOn);
	}

	// Page layout
	private void InitializeComponent()
	{
		Style = GetStyle("stylePage");

		var titleLabel = new Label
		{
			Text = AppResource.SettingsTitle,
			Style = GetStyle("styleLabel"),
			HorizontalOptions = LayoutOptions.Start,
			Margin = new Thickness(0, 15),
			FontAttributes = FontAttributes.None,
			FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
		};
		Shell.SetTitleView(this, titleLabel);

		var grid = new Grid
		{
			Margin = new Thickness(15),
			RowDefinitions =
			{
				new RowDefinition(55), new RowDefinition(55), new RowDefinition(55), new RowDefinition(40),
				new RowDefinition(65), new RowDefinition(65), new RowDefinition(65),
				new RowDefinition(65), new RowDefinition(65), new RowDefinition(65)
			},
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star)
			}
		};

		// Row 0: route calculation
		var labelCalculateRoute = new Label { Text = AppResource.SettingsLblCalcRoute, Margin = new Thickness(0, 10, 0, 0), Style = GetStyle("styleLabel") };
		grid.Add(labelCalculateRoute, 0, 0);
		Grid.SetColumnSpan(labelCalculateRoute, 2);

		var switchCalculateRoute = new Switch();
		Grid.SetRow(switchCalculateRoute, 0);
		Grid.SetColumn(switchCalculateRoute, 2);
		switchCalculateRoute.SetBinding(Switch.IsToggledProperty, "ViewModel.AppSettings.CalculateRouteOn");
		switchCalculateRoute.Style = GetStyle("styleSwitch");
		switchCalculateRoute.PropertyChanged += SwitchCalculateRouteOn_PropertyChanged;
		switchCalculateRoute.HorizontalOptions = LayoutOptions.Start;
		SemanticProperties.SetDescription(switchCalculateRoute, AppResource.SettingsLblCalcRoute);
		grid.Children.Add(switchCalculateRoute);

		// Row 1: job offer check
		var labelCheckStatus = new Label { Text = AppResource.SettingsLblCheckStatus, Margin = new Thickness(0, 8, 0, 0), Style = GetStyle("styleLabel") };
		grid.Add(labelCheckStatus, 0, 1);
		Grid.SetColumnSpan(labelCheckStatus, 2);

		var switchCheckJobOffer = new Switch();
		Grid.SetRow(switchCheckJobOffer, 1);
		Grid.SetColumn(switchCheckJobOffer, 2);
		switchCheckJobOffer.Margin = new Thickness(0, -4, 0, 0);
		switchCheckJobOffer.SetBinding(Switch.IsToggledProperty, "ViewModel.AppSettings.CheckJobOfferOn");
		switchCheckJobOffer.PropertyChanged += SwitchCheckJobOfferOn_PropertyChanged;
		switchCheckJobOffer.HorizontalOptions = LayoutOptions.Start;
		grid.Children.Add(switchCheckJobOffer);

		TxtCheckJobOfferTerm = new Entry
		{
			Style = GetStyle("styleEntry"),
			HorizontalOptions = LayoutOptions.Start,
			Keyboard = Keyboard.Numeric,
			WidthRequest = 48,
			VerticalOptions = LayoutOptions.Start
		};
		TxtCheckJobOfferTerm.SetBinding(Entry.TextProperty, "ViewModel.AppSettings.CheckJobOfferTerm");
		TxtCheckJobOfferTerm.Focused += Entry_Focused;
		TxtCheckJobOfferTerm.Unfocused += EntryCheckJobOfferTerm_Unfocused;
		SemanticProperties.SetDescription(TxtCheckJobOfferTerm, AppResource.SettingsLblCheckStatus);
		TxtCheckJobOfferTerm.Behaviors.Add(new EntryLengthValidatorBehavior { MaximumLength = 3 });
		TxtCheckJobOfferTerm.Behaviors.Add(new NumericValidationBehavior());
		grid.Add(TxtCheckJobOfferTerm, 3, 1);

		// Row 2: resume term
		var labelDuration = new Label
		{
			Margin = new Thickness(0, 4, 0, 0),
			Text = AppResource.SettingsLblDuration,
			Style = GetStyle("styleLabel"),
			HorizontalOptions = LayoutOptions.Start
		};
		grid.Add(labelDuration, 0, 2);
		Grid.SetColumnSpan(labelDuration, 2);

		var switchResumeTerm = new Switch();
		Grid.SetRow(switchResumeTerm, 2);
		Grid.SetColumn(switchResumeTerm, 2);
		switchResumeTerm.SetBinding(Switch.IsToggledProperty, "ViewModel.AppSettings.ResumeTermOn");
		switchResumeTerm.Margin = new Thickness(0, -6, 0, 0);
		switchResumeTerm.PropertyChanged += SwitchResumeTermOn_PropertyChanged;
		switchResumeTerm.HorizontalOptions = LayoutOptions.Start;
		grid.Children.Add(switchResumeTerm);

		TxtResumeTerm = new Entry
		{
			VerticalOptions = LayoutOptions.Start,
			Margin = new Thickness(0, 12, 0, 0),
			Style = GetStyle("styleEntry"),
			HorizontalOptions = LayoutOptions.Start,
			Keyboard = Keyboard.Numeric,
			WidthRequest = 48
		};
		TxtResumeTerm.SetBinding(Entry.TextProperty, "ViewModel.AppSettings.ResumeTerm");
		TxtResumeTerm.Focused += Entry_Focused;
		TxtResumeTerm.Unfocused += EntryResumeTerm_Unfocused;
		SemanticProperties.SetDescription(TxtResumeTerm, AppResource.SettingsLblDuration);
		TxtResumeTerm.Behaviors.Add(new EntryLengthValidatorBehavior { MaximumLength = 3 });
		TxtResumeTerm.Behaviors.Add(new NumericValidationBehavior());
		grid.Add(TxtResumeTerm, 3, 2);
		Grid.SetColumnSpan(TxtResumeTerm, 1);

		// Row 3: user data header
		var labelUserData = new Label
		{
			Text = AppResource.SettingsLblUserData,
			FontSize = 15,
			Style = GetStyle("styleLabel"),
			Margin = new Thickness(0, 10, 0, 10)
		};
		grid.Add(labelUserData, 0, 3);
		Grid.SetColumnSpan(labelUserData, 2);

		// Row 4: first and last name
		TxtFirstName = CreateUserEntry("ViewModel.AppUser.FirstName", AppResource.SettingsLblFirstName, 35, new Thickness(1, -12, 0, 0));
		AddFieldFrame(grid, CreateFieldLabel(AppResource.SettingsLblFirstName), TxtFirstName, new Thickness(-2, 0, 2, 5), 4, 0, 2);

		TxtLastName = CreateUserEntry("ViewModel.AppUser.LastName", AppResource.SettingsLblLastName, 35, new Thickness(2, -12, 0, 0));
		AddFieldFrame(grid, CreateFieldLabel(AppResource.SettingsLblLastName), TxtLastName, new Thickness(0, 0, 0, 5), 4, 2, 2);

		// Row 5: street and house number
		TxtStreet = CreateUserEntry("ViewModel.AppUser.Street", AppResource.SettingsLblStreet, 50, new Thickness(2, -12, 0, 0));
		TxtStreet.HorizontalOptions = LayoutOptions.Start;
		TxtStreet.WidthRequest = 150;
		AddFieldFrame(grid, CreateFieldLabel(AppResource.SettingsLblStreet), TxtStreet, new Thickness(-2, 0, 2, 5), 5, 0, 2);

		LblHouseNumber = CreateFieldLabel(AppResource.SettingsLblHouseNumber);
		LblHouseNumber.HorizontalOptions = LayoutOptions.Start;
		LblHouseNumber.WidthRequest = 150;
		LblHouseNumber.Focused += Entry_Focused;

		TxtHouseNumber = new Entry();
		TxtHouseNumber.TextChanged += TxtHouseNumber_TextChanged;
		TxtHouseNumber.Margin = new Thickness(2, -12, 0, 0);
		TxtHouseNumber.SetBinding(Entry.TextProperty, new Binding("ViewModel.AppUser.HouseNumber", BindingMode.TwoWay));
		TxtHouseNumber.Style = GetStyle("styleEntry");
		TxtHouseNumber.HorizontalOptions = LayoutOptions.Start;
		TxtHouseNumber.WidthRequest = 50;
		TxtHouseNumber.Focused += Entry_Focused;
		TxtHouseNumber.Unfocused += Entry_Unfocused;
		SemanticProperties.SetDescription(TxtHouseNumber, AppResource.SettingsLblHouseNumber);
		TxtHouseNumber.Behaviors.Add(new EntryLengthValidatorBehavior { MaximumLength = 5 });
		AddFieldFrame(grid, LblHouseNumber, TxtHouseNumber, new Thickness(0, 0, 0, 5), 5, 2, 2);

		// Row 6: postal code and city
		var labelPostalCode = CreateFieldLabel(AppResource.SettingsLblPostalCode);
		labelPostalCode.HorizontalOptions = LayoutOptions.Start;
		Grid.SetColumnSpan(labelPostalCode, 2);

		TxtPostalCode = CreateUserEntry("ViewModel.AppUser.PostalCode", AppResource.SettingsLblPostalCode, 5, new Thickness(2, -12, 0, 0));
		TxtPostalCode.Keyboard = Keyboard.Numeric;
		TxtPostalCode.Behaviors.Add(new NumericValidationBehavior());
		AddFieldFrame(grid, labelPostalCode, TxtPostalCode, new Thickness(-2, 0, 2, 5), 6, 0, 2);

		TxtCity = CreateUserEntry("ViewModel.AppUser.City", AppResource.SettingsLblCity, 30, new Thickness(2, -12, 0, 0));
		AddFieldFrame(grid, CreateFieldLabel(AppResource.SettingsLblCity), TxtCity, new Thickness(0, 0, 0, 5), 6, 2, 2);

		// Row 7: salary benchmark
		PickerBenchmark = new Picker { Margin = new Thickness(2, -12, 0, 0), Style = GetStyle("stylePicker") };
		PickerBenchmark.SetBinding(Picker.SelectedItemProperty, new Binding("ViewModel.SalaryRange", BindingMode.TwoWay));
		PickerBenchmark.SetBinding(Picker.ItemsSourceProperty, new Binding("ViewModel.SalariesBenchmark", BindingMode.TwoWay));
		PickerBenchmark.SetBinding(Picker.SelectedIndexProperty, new Binding("ViewModel.BenchmarkIndex", BindingMode.TwoWay));
		PickerBenchmark.SelectedIndexChanged += PickerBenchmark_SelectedIndexChanged;
		SemanticProperties.SetDescription(PickerBenchmark, AppResource.SettingsLabelSalaryRange);
		AddFieldFrame(grid, CreateFieldLabel(AppResource.SettingsLabelSalaryRange), PickerBenchmark, new Thickness(-2, 0, 0, 5), 7, 0, 4);

		// Row 8: default application title
		TxtAppTitle = new Entry { Margin = new Thickness(2, -14, 0, 0) };
		TxtAppTitle.SetBinding(Entry.TextProperty, new Binding("ViewModel.AppUser.DefaultAppTitle", BindingMode.TwoWay));
		TxtAppTitle.Placeholder = AppResource.AddResumeSubjectPlaceholder;
		TxtAppTitle.Focused += Entry_Focused;
		TxtAppTitle.Unfocused += Entry_Unfocused;
		TxtAppTitle.Style = GetStyle("styleEntry");
		SemanticProperties.SetDescription(TxtAppTitle, AppResource.CheckListResumeSubjectLine);
		TxtAppTitle.Behaviors.Add(new EntryLengthValidatorBehavior { MaximumLength = 50 });
		AddFieldFrame(grid, CreateFieldLabel(AppResource.CheckListResumeSubjectLine), TxtAppTitle, new Thickness(-2, 0, 0, 5), 8, 0, 4);

		// Row 9: start view
		PickerStartViews = new Picker { Style = GetStyle("stylePicker") };
		PickerStartViews.SelectedIndexChanged += PickerStartViews_SelectedIndexChanged;
		PickerStartViews.Margin = new Thickness(0, -12, 0, 0);
		AddFieldFrame(grid, CreateFieldLabel(AppResource.SettingsLabelStartView), PickerStartViews, new Thickness(-2, 0, 0, 5), 9, 0, 4);

		var settingsLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
		settingsLayout.Children.Add(grid);

		var mainLayout = new StackLayout { VerticalOptions = LayoutOptions.Fill };
		mainLayout.Children.Add(settingsLayout);

		// Banner ad
		var adView = new MTAdView
		{
			VerticalOptions = LayoutOptions.End,
			BackgroundColor = Colors.Transparent,
			HeightRequest = 48,
			IsVisible = true
		};
		SemanticProperties.SetDescription(adView, AppResource.Banner1);
		adView.SetValue(MTAdView.AdsIdProperty, "YOUR_ADMOB_BANNER_UNIT_ID");
		adView.SetValue(MTAdView.AdSizeProperty, BannerSize.Banner);

		var adLayout = new StackLayout { VerticalOptions = LayoutOptions.End };
		adLayout.Children.Add(adView);
		mainLayout.Children.Add(adLayout);

		Content = new ScrollView
		{
			Margin = new Thickness(0, -15, 0, 0),
			Content = mainLayout
		};
	}

	private static Style GetStyle(string key)
	{
		// Throws if the key is missing from the application resources or is not a Style.
		return (Style)Application.Current!.Resources[key];
	}

	private static Label CreateFieldLabel(string text)
	{
		return new Label
		{
			Text = text,
			Margin = new Thickness(5, -1, 0, 0),
			Style = GetStyle("styleLabel")
		};
	}

	private Entry CreateUserEntry(string path, string description, int maximumLength, Thickness margin)
	{
		var entry = new Entry { Margin = margin };
		// Two-way, so edits flow back to the view model property at the given path.
		entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
		entry.Style = GetStyle("styleEntry");
		entry.Focused += Entry_Focused;
		entry.Unfocused += Entry_Unfocused;
		SemanticProperties.SetDescription(entry, description);
		entry.Behaviors.Add(new EntryLengthValidatorBehavior { MaximumLength = maximumLength });
		return entry;
	}

	private static void AddFieldFrame(Grid grid, View label, View input, Thickness margin, int row, int column, int columnSpan)
	{
		// The negative vertical margins pull the label and input closer together inside the frame.
		var stack = new StackLayout { Margin = new Thickness(0, -10, 0, -10) };
		stack.Children.Add(label);
		stack.Children.Add(input);

		var frame = new Frame
		{
			Style = GetStyle("styleFrame"),
			Margin = margin,
			Content = stack
		};

		// Grid.Add takes the column before the row, the reverse of this method's parameter order.
		grid.Add(frame, column, row);
		Grid.SetColumnSpan(frame, columnSpan);
	}
}
