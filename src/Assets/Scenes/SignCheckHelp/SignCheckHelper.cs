namespace Assets.Scenes.SignCheckHelp
{
    public static class SignCheckHelper
    {
        /// <summary>
        /// The scene that checks a sign by camera.
        /// </summary>
        public static string GetSignCheckSceneName()
        {
            return "SignCheckSceneOpenCv";
        }
    }
}
