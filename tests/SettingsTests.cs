/*
 * Covers the settings screens: the toggles and scale field and where their values persist, the
 * language choice and the texts that follow it, the about page with its tappable links, the
 * question form, and where Back and Escape lead from each screen. Mail is checked through
 * outbox.txt in the app's data folder. Link opening is checked through OpenURL lines in the host
 * log.
 */
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Returns an empty string when no mail was written, so tests can assert that nothing was sent.
    /// </summary>
    private static string Outbox(TestApp app) =>
        File.Exists(Path.Combine(app.DataPath, "outbox.txt")) ? File.ReadAllText(Path.Combine(app.DataPath, "outbox.txt")) : "";

    [Fact]
    public void SettingsFromTheMenuKeepTogglesAndScaleAndGoBackToTheMenu()
    {
        using var app = new TestApp();
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Settings");
        var first = app.Dump();
        // Defaults with no stored preferences: helps on, scale shown as 0, language Auto.
        Assert.Contains("Canvas/HelpsToggle  Toggle on", first);
        Assert.Contains("Canvas/ScaleInput/Text  Text \"0\"", first);
        Assert.Contains("Canvas/Language/CurrentLang  Text \"Auto\"", first);

        // The scale is typed with a comma and later shown as 1.5, so a comma is read as the
        // decimal separator.
        app.Run("toggle Canvas/HelpsToggle off", "toggle Canvas/RamkaToggle on", "toggle Canvas/ReliefToggle on",
            "toggle Canvas/DebugToggle on", "type Canvas/ScaleInput 1,5", "click Canvas/Back");
        Assert.Equal("FirstScene", Host.CurrentScene);

        app.Run("click Canvas/HorisontalOrientation/Settings");
        var again = app.Dump();
        Assert.Contains("Canvas/HelpsToggle  Toggle off", again);
        Assert.Contains("Canvas/RamkaToggle  Toggle on", again);
        Assert.Contains("Canvas/ReliefToggle  Toggle on", again);
        Assert.Contains("Canvas/DebugToggle  Toggle on", again);
        Assert.Contains("Canvas/ScaleInput/Text  Text \"1.5\"", again);
        // Turning the helps toggle off stores 1 under the key HelpsDiasbled, spelled as the code
        // spells it.
        Assert.Equal(1, PlayerPrefs.GetInt("HelpsDiasbled"));
    }

    /// <summary>
    /// The cases bound the range: 0.01 and 10 themselves are refused, as is text, while 0.02 and
    /// 9,99 are saved.
    /// </summary>
    [Theory]
    [InlineData("0", 2f)]
    [InlineData("0.01", 2f)]
    [InlineData("10", 2f)]
    [InlineData("abc", 2f)]
    [InlineData("0.02", 0.02f)]
    [InlineData("9,99", 9.99f)]
    public void ScaleIsSavedOnlyStrictlyBetweenAHundredthAndTen(string typed, float saved)
    {
        // ScaleValue starts at 2, so 2 after typing means the input was refused.
        using var app = new TestApp("ScaleValue\tfloat\t2");
        app.Run("scene SettingsScene", "type Canvas/ScaleInput " + typed);
        Assert.Equal(saved, PlayerPrefs.GetFloat("ScaleValue"));
    }

    [Fact]
    public void ChosenLanguageIsSavedCheckedAndFollowedByEveryText()
    {
        using var app = new TestApp();
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Settings", "click Canvas/Language");
        // Before any choice, the Auto entry is checked.
        Assert.Contains("Canvas/AutoLang/Icon  RawImage Image/UI/Settings/check.png #FFFFFFFF", app.Dump());

        // Choosing a language stays on the settings scene, stores 0 for Russian, and switches both
        // the screen texts and the database strings at once.
        app.Run("click Canvas/RusLang");
        Assert.Equal("SettingsScene", Host.CurrentScene);
        Assert.Equal(0, PlayerPrefs.GetInt("Language", -1));
        Assert.Contains("Canvas/Title  Text \"Настройки\"", app.Dump());
        Assert.Contains("Canvas/Language/CurrentLang  Text \"Русский\"", app.Dump());
        Assert.Equal("Признак, видимый на просвет", StringDbHelper.GetString(1L));
        app.Run("click Canvas/Language");
        Assert.Contains("Canvas/RusLang/Icon  RawImage Image/UI/Settings/check.png #FFFFFFFF", app.Dump());
        Assert.Contains("Canvas/AutoLang/Icon  RawImage Image/UI/Settings/uncheck.png #FFFFFFFF", app.Dump());

        app.Run("click Canvas/EngLang");
        Assert.Equal(1, PlayerPrefs.GetInt("Language", -1));
        Assert.Contains("Canvas/Language/CurrentLang  Text \"English\"", app.Dump());
        Assert.Contains("Canvas/Title  Text \"Settings\"", app.Dump());
        Assert.Equal("Feature seen against the light", StringDbHelper.GetString(1L));

        // With the system set to Russian, Auto deletes the stored key and the texts follow the
        // system.
        app.Run("language Russian", "click Canvas/Language", "click Canvas/AutoLang");
        Assert.False(PlayerPrefs.HasKey("Language"));
        Assert.Contains("Canvas/Language/CurrentLang  Text \"Авто\"", app.Dump());
        Assert.Equal("Признак, видимый на просвет", StringDbHelper.GetString(1L));
        app.Run("click Canvas/Language");
        Assert.Contains("Canvas/AutoLang/Icon  RawImage Image/UI/Settings/check.png #FFFFFFFF", app.Dump());

        // Two Backs reach the menu, whose button texts now follow the language; so does the check
        // help opened from the 2000 note.
        app.Run("click Canvas/Back", "click Canvas/Back");
        Assert.Contains("Canvas/HorisontalOrientation/Banknotes/Text  Text \"Исследуйте банкноту\"", app.Dump());
        app.Run("click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote2000", "click Canvas/SignTypesOnRight/CheckBanknoteButton");
        Assert.Contains("Canvas/Continue/Text  Text \"Продолжить\"", app.Dump());
    }

    [Fact]
    public void AboutPageShowsTheDescriptionAndMailsFromItsEmailLink()
    {
        // Russian is stored, so the about page and the mail subject use the Russian texts.
        using var app = new TestApp("Language\tint\t0");
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Settings", "click Canvas/AboutApp");
        Assert.Contains("TMP \"<b>Банкноты 2017</b>\\nВерсия 1.0.4", string.Join("\n", app.Dump("Canvas/Content/Description")));
        // The content height is pinned to the sum of these five heights, 1160.
        Assert.Equal(95 + 40 + 50 + 880 + 95, Ui.Rect(Host.Find("Canvas/Content")).rect.height);

        // A tap on the e-mail link writes a mail to the contact address, with an empty attachment
        // line and a fixed body.
        app.Run("tap Canvas/Content/Description 300 120");
        Assert.Equal("To: contact@banknotes.example\nSubject: Отправка сообщения...\nAttachment: \n\nБанкноты 2017\n----\n", Outbox(app));
        app.Run("click Canvas/Back");
        Assert.Equal("SettingsScene", Host.CurrentScene);
    }

    /// <summary>On a landscape screen the description starts 40 px from the left and 185 px below the top: cells of 20 x 40.</summary>
    [Theory]
    [InlineData(300, 120, "mail")]                                  // row 19: "e-mail: info@…"
    [InlineData(100, 70, "OpenURL http://www.banknotes.example/")]  // row 20: the site
    [InlineData(150, 315, "OpenURL http://www.centralbank.example/press/PR/?file=22112017_155355ik2017-11-22t15_52_08.htm")]
    [InlineData(1000, 800, null)]                                   // plain text
    [InlineData(620, 120, null)]                                    // after the e-mail address
    [InlineData(300, 5, null)]                                      // below the text
    public void OnlyATapOnALinkDoesItsAction(int x, int y, string action)
    {
        // Each tap is made directly on the about scene, with no stored language.
        using var app = new TestApp();
        app.Run("scene AboutAppScene", $"tap Canvas/Content/Description {x} {y}");
        // Only the mail case may write the contact mail.
        Assert.Equal(action == "mail", Outbox(app).Contains("To: contact@banknotes.example"));
        // A link tap must log exactly its one OpenURL line; mail taps and plain taps log none.
        Assert.Equal(action == null || action == "mail" ? new string[0] : new[] { action }, Host.Log.FindAll(l => l.StartsWith("OpenURL")));
    }

    [Fact]
    public void QuestionIsMailedOnlyWithTextAndSettingsReturn()
    {
        using var app = new TestApp();
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Settings", "click Canvas/SendQuestion");
        // With an empty question the Send button is off; typing and then clearing the text turns
        // it off again.
        Assert.Contains("Canvas/Send  Image #FFFFFFFF  Button off", app.Dump());
        app.Run("type Canvas/Question Why?", "type Canvas/Question");
        Assert.Contains("Canvas/Send  Image #FFFFFFFF  Button off", app.Dump());
        // Calling the handler directly bypasses the disabled button; with no text it neither mails
        // nor leaves the scene.
        Host.Find("Canvas").GetComponent<SendQuestion>().SendQuestionOnClick();
        app.Run("wait 1");
        Assert.Equal("SendQuestionScene", Host.CurrentScene);
        Assert.Equal("", Outbox(app));

        app.Run("type Canvas/Question How do I check the 200 note?");
        Assert.Contains("Canvas/Send  Image #FFFFFFFF  Button", app.Dump());
        app.Run("click Canvas/Send");
        // The question becomes the mail body, and sending returns to settings.
        Assert.Equal("To: support@banknotes.example\nSubject: Banknotes 2017\nAttachment: Sending the message...\n\nHow do I check the 200 note?\n----\n", Outbox(app));
        Assert.Equal("SettingsScene", Host.CurrentScene);
    }

    [Fact]
    public void SettingsFromTheOverviewReturnToIt()
    {
        using var app = new TestApp();
        // Settings opened from the overview: after changing the language and visiting the about
        // page, Back returns to the overview, now titled in Russian.
        app.Run("click Canvas/Continue", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Banknote2000",
            "click Canvas/MenuPanel/Settings", "click Canvas/Language", "click Canvas/RusLang", "click Canvas/AboutApp",
            "key Escape", "click Canvas/Back");
        Assert.Equal("AllSignsScreen", Host.CurrentScene);
        Assert.Contains("Canvas/MenuPanel/Title  Text \"2000 рублей\"", app.Dump());
        // Opened from the note list, settings lead back to the list on Escape.
        app.Run("key Escape", "click Canvas/HorisontalOrientation/Banknotes", "click Canvas/Settings", "key Escape");
        Assert.Equal("BanknotesScreen", Host.CurrentScene);
    }

    [Theory]
    [InlineData(null, "FirstScene")]
    [InlineData(Scenes.BanknotesScene, "BanknotesScreen")]
    [InlineData(Scenes.AllSignsScene, "AllSignsScreen")]
    [InlineData(Scenes.BanknoteInfoScene, "BanknoteInfoScreen")]
    [InlineData(Scenes.AutoDetectScreen, "AutoDetectScene")]
    [InlineData(Scenes.FirstScene, "FirstScene")]
    [InlineData(Scenes.Settings, "SettingsScene")]
    [InlineData(Scenes.SettingsLanguage, "SettingsLanguageScene")]
    [InlineData(Scenes.SignCheckHelp, "SignCheckHelp")]
    [InlineData(Scenes.SignCheck, "SignCheckSceneOpenCv")]
    public void SettingsBackGoesWhereBackSceneSays(Scenes? back, string expected)
    {
        using var app = new TestApp();
        // BackScene is static and is set before the scene loads. A null value falls back to the
        // menu, and each enum value maps to its own scene name, which can differ from the enum
        // name.
        DataTransferer.BackScene = back;
        app.Run("scene SettingsScene", "key Escape");
        Assert.Equal(expected, Host.CurrentScene);
    }

    [Theory]
    [InlineData("LoadScene", "FirstScene")]
    [InlineData("BanknotesScreen", "FirstScene")]
    [InlineData("AutoDetectScene", "FirstScene")]
    [InlineData("SettingsLanguageScene", "SettingsScene")]
    [InlineData("AboutAppScene", "SettingsScene")]
    [InlineData("SendQuestionScene", "SettingsScene")]
    public void EscapeLeadsBack(string scene, string expected)
    {
        using var app = new TestApp();
        // Escape leads to the menu from the top-level screens and to settings from its
        // sub-screens.
        app.Run("scene " + scene, "key Escape");
        Assert.Equal(expected, Host.CurrentScene);
    }
}
