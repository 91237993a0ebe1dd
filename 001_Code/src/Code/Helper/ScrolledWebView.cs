/*
 * A WebView subclass that adds no behavior of its own.
 */
namespace ResumeManagerApp.Code.Helper;

public class ScrolledWebView : WebView
{
    public ScrolledWebView()
    {
    }
}
