using Assets.Resources.StringResources;
using Assets.Scenes.SignCheck.Scripts;
using Assets.Scenes.SignCheckHelp;
using UnityEngine;

/// <summary>
/// The help before the sign check (SignCheckHelp) and the check by the camera and OpenCV
/// (SignCheckSceneOpenCv).
/// </summary>
public static class SignCheckScenes
{
    public static void Register()
    {
        Host.RegisterScene("SignCheckHelp", BuildHelp);
        Host.RegisterScene("SignCheckSceneOpenCv", BuildCheck);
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
    private static void BuildCheck()
    {
        var canvas = Ui.Root("Canvas");
        var check = canvas.AddComponent<SignCheckSceneController>();
        check.CameraImage = Ui.RawImage(canvas, "Camera");
        Ui.Stretch(check.CameraImage.gameObject);
        check.BorderImage = Ui.RawImage(canvas, "Border");
        Ui.Stretch(check.BorderImage.gameObject);
        check.PromptText = Ui.Label(canvas, "Prompt", "");
        check.ResultImage = Ui.RawImage(canvas, "Result");
        check.DebugText = Ui.Label(canvas, "Debug", "");
        Ui.Button(canvas, "Back", canvas.AddComponent<GoBackScript>().GoBack);
    }
}
