/*
 * Drives the settings screen. On Start it loads each option from PlayerPrefs into its control. It
 * then registers listeners that write changes back, and the frame, relief and scale listeners also
 * ask SignInfoScreen to redraw. Every control reference except CurrentLangString is optional and
 * skipped when null. The remaining public methods switch to other scenes.
 */
using System;
using System.Globalization;
using Assets.Resources.StringResources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public Toggle HelpsToggle;
    public Toggle DebugToggle;
    public Toggle ReliefToggle;
    public Toggle RamkaToggle;
    
    public InputField ScaleInput;
    
    public SignInfoScreen SignInfoScreen;
    
    public GameObject SignCheckGameObject;

public GameObject CurrentLangString;
    
    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // GetInt returns 0 for a missing key. By default, therefore, help is on and debug, relief
        // and frame are off. Help is stored inverted, as a disabled flag.
        int helpsDiasbled = PlayerPrefs.GetInt("HelpsDiasbled");
        if (HelpsToggle != null)
            HelpsToggle.isOn = !(helpsDiasbled == 1);
        
        int isDebug = PlayerPrefs.GetInt("IsDebug");
        if (DebugToggle != null)
            DebugToggle.isOn = isDebug == 1;

        var ramkaToggle = PlayerPrefs.GetInt("RamkaToggle");
        var reliefToggle = PlayerPrefs.GetInt("ReliefToggle");
        // A missing ScaleValue reads as 0 and is shown as "0".
        var scaleValue = PlayerPrefs.GetFloat("ScaleValue");
        if (ReliefToggle != null)
            ReliefToggle.isOn = reliefToggle == 1;
        if (RamkaToggle != null)
            RamkaToggle.isOn = ramkaToggle == 1;
        
        if (ScaleInput != null)
            ScaleInput.transform.GetChild(1).gameObject.GetComponent<Text>().text = scaleValue.ToString();

        // Listeners are added only after the initial values are set. Otherwise assigning isOn
        // above would fire the handlers and write the same values back.
        if (ReliefToggle != null)
            ReliefToggle.onValueChanged.AddListener(delegate { ReliefToggleCahnged(); });
        if (RamkaToggle != null)
            RamkaToggle.onValueChanged.AddListener(delegate { RamkaToggleCahnged();});
        if(ScaleInput != null)
            ScaleInput.onValueChanged.AddListener(delegate { ScaleInputCahnged(); });
        if(HelpsToggle != null)
            HelpsToggle.onValueChanged.AddListener(delegate { HelpsToggleCahnged(); });
        if (DebugToggle != null)
            DebugToggle.onValueChanged.AddListener(delegate { DebugToggleCahnged(); });

        
        // CurrentLangString has no null check, so it must be assigned.
        CurrentLangString.GetComponent<Text>().text = GetCurrentLang();

    }

    /// <summary>
    /// The Russian and English labels are fixed strings and the Auto label is localized. Any other
    /// stored value gives an empty string.
    /// </summary>
    private string GetCurrentLang()
    {
        var curLang = PlayerPrefs.HasKey("Language") ? (Language)PlayerPrefs.GetInt("Language") : Language.Auto;
        switch (curLang)
        {
            case Language.Rus:
                return "Русский";
            case Language.Eng:
                return "English";
            case Language.Auto:
                return StringResourcesHelper.GetResource(StringResources.Auto);
        }
        return String.Empty;
    }

    private void HelpsToggleCahnged()
    {
        bool isOn = HelpsToggle.isOn;
        // Stored inverted: on becomes 0 and off becomes 1.
        PlayerPrefs.SetInt("HelpsDiasbled", isOn ? 0 : 1);
    }
    
    private void DebugToggleCahnged()
    {
        bool isOn = DebugToggle.isOn;
        PlayerPrefs.SetInt("IsDebug", isOn ? 1 : 0);
    }
    
    private void RamkaToggleCahnged()
    {
        bool isOn = RamkaToggle.isOn;
        PlayerPrefs.SetInt("RamkaToggle", isOn ? 1: 0);
        if (SignInfoScreen != null)
            SignInfoScreen.UpdateScreen();
    }
    
    private void ReliefToggleCahnged()
    {
        bool isOn = ReliefToggle.isOn;
        PlayerPrefs.SetInt("ReliefToggle", isOn ? 1: 0);
        if (SignInfoScreen != null)
            SignInfoScreen.UpdateScreen();
    }
    
    private void ScaleInputCahnged()
    {
        var text = ScaleInput.transform.Find("Text").gameObject.GetComponent<Text>().text;
        // The comma is turned into a dot and the text is parsed with the invariant culture. So
        // "1,5" and "1.5" both give 1.5. Unparsable text leaves the stored value unchanged.
        text = text.Replace(",", ".");
        float scale;
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out scale))
            return;
        
        // Only values strictly between 0.01 and 10 are saved. For example, 10 or 0.01 is ignored
        // and the previous value stays.
        if(scale <= 0.01 || scale >= 10.0)
            return;
        
        PlayerPrefs.SetFloat("ScaleValue", scale);
        if (SignInfoScreen != null)
            SignInfoScreen.UpdateScreen();
    }

    public void OnLanguageClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SettingsLanguageScene");
    }
    
    public void OnAboutAppClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("AboutAppScene");
    }

    public void OnSendQuestionClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SendQuestionScene");
    }
    
    public void OnVuforiaClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("AutoDetectScene");
    }
    
    public void OnSignCheckOpenCvClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SignCheckSceneOpenCv");
    }
    
    public void OnSignCheckVuforiaClick()
    {
        // Loads the scene asynchronously, unlike the other handlers, which call
        // SceneManager.LoadScene.
        Application.LoadLevelAsync("SignCheckSceneVuforia");
    }

    private void Update()
    {
    }
}
