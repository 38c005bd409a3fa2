/*
 * Drives the banknote detection scene. Start locks the screen to landscape-left, keeps the device
 * awake and shows only the help text. When a tracker reports a target, OnFindTarget swaps the help
 * text for the denomination label and buttons. It also stores nominal, modification and side as
 * strings in the shared DataTransferer.TransferObject for later scenes. The sign-check button goes
 * straight to the sign-check scene or through its help scene, depending on a stored preference.
 */
using System;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// AutoDetect сцена
/// </summary>
public class AutoDetectSceneController : MonoBehaviour
{
    public GameObject BanknoteName; //Номинал

    public GameObject CheckSignButton;
    public GameObject HelpText; //Текст подсказки по поиску купюры
    public GameObject NextButton; //Кнопка перехода на окончательную версию с описанием
    private Text TextEl;

    // Use this for initialization
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The chained assignment disables three autorotation targets, so only landscape-left stays
        // allowed, matching the forced orientation below.
        Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        //Скрываем всплывающие подсказки
        HelpText.SetActive(true);
        NextButton.SetActive(false);
        BanknoteName.SetActive(false);
        CheckSignButton.SetActive(false);
        // Cached once here because OnFindTarget writes the label text through it on every
        // detection.
        TextEl = BanknoteName.GetComponent<Text>();
    }

    public void OnCheckBanknoteSignCall()
    {
        // GetInt returns 0 for a missing key, so the help scene is shown until the preference is
        // set to exactly 1.
        int notShowSignHelp = PlayerPrefs.GetInt("NotShowSignHelp");

        if (notShowSignHelp == 1)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;

            SceneManager.LoadScene(Assets.Scenes.SignCheckHelp.SignCheckHelper.GetSignCheckSceneName());

            return;
        }

        
        SceneManager.LoadScene("SignCheckHelp");
    }

    /// <summary>
    /// Нашли цель
    /// </summary>
    internal void OnFindTarget(long nominal, long modification, long side)
    {
        HelpText.SetActive(false);
        NextButton.SetActive(true);
        BanknoteName.SetActive(true);
        CheckSignButton.SetActive(true);

        string rub = Assets.Scripts.StringResourcesHelper.GetResource(Assets.Resources.StringResources.StringResources.Rub).ToLower();

        // Example: nominal 100 gives "100 " followed by the lowercased resource text.
        TextEl.text = string.Format("{0} {1}", nominal, rub);

        Assets.Scripts.DataTransferer.TransferObject.Nominal = nominal.ToString();
        Assets.Scripts.DataTransferer.TransferObject.Modification = modification.ToString();
        Assets.Scripts.DataTransferer.TransferObject.Side = side.ToString();
        Assets.Scripts.DataTransferer.TransferObject.Light = "vl";
    }
}
