/*
 * Registers three scenes and two prefabs and builds their object trees in code, wiring each
 * component to the objects it needs. Shared helpers build the header panels, settings buttons,
 * animated layers and icons, so every screen's top panel is anchored the same way. In the AllSigns
 * screen most objects are handed both to AllSignsScene and to AllSignsSceneImposer, so the two
 * refer to one front image, one reverse image, one note canvas and one marker layer. Several
 * buttons are made with a null action and get their listener only after the component holding the
 * handler has been added to them.
 */
using Assets.Resources.StringResources;
using Assets.Scenes.AutoDetectScreen.Scripts;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The note list (BanknotesScreen), the overview of a note's sides with the markers of one kind
/// (AllSignsScreen), the note page (BanknoteInfoScreen), and the overview's two prefabs.
/// </summary>
public static class OverviewScenes
{
    private const string Icons = "Image/UI/AllSigns/";

    public static void Register()
    {
        Host.RegisterScene("BanknotesScreen", BuildBanknotesScreen);
        Host.RegisterScene("AllSignsScreen", BuildAllSignsScreen);
        Host.RegisterScene("BanknoteInfoScreen", BuildBanknoteInfoScreen);
        Host.RegisterPrefab("Prefabs/AllSignsScreen/SignRoundButton", BuildSignRoundButton);
        Host.RegisterPrefab("Prefabs/RawImage [Line]", () =>
            Ui.Sized(new GameObject("RawImage [Line]", typeof(RectTransform)), 0, 4).AddComponent<RawImage>().gameObject);
    }

    /// <summary>A marker: a round button that opens the feature's page.</summary>
    private static GameObject BuildSignRoundButton()
    {
        var go = Ui.Sized(new GameObject("SignRoundButton", typeof(RectTransform)), 60, 60);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // The handler belongs to the SignButton added to the same object, so the button calls the
        // SignButton that sits on its own object.
        button.onClick.AddListener(go.AddComponent<SignButton>().OnSignButtonClick);
        return go;
    }

    private static void BuildBanknotesScreen()
    {
        var canvas = Ui.Root("Canvas");
        Ui.Label(canvas, "Title", StringResources.ExploreTheBanknote);
        Ui.Button(canvas, "Back", canvas.AddComponent<GoToFirstScreen>().GoToFirstSceneOnClick);
        SettingsButton(canvas, Scenes.BanknotesScene);
        NoteButton(canvas, "200", StringResources.Rub200);
        NoteButton(canvas, "2000", StringResources.Rub2000);
    }

    private static void NoteButton(GameObject canvas, string nominal, StringResources label)
    {
        // The action is null here because the handler lives on a component that can only be added
        // once the button exists; the listener is attached below.
        var button = Ui.Button(canvas, "Banknote" + nominal, null, label);
        var go = button.gameObject.AddComponent<GoToSignsSceneFromBanknotes>();
        go.Nominal = nominal;
        // Modificaion is fixed at 2017, the same folder the preview image comes from, e.g.
        // Image/Banknotes/200/2017/vl_a.png for nominal 200.
        go.Modificaion = "2017";
        button.onClick.AddListener(go.GoToSignsSceneOnClick);
        Ui.RawImage(button.gameObject, "Image", "Image/Banknotes/" + nominal + "/2017/vl_a.png");
    }

    private static void BuildAllSignsScreen()
    {
        var canvas = Ui.Root("Canvas");
        // The scene, its imposer and the colour script sit together on the canvas, and the scene
        // holds references to the other two.
        var scene = canvas.AddComponent<AllSignsScene>();
        var imposer = canvas.AddComponent<AllSignsSceneImposer>();
        var colors = canvas.AddComponent<InitColorBySignType>();
        scene.AllSignsSceneImposer = imposer;
        scene.UIColorChangeScript = colors;

        // The top panel: back, the note's name in its colour, the modification, the note page, settings.
        var menu = imposer.MenuPanel = TopPanel(canvas);
        Ui.Button(menu, "Back", scene.OnBackCall);
        scene.TitleText = Ui.Label(menu, "Title", "");
        // The title label and the line under it are the objects given to the colour script, and
        // the chained assignment sets both of its flags to true.
        colors.Images = new[] { scene.TitleText.gameObject, Ui.RawImage(menu, "Line").gameObject };
        colors.IsInitByNominal = colors.IsInitBySignType = true;
        var modification = Ui.Button(menu, "Modification", null);
        // The Modification button shows a fixed 2017 label on a child Canvas; its action comes
        // from the ModificationButton added next, which is linked back to the scene.
        Ui.Label(Ui.Child(modification.gameObject, "Canvas"), "Text", "2017");
        var modificationButton = modification.gameObject.AddComponent<ModificationButton>();
        modificationButton.AllSignsSceneScript = scene;
        modification.onClick.AddListener(modificationButton.OnModificationButtonClick);
        Ui.Button(menu, "Info", scene.OnBanknoteInfoCall, StringResources.AboutBnk);
        SettingsButton(menu, Scenes.AllSignsScene);

        var modifications = Ui.Stretch(Ui.Child(canvas, "Canvas [Modifications]"));
        // This Canvas is stored on the scene and also handed to PinchZoom below, so both refer to
        // the same object.
        scene.CanvasForModificationsButtons = modifications.AddComponent<Canvas>();
        modifications.AddComponent<Animator>();

        // The touch area left of the kind buttons; the note fills it and takes the swipe's start.
        var content = Ui.Stretch(Ui.Child(canvas, "CanvasTouchContent"));
        // offsetMax (-400, -150) pulls the stretched area's right edge in by 400 units and its top
        // edge down by 150.
        Ui.Rect(content).offsetMax = new Vector2(-400, -150);
        imposer.CanvasTouchContent = content;
        var note = Ui.Stretch(Ui.Child(content, "Banknote"));
        note.AddComponent<PinchZoom>().ModificationsCanvas = scene.CanvasForModificationsButtons;
        note.AddComponent<EventTrigger>().pointerDown.AddListener(scene.OnBanknoteImagePointerDown);
        var noteCanvas = scene.BanknoteCanvas = imposer.BanknoteCanvas = Layer(note, "BanknoteCanvas");
        // aspectRatio is width over height, so a note 900 units wide is kept 400 high.
        noteCanvas.AddComponent<AspectRatioFitter>().aspectRatio = 2.25f;
        noteCanvas.AddComponent<SwipeRotator>();
        scene.FrontImage = imposer.FrontImage = Ui.Stretch(Ui.RawImage(noteCanvas, "FrontImage").gameObject);
        // The back side is BottomImage on the scene but ReverseImage on the imposer: one object
        // under two field names.
        scene.BottomImage = imposer.ReverseImage = Ui.Stretch(Ui.RawImage(noteCanvas, "ReverseImage").gameObject);
        scene.SignButtonsObject = imposer.SignButtons = Layer(note, "Canvas [Signs on banknote]");

        // Over the note: a label with its line to the note's middle, the loupe and the rotate button.
        var labels = Layer(note, "Canvas [Sign buttons]");
        // Both anchors sit at the note's centre, and SmartFit gets 1 / 2.25 ≈ 0.444, the inverse
        // of the note canvas's ratio.
        Ui.Rect(labels).anchorMin = Ui.Rect(labels).anchorMax = new Vector2(0.5f, 0.5f);
        var fit = labels.AddComponent<SmartFit>();
        fit.FillWidth = true;
        fit.AspectRatio = 1 / 2.25f;
        var label = Ui.Child(labels, "Label [Signs]");
        label.AddComponent<Animator>();
        Ui.RawImage(label, "Background");
        Ui.Label(label, "Text", StringResources.SignsOfAuthenticity);
        var proportional = label.AddComponent<ProportionalPosition>();
        proportional.IndentValue = 100;
        proportional.VericalProportion = 0.1f;
        var loupe = Ui.RawImage(Layer(note, "Canvas [Loupe]"), "Loupe");
        loupe.gameObject.AddComponent<PositionOnBanknote>().VericalProportion = 0.8f;
        Icon(loupe, "loupe.png");
        // The lambda captures noteCanvas, so the rotate call receives the same canvas that carries
        // the SwipeRotator.
        var rotate = Ui.Button(Layer(note, "Canvas [Rotate]"), "Rotate", () => scene.OnRotateButtonClick(noteCanvas));
        var rotateIcon = Ui.RawImage(rotate.gameObject, "RotateIcon");
        Icon(rotateIcon, "rotate.png");
        imposer.RotateIcon = rotateIcon.gameObject;

        // The column on the right: the four kinds, the panel's hide button and the check.
        var kinds = scene.SignTypesOnRight = imposer.CanvasSignTypesOnRight = Ui.Child(canvas, "SignTypesOnRight");
        var kindsRect = Ui.Rect(kinds);
        // Anchors (1,0) to (1,1) with pivot (1,0.5) pin the column to the right edge at full
        // height, so any width it gets extends leftward.
        kindsRect.anchorMin = new Vector2(1, 0);
        kindsRect.anchorMax = Vector2.one;
        kindsRect.pivot = new Vector2(1, 0.5f);
        kinds.AddComponent<Image>();
        kinds.AddComponent<Animator>();
        KindButton(scene, kinds, "ToucheSign", SignType.Touch, "touch", StringResources.TouchSign);
        KindButton(scene, kinds, "InclineSign", SignType.Incline, "incline", StringResources.InclineSign);
        KindButton(scene, kinds, "LoupeSign", SignType.Loupe, "loupe", StringResources.LoupeSign);
        KindButton(scene, kinds, "LumenSign", SignType.Lumen, "lumen", StringResources.LumenSign);
        // The hide button's handler is a SignSelectionMovement added to the column itself.
        Ui.Button(kinds, "HideShow", kinds.AddComponent<SignSelectionMovement>().HideShowRight);
        var check = Ui.Button(kinds, "CheckBanknoteButton", scene.OnCheckBanknoteSignCall).gameObject;
        check.AddComponent<CheckBanknoteButton>();
        Icon(Ui.RawImage(check, "RawImage"), "check.png");
        Ui.Label(check, "Text [lbl]", StringResources.CheckSign);
    }

    private static void KindButton(AllSignsScene scene, GameObject parent, string name, SignType type, string icon, StringResources label)
    {
        var button = Ui.Button(parent, name, null, label);
        var kind = button.gameObject.AddComponent<SignTypeButton>();
        kind.SignType = type;
        // Both icon paths come from one stem, e.g. touch gives Image/UI/AllSigns/touch.png and
        // Image/UI/AllSigns/touch_selected.png.
        kind.NormalIconPath = Icons + icon + ".png";
        kind.SelectedIconPath = Icons + icon + "_selected.png";
        Ui.RawImage(button.gameObject, "Icon");
        // The lambda captures this button's SignTypeButton, so the scene is told which of the four
        // kind buttons was pressed.
        button.onClick.AddListener(() => scene.OnSignTypeButtonClick(kind));
    }

    private static void BuildBanknoteInfoScreen()
    {
        var canvas = Ui.Root("Canvas");
        var info = canvas.AddComponent<BanknoteInfoScreen>();
        // The imposer holds the info screen. The labels below are given to the screen as labels
        // and to the scaler as game objects.
        var imposer = canvas.AddComponent<BanknoteInfoScreenImposer>();
        imposer.BanknoteInfoScreen = info;
        var menu = imposer.MenuPanel = TopPanel(canvas);
        Ui.Button(menu, "Back", info.OnBackCall);
        Ui.Label(menu, "Title", StringResources.AboutBnk);

        var scroll = info.ScrollView = Ui.Stretch(Ui.Child(canvas, "ScrollView"));
        var content = info.DescriptionContent = Ui.Child(scroll, "Content");
        var rect = Ui.Rect(content);
        // Content is pinned to the scroll view's top edge at full width with its pivot on top, so
        // a change of height moves only its bottom edge.
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = Vector2.one;
        rect.pivot = new Vector2(0.5f, 1);
        info.FullName = Ui.Label(content, "FullName", "");
        info.Name = Ui.Label(content, "Name", "");
        info.Subtitle = Ui.Label(content, "Subtitle", "");
        info.TextInformation = Ui.Label(content, "Description", "");
        // Subtitle is the one label the scaler is not given.
        var scaler = scroll.AddComponent<BanknoteInfoContentScaler>();
        scaler.FullName = info.FullName.gameObject;
        scaler.Name = info.Name.gameObject;
        scaler.Description = info.TextInformation.gameObject;
        scaler.Content = content;
    }

    /// <summary>The panel along the top whose height MenuPanel sets per orientation.</summary>
    private static GameObject TopPanel(GameObject canvas)
    {
        var menu = Ui.Child(canvas, "MenuPanel");
        var rect = Ui.Rect(menu);
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = Vector2.one;
        rect.pivot = new Vector2(0.5f, 1);
        menu.AddComponent<MenuPanel>();
        return menu;
    }

    private static void SettingsButton(GameObject parent, Scenes current)
    {
        // The component is added to the parent, so each call adds another; CurrentScene takes the
        // caller's scene, BanknotesScene or AllSignsScene.
        var settings = parent.AddComponent<GoToSettingsScene>();
        settings.CurrentScene = current;
        Ui.Button(parent, "Settings", settings.GoToSettingsSceneOnClick, StringResources.Settings);
    }

    /// <summary>A stretched canvas with an Animator, as the scripts play states on them.</summary>
    private static GameObject Layer(GameObject parent, string name)
    {
        var go = Ui.Stretch(Ui.Child(parent, name));
        go.AddComponent<Canvas>();
        go.AddComponent<Animator>();
        return go;
    }

    private static void Icon(RawImage image, string file)
    {
        // InitImage gets the RawImage and a path under Icons, e.g. loupe.png becomes
        // Image/UI/AllSigns/loupe.png.
        var init = image.gameObject.AddComponent<InitImage>();
        init.RawImage = image;
        init.ImagePath = Icons + file;
    }
}
