/*
 * Registers the three start scenes and builds them in code. The splash is only a canvas with
 * GoToLoadScreen, and the disclaimer's Continue button uses a GoToFirstScreen on the same canvas.
 * The main menu is built twice, once per orientation, and FirstSceneImposer is given both copies.
 */
using Assets.Resources.StringResources;
using Assets.Scenes.AutoDetectScreen.Scripts;
using Assets.Scripts;
using UnityEngine;

/// <summary>
/// The splash, the disclaimer (LoadScene) and the main menu (FirstScene).
/// </summary>
public static class StartScenes
{
    public static void Register()
    {
        Host.RegisterScene("SplashScreen", () => Ui.Root("Canvas").AddComponent<GoToLoadScreen>());
        Host.RegisterScene("LoadScene", BuildLoadScene);
        Host.RegisterScene("FirstScene", BuildFirstScene);
    }

    private static void BuildLoadScene()
    {
        var canvas = Ui.Root("Canvas");
        canvas.AddComponent<OnAppStart>();
        var goToFirst = canvas.AddComponent<GoToFirstScreen>();
        Ui.Label(canvas, "Title", StringResources.AppName);
        Ui.Label(canvas, "Disclaimer", StringResources.AppNotAcceptSign);
        Ui.Button(canvas, "Continue", goToFirst.GoToFirstSceneOnClick, StringResources.Continue);
    }

    private static void BuildFirstScene()
    {
        var canvas = Ui.Root("Canvas");
        canvas.AddComponent<CloseApp>();
        var imposer = canvas.AddComponent<FirstSceneImposer>();
        // Each call builds a full copy with its own logo, buttons and navigation components, so a
        // change to the menu needs only BuildMenu.
        imposer.VerticalOrientation = BuildMenu(canvas, "VerticalOrientation");
        imposer.HorisontalOrientation = BuildMenu(canvas, "HorisontalOrientation");
    }

    /// <summary>One layout of the menu: the logo and the three ways on.</summary>
    private static GameObject BuildMenu(GameObject canvas, string name)
    {
        var menu = Ui.Stretch(Ui.Child(canvas, name));
        // The logo's picture is given as a string resource rather than as a path.
        var logo = menu.AddComponent<InitLocalizateImage>();
        logo.RawImage = Ui.RawImage(menu, "Logo");
        logo.StringResource = StringResources.GalrimexLogoImage;
        Ui.Button(menu, "Banknotes", menu.AddComponent<GoToBanknotesScreen>().GoToBanknotesScreenOnClick, StringResources.ExploreTheBanknote);
        Ui.Button(menu, "Autodetect", menu.AddComponent<AutoDetectOnClick>().OpenAutoDetectScene, StringResources.DetermineNominalBanknote);
        var settings = menu.AddComponent<GoToSettingsScene>();
        // CurrentScene is FirstScene here, while the other screens pass their own scene.
        settings.CurrentScene = Scenes.FirstScene;
        Ui.Button(menu, "Settings", settings.GoToSettingsSceneOnClick, StringResources.Settings);
        return menu;
    }
}
