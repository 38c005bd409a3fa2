public static class AutoDetectScenes
{
    public static void Register()
    {
    }
}
