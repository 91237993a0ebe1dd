/*
 * Reads the device's current network access through MAUI Connectivity.
 */
using Microsoft.Maui.Networking;

namespace ResumeManagerApp.Code.Helpers
{
	public static class InternetHelpers
	{
		public static NetworkAccess GetNetworkAccess()
		{
			return Connectivity.Current.NetworkAccess;
		}

		/// <summary>
		/// Returns true only for full Internet access; ConstrainedInternet, Local and every other
		/// state return false, whatever showError is.
		/// </summary>
		public static bool IsInternetAvailable(bool showError = true)
		{
			Microsoft.Maui.Networking.NetworkAccess current = Connectivity.Current.NetworkAccess;
			if (current == Microsoft.Maui.Networking.NetworkAccess.Internet)
			{
				return true;
			}

			if (showError)
			{
				string message = "Internet access is not available.";
				switch (current)
				{
					default:
						message = "Internet access is not available.";
						break;
					case NetworkAccess.ConstrainedInternet:
						message = "Internet sharing is available.";
						break;
					case NetworkAccess.Local:
						message = "No internet access available, but a local network is available.";
						break;
				}
			}
			return false;
		}
	}
}
