/*
 * Drives automatic note detection through the app's command script and checks the current scene,
 * the host log and the dumped Canvas lines. The first test goes from the menu in portrait to the
 * detection scene, then tracks the 2000 front target until the overview opens. The second checks
 * that a status change sent straight after entering the pre-detection scene is ignored, and that a
 * note, once named, stays named after its target is lost.
 */
using Assets.Scripts;
using UnityEngine;
using Xunit;

public class AutoDetectTests
{
    [Fact]
    public void FromTheMenuThePreScreenTurnsAndLoadsTheDetectionWhichNamesTheNoteItSees()
    {
        using var app = new TestApp();
        app.Run("language Russian", "click Canvas/Continue", "orientation Portrait", "click Canvas/VerticalOrientation/Autodetect");
        // The turn to LandscapeLeft is already in place right after the click, before any wait.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

        app.Run("wait 1s");
        Assert.Equal("PreRotateScreenScene", Host.CurrentScene);
        app.Run("wait 3");
        Assert.Equal("AutoDetectScene", Host.CurrentScene);
        Assert.Contains("progress = 0.9", Host.Log);
        var help = app.Dump("Canvas");
        Assert.Contains("Canvas/HelpText  RawImage Image/UI/AutoDetect/FindBanknoteTextWithoutSign-rus.png #FFFFFFFF", help);
        // Until a target is seen, only the help text shows: no name, Next or Check lines exist
        // yet.
        Assert.DoesNotContain(help, l => l.StartsWith("Canvas/BanknoteName") || l.StartsWith("Canvas/Next") || l.StartsWith("Canvas/Check"));

        app.Run("track ImageTarget2000Front TRACKED 10");
        var found = app.Dump("Canvas");
        Assert.Contains("Canvas/BanknoteName  Text \"2000 рублей\"", found);
        Assert.Contains("Canvas/Next/Text  Text \"Просмотр\"", found);
        Assert.Contains("Canvas/Check/Text  Text \"Проверить\"", found);
        Assert.DoesNotContain(found, l => l.StartsWith("Canvas/HelpText"));

        // The tracked front target leaves its note in DataTransferer, which the overview reads
        // after Next.
        var note = DataTransferer.TransferObject;
        Assert.Equal(("2000", "2017", "1", "vl"), (note.Nominal, note.Modification, note.Side, note.Light));

        app.Run("click Canvas/Next");
        var overview = app.Dump("Canvas");
        Assert.Contains("Canvas/MenuPanel/Title  Text \"2000 рублей\"", overview);
        Assert.Contains("Canvas/CanvasTouchContent/Banknote/BanknoteCanvas  Animator OnA", overview);
    }

    [Fact]
    public void EventsBeforeVuforiaStartsAreIgnoredAndALostNoteStaysNamed()
    {
        using var app = new TestApp();
        app.Run("click Canvas/Continue", "scene PreAutoDetectScreenScene", "track ImageTarget200Back DETECTED");
        Assert.Equal("AutoDetectScene", Host.CurrentScene);
        Assert.DoesNotContain(app.Dump("Canvas"), l => l.StartsWith("Canvas/BanknoteName"));

        // A loss with no note found before it leaves the name absent.
        app.Run("track ImageTarget200Back NOT_FOUND");
        Assert.DoesNotContain(app.Dump("Canvas"), l => l.StartsWith("Canvas/BanknoteName"));

        // After EXTENDED_TRACKED, the later NOT_FOUND does not clear the name, and the back target
        // gives side "2".
        app.Run("track ImageTarget200Back EXTENDED_TRACKED", "track ImageTarget200Back NOT_FOUND");
        Assert.Contains("Canvas/BanknoteName  Text \"200 roubles\"", app.Dump("Canvas"));
        Assert.Equal("2", DataTransferer.TransferObject.Side);
    }
}
