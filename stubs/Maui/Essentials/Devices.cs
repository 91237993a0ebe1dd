// Stand-in for Microsoft.Maui.Essentials, namespace Microsoft.Maui.Devices: DeviceInfo, DevicePlatform, DeviceIdiom.
// The device played here is an Android phone, the platform the app is built for.
namespace Microsoft.Maui.Devices;

/// <summary>An operating system.</summary>
public readonly record struct DevicePlatform(string Name)
{
    /// <summary>Android.</summary>
    public static DevicePlatform Android { get; } = new("Android");

    /// <summary>iOS.</summary>
    public static DevicePlatform iOS { get; } = new("iOS");

    /// <inheritdoc/>
    public override string ToString() => Name;
}

/// <summary>A kind of device.</summary>
public readonly record struct DeviceIdiom(string Name)
{
    /// <summary>A phone.</summary>
    public static DeviceIdiom Phone { get; } = new("Phone");

    /// <summary>A tablet.</summary>
    public static DeviceIdiom Tablet { get; } = new("Tablet");

    /// <inheritdoc/>
    public override string ToString() => Name;
}

/// <summary>Facts about the device.</summary>
public interface IDeviceInfo
{
    /// <summary>The device's operating system.</summary>
    DevicePlatform Platform { get; }

    /// <summary>The kind of device.</summary>
    DeviceIdiom Idiom { get; }
}

/// <summary>Facts about the device: an Android phone.</summary>
public static class DeviceInfo
{
    static readonly IDeviceInfo current = new DeviceInfoImplementation();

    /// <summary>This device.</summary>
    public static IDeviceInfo Current => current;

    /// <summary>The device's operating system.</summary>
    public static DevicePlatform Platform => Current.Platform;

    sealed class DeviceInfoImplementation : IDeviceInfo
    {
        public DevicePlatform Platform => DevicePlatform.Android;

        public DeviceIdiom Idiom => DeviceIdiom.Phone;
    }
}
