using System.Collections.Generic;
using System.Linq;
using Assets.Resources;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Экран информации о знаке: сторона банкноты с рамкой на знаке, название, вид и описание знака,
/// панель выбора знаков того же вида, демонстрация и режим действия.
/// </summary>
public class SignInfoScreen : MonoBehaviour
{
    /// <summary>
    /// Картинка стороны банкноты: 1800 × 800, в тех же единицах, что и размеры рамки.
    /// </summary>
    public RawImage BanknoteImage;
    /// <summary>
    /// Рамка вокруг знака, дочерняя к картинке банкноты.
    /// </summary>
    public Image Frame;
    /// <summary>
    /// Блок с названием (Title) и описанием (Description) знака.
    /// </summary>
    public StaticSignDescriptionPanelController DescriptionPanel;
    /// <summary>
    /// Поле с видом знака.
    /// </summary>
    public Text SignTypeText;
    /// <summary>
    /// Контейнер кнопок панели выбора знака.
    /// </summary>
    public Transform SignSelectionContent;
    public Button DescriptionButton;
    public Button ActionButton;
    public BanknoteTransformer BanknoteTransformer;
    public HelpsController HelpsController;

    private readonly Dictionary<long, Button> signButtons = new Dictionary<long, Button>();
    private SignInfoResult sign;

    void Start()
    {
        long signId = DataTransferer.SignInfoObject;
        string side = DataTransferer.TransferObject.Side;
        long modificationId = SignDbHelper.GetSignModificationId(signId);
        List<SignInfoResult> signs = SignDbHelper.GetSignInfoItemsForBnkByType(modificationId, side, signId);

        BanknoteImage.texture = TextureManager.GetTexture(BanknoteDbHelper.GetBanknoteImage(modificationId, side).ImagePath);

        // Одна кнопка на каждый знак того же вида; нажатие показывает этот знак.
        foreach (var item in signs)
        {
            var buttonObject = new GameObject("Sign" + item.sign_id, typeof(RectTransform));
            buttonObject.transform.SetParent(SignSelectionContent, false);
            buttonObject.AddComponent<Image>();
            var button = buttonObject.AddComponent<Button>();
            var label = new GameObject("Text", typeof(RectTransform));
            label.transform.SetParent(buttonObject.transform, false);
            label.AddComponent<Text>().text = item.sign_name;
            SignInfoResult selected = item;
            button.onClick.AddListener(delegate { ShowSign(selected); });
            signButtons[item.sign_id] = button;
        }

        ShowSign(signs.First(o => o.sign_id == signId));
    }

    /// <summary>
    /// Escape, like the Back button, returns to AllSignsScreen.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DataTransferer.TransferObject.Types = null;
            SceneManager.LoadScene("AllSignsScreen");
        }
    }

    /// <summary>
    /// Показывает знак: тексты, рамку, демонстрацию и подсказку; кнопка выбранного знака выключена.
    /// </summary>
    private void ShowSign(SignInfoResult item)
    {
        sign = item;
        // Returning to the screen (e.g. back from settings) shows the sign chosen last.
        DataTransferer.SignInfoObject = item.sign_id;

        DescriptionPanel.Title.text = item.sign_name;
        DescriptionPanel.Description.text = item.sign_description;
        SignTypeText.text = item.sign_type_description;

        // sign_y runs along the note's long side, sign_x along the short one.
        RectTransform frame = Frame.GetComponent<RectTransform>();
        frame.anchorMin = new Vector2(item.sign_y, item.sign_x);
        frame.anchorMax = frame.anchorMin;
        frame.sizeDelta = new Vector2(item.SignWidth, item.SignHeight);
        Frame.color = AppResources.GetColorBySignType(item.SignType);

        foreach (var pair in signButtons)
        {
            pair.Value.interactable = pair.Key != item.sign_id;
        }

        BanknoteTransformer.Init(item);
        HelpsController.Sign = item;
        HelpsController.InitHelpImages();
        UpdateScreen();
        UpdateButtons();
    }

    /// <summary>
    /// Применяет настройки страницы: рамка (RamkaToggle), слой рельефа (ReliefToggle), масштаб (ScaleValue).
    /// </summary>
    public void UpdateScreen()
    {
        Frame.gameObject.SetActive(PlayerPrefs.GetInt("RamkaToggle") == 1);
        BanknoteTransformer.IsReliefShown = PlayerPrefs.GetInt("ReliefToggle") == 1;
        // No scale saved yet means the images keep their own size.
        BanknoteTransformer.ScaleValue = PlayerPrefs.GetFloat("ScaleValue", 1);
        BanknoteTransformer.LayOut();
    }

    public void OnDescriptionClick()
    {
        DataTransferer.IsDescriptionActivated = !DataTransferer.IsDescriptionActivated;
        UpdateButtons();
    }

    public void OnActionClick()
    {
        DataTransferer.IsActionActivated = !DataTransferer.IsActionActivated;
        UpdateButtons();
    }

    /// <summary>
    /// Описание видно, пока включено; включённая кнопка окрашена в цвет вида знака.
    /// </summary>
    private void UpdateButtons()
    {
        Color color = AppResources.GetColorBySignType(sign.SignType);
        DescriptionPanel.Description.gameObject.SetActive(DataTransferer.IsDescriptionActivated);
        DescriptionButton.GetComponent<Image>().color = DataTransferer.IsDescriptionActivated ? color : Color.white;
        ActionButton.GetComponent<Image>().color = DataTransferer.IsActionActivated ? color : Color.white;
    }
}
