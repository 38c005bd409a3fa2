/*
 * Registers the feature page and builds it in code: a header, a content area split into two
 * halves, a sliding selection panel, a settings panel and a hint layer. SignInfoScreen is the hub
 * that most pieces are linked to, while SignInfoScreenImposer receives the header, the content
 * canvas and the hint parts. The BanknoteTransformer holds the accelerometer input and the touch
 * demonstration, and the demonstration holds the transformer in return.
 */
using Assets.Resources.StringResources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The feature page (SignInfoScreen): the note's side with the frame, the feature's demonstration, its
/// texts, the selection of the features of its kind, the page's settings and the hints.
/// </summary>
public static class SignInfoScenes
{
    public static void Register()
    {
        Host.RegisterScene("SignInfoScreen", BuildSignInfoScreen);
    }

    private static void BuildSignInfoScreen()
    {
        var canvas = Ui.Root("Canvas");
        var screen = canvas.AddComponent<SignInfoScreen>();
        var imposer = canvas.AddComponent<SignInfoScreenImposer>();
        var accelerometer = canvas.AddComponent<AccelerometerInput>();

        // The top panel: back, Description and Action.
        var menu = Ui.Child(canvas, "MenuPanel");
        var menuRect = Ui.Rect(menu);
        menuRect.anchorMin = new Vector2(0, 1);
        menuRect.anchorMax = Vector2.one;
        menuRect.pivot = new Vector2(0.5f, 1);
        // The header is 150 units high, and the content below is shortened at the top by the same
        // 150 so the two do not overlap.
        menuRect.sizeDelta = new Vector2(0, 150);
        menu.AddComponent<MenuPanel>();
        imposer.MenuPanel = menu;
        // The back action is a GoToAllSignsScene added to the menu panel itself.
        Ui.Button(menu, "Back", menu.AddComponent<GoToAllSignsScene>().GoToAllSignsSceneOnClick);
        screen.DescriptionButton = Ui.Button(menu, "Description", screen.OnDescriptionClick, StringResources.Description);
        screen.ActionButton = Ui.Button(menu, "Action", screen.OnActionClick, StringResources.Action);

        var content = Ui.Stretch(Ui.Child(canvas, "Content"));
        Ui.Rect(content).offsetMax = new Vector2(0, -150);
        imposer.ContentCanvas = content.AddComponent<Canvas>();

        // Left half: the note's side (its own 1800 × 800 units, shown at 0.45) and the feature.
        var signPanel = Half(content, "SignPanel", 0);
        screen.BanknoteImage = Ui.RawImage(signPanel, "Banknote");
        // 1800 × 800 has the same 2.25 ratio as the overview's note; at scale 0.45 it shows as 810
        // × 360, anchored at (0.5, 0.75) of the half.
        Place(Ui.Sized(screen.BanknoteImage.gameObject, 1800, 800), 0.5f, 0.75f).localScale = new Vector3(0.45f, 0.45f, 1);
        // The frame is a child of the note image, so the 0.45 scale applies to it as well.
        screen.Frame = Ui.Image(screen.BanknoteImage.gameObject, "Frame");

        var signView = Ui.Sized(Ui.Child(signPanel, "Sign"), 700, 500);
        var transformer = signView.AddComponent<BanknoteTransformer>();
        // The 700 × 500 view and the 400 × 400 touch demonstration below are anchored at the same
        // point, (0.5, 0.3), so they overlap.
        transformer.SignView = Place(signView, 0.5f, 0.3f);
        transformer.AccelerometerInput = accelerometer;
        screen.BanknoteTransformer = transformer;

        var touch = Ui.Sized(Ui.Child(signPanel, "TouchDemonstration"), 400, 400);
        Place(touch, 0.5f, 0.3f);
        var demonstration = touch.AddComponent<TouchSignDemonstration>();
        demonstration.BanknoteTransformer = transformer;
        demonstration.Border = Ui.Image(touch, "Border").gameObject;
        demonstration.Image = Ui.Image(touch, "Image").gameObject;
        // Pointer-down is taken on the demonstration's Image child, not on the whole touch area.
        demonstration.Image.AddComponent<EventTrigger>().pointerDown.AddListener(demonstration.OnPointerDown);
        demonstration.Hand = Ui.RawImage(touch, "Hand", "Image/UI/SignInfo/hand.png").gameObject;
        demonstration.HandWidth = 120;
        demonstration.HandHeight = 160;
        // The transformer gets the demonstration's object back, so transformer and demonstration
        // refer to each other.
        transformer.TouchDemonstration = touch;

        // Right half: name, kind and description.
        var infoPanel = Half(content, "InfoPanel", 0.5f);
        var description = infoPanel.AddComponent<StaticSignDescriptionPanelController>();
        description.ScrollView = Ui.Stretch(Ui.Child(infoPanel, "ScrollView"));
        description.DescriptionContent = Ui.Stretch(Ui.Child(description.ScrollView, "DescriptionContent"));
        var layout = description.DescriptionContent.AddComponent<VerticalLayoutGroup>();
        // Padding is 30 left and right and 20 top and bottom around the stacked labels.
        layout.padding = new RectOffset { left = 30, right = 30, top = 20, bottom = 20 };
        description.Title = Ui.Label(description.DescriptionContent, "Title", "");
        // The kind label is the one the screen keeps; the title and description stay with the
        // panel controller.
        screen.SignTypeText = Ui.Label(description.DescriptionContent, "Type", "");
        description.Description = Ui.Label(description.DescriptionContent, "Description", "");
        screen.DescriptionPanel = description;

        // The features of the same kind, in a panel that slides and resizes.
        var selection = Ui.Child(canvas, "SignSelection");
        selection.AddComponent<Image>();
        selection.AddComponent<Animator>();
        var movement = selection.AddComponent<SignSelectionMovement>();
        Ui.Button(selection, "HideShow", movement.HideShowRight);
        Ui.Button(selection, "Resize", movement.Resize);
        var signs = Ui.Child(selection, "Signs");
        signs.AddComponent<VerticalLayoutGroup>();
        // The screen is given this list's transform, not the sliding panel.
        screen.SignSelectionContent = signs.transform;

        // The page's settings.
        var settingsPanel = Ui.Child(canvas, "Settings");
        // A second Settings instance, separate from the settings scene, with only the relief and
        // frame toggles, the scale field and the language label, plus a link back to the screen.
        var settings = settingsPanel.AddComponent<Settings>();
        settings.ReliefToggle = Ui.Toggle(settingsPanel, "ReliefToggle", StringResources.Relief);
        settings.RamkaToggle = Ui.Toggle(settingsPanel, "RamkaToggle", StringResources.Frames);
        settings.ScaleInput = Ui.InputField(settingsPanel, "ScaleInput");
        settings.CurrentLangString = Ui.Label(settingsPanel, "CurrentLangString", "").gameObject;
        settings.SignInfoScreen = screen;

        // The hints over the page; SignInfoScreenImposer lays out HelpBg, HelpImages and InfoText.
        var helps = Ui.Stretch(Ui.Child(canvas, "Helps"));
        helps.AddComponent<Image>();
        var helpsController = helps.AddComponent<HelpsController>();
        // The imposer and the screen share one HelpsController. InfoText goes to the controller as
        // a Text component but to the imposer as its game object.
        imposer.HelpBg = Ui.Stretch(Ui.Image(helps, "HelpBg").gameObject);
        imposer.InfoText = Ui.Stretch(Ui.Child(helps, "InfoText"));
        helpsController.InfoText = imposer.InfoText.AddComponent<Text>();
        imposer.HelpImages = Ui.Stretch(Ui.Child(helps, "HelpImages"));
        imposer.HelpImages.AddComponent<AspectRatioFitter>();
        helpsController.HelpImages = imposer.HelpImages;
        Ui.Button(helps, "Hide", helpsController.Hide, StringResources.Hide);
        imposer.HelpsController = helpsController;
        screen.HelpsController = helpsController;
    }

    /// <summary>A half of the content, from the left edge or from the middle.</summary>
    private static GameObject Half(GameObject parent, string name, float left)
    {
        var half = Ui.Stretch(Ui.Child(parent, name));
        // With left 0 the anchors span x 0 to 0.5, and with left 0.5 they span 0.5 to 1.
        Ui.Rect(half).anchorMin = new Vector2(left, 0);
        Ui.Rect(half).anchorMax = new Vector2(left + 0.5f, 1);
        return half;
    }

    /// <summary>Anchors the object's centre at a point of its parent.</summary>
    private static RectTransform Place(GameObject go, float x, float y)
    {
        var rt = Ui.Rect(go);
        rt.anchorMin = rt.anchorMax = new Vector2(x, y);
        return rt;
    }
}
