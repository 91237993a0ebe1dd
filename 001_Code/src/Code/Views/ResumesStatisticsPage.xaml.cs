/*
 * Fills a picker with two chart choices and, on each choice, loads that chart's series into a
 * fresh view model and updates the total and empty-data labels.
 */
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ResumesStatisticsPage : ContentPage
{
	public ResumesStatisticsPage()
	{
		InitializeComponent();
		ViewModel = new VMStatisticsTabbedPage();
		// The order these titles are added sets the picker indices: 0 is per city and 1 is per
		// month in the selection handler.
		DiagrammTypes.Items.Add(AppResource.ResumesPerCityTitle);
		DiagrammTypes.Items.Add(AppResource.ResumesPerMonthTitle);
		DiagrammTypes.SelectedIndex = 0;
		BindingContext = this;
	}

	public VMStatisticsTabbedPage ViewModel { get; set; }

	private void DiagrammTypes_SelectedIndexChanged(object sender, EventArgs e)
	{
		ViewModel = new VMStatisticsTabbedPage();
		if (sender is Picker picker)
		{
			switch (picker.SelectedIndex)
			{
				case 0:
					ChartSeries.ItemsSource = ViewModel.GetResumesPerCity("asc");
					break;
				case 1:
					ChartSeries.ItemsSource = ViewModel.GetResumesPerMonth();
					break;
			}
			LblTotal.Text = $"{AppResource.ResumesPerCityTotal}: {ViewModel.ResumesCount}";
			// The message label shows only when the count is zero.
			LblMessage.IsVisible = ViewModel.ResumesCount == 0;
		}
	}
}
