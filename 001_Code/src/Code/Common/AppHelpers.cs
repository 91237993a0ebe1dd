/// <summary>
/// Holds one shared, mutable static resume branch index, starting at zero.
/// </summary>
internal static class AppHelpers
{
    public static int resumeBranchIndex = 0;
}
