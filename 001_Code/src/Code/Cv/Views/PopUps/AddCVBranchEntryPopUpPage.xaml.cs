/*
 * A pop-up that adds one entry to the CV content stack of an AddPersonalDataCvPage. The user
 * chooses a plain entry (name and sub-name) or a dated entry (a from/till date range, a name and
 * up to three sub-texts). ButtonAdd_Clicked validates the input and calls the AddDataToPage
 * overload that matches. That overload builds a Grid of labels and places it in the stack by the
 * page's insert-after state. It then saves the stack to JSON, has the page restore its data and
 * closes every open pop-up.
 */
using System.Collections.Generic;
using ResumeManagerApp.Code.Cv.Code;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Resx;
using Syncfusion.Maui.Core;

namespace ResumeManagerApp.Code.Cv.Views.PopUps;

public partial class AddCVBranchEntryPopUpPage : Mopups.Pages.PopupPage
{
	public AddCVBranchEntryPopUpPage()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Fills the picker with the No/Yes resource strings and selects index 0, so the form opens in
	/// plain-entry mode. isAddedNext tells AddDataToPage to insert after DataPage.AddNextIndex
	/// rather than append.
	/// </summary>
	public AddCVBranchEntryPopUpPage(AddPersonalDataCvPage dataPage, bool isAddedNext = false)
	{
		InitializeComponent();
		DataPage = dataPage;
		this.PickerIsDateFeild.ItemsSource = new List<string>()
		{
			AppResourceCv.AddCVBranchEntryNo,
			AppResourceCv.AddCVBranchEntryYes
		};
		this.PickerIsDateFeild.SelectedIndex = 0;
		IsAddedNext = isAddedNext;

		BindingContext = this;
	}
	public AddPersonalDataCvPage DataPage { get; set; }

	public bool IsAddedNext { get; set; }

	/// <summary>
	/// Checks a single from-date. It returns false without recoloring on null or empty input.
	/// Otherwise it colors fromEntry red or black by whether DateTime.TryParse accepts the text.
	/// </summary>
	private bool ValidateDate(string first)
	{
		if (
			string.IsNullOrEmpty(first) 
			)
		{
			return false;
		}

		if (!DateTime.TryParse(first, out DateTime firstDate))
		{
			this.fromEntry.TextColor = Microsoft.Maui.Graphics.Colors.Red;
			return false;
		}
		else
		{
			this.fromEntry.TextColor = Microsoft.Maui.Graphics.Colors.Black;
		}

		return true;
	}

	/// <summary>
	/// The condition reduces to "first is null or empty", because the second operand of the ||
	/// already covers the &amp;&amp; case. An empty till date is allowed and skips its parse check.
	/// </summary>
	private bool ValidateDates(string first, string second)
	{
		if (
			string.IsNullOrEmpty(first) &&
			string.IsNullOrEmpty(second) ||
			string.IsNullOrEmpty(first)
			)
		{
			return false;
		}

		if (!DateTime.TryParse(first, out DateTime firstDate))
		{
			this.fromEntry.TextColor = Microsoft.Maui.Graphics.Colors.Red;
			return false;
		}
		else
		{
			this.fromEntry.TextColor = Microsoft.Maui.Graphics.Colors.Black;
		}

		if (!string.IsNullOrEmpty(second))
		{
			if (!DateTime.TryParse(second, out DateTime secondDate))
			{
				this.tillEntry.TextColor = Microsoft.Maui.Graphics.Colors.Red;
				return false;
			}
			else
			{
				this.tillEntry.TextColor = Microsoft.Maui.Graphics.Colors.Black;
			}
		}


		// The returned code drives the coloring below: 1 marks fromEntry red, 2 marks tillEntry
		// red, and other values change no color. Only -1 makes this method return false.
		var result = Code.StaticFunctions.ValidateDates(first, second);

		if (result >= 1)
		{
			switch (result)
			{
				case 1:
					this.fromEntry.TextColor = Microsoft.Maui.Graphics.Colors.Red;
					break;
				case 2:
					this.tillEntry.TextColor = Microsoft.Maui.Graphics.Colors.Red;
					break;
				default:
					break;
			}
		}

		if (result == -1)
			return false;
		
		return true;
	}

	/// <summary>
	/// Builds a two-column row for a plain entry: the tappable name in column 0 (0.75 star) and the
	/// optional sub-name in column 1 (1 star). Tapping the name opens EditCVBranchEntryPopUpPage
	/// with this page's DataPage and the same texts.
	/// </summary>
	private void AddDataToPage(string entryName, string entrySubName)
	{
		var stackCvContent = DataPage.FindByName<StackLayout>("stackCVContent");

		Grid gridLabels = new();

		FormattedString formattedString = new();
		formattedString.Spans.Add(new Code.Models.HyperlinkSpan(entryName));

		var tapGesture = new TapGestureRecognizer();
		tapGesture.Tapped += async (o, e) =>
		{
			await Mopups.Services.MopupService.Instance.PushAsync(new EditCVBranchEntryPopUpPage(
				this.DataPage, entryName, entrySubName));
		};

		if (stackCvContent != null)
		{
			gridLabels = new Grid
			{
				Margin = new Thickness(10, 5),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition
					{
						Height = new GridLength(1, GridUnitType.Star)
					}
				},
				ColumnDefinitions = new ColumnDefinitionCollection()
				{
					new ColumnDefinition
					{
						Width = new GridLength(0.75, GridUnitType.Star)
					},
					new ColumnDefinition
					{
						Width = new GridLength(1, GridUnitType.Star)
					}
				},
			};

			gridLabels.Add(new Label()
			{
				Text = entryName,
				Style = new Style(typeof(Label))
				{
					BaseResourceKey = "styleLabel"
				},
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Colors.DeepSkyBlue,
				FormattedText = formattedString,
				GestureRecognizers =
				{
					tapGesture
				}
			}, 0, 0);

			if (!string.IsNullOrEmpty(entrySubName))
			{
				gridLabels.Add(new Label()
				{
					Text = entrySubName,
					Style = new Style(typeof(Label))
					{
						BaseResourceKey = "styleLabel"
					},
					LineBreakMode = LineBreakMode.MiddleTruncation,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				}, 1, 0);
			}
		}

		// There are three placement cases, checked in order. With no pending insert this row
		// appends the grid. When DataPage.AddNextBranchName is set, the grid goes right after the
		// Label whose first span text equals that name. When IsAddedNext is set, it goes at
		// AddNextIndex + 1.
		if (!IsAddedNext && string.IsNullOrEmpty(DataPage.AddNextBranchName))
			stackCvContent.Children.Add(gridLabels);

		// Wanted to insert after the current
		if (!String.IsNullOrEmpty(DataPage.AddNextBranchName))
		{
			var count = 0;
			// The count is the index of the current child, so Insert(count + 1) lands right after
			// the match. For example, a match at child 3 puts the grid at index 4. If no Label
			// matches, nothing is inserted, but the name is still cleared.
			foreach (var v in stackCvContent.Children)
			{
				if (v.GetType() == typeof(Label) &&
					((v as Label).FormattedText.Spans[0]).Text.Equals(DataPage.AddNextBranchName))
				{
					stackCvContent.Children.Insert(count + 1, gridLabels);
					break;
				}
				count++;
			}
			// Clearing the name and IsAddedNext here also stops the IndexAfter case below from
			// inserting the same grid a second time.
			DataPage.AddNextBranchName = string.Empty;
			IsAddedNext = false;
		}

		if (IsAddedNext && string.IsNullOrEmpty(DataPage.AddNextBranchName))
		{
			var index = DataPage.AddNextIndex;
			stackCvContent.Children.Insert(index + 1, gridLabels);
			IsAddedNext = false;
		}

		// Saving comes before RestoreCVData so that the page reloads a stack that already holds
		// the new row. PopAllAsync is not awaited, so the method returns before the pop-ups close.
		Json.SaveData(stackCvContent, Json.CV.CVData);
		DataPage.RestoreCVData();
		Mopups.Services.MopupService.Instance.PopAllAsync();
		Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "ADD", "Added new branch entry.");
	}

	/// <summary>
	/// This is the dated version of the row: four star rows and two columns. The date, a hyperlink
	/// span that opens the editor, goes in column 0. Column 1 holds the bold name, then the
	/// sub-name, then two bullet-prefixed sub-texts in rows 1 to 3.
	/// </summary>
	private void AddDataToPage(string date, string entryName, string entrySubName, string subText1, string subText2)
	{
		var stackCvContent = DataPage.FindByName<StackLayout>("stackCVContent");

		Grid gridLabels = new();

		FormattedString formattedString = new();
		formattedString.Spans.Add(new Code.Models.HyperlinkSpan(date));

		var tapGesture = new TapGestureRecognizer();
		tapGesture.Tapped += async (o, e) =>
		{
			await Mopups.Services.MopupService.Instance.PushAsync(new EditCVBranchEntryPopUpPage(
				this.DataPage, entryName, date, entrySubName, subText1, subText2));
		};

		if (stackCvContent != null)
		{
			gridLabels = new Grid
			{
				Margin = new Thickness(10, 5),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }

				},
				ColumnDefinitions = new ColumnDefinitionCollection()
				{
					new ColumnDefinition
					{
						Width = new GridLength(0.75, GridUnitType.Star)
					},
					new ColumnDefinition
					{
						Width = new GridLength(1, GridUnitType.Star)
					}
				},
			};

			gridLabels.Add(new Label()
			{
				Text = date,
				Style = new Style(typeof(Label))
				{
					BaseResourceKey = "styleLabel"
				},
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				TextColor = Colors.DeepSkyBlue,
				FormattedText = formattedString,
				GestureRecognizers =
				{
					tapGesture
				}
			}, 0, 0);

			gridLabels.Add(new Label()
			{
				Text = entryName,
				Style = new Style(typeof(Label))
				{
					BaseResourceKey = "styleLabel"
				},
				LineBreakMode = LineBreakMode.MiddleTruncation,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
			}, 1, 0);

			if (!string.IsNullOrEmpty(entrySubName))
			{
				gridLabels.Add(new Label()
				{
					Text = entrySubName,
					Style = new Style(typeof(Label))
					{
						BaseResourceKey = "styleLabel"
					},
					LineBreakMode = LineBreakMode.MiddleTruncation,
					Margin = new Thickness(10, 0, 0, 0),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start
				}, 1, 1);
			}

			

			if(!string.IsNullOrEmpty(subText1))
			{
				gridLabels.Add(new Label()
				{
					Text = " • " + subText1,
					Style = new Style(typeof(Label))
					{
						BaseResourceKey = "styleLabel"
					},
					LineBreakMode = LineBreakMode.MiddleTruncation,
					Margin = new Thickness(10, 0, 0, 0),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.End
				}, 1, 2);
			}

			if (!string.IsNullOrEmpty(subText2))
			{
				gridLabels.Add(new Label()
				{
					Text = " • " + subText2,
					Style = new Style(typeof(Label))
					{
						BaseResourceKey = "styleLabel"
					},
					LineBreakMode = LineBreakMode.MiddleTruncation,
					Margin = new Thickness(10, 0, 0, -2),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start
				}, 1, 3);
			}
			else
			{
				// When subText2 is empty, an empty label still fills row 3, so the fourth row
				// always has a child.
				gridLabels.Add(new Label()
				{
					Text = string.Empty,
					Style = new Style(typeof(Label))
					{
						BaseResourceKey = "styleLabel"
					},
					LineBreakMode = LineBreakMode.MiddleTruncation,
					Margin = new Thickness(10, 0, 0, -2),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start
				}, 1, 3);
			}
		}

		// This uses the same three-case placement as the plain overload, and the order of the
		// checks matters in the same way.
		if (!IsAddedNext && string.IsNullOrEmpty(DataPage.AddNextBranchName))
			stackCvContent.Children.Add(gridLabels);

		// Wanted to insert after the current
		if (!String.IsNullOrEmpty(DataPage.AddNextBranchName))
		{
			var count = 0;
			foreach(var v in stackCvContent.Children)
			{
				if (v.GetType() == typeof(Label) &&
					((v as Label).FormattedText.Spans[0]).Text.Equals(DataPage.AddNextBranchName))
				{
					stackCvContent.Children.Insert(count + 1, gridLabels);
					break;
				}
				count++;
			}
			DataPage.AddNextBranchName = string.Empty;
			IsAddedNext = false;
		}

		if(IsAddedNext && string.IsNullOrEmpty(DataPage.AddNextBranchName))
		{
			var index = DataPage.AddNextIndex;
			stackCvContent.Children.Insert(index + 1, gridLabels);
			IsAddedNext = false;
		}

		Json.SaveData(stackCvContent, Json.CV.CVData);
		DataPage.RestoreCVData();
		Mopups.Services.MopupService.Instance.PopAllAsync();
		Android.Util.Log.WriteLine(Android.Util.LogPriority.Info, "ADD", "Added new branch entry.");
	}

	/// <summary>
	/// Index 0 is the "No" item set in the constructor. It hides the date grid and the sub-text
	/// layout, and that visibility later chooses which AddDataToPage overload ButtonAdd_Clicked
	/// calls.
	/// </summary>
	private void PickerIsDateFeild_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (((Picker)sender).SelectedIndex == 0)
		{
			this.gridDate.IsVisible = false;
			this.inputLayoutBranchSubText.IsVisible = false;
		}
		else
		{
			this.gridDate.IsVisible = true;
			this.inputLayoutBranchSubText.IsVisible = true;
		}
	}

	/// <summary>
	/// A null or empty entry text stops here, which also means text is never null below. Empty
	/// sub-texts become null, and the builders treat null and empty alike.
	/// </summary>
	private void ButtonAdd_Clicked(object sender, EventArgs e)
	{
		if (string.IsNullOrEmpty(this.entryBranchText.Text))
		{
			return;
		}

		string text = string.IsNullOrEmpty(this.entryBranchText.Text) ? null : this.entryBranchText.Text;
		string subText = string.IsNullOrEmpty(this.entryBranchSubText.Text) ? null : this.entryBranchSubText.Text;
		string subText1 = string.IsNullOrEmpty(this.entryBranchSubText1.Text) ? null : this.entryBranchSubText1.Text;
		string subText2 = string.IsNullOrEmpty(this.entryBranchSubText2.Text) ? null : this.entryBranchSubText2.Text;

		if (this.gridDate.IsVisible)
		{
			string date;
			// With no till date, the stored date is the from text alone. With a till date, both
			// are validated and joined as "from - till", for example "05/2020 - 07/2021".
			if (string.IsNullOrEmpty(this.tillEntry.Text))
			{
				date = this.fromEntry.Text ?? "";
				if (!ValidateDate(this.fromEntry.Text))
				{
					return;
				}
			}
			else
			{
				if (!ValidateDates(this.fromEntry.Text, this.tillEntry.Text))
				{
					return;
				}
				date = this.fromEntry.Text + " - " + this.tillEntry.Text;
			}

			AddDataToPage(date, text, subText, subText1, subText2);
		}
		else
		{
			// In plain mode a sub-name is required; without one the pop-up stays open and nothing
			// is added.
			if (string.IsNullOrEmpty(subText))
			{
				return;
			}

			AddDataToPage(text, subText);
		}
	}

	/// <summary>
	/// The handler auto-formats a month prefix as the user types. Typing "0" then "5" gives "05",
	/// and the handler appends "/" to make "05/". The OldTextValue length check (old length &lt;=
	/// 2) skips the append when a backspace shrinks "05/" to "05", so the slash can be deleted.
	/// Setting Text fires this handler again, but at length 3 the handler hits the default case and
	/// does nothing.
	/// </summary>
	private void DateEntry_TextChanged(object sender, TextChangedEventArgs e)
	{
		var entry = sender as Entry;

		switch (entry.Text.Length)
		{
			case 0:
				entry.TextColor = Colors.Black;
				break;
			case 1:
				entry.Text = entry.Text.Replace("/", string.Empty);
				break;
			case 2:
				if ((entry.Text.StartsWith('0') || entry.Text.StartsWith('1')) && !entry.Text.Contains('/') && (e.OldTextValue ?? string.Empty).Length <= 2)
				{
					entry.Text = entry.Text.Replace("/", string.Empty);
					entry.Text += "/";
				}
				break;
			default:
				break;
		}
	}

	private void DateEntry_Unfocused(object sender, FocusEventArgs e)
	{
		// Seven characters is the length of a full "MM/YYYY" value such as "05/2020". Shorter text
		// is not validated on leaving the field. Both dates are re-checked together, whichever
		// field lost focus.
		if ((sender as Entry).Text?.Length >= 7)
		{
			ValidateDates(this.fromEntry.Text, this.tillEntry.Text);
		}
	}
}
