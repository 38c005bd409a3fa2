public static class SignCheckScenes
{
    public static void Register()
    {
    }
}
