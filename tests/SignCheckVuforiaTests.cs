/*
 * Drives the Vuforia sign check scene through TestApp commands. Target tracking is faked with
 * "track <target> <status> <angle>" and camera input with saved SignCheckFrame images. Each test
 * reads the shown UI through Shown and compares the border, prompt and result lines. A position
 * counts only while the matching target is tracked within that position's angle range, which the
 * green border marks. A camera frame then moves the check on to the next position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The check scene with Vuforia's position checkers (SignCheckSceneVuforia) on the frames drawn in SignCheckTests.</summary>
public class SignCheckVuforiaTests
{
    private const string Image = "Image/UI/SignCheck/";
    private const string Green = " material #00FF00FF";

    /// <summary>
    /// Reuses the lookup from SignCheckTests. A null result means nothing is shown under that name,
    /// which the Assert.Null checks rely on.
    /// </summary>
    private static string Shown(TestApp app, string path) => SignCheckTests.Shown(app, path);

    /// <summary>
    /// Builds the expected border line: Border("2000", 1) gives "Canvas/Border  RawImage
    /// Image/UI/SignCheck/Border2000_1.png #FFFFFFFF". Callers append Green when the position is
    /// met.
    /// </summary>
    private static string Border(string nominal, int position) => "Canvas/Border  RawImage " + Image + "Border" + nominal + "_" + position + ".png #FFFFFFFF";

    [Theory]
    [InlineData("2000", 40, "FlashTorch off")]
    [InlineData("200", 180, "FlashTorch on")]
    public void FromSettingsEachPositionCountsWhileItsCheckerSeesTheNoteInItsRange(string nominal, int turned, string torch)
    {
        using var app = new TestApp();
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote" + nominal,
            "click Canvas/MenuPanel/Settings", "click Canvas/SignCheckVuforia", "wait 3");
        Assert.Equal("SignCheckSceneVuforia", Host.CurrentScene);
        string target = "Target" + nominal;
        // Exactly two targets are loaded for the chosen note, front and back.
        Assert.Equal(new[] { target, target + "Back" }, app.Dump().Where(l => l.StartsWith("Target")));
        // The log reports the torch state, which differs by note: off for 2000, on for 200.
        Assert.Equal(torch, app.Run("log").Trim());

        // Seeing the back target first shows the rotate prompt. Losing the back and tracking the
        // front at 0 hides it and turns position 1 green.
        app.Run("track " + target + "Back TRACKED");
        Assert.Equal("Canvas/RotateBack  RawImage " + Image + "RotateBanknoteEng.png #FFFFFFFF", Shown(app, "RotateBack"));
        app.Run("track " + target + "Back NOT_FOUND", "track " + target + " TRACKED 0");
        Assert.Null(Shown(app, "RotateBack"));
        Assert.Equal(Border(nominal, 1) + Green, Shown(app, "Border"));

        var front = nominal == "2000" ? SignCheckFrame.Front2000(8) : SignCheckFrame.Normal200(80, 170, 160);
        app.Run("camera " + front.Save(app.DataPath, "front"), "wait 2");
        // The frame advances to position 2, which is not green until the target reports the turned
        // angle (40 for 2000, 180 for 200).
        Assert.Equal(Border(nominal, 2), Shown(app, "Border"));
        app.Run("track " + target + " TRACKED " + turned);
        Assert.Equal(Border(nominal, 2) + Green, Shown(app, "Border"));

        var second = nominal == "2000" ? SignCheckFrame.Angle2000(13) : SignCheckFrame.Reverse200(200, 110, 170);
        app.Run("camera " + second.Save(app.DataPath, "second"), "wait 2");
        // The second frame ends the check with the accept image and removes the border.
        Assert.Equal("Canvas/Result  RawImage " + Image + "SignAcceptEng.png #FFFFFFFF", Shown(app, "Result"));
        Assert.Null(Shown(app, "Border"));
    }

    /// <summary>Position 1 of the 2000 note: the Front checker (0°–15°) is the only one on.</summary>
    [Theory]
    [InlineData("TRACKED 0", true)]
    [InlineData("EXTENDED_TRACKED 15", true)]
    [InlineData("DETECTED 0", false)]
    [InlineData("TRACKED 16", false)]
    [InlineData("TRACKED 40", false)] // the Angle checker's range, but it is not on yet
    public void APositionCountsOnlyWhileItsTargetIsTrackedWithinTheRange(string track, bool inPosition)
    {
        using var app = new TestApp();
        app.Run("scene SignCheckSceneVuforia", "wait 2", "track Target2000 " + track);
        // The rows set the bounds: 15 still counts, while 16 and a DETECTED status do not.
        Assert.Equal(Border("2000", 1) + (inPosition ? Green : ""), Shown(app, "Border"));
        app.Run("camera " + SignCheckFrame.Front2000(8).Save(app.DataPath, "front"), "wait 2");
        // A frame advances the border only from a green state; otherwise it stays at position 1.
        Assert.Equal(Border("2000", inPosition ? 2 : 1), Shown(app, "Border"));
    }

    [Fact]
    public void ANoteSeenOutOfPositionIsNotFoundUntilItsTargetIsTracked()
    {
        using var app = new TestApp();
        // Without tracking, a frame followed by 5 seconds ends in the reject image. Tracking
        // afterwards clears it and shows position 2.
        app.Run("scene SignCheckSceneVuforia", "camera " + SignCheckFrame.Front2000(8).Save(app.DataPath, "front"), "wait 5s");
        Assert.Equal("Canvas/Result  RawImage " + Image + "SignNotAcceptEng.png #FFFFFFFF", Shown(app, "Result"));
        app.Run("track Target2000 TRACKED 0", "wait 2");
        Assert.Equal(Border("2000", 2), Shown(app, "Border"));
        Assert.Null(Shown(app, "Result"));
    }
}
