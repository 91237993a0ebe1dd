// Stand-in for Microsoft.Maui.Essentials, namespace Microsoft.Maui.Networking: Connectivity, read from this machine's
// network interfaces.
using System.Net.NetworkInformation;

namespace Microsoft.Maui.Networking;

/// <summary>How far the device reaches.</summary>
public enum NetworkAccess
{
    /// <summary>Not known.</summary>
    Unknown,

    /// <summary>No network.</summary>
    None,

    /// <summary>A local network only.</summary>
    Local,

    /// <summary>A limited internet access.</summary>
    ConstrainedInternet,

    /// <summary>Internet.</summary>
    Internet,
}

/// <summary>The device's network state.</summary>
public interface IConnectivity
{
    /// <summary>How far the device reaches.</summary>
    NetworkAccess NetworkAccess { get; }
}

/// <summary>The device's network state, read from this machine's network interfaces.</summary>
public static class Connectivity
{
    static readonly IConnectivity current = new ConnectivityImplementation();

    /// <summary>This device's network state.</summary>
    public static IConnectivity Current => current;

    sealed class ConnectivityImplementation : IConnectivity
    {
        public NetworkAccess NetworkAccess =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? NetworkAccess.Internet
                : NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Local : NetworkAccess.None;
    }
}
