/*
 * Checks the start flow: the disclaimer and data file on launch, the menu swapping layouts with
 * device orientation, quitting on Escape, and the menu following the system language.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void DisclaimerLeadsToTheMenuWhichFollowsTheDeviceAndQuitsOnEscape()
    {
        using var app = new TestApp();
        Assert.Contains("Canvas/Disclaimer  Text \"The application does not guarantee 100% accuracy in checking the authenticity of banknotes\"", app.Dump());
        // The mscdb.bytes file is already in the data path before any click.
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(app.DataPath, "mscdb.bytes")));

        app.Run("click Canvas/Continue");
        var menu = app.Dump();
        Assert.Contains("Canvas/HorisontalOrientation/Banknotes/Text  Text \"Explore the banknote\"", menu);
        Assert.Contains("Canvas/HorisontalOrientation/Logo  RawImage Image/UI/FirstScreen/GalrimexLogoEng.png #FFFFFFFF", menu);
        // Only the layout for the current orientation appears in the dump.
        Assert.DoesNotContain("Canvas/VerticalOrientation", menu);

        app.Run("orientation Portrait");
        Assert.Contains("Canvas/VerticalOrientation/Settings/Text  Text \"Settings\"", app.Dump());
        Assert.DoesNotContain("Canvas/HorisontalOrientation", app.Dump());
        app.Run("orientation LandscapeRight");
        Assert.Contains("Canvas/HorisontalOrientation", app.Dump());

        app.Run("key Escape");
        // Escape on the menu requests quit and writes Quit to the log.
        Assert.True(Host.QuitRequested);
        Assert.Contains("Quit", Host.Log);
    }

    [Fact]
    public void TheMenuSpeaksTheSystemLanguageWhenNoneIsChosen()
    {
        using var app = new TestApp();
        // With the system language set to Russian and none chosen, the menu text and the logo
        // switch to their Russian variants.
        app.Run("language Russian", "click Canvas/Continue");
        Assert.Contains("Canvas/HorisontalOrientation/Banknotes/Text  Text \"Исследуйте банкноту\"", app.Dump());
        Assert.Contains("Canvas/HorisontalOrientation/Logo  RawImage Image/UI/FirstScreen/GalrimexLogoRus.png #FFFFFFFF", app.Dump());
    }
}
