public static class OverviewScenes
{
    public static void Register()
    {
    }
}
