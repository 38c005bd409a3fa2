/*
 * Registers the camera-recognition scenes: two pre-screens that are only a canvas with their
 * controller, and a detection scene built in code. The detection builder sets up a standalone AR
 * camera. It then builds a canvas whose AutoDetectSceneController is given its help image, name
 * label and buttons. Last come four image targets whose OnFindBanknote informers all hold that one
 * controller, so the controller must exist before Target is called.
 */
using Assets.Resources.StringResources;
using Assets.Scenes.AutoDetectScreen.Scripts;
using Assets.Scripts;
using UnityEngine;
using Vuforia;

/// <summary>
/// Recognition of a note by camera: the pre-screens and the detection scene with the AR camera and
/// one image target per note and side.
/// </summary>
public static class AutoDetectScenes
{
    public static void Register()
    {
        Host.RegisterScene("PreRotateScreenScene", () => Ui.Root("Canvas").AddComponent<PreRotateScreenController>());
        Host.RegisterScene("PreAutoDetectScreenScene", () => Ui.Root("Canvas").AddComponent<PreAutoDetectScreenController>());
        Host.RegisterScene("AutoDetectScene", BuildAutoDetectScene);
    }

    private static void BuildAutoDetectScene()
    {
        // The camera is a root object of its own, not a child of the canvas.
        var camera = new GameObject("ARCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<VuforiaBehaviour>();

        var canvas = Ui.Root("Canvas");
        var controller = canvas.AddComponent<AutoDetectSceneController>();
        var help = canvas.AddComponent<InitLocalizateImage>();
        help.RawImage = Ui.RawImage(canvas, "HelpText");
        help.StringResource = StringResources.MoveCameraOnBanknoteImagePath;
        // Reads help.RawImage, so it must follow the assignment above; the localized image and the
        // controller then share one RawImage.
        controller.HelpText = help.RawImage.gameObject;
        controller.BanknoteName = Ui.Label(canvas, "BanknoteName", "").gameObject;
        controller.NextButton = Ui.Button(canvas, "Next", canvas.AddComponent<GoToAllSignsScene>().GoToAllSignsSceneOnClick, StringResources.View).gameObject;
        controller.CheckSignButton = Ui.Button(canvas, "Check", controller.OnCheckBanknoteSignCall, StringResources.CheckSign).gameObject;
        Ui.Button(canvas, "Back", canvas.AddComponent<GoToFirstScreen>().GoToFirstSceneOnClick);
        var settings = canvas.AddComponent<GoToSettingsScene>();
        settings.CurrentScene = Scenes.AutoDetectScreen;
        Ui.Button(canvas, "Settings", settings.GoToSettingsSceneOnClick, StringResources.Settings);

        // Two nominals times two sides make four targets, e.g. ImageTarget200Front with side 1 and
        // ImageTarget200Back with side 2.
        foreach (long nominal in new long[] { 200, 2000 })
        {
            Target(controller, nominal, 1, "Front");
            Target(controller, nominal, 2, "Back");
        }
    }

    /// <summary>An image target: the tracker's behaviour and the informer that tells the controller.</summary>
    private static void Target(AutoDetectSceneController controller, long nominal, long side, string sideName)
    {
        var target = new GameObject("ImageTarget" + nominal + sideName);
        var informer = target.AddComponent<OnFindBanknote>();
        informer.TrackableBehaviour = target.AddComponent<TrackableBehaviour>();
        informer.AutoDetectSceneController = controller;
        informer.Nominal = nominal;
        // Modification is 2017 for every target, whichever the nominal.
        informer.Modification = 2017;
        informer.Side = side;
    }
}
