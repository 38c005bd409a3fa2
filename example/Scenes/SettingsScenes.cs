using Assets.Resources.StringResources;
using Assets.Scenes.SettingsScene;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Settings (SettingsScene), the language choice, the about page and the feedback mail.
/// </summary>
public static class SettingsScenes
{
    public static void Register()
    {
        Host.RegisterScene("SettingsScene", BuildSettingsScene);
        Host.RegisterScene("SettingsLanguageScene", BuildLanguageScene);
        Host.RegisterScene("AboutAppScene", BuildAboutAppScene);
        Host.RegisterScene("SendQuestionScene", BuildSendQuestionScene);
    }

    /// <summary>The toggles, the scale field, the current language and the ways on; back to the screen that opened it.</summary>
    private static void BuildSettingsScene()
    {
        var canvas = Ui.Root("Canvas");
        var settings = canvas.AddComponent<Settings>();
        Ui.Label(canvas, "Title", StringResources.Settings);
        settings.HelpsToggle = Ui.Toggle(canvas, "HelpsToggle", StringResources.ShowHelps);
        settings.RamkaToggle = Ui.Toggle(canvas, "RamkaToggle", StringResources.Frames);
        settings.ReliefToggle = Ui.Toggle(canvas, "ReliefToggle", StringResources.Relief);
        settings.DebugToggle = Ui.Toggle(canvas, "DebugToggle", StringResources.Debug);
        settings.ScaleInput = Ui.InputField(canvas, "ScaleInput");
        var language = Ui.Button(canvas, "Language", settings.OnLanguageClick, StringResources.Language).gameObject;
        settings.CurrentLangString = Ui.Label(language, "CurrentLang", "").gameObject;
        Ui.Button(canvas, "AboutApp", settings.OnAboutAppClick, StringResources.AboutApp);
        Ui.Button(canvas, "SendQuestion", settings.OnSendQuestionClick, StringResources.SendQuestion);
        Ui.Button(canvas, "Autodetect", settings.OnVuforiaClick, StringResources.Autodetect);
        Ui.Button(canvas, "SignCheckOpenCv", settings.OnSignCheckOpenCvClick, StringResources.CheckSign);
        Ui.Button(canvas, "SignCheckVuforia", settings.OnSignCheckVuforiaClick, StringResources.CheckSign);
        Ui.Button(canvas, "Back", canvas.AddComponent<GoBackScript>().GoBack);
    }

    /// <summary>Auto, Russian and English, each a button with its check Icon.</summary>
    private static void BuildLanguageScene()
    {
        var canvas = Ui.Root("Canvas");
        var setting = canvas.AddComponent<LanguageSetting>();
        Ui.Label(canvas, "Title", StringResources.Language);
        setting.AutoLang = Ui.Button(canvas, "AutoLang", setting.OnAutoLangPressed, StringResources.Auto).gameObject;
        Ui.RawImage(setting.AutoLang, "Icon");
        setting.RusLang = Choice(canvas, "RusLang", setting.OnRusLangPressed, "Русский");
        setting.EngLang = Choice(canvas, "EngLang", setting.OnEngLangPressed, "English");
        Ui.Button(canvas, "Back", setting.OnBackClick);
    }

    private static GameObject Choice(GameObject parent, string name, UnityAction onClick, string label)
    {
        var go = Ui.Button(parent, name, onClick, label).gameObject;
        Ui.RawImage(go, "Icon");
        return go;
    }

    /// <summary>
    /// A scrolled Content with the app's name and the description (TextMeshProUGUI, which takes the taps),
    /// laid out as the scaler counts: 95 px above, 50 between, 95 below; the description is 40 px narrower
    /// than the screen on each side and 22 rows of 40 px high, what the description needs on a landscape screen.
    /// </summary>
    private static void BuildAboutAppScene()
    {
        var canvas = Ui.Root("Canvas");
        var content = Top(Ui.Child(canvas, "Content"), 0, 0, 0);
        var appName = Top(Ui.Label(content, "AppName", StringResources.AppName).gameObject, 95, 40, 40);
        var description = Top(Ui.Child(content, "Description"), 185, 880, 40);
        var about = description.AddComponent<AboutAppScene>();
        about.AboutAppText = description.AddComponent<TextMeshProUGUI>();
        var scaler = canvas.AddComponent<AboutAppContentScaler>();
        scaler.AppName = appName;
        scaler.Description = description;
        scaler.Content = content;
        Ui.Button(canvas, "Back", about.OnBackClick);
    }

    /// <summary>Anchors the object to its parent's top edge, the given distance down, as wide as the parent less the margins.</summary>
    private static GameObject Top(GameObject go, float top, float height, float margin)
    {
        var rt = Ui.Rect(go);
        rt.anchorMin = new Vector2(0, 1);
        rt.anchorMax = Vector2.one;
        rt.pivot = new Vector2(0.5f, 1);
        rt.sizeDelta = new Vector2(-2 * margin, height);
        rt.anchoredPosition = new Vector2(0, -top);
        return go;
    }

    /// <summary>The question field (its changes reach OnTextChanged) and Send.</summary>
    private static void BuildSendQuestionScene()
    {
        var canvas = Ui.Root("Canvas");
        var send = canvas.AddComponent<SendQuestion>();
        Ui.Label(canvas, "Title", StringResources.SendQuestion);
        send.TextInputField = Ui.InputField(canvas, "Question", StringResources.EnterTextHere);
        send.TextInputField.onValueChanged.AddListener(_ => send.OnTextChanged());
        send.SendButton = Ui.Button(canvas, "Send", send.SendQuestionOnClick, StringResources.Send);
        Ui.Button(canvas, "Back", send.OnBackClick);
    }
}
