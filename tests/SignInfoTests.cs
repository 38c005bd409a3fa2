/*
 * Opens feature pages from the banknote screen through TestApp commands and checks them by dump
 * lines and by reading Unity components. Open walks to a note and feature kind and clicks its
 * first marker. The tests then switch features, toggle action mode, tilt, touch, edit settings and
 * rotate the device. In action mode, tilt blends the two views, the touch image vibrates on a
 * touch, and the loupe follows the finger.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInfoTests
{
    /// <summary>
    /// Clicks the first instantiated marker button on the note; Open and the loupe step both use
    /// it.
    /// </summary>
    private const string Marker = "click Canvas/CanvasTouchContent/Banknote/Canvas [Signs on banknote]/SignRoundButton(Clone)";
    private const string Panel = "Canvas/Content/SignPanel/";
    private const string Texts = "Canvas/Content/InfoPanel/ScrollView/DescriptionContent/";

    /// <summary>From the main menu: the note, the kind, then its first marker.</summary>
    private static void Open(TestApp app, string nominal, string kind) =>
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote" + nominal,
            "click Canvas/SignTypesOnRight/" + kind, Marker);

    /// <summary>
    /// The cast throws InvalidCastException for a plain Transform, so only UI paths are passed.
    /// </summary>
    private static RectTransform Rect(string path) => (RectTransform)Host.Find(path).transform;

    private static string Line(TestApp app, string path) => app.Dump(path)[0];

    [Fact]
    public void AMarkerOpensItsFeaturePageWhereAnotherOfTheKindCanBeChosenAndTheDemonstrationRuns()
    {
        using var app = new TestApp();
        Open(app, "2000", "ToucheSign");
        var dump = app.Dump();
        Assert.Contains(Panel + "Banknote  anchor=(0.5, 0.75)  RawImage Image/Banknotes/2000/2017/vl_a.png #FFFFFFFF", dump);
        Assert.Contains(Panel + "Sign/Res1  RawImage Image/Signs/2000/2017/tactile.png #FFFFFFFF", dump);
        Assert.Equal(Quaternion.identity, Rect(Panel + "Sign/Res1").localRotation);
        Assert.Contains(Texts + "Title  Text \"Tactile strokes\"", dump);
        Assert.Contains(Texts + "Type  Text \"Feature felt by touch\"", dump);
        // The current feature's button is disabled ("Button off"), while others of the kind, such
        // as Sign13, stay clickable.
        Assert.Contains("Canvas/SignSelection/Signs/Sign12  Image #FFFFFFFF  Button off", dump);
        Assert.Contains("Canvas/SignSelection/Signs/Sign13/Text  Text \"Raised print\"", dump);

        // Choosing Sign13 replaces the title, description and image in place. Sign13's button then
        // becomes the disabled one, Description is highlighted, and HideShow moves the selection
        // animator to Hide.
        app.Run("click Canvas/SignSelection/Signs/Sign13", "click Canvas/MenuPanel/Description", "click Canvas/SignSelection/HideShow");
        dump = app.Dump();
        Assert.Contains(Texts + "Title  Text \"Raised print\"", dump);
        Assert.Contains(Texts + "Description  Text \"The words \"Bank of Russia Note\" and the denomination are printed in raised ink that feels rough.\"", dump);
        Assert.Contains(Panel + "Sign/Res1  RawImage Image/Signs/2000/2017/raised_print.png #FFFFFFFF", dump);
        Assert.Contains("Canvas/SignSelection/Signs/Sign13  Image #FFFFFFFF  Button off", dump);
        Assert.Contains("Canvas/SignSelection  Image #FFFFFFFF  Animator Sign Selection Hide", dump);
        Assert.Contains("Canvas/MenuPanel/Description  Image #43A047FF  Button", dump);

        // Out of action the hand moves over time, so its position after 10 seconds differs. In
        // action a touch on the image at 480,280 vibrates once.
        var hand = Rect(Panel + "TouchDemonstration/Hand");
        var from = hand.anchoredPosition;
        app.Run("wait 10");
        Assert.NotEqual(from, hand.anchoredPosition);
        app.Run("click Canvas/MenuPanel/Action", "touch 480 280", "release");
        Assert.Equal(1, Host.VibrateCount);

        // Back and Escape both return to AllSignsScreen, and a reopened loupe page shows its own
        // type text and Res2 image.
        app.Run("click Canvas/MenuPanel/Back");
        Assert.Equal("AllSignsScreen", Host.CurrentScene);
        app.Run("click Canvas/SignTypesOnRight/LoupeSign", Marker);
        Assert.Contains(Texts + "Type  Text \"Feature seen under a magnifier\"", app.Dump());
        Assert.Contains(Panel + "Sign/Res2  RawImage Image/Signs/2000/2017/microtext_loupe.png #FFFFFFFF", app.Dump());
        app.Run("key Escape");
        Assert.Equal("AllSignsScreen", Host.CurrentScene);
    }

    /// <summary>In action the tilt from the pose at the click, over sign_view_rotate_angle, shows res2 over res1.</summary>
    [Theory]
    [InlineData("200", "InclineSign", "0 0.3 -1", 0.675f)]   // 27° of 40°
    [InlineData("200", "InclineSign", "0 0.6 -1", 1f)]       // 54°, past 40°
    [InlineData("2000", "LumenSign", "0.2 0 -1", 0.514f)]    // 18° of 35°
    [InlineData("2000", "LumenSign", "0.3 -1 0", 0.257f, "0.2 -1 0")] // upright: 9° from the pose at the click
    public void TiltInActionBlendsTheViewsWithinTheViewAngle(string nominal, string kind, string tilt, float blend, string start = "0 0 -1")
    {
        using var app = new TestApp();
        Open(app, nominal, kind);
        var res1 = Host.Find(Panel + "Sign/Res1").GetComponent<RawImage>();
        var res2 = Host.Find(Panel + "Sign/Res2").GetComponent<RawImage>();
        // The tilt before the click sets the reference pose. Res2's alpha is the angle from that
        // pose over the view angle, capped at 1, and Res1 takes the rest: 27 of 40 gives 0.675 and
        // 0.325.
        app.Run("tilt " + start, "click Canvas/MenuPanel/Action", "tilt " + tilt, "wait 4");
        Assert.Equal(blend, res2.color.a, 2);
        Assert.Equal(1 - blend, res1.color.a, 2);

        // Out of action the views follow the time loop, not the tilt.
        app.Run("click Canvas/MenuPanel/Action");
        // After leaving action the alpha changes with time, so after 10 seconds it differs from
        // both the value at the click and the tilt blend.
        float shown = res2.color.a;
        app.Run("wait 10");
        Assert.NotEqual(shown, res2.color.a, 2);
        Assert.NotEqual(blend, res2.color.a, 2);
    }

    [Fact]
    public void TheTouchFeatureStandsStillInActionAndOnlyThenATouchVibrates()
    {
        using var app = new TestApp();
        Open(app, "200", "ToucheSign");
        var image = Rect(Panel + "TouchDemonstration/Image");
        // Before action a touch does not vibrate, the image is under 350 wide and the hand is
        // shown.
        app.Run("touch 480 280", "release");
        Assert.Equal(0, Host.VibrateCount);
        Assert.True(image.sizeDelta.x < 350);
        Assert.Contains(Panel + "TouchDemonstration/Hand  RawImage Image/UI/SignInfo/hand.png #FFFFFFFF", app.Dump());

        app.Run("click Canvas/MenuPanel/Action", "wait 10");
        // In action the image grows to 350 by 350 and the hand is removed. Only a touch on the
        // image vibrates, not one at 100,100.
        Assert.Equal(new Vector2(350, 350), image.sizeDelta);
        Assert.DoesNotContain(app.Dump(), l => l.StartsWith(Panel + "TouchDemonstration/Hand"));
        app.Run("touch 100 100", "release");
        Assert.Equal(0, Host.VibrateCount);
        app.Run("touch 480 280", "release");
        Assert.Equal(1, Host.VibrateCount);
    }

    [Fact]
    public void TheLoupeFollowsTheTouchInActionWithinItsBoundsAndIsMagnified()
    {
        using var app = new TestApp();
        Open(app, "200", "LoupeSign");
        var loupe = Rect(Panel + "Sign/Res2");
        Assert.Equal(new Vector3(3, 3, 3), loupe.localScale);
        app.Run("click Canvas/MenuPanel/Action", "touch 600 400");
        // Touching at 600,400 places the loupe at (120, 121). Moving to 900,100 leaves it at (250,
        // -179), kept within its bounds.
        Assert.Equal(new Vector2(120, 121), loupe.anchoredPosition);
        app.Run("move 900 100", "release", "wait 5");
        Assert.Equal(new Vector2(250, -179), loupe.anchoredPosition);
    }

    [Fact]
    public void TheSettingsPanelChangesThePageAtOnceAndScalesOutOfBoundsChangeNothing()
    {
        using var app = new TestApp();
        Open(app, "2000", "ToucheSign");
        app.Run("click Canvas/SignSelection/Signs/Sign13");
        // With both settings off, neither the frame nor Res2 exists for Sign13.
        Assert.DoesNotContain(app.Dump(), l => l.StartsWith(Panel + "Banknote/Frame") || l.StartsWith(Panel + "Sign/Res2"));

        app.Run("toggle Canvas/Settings/RamkaToggle on", "toggle Canvas/Settings/ReliefToggle on");
        var dump = app.Dump();
        Assert.Contains(Panel + "Banknote/Frame  anchor=(0.6, 0.85)  Image #43A047FF", dump);
        Assert.Contains(Panel + "Sign/Res2  RawImage Image/Signs/2000/2017/raised_print_relief.png #FFFFFFFF", dump);
        Assert.Equal(new Vector2(540, 112), Rect(Panel + "Banknote/Frame").sizeDelta, new Vector2Comparer());

        var culture = CultureInfo.CurrentCulture;
        // With ru-RU as the culture, "1,5" reaches the page as 1.5. The culture is restored right
        // after the command.
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU"); // a comma is the decimal separator there
        app.Run("type Canvas/Settings/ScaleInput 1,5");
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Rect(Panel + "Sign/Res2").localScale);
        // 0 and 20 are rejected and leave 1.5 in place.
        app.Run("type Canvas/Settings/ScaleInput 0", "type Canvas/Settings/ScaleInput 20");
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Rect(Panel + "Sign/Res2").localScale);

        app.Run("toggle Canvas/Settings/RamkaToggle off", "toggle Canvas/Settings/ReliefToggle off");
        Assert.DoesNotContain(app.Dump(), l => l.StartsWith(Panel + "Banknote/Frame") || l.StartsWith(Panel + "Sign/Res2"));
        // The toggles remove both elements again, while the scale stays saved as ScaleValue.
        Assert.Contains("ScaleValue = 1.5", app.Run("prefs"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HintsShowUnlessDisabledAndHideKeepsThemClosedThroughATurn(bool disabled)
    {
        // The disabled case starts with the HelpsDiasbled entry set, so Canvas/Helps is inactive
        // and the test stops there.
        using var app = disabled ? new TestApp("HelpsDiasbled\tint\t1") : new TestApp();
        Open(app, "200", "InclineSign");
        Assert.Equal(!disabled, Host.Find("Canvas/Helps").activeSelf);
        if (disabled) return;
        Assert.Equal("Canvas/Helps/InfoText  Text \"Tilt the device and watch how the security feature changes with the viewing angle\"", Line(app, "Canvas/Helps/InfoText"));
        // The hint images are listed in child order: the colour image, then its tilt view.
        Assert.Equal(new[] { "Image/Signs/200/2017/colour200.png", "Image/Signs/200/2017/colour200_tilt.png" },
            Host.Find("Canvas/Helps/HelpImages").transform.Cast<Transform>().Select(t => t.GetComponent<RawImage>().texture.name));
        // After Hide, turning to portrait does not reopen the hints.
        app.Run("click Canvas/Helps/Hide", "orientation Portrait");
        Assert.False(Host.Find("Canvas/Helps").activeSelf);
    }

    [Fact]
    public void TurningTheDeviceSwapsTheLayoutAndRefitsTheHintImages()
    {
        using var app = new TestApp();
        Open(app, "200", "InclineSign");
        var content = Host.Find("Canvas/Content");
        Assert.NotNull(content.GetComponent<HorizontalLayoutGroup>());
        Assert.Equal(1000, Rect("Canvas/Helps/HelpImages").rect.width);
        Assert.Equal(new Vector2(240, 154), Rect("Canvas/Helps/HelpImages/Image1").sizeDelta, new Vector2Comparer());

        app.Run("orientation Portrait");
        // Portrait replaces the horizontal group with a vertical one, sets the menu height to 200
        // and enlarges the first hint image to 460 by 294 with no new children.
        Assert.NotNull(content.GetComponent<VerticalLayoutGroup>());
        Assert.Null(content.GetComponent<HorizontalLayoutGroup>());
        Assert.Equal(200, Rect("Canvas/MenuPanel").sizeDelta.y);
        Assert.Equal(new Vector2(460, 294), Rect("Canvas/Helps/HelpImages/Image1").sizeDelta, new Vector2Comparer());
        Assert.Equal(2, Host.Find("Canvas/Helps/HelpImages").transform.childCount);
    }

    /// <summary>
    /// Treats vectors within 0.5 of each other as equal. GetHashCode returns 0 for all of them,
    /// because tolerant equality is not transitive and a value-based hash could split nearly equal
    /// vectors.
    /// </summary>
    private class Vector2Comparer : System.Collections.Generic.IEqualityComparer<Vector2>
    {
        public bool Equals(Vector2 a, Vector2 b) => (a - b).magnitude < 0.5f;
        public int GetHashCode(Vector2 v) => 0;
    }
}
