public static class SignInfoScenes
{
    public static void Register()
    {
    }
}
