using Assets.Resources.StringResources;
using Assets.Scenes.SignCheck.Scripts;
using Assets.Scenes.SignCheck.Scripts.Vuforia;
using Assets.Scenes.SignCheckHelp;
using UnityEngine;
using Vuforia;

/// <summary>
/// The help before the sign check (SignCheckHelp) and the check by the camera and OpenCV
/// (SignCheckSceneOpenCv), also with Vuforia's position checkers (SignCheckSceneVuforia).
/// </summary>
public static class SignCheckScenes
{
    /// <summary>The check scene's controller, while its scene is loaded.</summary>
    private static SignCheckSceneController check;

    public static void Register()
    {
        Host.RegisterScene("SignCheckHelp", BuildHelp);
        Host.RegisterScene("SignCheckSceneOpenCv", () => BuildCheck());
        Host.RegisterScene("SignCheckSceneVuforia", BuildVuforiaCheck);
    }

    private static void BuildHelp()
    {
        var canvas = Ui.Root("Canvas");
        var help = canvas.AddComponent<SignCheckHelpController>();
        Ui.Label(canvas, "Title", StringResources.HowItWork);
        Ui.Label(canvas, "MoveCamera", StringResources.MoveCameraOnBnk);
        Ui.Label(canvas, "AlignFrame", StringResources.AlignFrameWithBnk);
        Ui.Label(canvas, "RotateBanknote", StringResources.RotateBanknote);
        Ui.Label(canvas, "Disclaimer", StringResources.AppNotAcceptSign);
        help.NotShowToggle = Ui.Toggle(canvas, "NotShow", StringResources.NotShowAny);
        Ui.Button(canvas, "Continue", help.OnContinueClick, StringResources.Continue);
        Ui.Button(canvas, "Back", canvas.AddComponent<GoBackScript>().GoBack);
    }

    /// <summary>The camera's picture fills the screen; the border, prompt and result lie over it.</summary>
    private static SignCheckSceneController BuildCheck()
    {
        var canvas = Ui.Root("Canvas");
        check = canvas.AddComponent<SignCheckSceneController>();
        canvas.AddComponent<ChangeOrientation>().ScreenOrientation = ScreenOrientation.Landscape;
        check.CameraImage = Ui.RawImage(canvas, "Camera");
        Ui.Stretch(check.CameraImage.gameObject);
        check.BorderImage = Ui.RawImage(canvas, "Border");
        Ui.Stretch(check.BorderImage.gameObject);
        check.PromptText = Ui.Label(canvas, "Prompt", "");
        check.ResultImage = Ui.RawImage(canvas, "Result");
        check.DebugText = Ui.Label(canvas, "Debug", "");
        Ui.Button(canvas, "Back", canvas.AddComponent<GoBackScript>().GoBack);
        return check;
    }

    /// <summary>
    /// The host's wait for repeatable runs: until each detector thread has searched the frame it was given last.
    /// </summary>
    public static void WaitForDetectors()
    {
        if (check == null || !Host.CurrentScene.StartsWith("SignCheckScene")) return;
        foreach (var hogDetector in check.hogDetectors) hogDetector.HogRunnable.WaitForPass(20000);
    }

    /// <summary>
    /// The check scene with the AR camera and the four image targets: the position checkers (tilt from flat, in
    /// degrees) on the front targets, the border material they colour shown on the border image.
    /// </summary>
    private static void BuildVuforiaCheck()
    {
        var camera = new GameObject("ARCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<VuforiaBehaviour>();

        var border = new Material();
        var positions = new GameObject("BanknotePositionChecker").AddComponent<BanknotePositionChecker>();
        positions.BorderMaterial = border;
        positions.Target2000 = Target("Target2000", border, ("Front", 0, 15), ("Angle", 30, 60));
        positions.Target2000Back = Target("Target2000Back", border);
        positions.Target200 = Target("Target200", border, ("Normal", 0, 15), ("Reverce", 150, 180));
        positions.Target200Back = Target("Target200Back", border);

        var check = BuildCheck();
        check.BanknotePositionChecker = positions;
        check.BorderImage.material = border;
        check.RotateBackImage = Ui.RawImage(check.gameObject, "RotateBack");
    }

    /// <summary>An image target: the tracker's behaviour, its found/lost informer and its (disabled) position checkers.</summary>
    private static GameObject Target(string name, Material border, params (string Name, float Min, float Max)[] checkers)
    {
        var target = new GameObject(name);
        var trackable = target.AddComponent<TrackableBehaviour>();
        target.AddComponent<OnFindTarget>().TrackableBehaviour = trackable;
        foreach (var (checkerName, min, max) in checkers)
        {
            var checker = target.AddComponent<ImageTargetPositionChecker>();
            checker.Name = checkerName;
            checker.TrackableBehaviour = trackable;
            checker.MinAngle = min;
            checker.MaxAngle = max;
            checker.BorderMaterial = border;
            checker.enabled = false;
        }
        return target;
    }
}
