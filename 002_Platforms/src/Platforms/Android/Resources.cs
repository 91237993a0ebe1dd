/*
 * Derives from the Android resource designer class, so its members are reachable through
 * Fenlemex.Api.Resource.
 */
namespace Fenlemex.Api;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
    public Resource()
    {
    }
}
