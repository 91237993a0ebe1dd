/*
 * Opens directions between two addresses in Google Maps in the system browser by filling the from
 * and to slots of a URL template with street, house number, postal code and town joined by ",+".
 */
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Helper;

public class Route
{
	public Route(Address from, Address to)
	{
		From = from;
		To = to;
	}

    public Address From { get; }

    public Address To { get; }

    public void CalculateRoute()
    {
        string routeUrl = "https://www.google.de/maps/dir/$from$/$to$/";

        // Postal code precedence: ZipPlus4Code beats PostCode8, which beats PostalCode; e.g.
        // PostalCode "10115" with ZipPlus4Code "12345-6789" yields "12345-6789".
        string fromZip = string.IsNullOrEmpty(From.PostalCode) ? string.Empty : From.PostalCode;
        if (!string.IsNullOrEmpty(From.PostCode8))
        {
            fromZip = From.PostCode8;
        }

        if (!string.IsNullOrEmpty(From.ZipPlus4Code))
        {
            fromZip = From.ZipPlus4Code;
        }

        string toZip = string.IsNullOrEmpty(To.PostalCode) ? string.Empty : To.PostalCode;
        if (!string.IsNullOrEmpty(To.PostCode8))
        {
            toZip = To.PostCode8;
        }
        if (!string.IsNullOrEmpty(To.ZipPlus4Code))
        {
            toZip = To.ZipPlus4Code;
        }

        string fromAddressPart = From.Street + ",+" + From.HouseNumber + ",+" + fromZip + ",+" + From.Town;
        string toAddressPart = To.Street + ",+" + To.HouseNumber + ",+" + toZip + ",+" + To.Town;

        routeUrl = routeUrl.Replace("$from$", fromAddressPart).Replace("$to$", toAddressPart);
        // OpenAsync isn't awaited, so CalculateRoute returns before the browser opens.
        Browser.OpenAsync(routeUrl);
    }
}
