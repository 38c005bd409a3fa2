/*
 * Runs the language-selection screen. It reads the stored choice from PlayerPrefs and shows a
 * check icon beside the matching option. On a press it stores the new choice and returns to the
 * settings scene. Auto is represented by the absence of the "Language" key rather than by a stored
 * value.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageSetting : MonoBehaviour
{
    public GameObject AutoLang;
    public GameObject RusLang;
    public GameObject EngLang;
    
    // Use this for initialization
    void Start()
    {
        // Stops the screen from dimming. This is a global display setting that stays in force
        // after the scene changes.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        InitIcons();
    }

    private void InitIcons()
    {
        // A missing key means Auto. A stored int is cast to Language as is, and a value that
        // matches no case leaves the icons unchanged.
        var curLang = PlayerPrefs.HasKey("Language") ? (Language)PlayerPrefs.GetInt("Language") : Language.Auto;
        switch (curLang)
        {
            case Language.Auto:
                // Each option object needs a child named "Icon" that has a RawImage. If the child
                // is missing, Find returns null and this chain throws.
                AutoLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/check.png");
                RusLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/uncheck.png");
                EngLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/uncheck.png");
                break;
            case Language.Rus:
                AutoLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/uncheck.png");
                RusLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/check.png");
                EngLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/uncheck.png");
                break;
            case Language.Eng:
                AutoLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/uncheck.png");
                RusLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/uncheck.png");
                EngLang.transform.Find("Icon").GetComponent<RawImage>().texture = TextureManager.GetTexture("Image/UI/Settings/check.png");
                break;
        }
    }

    public void OnAutoLangPressed()
    {
        SetLanguage(Language.Auto);
    }
    
    public void OnRusLangPressed()
    {
        SetLanguage(Language.Rus);
    }
    
    public void OnEngLangPressed()
    {
        SetLanguage(Language.Eng);
    }
    
    public void OnBackClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SettingsScene");
    }

    private void SetLanguage(Language lang)
    {
        // Only Rus and Eng are written. Choosing Auto deletes the key, so InitIcons and
        // Settings.GetCurrentLang fall back to their Auto default.
        if (lang == Language.Rus || lang == Language.Eng)
        {
            PlayerPrefs.SetInt("Language", (int)lang);
        }
        else
        {
            if (PlayerPrefs.HasKey("Language"))
                PlayerPrefs.DeleteKey("Language");
        }

        InitIcons();

        // Every selection closes the screen right after saving.
        OnBackClick();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            OnBackClick();
    }
}
