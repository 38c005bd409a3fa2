public static class SettingsScenes
{
    public static void Register()
    {
    }
}
