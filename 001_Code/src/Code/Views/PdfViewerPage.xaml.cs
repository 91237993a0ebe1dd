/*
 * Displays a PDF file whose path arrives through a Shell navigation query. ApplyQueryAttributes
 * reads the name, opens the file stream and makes the page its own binding context. Leaving the
 * page, by disappearing or the back button, unloads PdfViewer, disconnects its handler and
 * disposes the stream.
 */
using Syncfusion.Maui.PdfViewer;

namespace ResumeManagerApp.Code.Views;
[QueryProperty(nameof(ParamFile), "filePath")]
public partial class PdfViewerPage : ContentPage, IQueryAttributable
{
    private string documentName;
	public PdfViewerPage()
	{
		this.InitializeComponent();
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior()
		{
			Command = new Command(() => OnBackButtonPressed())
		});
	}

	public string ParamFile { get; set; }

	public Stream DocumentStream { get; set; }

	public string DocumentName 
	{
		get => this.documentName;
		set
		{
			this.documentName = value;
			OnPropertyChanged(nameof(this.DocumentName));
		}
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
        PdfViewer?.UnloadDocument();
		PdfViewer?.Handler?.DisconnectHandler();
        this.DocumentStream?.Dispose();
    }

	protected override bool OnBackButtonPressed()
	{
		PdfViewer?.UnloadDocument();
		PdfViewer?.Handler?.DisconnectHandler();
        this.DocumentStream.Dispose();
        Shell.Current.Navigation.RemovePage(this);
        return base.OnBackButtonPressed();
	}

	public void ApplyQueryAttributes(IDictionary<string, object> query)
	{
		// The path comes URI-escaped in the query. A missing "filePath" key throws
		// KeyNotFoundException.
		string filePath = Uri.UnescapeDataString(query["filePath"] as string);
		DocumentName = new FileInfo(filePath).Name;
        DocumentStream = File.Open(filePath, FileMode.Open);
        // DocumentStream raises no change notification, so the binding context is set only after
        // the stream is assigned, which lets bindings read its current value.
        this.BindingContext = this;
	}
}
