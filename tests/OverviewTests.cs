/*
 * Walks the note overview: opening a note from the list, choosing kinds of sign to draw markers,
 * flipping the note by button or swipe, pinching to zoom, changing orientation and opening the
 * note's info page. Assertions read dumped node lines, whose endings carry the animator state,
 * colour or button state. Marker positions come from the anchors of the lines under the markers
 * canvas.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OverviewTests
{
    private const string Note = "Canvas/CanvasTouchContent/Banknote";
    /// <summary>
    /// The markers are children of this canvas; the first dumped line is the canvas itself, so the
    /// marker anchors come from the lines after it.
    /// </summary>
    private const string Markers = Note + "/Canvas [Signs on banknote]";
    private const string Kinds = "Canvas/SignTypesOnRight/";

    /// <summary>
    /// Reaches a note's overview from the start screen through the landscape menu and the note
    /// list.
    /// </summary>
    private static void Open(TestApp app, string nominal) =>
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote" + nominal);

    /// <summary>The markers' anchors, as the dump shows them.</summary>
    private static string[] Anchors(TestApp app) =>
        app.Dump(Markers).Skip(1).Select(l => Regex.Match(l, @"anchor=\((.*?)\)").Groups[1].Value).ToArray();

    /// <summary>
    /// The first dumped line is the node itself.
    /// </summary>
    private static string Line(TestApp app, string path) => app.Dump(path)[0];

    [Fact]
    public void TheListOpensANoteWhoseKindsDrawMarkersThatFlipZoomAndReload()
    {
        using var app = new TestApp();
        // Back from the note list returns to the menu.
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Back");
        Assert.Equal("FirstScene", Host.CurrentScene);
        Open(app, "200");
        var dump = app.Dump();
        Assert.Contains("Canvas/MenuPanel/Title  Text \"200 roubles\"", dump);
        Assert.Contains(Note + "/BanknoteCanvas/FrontImage  RawImage Image/Banknotes/200/2017/vl_a.png #FFFFFFFF", dump);
        Assert.Contains(Note + "/BanknoteCanvas/ReverseImage  RawImage Image/Banknotes/200/2017/vl_r.png #FFFFFFFF", dump);
        // No kind is chosen yet, so no markers are drawn.
        Assert.Empty(Anchors(app));

        app.Run("click " + Kinds + "LumenSign");
        Assert.Equal(new[] { "0.12, 0.5", "0.33, 0.5" }, Anchors(app));
        // Choosing the chosen kind again clears its markers.
        app.Run("click " + Kinds + "LumenSign");
        Assert.Empty(Anchors(app));

        // Flipping to the back shows the back's loupe marker instead of the front's.
        app.Run("click " + Kinds + "LoupeSign", "click " + Note + "/Canvas [Rotate]/Rotate");
        Assert.EndsWith("Animator RotateToRHorisontal", Line(app, Note + "/BanknoteCanvas"));
        Assert.Equal(new[] { "0.45, 0.7" }, Anchors(app));
        // A left-to-right swipe on the back turns the note to the front again.
        app.Run("swipe 700 500 1200 500");
        Assert.EndsWith("Animator RotateToAHorisontal", Line(app, Note + "/BanknoteCanvas"));
        Assert.Equal(new[] { "0.58, 0.25" }, Anchors(app));

        // The first pinch fades out the modifications panel and the markers; the reverse pinch
        // fades both back in.
        app.Run("pinch 200 600");
        Assert.EndsWith("BgFadeOut Animation", Line(app, "Canvas/Canvas [Modifications]"));
        Assert.EndsWith("Animator FadeOut", Line(app, Markers));
        app.Run("pinch 600 200");
        Assert.EndsWith("BgFadeIn Animation", Line(app, "Canvas/Canvas [Modifications]"));
        Assert.EndsWith("Animator FadeIn", Line(app, Markers));

        // Changing the modification keeps the front loupe marker.
        app.Run("click Canvas/MenuPanel/Modification");
        Assert.Equal(new[] { "0.58, 0.25" }, Anchors(app));
        app.Run("key Escape");
        Assert.Equal("FirstScene", Host.CurrentScene);
    }

    [Fact]
    public void KindButtonsFollowTheSideAndAChoiceAgainClearsIt()
    {
        using var app = new TestApp();
        Open(app, "200");
        // The chosen kind's button, its icon and the menu line take the selected colours, and the
        // front's single touch marker shows.
        app.Run("click " + Kinds + "ToucheSign");
        Assert.Equal(Kinds + "ToucheSign  Image #43A047FF  Button", Line(app, Kinds + "ToucheSign"));
        Assert.EndsWith("touch_selected.png #FFFFFFFF", Line(app, Kinds + "ToucheSign/Icon"));
        Assert.EndsWith("#43A047FF", Line(app, "Canvas/MenuPanel/Line"));
        Assert.Equal(new[] { "0.03, 0.5" }, Anchors(app));

        // The back has no touch feature: the kind stays chosen but shows pale, dimmed and off.
        app.Run("click " + Note + "/Canvas [Rotate]/Rotate");
        Assert.Equal(Kinds + "ToucheSign  Image #C8E6C9FF  Button off", Line(app, Kinds + "ToucheSign"));
        Assert.EndsWith("touch.png #FFFFFF64", Line(app, Kinds + "ToucheSign/Icon"));
        Assert.Equal(Kinds + "InclineSign  Image #E1BEE7FF  Button off", Line(app, Kinds + "InclineSign"));
        Assert.Equal(Kinds + "LumenSign  Image #FFECB3FF  Button", Line(app, Kinds + "LumenSign"));
        Assert.Empty(Anchors(app));

        // Turning back to the front restores the marker, so the choice survived the flip.
        app.Run("click " + Note + "/Canvas [Rotate]/Rotate");
        Assert.Equal(new[] { "0.03, 0.5" }, Anchors(app));
        app.Run("click " + Kinds + "ToucheSign");
        // A second click clears the choice: the button returns to its pale colour and the line
        // takes another colour.
        Assert.Equal(Kinds + "ToucheSign  Image #C8E6C9FF  Button", Line(app, Kinds + "ToucheSign"));
        Assert.EndsWith("#00897BFF", Line(app, "Canvas/MenuPanel/Line"));
        Assert.Empty(Anchors(app));
    }

    /// <summary>Only a swipe that starts on the note, along its long axis, flips it, each way its own turn.</summary>
    [Theory]
    [InlineData("LandscapeLeft", "700 500 1200 500", "RotateToRHorisontalReverce")]
    [InlineData("LandscapeRight", "1200 500 700 500", "RotateToRHorisontal")]
    [InlineData("LandscapeLeft", "700 300 700 900", "OnA")]
    [InlineData("LandscapeLeft", "1700 500 1200 500", "OnA")]
    [InlineData("Portrait", "300 600 300 1400", "RotateToRVertical")]
    [InlineData("Portrait", "300 1400 300 600", "RotateToRVerticalReverce")]
    [InlineData("Portrait", "100 900 600 900", "OnA")]
    public void ASwipeFlipsTheNoteAlongItsLongAxisOnly(string orientation, string swipe, string state)
    {
        using var app = new TestApp();
        Open(app, "2000");
        // In LandscapeLeft a rightward swipe gives the reversed turn, and in LandscapeRight a
        // leftward swipe gives the plain one. Vertical swipes in landscape, a start at x 1700 off
        // the note, and horizontal swipes in portrait all leave the state at OnA.
        app.Run("orientation " + orientation, "swipe " + swipe);
        Assert.EndsWith("Animator " + state, Line(app, Note + "/BanknoteCanvas"));
    }

    [Fact]
    public void MarkersSwapTheirAnchorsInPortraitAndTheTopPanelGrows()
    {
        using var app = new TestApp();
        Open(app, "2000");
        app.Run("click " + Kinds + "InclineSign");
        // The same incline marker anchors differently in each orientation.
        Assert.Equal(new[] { "0.8, 0.3" }, Anchors(app));
        app.Run("orientation Portrait");
        Assert.Equal(new[] { "0.3, 0.2" }, Anchors(app));
        // The top panel is 200 high in portrait and 150 in landscape.
        Assert.Equal(200, ((RectTransform)Host.Find("Canvas/MenuPanel").transform).sizeDelta.y);
        // Deselecting and choosing again in portrait keeps the portrait anchor.
        app.Run("click " + Kinds + "InclineSign", "click " + Kinds + "InclineSign");
        Assert.Equal(new[] { "0.3, 0.2" }, Anchors(app));
        app.Run("orientation LandscapeRight");
        Assert.Equal(new[] { "0.8, 0.3" }, Anchors(app));
        Assert.Equal(150, ((RectTransform)Host.Find("Canvas/MenuPanel").transform).sizeDelta.y);
    }

    [Fact]
    public void TheNotePageShowsTheNoteInTheCurrentLanguageAndReturns()
    {
        // The stored 0 selects Russian, so the page texts come from the Russian data.
        using var app = new TestApp("Language\tint\t0");
        Open(app, "2000");
        app.Run("click Canvas/MenuPanel/Info");
        var dump = app.Dump();
        Assert.Contains("Canvas/ScrollView/Content/FullName  Text \"Банкнота Банка России 2000 рублей образца 2017 года\"", dump);
        Assert.Contains("Canvas/ScrollView/Content/Name  Text \"2000 рублей\"", dump);
        Assert.Contains(dump, l => l.StartsWith("Canvas/ScrollView/Content/Subtitle  Text \"Размер 157×69 мм."));
        Assert.Contains(dump, l => l.StartsWith("Canvas/ScrollView/Content/Description  Text \"На лицевой стороне — мост"));

        app.Run("click Canvas/MenuPanel/Back");
        Assert.Equal("Canvas/MenuPanel/Title  Text \"2000 рублей\"", Line(app, "Canvas/MenuPanel/Title"));
        // Back from the info page returns to the overview with its title, and Escape there lands
        // in AllSignsScreen as well.
        app.Run("click Canvas/MenuPanel/Info", "key Escape");
        Assert.Equal("AllSignsScreen", Host.CurrentScene);
    }
}
