/// <summary>
/// Version numbers of the running build.
/// </summary>
public static class F84PlatformUtilities
{
    public static string GetAppVersion()
    {
        System.Version version = typeof(F84PlatformUtilities).Assembly.GetName().Version;
        return version.Major + "." + version.Minor;
    }

    public static string GetAppBuildNumber()
    {
        return typeof(F84PlatformUtilities).Assembly.GetName().Version.Build.ToString();
    }
}
