/*
 * Returns to the scene recorded in DataTransferer.BackScene, either when a UI element calls GoBack
 * or when Escape, which Unity also raises for the Android back button, is pressed. Each recorded
 * value maps to a fixed scene name, except SignCheck, whose scene name comes from SignCheckHelper.
 * A value that matches no case loads nothing.
 */
using Assets.Scripts;
using Assets.Scenes.SignCheckHelp;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoBackScript : MonoBehaviour
{
    public void GoBack()
    {
        switch (DataTransferer.BackScene)
        {
            // Nothing recorded means there is no earlier screen, so FirstScene is loaded.
            case null:
                SceneManager.LoadScene("FirstScene");
                break;
            case Scenes.AllSignsScene:
                SceneManager.LoadScene("AllSignsScreen");
                break;
            case Scenes.AutoDetectScreen:
                SceneManager.LoadScene("AutoDetectScene");
                break;
            case Scenes.BanknoteInfoScene:
                SceneManager.LoadScene("BanknoteInfoScreen");
                break;
            case Scenes.BanknotesScene:
                SceneManager.LoadScene("BanknotesScreen");
                break;
            case Scenes.FirstScene:
                SceneManager.LoadScene("FirstScene");
                break;
            case Scenes.Settings:
                SceneManager.LoadScene("SettingsScene");
                break;
            case Scenes.SettingsLanguage:
                SceneManager.LoadScene("SettingsLanguageScene");
                break;
            // The sign check scene name is chosen at runtime, not fixed here.
            case Scenes.SignCheck:
                {
                    SceneManager.LoadScene(SignCheckHelper.GetSignCheckSceneName());
                    break;
                }
            case Scenes.SignCheckHelp:
                SceneManager.LoadScene("SignCheckHelp");
                break;
            case Scenes.SignInfoScreen:
                SceneManager.LoadScene("SignInfoScreen");
                break;
        }
    }

    /// <summary>
    /// Checked once per frame, so a single press triggers GoBack once.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }
}
