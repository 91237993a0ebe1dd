/*
 * Builds a CV editor page whose content is made in code from stored JSON data: a personal-data
 * section in stackContent and a CV section in stackCVContent. Each section is rebuilt by a Restore
 * method that clears its container and re-adds rows, branch headers and entries. The constructor
 * runs the steps in a fixed order, and the autofill step saves the personal data and rebuilds that
 * section a second time. Tapping a row, header or button opens a popup that is handed this page
 * instance. Settings is shared by OnAppearing, OnDisappearing and the create command, which writes
 * personal details, CV data and a signature footer into a PDF.
 */
using System.Windows.Input;
using ResumeManagerApp.Code.Cv.Code.Controls;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.Cv.Code;
using ResumeManagerApp.Code.Cv.Views.PopUps;
using Fenlemex.Api.Code;
using Microsoft.Maui.Storage;
using ResumeManagerApp.Code.Cv.Resx;
using Mopups.Services;

namespace ResumeManagerApp.Code.Cv.Views
{
    public partial class AddPersonalDataCvPage
	{
		/// <summary>
		/// Path of the CV photo. RestoreCVFoto fills it from storage and the image picker replaces
		/// it. It becomes null when storage returns no path.
		/// </summary>
		public string FotoFilePath { get; set; } = string.Empty;

		/// <summary>
		/// Holds the stored settings. OnAppearing and OnDisappearing reload it, and the create
		/// command reads the signature flag, branch colour and background file from it. It starts
		/// as a new instance, so the command has an object to read even before any load.
		/// </summary>
		public UserSettings Settings { get; set; } = new();
		
		public AddPersonalDataCvPage ()
		{
            // The named XAML elements (stackContent, stackCVContent, the image buttons and
            // dfcControl) exist only after this call, so every step below depends on it running
            // first.
            InitializeComponent();
            InitCommand();
            RestoreCVFoto();
			RestorePersonalData();
			RestoreCVData();
			// Runs after RestorePersonalData and rebuilds the personal section again after saving,
			// so that section is built twice while the page is constructed.
			AutoFillUserInfos();
            // Set last. The IsVisible binding on the add-entry button created in InitCVData
            // resolves against this page once the context is assigned.
            BindingContext = this;
        }

		public ICommand CreateCVCommand { get; set; }

		private bool isEntryButtonVisible = false;

		/// <summary>
		/// Gets or sets a value indicating whether the entry/add-button on the page shall be visible.
		/// </summary>
		/// <value>
		///   <c>true</c> if this the button shall be visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsEntryButtonVisible
        {
			get { return isEntryButtonVisible; }
            // The change notification updates the bound IsVisible of the add-entry button built in
            // InitCVData.
            set { isEntryButtonVisible = value; OnPropertyChanged("IsEntryButtonVisible"); }
		}

		/// <summary>
		/// Gets or sets the name of the entry.
		/// </summary>
		/// <value>
		/// The name of the entry.
		/// </value>
		public string EntryName { get; set; }

		/// <summary>
		/// Gets or sets the entry value.
		/// </summary>
		/// <value>
		/// The entry value.
		/// </value>
		public string EntryValue { get; set; }

		/// <summary>
		/// Gets or sets the next index for adding new branch entry in the list.
		/// </summary>
		/// <value>
		/// The add next index.
		/// </value>
		public int AddNextIndex { get; set; }

		/// <summary>
		/// Gets or sets the name of the next branch that new entries will be add in to.
		/// </summary>
		/// <value>
		/// The name of the add next branch.
		/// </value>
		public string AddNextBranchName { get; set; }

		/// <summary>
		/// Gets the localize page header for CV editor.
		/// </summary>
		/// <value>
		/// The page header.
		/// </value>
		public string PageHeader
        {
			get { return StaticFunctions.LocalizeCVTitle(); }
        }

		/// <summary>
		/// Adds the personal data entry.
		/// </summary>
		/// <param name="key">The key for the entry.</param>
		/// <param name="value">The value for the entry.</param>
		public void AddEntry(string key, string value)
        {
            // Each entry is one horizontal row: a tappable key label 140 wide and a word-wrapping
            // value label 250 wide.
            StackLayout stackLayout = new StackLayout { HorizontalOptions = LayoutOptions.Fill, Orientation = StackOrientation.Horizontal };
			FormattedString formattedString = new FormattedString();
			formattedString.Spans.Add(new HyperlinkSpan(key, value));

			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
			// The handler captures key and value when the row is built. The edit popup therefore
			// opens with those values until the section is rebuilt.
			tapGestureRecognizer.Tapped += async (o, e) =>
			{
                 await MopupService.Instance.PushAsync(page: new Views.PopUps.EditPersonalDataEntryPopUp(key, value, this), animate: true);
            };

			stackLayout.Children.Add(new Label 
			{ 
				Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
				WidthRequest = 140, 
				Padding = 2, 
				Margin = new Thickness(10, 3, 5, 5), 
				FormattedText = formattedString, 
				GestureRecognizers = { tapGestureRecognizer } 
			});
			
			stackLayout.Children.Add(new Label 
			{ 
				Text = value, 
				Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
				WidthRequest = 250, 
				LineBreakMode = LineBreakMode.WordWrap, 
				Margin = new Thickness(10, 5, 5, 5) 
			});

			// Rows are appended at the end of stackContent. Callers add all entries before the "+"
			// button, which keeps the button last.
			stackContent.Children.Add(stackLayout);
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "ADD", "Added new personal view entry.");
        }

		/// <summary>
		/// Adds new CV branch.
		/// </summary>
		/// <param name="branchName">Name of the branch to be added.</param>
		public void AddCVBranch(string branchName)
        {
			FormattedString formattedString = new FormattedString();
			formattedString.Spans.Add(new HyperlinkSpan(branchName, true));

			TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += async (o, e) =>
			{
                await MopupService.Instance.PushAsync(page: new EditCVBranchPopUpPage(branchName, this), animate: true);
            };

			Label label = new Label
			{
				FontSize = 16,
				Margin = new Thickness(10, 5, 5, 5),
				FormattedText = formattedString,
				Padding = 5,
				BackgroundColor = Color.FromArgb("#d2cbcb"),
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = 48,
				GestureRecognizers = { tapGestureRecognizer },
			};

			stackCVContent.Children.Add(label);
			// Adding any branch makes the add-entry button visible. DeleteCV hides it again.
			IsEntryButtonVisible = true;
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "ADD", "Added new CV branch.");
		}

		/// <summary>
		/// Adds the CV branch entry.
		/// </summary>
		/// <param name="cVData">The entry to add.</param>
		public void AddCVBranchEntry(CVData cVData)
		{
			// A null entry adds nothing.
			if (cVData != null)
			{
				// The grid has four rows and two columns. The first column is 0.75 star against 1
				// star for the second, so it gets 0.75 / 1.75, about 43 %, of the width.
				Grid grid = new Grid
				{
					Margin = new Thickness(10, 5),
					RowDefinitions =
					{
                        new RowDefinition(),
                        new RowDefinition(),
                        new RowDefinition(),
                        new RowDefinition(),
                    },
					ColumnDefinitions =
					{
                        new ColumnDefinition { Width = new GridLength(0.75, GridUnitType.Star) },
                        new ColumnDefinition(),
                    },
				};

				FormattedString formattedString = new FormattedString();
				TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
				// An entry with a date uses the dated layout: date at column 0, row 0, with name,
				// text, SubText1 and SubText2 in rows 0 to 3 of column 1. An entry without a date
				// uses one row, with the name in column 0 and the text in column 1.
				if (!string.IsNullOrEmpty(cVData.Date))
				{
					formattedString.Spans.Add(new HyperlinkSpan(cVData.Date, false));
					tapGestureRecognizer.Tapped += async (o, e) =>
					{
						// The dated edit popup receives all five fields. The undated one further
						// down receives only name and text.
						await MopupService.Instance.PushAsync(page: new EditCVBranchEntryPopUpPage(this, cVData.Name, cVData.Date, cVData.Text, cVData.SubText1, cVData.SubText2), animate: true);
                    };

					grid.Add(new Label 
					{ 
						Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
						Text = cVData.Date, 
						Padding = new Thickness(5, 0, 0, 0), 
						TextColor = Colors.DeepSkyBlue, 
						HorizontalOptions = LayoutOptions.Start, 
						VerticalOptions = LayoutOptions.Start, 
						FormattedText = formattedString, 
						GestureRecognizers = { tapGestureRecognizer } 
					}, 0, 0);

					if (!string.IsNullOrEmpty(cVData.Name))
					{
						grid.Add(new Label 
						{ 
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
							Text = cVData.Name, 
							LineBreakMode = LineBreakMode.MiddleTruncation, 
							FontAttributes = FontAttributes.Bold, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start, 
						}, 1, 0);
					}

					if (!string.IsNullOrEmpty(cVData.Text))
					{
						grid.Add(new Label 
						{ 							
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
							Text = cVData.Text, 
							LineBreakMode = LineBreakMode.MiddleTruncation, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start, 
							Margin = new Thickness(10, 0, 0, 0), 
						}, 1, 1);
					}

					if (!string.IsNullOrEmpty(cVData.SubText1))
					{
						grid.Add(new Label 
						{ 
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
							Text = cVData.SubText1, 
							LineBreakMode = LineBreakMode.MiddleTruncation, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start, 
							Margin = new Thickness(10, 0, 0, 0), 
						}, 1, 2);
					}

					if (!string.IsNullOrEmpty(cVData.SubText2))
					{
						grid.Add(new Label 
						{ 
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" },
							Text = cVData.SubText2, 
							LineBreakMode = LineBreakMode.MiddleTruncation, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start, 
							Margin = new Thickness(10, 0, 0, -2), 
						}, 1, 3);
					}
					else
					{
						grid.Add(new Label 
						{ 
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" },
							Text = string.Empty, 
							LineBreakMode = LineBreakMode.MiddleTruncation, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start, 
							Margin = new Thickness(10, 0, 0, -2), 
						}, 1, 3);
                    }
				}
				else
				{
					// Here the name is the tap target. If Name is empty, the span is built but no
					// label carries it, so the entry has nothing to tap.
					formattedString.Spans.Add(new HyperlinkSpan(cVData.Name, false));

					tapGestureRecognizer.Tapped += async (o, e) =>
					{
						await MopupService.Instance.PushAsync(page: new EditCVBranchEntryPopUpPage(this, cVData.Name, cVData.Text), animate: true);
                    };

					if (!string.IsNullOrEmpty(cVData.Name))
					{
						grid.Add(new Label 
						{ 
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
							Text = cVData.Name, 
							Margin = new Thickness(5, -3, 0, 0), 
							FontAttributes = FontAttributes.Bold, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start, 
							FormattedText = formattedString, 
							GestureRecognizers = { tapGestureRecognizer } 
						}, 0, 0);
					}

					if (!string.IsNullOrEmpty(cVData.Text))
					{
						grid.Add(new Label 
						{ 
							Style = new Style(typeof(Label)){ BaseResourceKey = "styleLabel" }, 
							Text = cVData.Text, 
							HorizontalOptions = LayoutOptions.Start, 
							VerticalOptions = LayoutOptions.Start 
						}, 1, 0);
					}
				}

				// Entries are appended in call order, so each one appears below whichever branch
				// header was added last.
				stackCVContent.Children.Add(grid);
				Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "ADD", "Added new CV branch entry.");
			}
		}

		/// <summary>
		/// Reads the personal data from storage and adds them to view.
		/// </summary>
		public void RestorePersonalData()
        {
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "AddPersonalDataPage.RestorePersonalData()", "Entering function...");

			List<PersonalData> data = Json.GetCVPersonalContent();

			// Clearing first means a repeated call, as from AutoFillUserInfos, replaces the rows
			// instead of duplicating them.
			stackContent.Children.Clear();

			if(data != null)
            {
				// A missing or empty list falls back to InitUserData, which shows the five default
				// keys with empty values. Nothing is saved on that path.
				if(data.Count > 0)
                {				
					foreach (PersonalData p in data)
                    {
						AddEntry(p.Name, p.Text);
                    }

					// The "+" button is added after all entries, so it sits at the bottom of the
					// section.
					Button btnAddEntry = new Button 
					{ 
						Style = new Style(typeof(Button)){ BaseResourceKey = "styleButton" }, 
						Text = "+", 
						FontSize = 16, 
						HeightRequest = 48, 
						HorizontalOptions = LayoutOptions.Start, 
						FontAttributes = FontAttributes.Bold, 
						Margin = new Thickness(10, 5, 5, 5) 
					};

					btnAddEntry.Clicked += async (o, s) =>
					{
						await MopupService.Instance.PushAsync(page: new Views.PopUps.AddPersonalDataEntryPopUp(this), animate: true);
					};

					stackContent.Children.Add(btnAddEntry);
				}
				else
				{
					InitUserData();
				}
			}
			else
			{
				InitUserData();
			}
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "RESTORE", "Loaded personal data from storage.");
		}

		/// <summary>
		/// Reads the CV data from storage and adds it to view.
		/// </summary>
		public void RestoreCVData()
        {
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "AddPersonalDataPage.RestoreCVData()", "Entering function...");

			List<CVData> data = Json.GetCVDataContent();

			// Clearing first lets this method rebuild the CV section from storage without keeping
			// earlier headers or entries.
			stackCVContent.Children.Clear();

			if(data != null)
            {
				if(data.Count > 0)
                {
					// In every path InitCVData places the add-branch and add-entry buttons at the
					// top of the CV section, before any restored item.
					InitCVData();
					foreach (CVData c in data)
					{
						// Items with a branch name become headers, and the others become entries
						// under the latest header, so the order of the stored list defines the
						// grouping. Every stored item needs a non-null BranchName here.
						if(!string.IsNullOrEmpty(c.BranchName.Name))
						{
							AddCVBranch(c.BranchName.Name);
						}
						else
						{
							AddCVBranchEntry(c);
						}
					}
				}
				else
				{
					InitCVData();
				}
            }
			else
			{
				InitCVData();
			}

            Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "AddPersonalDataPage.RestoreCVData()", "Leaving function...");
		}

		/// <summary>
		/// Auto fill user information in entries while creating a new CV.
		/// </summary>
		private void AutoFillUserInfos()
		{
			// Reads storage on its own, separately from RestorePersonalData.
			List<PersonalData> personalData = Json.GetCVPersonalContent();

			if(personalData == null)
			{
				// With nothing stored, a default list of five keys is created. The name is the
				// user's first and last name joined by one space, the address comes from the
				// user's address string, and the other values are empty.
				personalData = new List<PersonalData>(5)
				{
					new PersonalData { Name = AppResourceCv.PersonalDataName, Text = App.User.FirstName + " " + App.User.LastName },
					new PersonalData { Name = AppResourceCv.PersonalDataBirthData, Text = string.Empty },
					new PersonalData { Name = AppResourceCv.PersonalDataAddress, Text = App.User.GetAddressString() },
					new PersonalData { Name = AppResourceCv.PersonalDataPhone, Text = string.Empty },
					new PersonalData { Name = AppResourceCv.PersonalDataEMail, Text = string.Empty }
				};
			}
			else
			{
				foreach (PersonalData p in personalData)
				{
					if(!String.IsNullOrEmpty(p.Text))
					{
						// The loop stops at the first item whose Text is already set, and only
						// items before it are filled. For example, if the stored name row is empty
						// and the next row has text, the name is filled and the address row
						// further on is left as it is.
						break;
					}						

					if (p.Name == AppResourceCv.PersonalDataName)
					{
						p.Text = string.IsNullOrEmpty(p.Name)? string.Empty : (App.User.FirstName + " " + App.User.LastName);
					}

					if (p.Name == AppResourceCv.PersonalDataAddress)
					{
						p.Text = string.IsNullOrEmpty(p.Name)? string.Empty : App.User.GetAddressString();
                    }
				}
			}

			// The list is written back in every case, even when nothing changed, and the section
			// is then rebuilt from what was saved.
			Json.SavePersonalData(personalData);

			RestorePersonalData();
		}

		/// <summary>
		/// Reads the CV foto from storage and displays it on image button.
		/// </summary>
		private void RestoreCVFoto()
        {
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "AddPersonalDataPage.RestoreCVFoto()", "Entering function...");

			FotoFilePath = Json.GetFotoFileDirectory();

			// A null path returns early and leaves the default image. A path whose file no longer
			// exists also leaves the default image, and the remove button stays hidden.
			if(FotoFilePath == null)
            {
				return;
            }

			if(File.Exists(FotoFilePath))
            {
				BtnSelectImage.Source = ImageSource.FromFile(FotoFilePath);
				BtnRemovePhoto.IsVisible = true;
            }

			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "AddPersonalDataPage.RestoreCVFoto()", "Leaving function...");
        }

		/// <summary>
		/// Inits the user data.
		/// </summary>
		private void InitUserData()
        {
			// These are the same five keys as the default list in AutoFillUserInfos, but every
			// value is empty.
			AddEntry(AppResourceCv.PersonalDataName, string.Empty);
			AddEntry(AppResourceCv.PersonalDataBirthData, string.Empty);
			AddEntry(AppResourceCv.PersonalDataAddress, string.Empty);
            AddEntry(AppResourceCv.PersonalDataPhone, string.Empty);
            AddEntry(AppResourceCv.PersonalDataEMail, string.Empty);

            Button btnAddEntry = new Button 
			{ 
				Style = new Style(typeof(Button)){ BaseResourceKey = "styleButton" }, 
				Text = "+", 
				HeightRequest = 48, 
				FontSize = 16, 
				HorizontalOptions = LayoutOptions.Start, 
				FontAttributes = FontAttributes.Bold, 
				Margin = new Thickness(10, 5, 5, 5) 
			};

			btnAddEntry.Clicked += async (o, s) =>
			{
				await MopupService.Instance.PushAsync(page: new Views.PopUps.AddPersonalDataEntryPopUp(this), animate: true);
			};

			stackContent.Children.Add(btnAddEntry);
		}

		/// <summary>
		/// Inits the CV data.
		/// </summary>
		private void InitCVData()
        {
			// Both CV buttons sit side by side in one horizontal row, added at the current end of
			// stackCVContent.
			HorizontalStackLayout horizontalStackLayout = new HorizontalStackLayout();

			Button btnAddBranch = new Button 
			{
				Style = new Style(typeof(Button)){ BaseResourceKey = "styleButton" }, 
				Text = AppResourceCv.AddCVBranchNewBranch, 
				FontSize = 16, 
				HeightRequest = 48, 
				FontAttributes = FontAttributes.Bold, 
				Margin = new Thickness(10, 5, 5, 5), 
				HorizontalOptions = LayoutOptions.Start
			};

			btnAddBranch.Clicked += async (o, s) =>
			{
				await MopupService.Instance.PushAsync(page: new Views.PopUps.AddCVBranchPopUp(this), animate: true);
			};

			horizontalStackLayout.Children.Add(btnAddBranch);

			Button btnAddEntry = new Button 
			{ 
				Style = new Style(typeof(Button)){ BaseResourceKey = "styleButton" }, 
				Text = AppResourceCv.EditCVBranchEntryButtonAddEntry, 
				FontSize = 16, 
				HeightRequest = 48, 
				FontAttributes = FontAttributes.Bold, 
				Margin = new Thickness(5, 5, 10, 5), 
				HorizontalOptions = LayoutOptions.End 
			};

			// Visibility follows IsEntryButtonVisible through the page's binding context, so the
			// button stays hidden until a branch is added or the property is set.
			btnAddEntry.SetBinding(Button.IsVisibleProperty, "IsEntryButtonVisible");

			btnAddEntry.Clicked += async (o, s) =>
			{
				await MopupService.Instance.PushAsync(page: new AddCVBranchEntryPopUpPage(this, false), animate: true);
			};

			horizontalStackLayout.Children.Add(btnAddEntry);

			stackCVContent.Children.Add(horizontalStackLayout);
		}

		/// <summary>
		/// Deletes the CV and refreshs the page.
		/// </summary>
		private void DeleteCV()
        {
			// Resets only the view. The caller in TbItemDeleteCV_Clicked removes the stored files
			// separately with Json.DeleteCVFiles.
			BtnSelectImage.Source = "add_a_foto.png";
			BtnRemovePhoto.IsVisible = false;

			stackContent.Children.Clear();
			stackCVContent.Children.Clear();

			InitUserData();
			InitCVData();

			// Hides the add-entry button again until a new branch is added.
			IsEntryButtonVisible = false;
		}
		
		/// <summary>
		/// Inits the create CV command.
		/// </summary>
		private void InitCommand()
		{
			Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "PdfCreator.CreateCVCommand()", "Entering function");
			// The command body runs synchronously. Any exception is written to the error log and
			// goes no further, so a failure leaves no PDF and raises nothing to the caller.
			this.CreateCVCommand = new Command(() =>
			{
				try
				{
					// When the settings have no signature, the control's signature is cleared and
					// the footer receives null.
					if(!Settings.IsSignatureAdded)
                    {
						dfcControl.UserSignature = null;
					}

                    // The steps run in this order: personal details, CV data, footer, save. The
                    // footer reads the signature and place/date after the control's background has
                    // been made transparent.
                    PdfCreator pdfCreator = new PdfCreator(Settings.BranchTextColor, Settings.BackgroundFile);
					pdfCreator.GeneratePersonalDetails();
					pdfCreator.GenerateCVData();

					dfcControl.BackgroundColor = Colors.Transparent;
					
					pdfCreator.AddDocumentFooter(dfcControl.UserSignature, dfcControl.PlaceAndDate);

					pdfCreator.SavePdfFile();
				}
				catch (Exception ex)
				{
					Android.Util.Log.WriteLine(Android.Util.LogPriority.Error, "PdfCreator.CreateCVCommand()", ex.Message);
				}
			});
		}

		/// <summary>
		/// Sets the signature visiblity befor showing page.
		/// </summary>
		protected override void OnAppearing()
        {
			// Storage may return null. Settings then becomes null and the signature visibility
			// keeps its previous value.
			Settings = Json.GetUserSettings();

			if(Settings != null)
            {
				dfcControl.IsSignatureVisible = Settings.IsSignatureAdded;
            }

			base.OnAppearing();
        }

		/// <summary>
		/// Saves the selected city of the user and refreshes the signature visiblity before leaving CV editor page.
		/// </summary>
		protected override void OnDisappearing()
        {
			// Only the city is taken from the control. The other settings are read again from
			// storage, so the stored values are kept when saving.
			if (dfcControl.UserSettings != null)
			{
				string city = dfcControl.UserSettings.City;

				Settings = Json.GetUserSettings();

				Settings.City = city;
				Json.SaveUserSettings(Settings);

				dfcControl.IsSignatureVisible = Settings.IsSignatureAdded;
			}
		}

		/// <summary>
		/// Selects the image as picture for CV.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private async void BtnSelectImage_Clicked(object sender, EventArgs e)
        {
			FileResult fileResult = await FilePicker.PickAsync(new PickOptions
			{				
				FileTypes = FilePickerFileType.Images,
				PickerTitle = AppResourceCv.CVEditorSelectPhoto
			});

			if (fileResult != null)
			{
				// The chosen path is kept for storage, while the image on the button is shown from
				// an opened read stream.
				FotoFilePath = fileResult.FullPath;

				var stream = await fileResult.OpenReadAsync();
				ImageSource imageSource = ImageSource.FromStream(() => stream);

                BtnSelectImage.Source = imageSource;
				BtnRemovePhoto.IsVisible = true;
				
				// Stores the chosen path so RestoreCVFoto shows it the next time the page is
				// built.
				Json.SetFotoFileDirectory(new Json.FotoFile { FileName = FotoFilePath });
			}
		}

		/// <summary>
		/// Removes the selected image for CV.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void BtnRemovePhoto_Clicked(object sender, EventArgs e)
        {
			// Resets the button image and deletes the file at Json.FilePathFoto if it exists.
			// FotoFilePath keeps its value.
			if(BtnSelectImage.Source != null)
            {
				BtnSelectImage.Source = ImageSource.FromFile("add_a_foto.png");
				BtnRemovePhoto.IsVisible = false;

				if (File.Exists(Json.FilePathFoto))
				{
					File.Delete(Json.FilePathFoto);
				}
            }
		}

		/// <summary>
		/// Asks for confirmation and deletes the CV when the toolbar item CV delete was clicked.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TbItemDeleteCV_Clicked(object sender, EventArgs e)
        {
            Alert alert = new();
			// Both buttons close the popup. Only accept then clears the view and deletes the
			// stored CV files, in that order.
			alert.WithTwoButtons(declineCommand: new Command(() =>
			{
                alert.Popup.IsOpen = false;
            }), acceptCommand: new Command(() =>
			{
                alert.Popup.IsOpen = false;

                DeleteCV();
                Json.DeleteCVFiles();
			}), title: AppResourceCv.CVEditorMessageDeleteCVTitle, message: AppResourceCv.CVEditorMessageDeleteCVMessage, buttonDeclineText: AppResourceCv.AddCVBranchEntryNo, buttonAcceptText: AppResourceCv.AddCVBranchEntryYes);
        }

		/// <summary>
		/// Shows setting when toolbar item settings was clicked.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void TbItemSettingsCV_Clicked(object sender, EventArgs e)
        {
			SettingsPageCv settingsPage = new SettingsPageCv();
			// The navigation task is not awaited, so the handler returns at once.
			Navigation.PushAsync(settingsPage);
        }

    }
}
