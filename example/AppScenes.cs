/// <summary>
/// Every scene and prefab of the app, registered with the engine stand-in by its builder.
/// </summary>
public static class AppScenes
{
    /// <summary>The scene the app starts with.</summary>
    public const string First = "SplashScreen";

    public static void Register()
    {
        StartScenes.Register();
        OverviewScenes.Register();
        SignInfoScenes.Register();
        SettingsScenes.Register();
        AutoDetectScenes.Register();
        SignCheckScenes.Register();
    }
}
