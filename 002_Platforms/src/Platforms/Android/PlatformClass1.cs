/*
 * Empty class in the Android platform namespace with no state or behavior.
 */
namespace Fenlemex.Api.Platforms.Android
{
	public class PlatformClass1
	{
		public PlatformClass1()
		{
		}
	}
}
