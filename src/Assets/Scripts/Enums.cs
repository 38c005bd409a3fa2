namespace Assets.Scripts
{
    /// <summary>
    /// Screens a back button can return to.
    /// </summary>
    public enum Scenes
    {
        FirstScene,
        BanknotesScene,
        AllSignsScene,
        BanknoteInfoScene,
        SignInfoScreen,
        AutoDetectScreen,
        Settings,
        SettingsLanguage,
        SignCheckHelp,
        SignCheck
    }

    /// <summary>
    /// Interface language; Auto follows the system language.
    /// </summary>
    public enum Language
    {
        Rus,
        Eng,
        Auto
    }

    /// <summary>
    /// Kind of security feature; the values are sign_type_id in the database.
    /// </summary>
    public enum SignType
    {
        NULL = 0,
        Lumen = 1,
        Loupe = 2,
        Incline = 3,
        Touch = 4
    }
}
