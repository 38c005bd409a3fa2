using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Меняю лайаут экрана информация о знаке в зависимости от ориентации экрана.
/// Расчитываю размеры фоновой панели, картинок и текста.
/// </summary>
public class SignInfoScreenImposer : MonoBehaviour
{
    /// <summary>
    /// Root canvas whose layout group is swapped between vertical and horizontal when the
    /// orientation changes.
    /// </summary>
    public Canvas ContentCanvas;
    /// <summary>
    /// GameObject MenuPanel.
    /// Нужен чтобы получить размер верхней панели.
    /// </summary>
    [Tooltip("GameObject MenuPanel. Нужен чтобы получить размер верхней панели.")]
    public GameObject MenuPanel;
    /// <summary>
    /// GameObject HelpBg. Фон блока для отображения картинок с примером подсказки.
    /// </summary>
    [Tooltip("GameObject HelpBg. Фон блока для отображения картинок с примером подсказки.")]
    public GameObject HelpBg;
    /// <summary>
    /// GameObject HelpImages.
    /// </summary>
    [Tooltip("GameObject HelpImages.")]
    public GameObject HelpImages;
    /// <summary>
    /// GameObject InfoText. Текст с описанием подсказок.
    /// </summary>
    [Tooltip("GameObject InfoText. Текст с описанием подсказок.")]
    public GameObject InfoText;
    /// <summary>
    /// Ссылка на компонет отображения подсказок.
    /// </summary>
    [Tooltip("Ссылка на компонет отображения подсказок.")]
    public HelpsController HelpsController;
    /// <summary>
    /// Переменная для быстрого доступа к значению ориентации экрана.
    /// </summary>
    [Tooltip("Переменная для быстрого доступа к значению ориентации экрана.")]
    public ScreenOrientation CurrentScreenOrientation;
    /// <summary>
    /// Нужна для имитации изменения ориентации экрана в эдиторе.
    /// </summary>
    [Space(10)]
    [Tooltip("Нужна для имитации изменения ориентации экрана в эдиторе.")]
    public int DeviceScreenOrientation;
    /// <summary>
    /// Переключатель основного режима реакции на изменения ориентации.
    /// Если = false меняет ориентацию при изменении ориентации экрана.
    /// Если = true учитывает переменную DeviceScreenOrientation.
    /// </summary>
    [Tooltip("Переключатель основного режима реакции на изменения ориентации. Если = false меняет ориентацию при изменении ориентации экрана. Если = true учитывает переменную DeviceScreenOrientation.")]
    public bool IsDebug;

    // Use this for initialization
    void Start()
    {
        // Uses the system sleep timeout, so the screen may dim while this screen is open.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;

        // Enables free rotation in all four directions, so Update can see every orientation and
        // switch the layout.
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    /// <summary>
    /// Устанавливает вертикальныую ориентацию для дочерних элементов канваса с информацией.
    /// </summary>
    void SetVerticalOrientation()
    {
        // Удаляем компоненты отвечающие за выравнивание дочерних элементов.
        DestroyImmediate(ContentCanvas.gameObject.GetComponent<VerticalLayoutGroup>());
        // Both layout groups are removed before one is added, because a GameObject can hold only
        // one LayoutGroup and AddComponent would fail if the other were still present.
        DestroyImmediate(ContentCanvas.gameObject.GetComponent<HorizontalLayoutGroup>());
        // Добавляем нужные компоненты.
        ContentCanvas.gameObject.AddComponent<VerticalLayoutGroup>();
        // DestroyImmediate runs first so that GetComponent finds the new group and not one pending
        // destruction.
        VerticalLayoutGroup verticalLayoutGroup = ContentCanvas.gameObject.GetComponent<VerticalLayoutGroup>();

        verticalLayoutGroup.childForceExpandWidth = true;
        verticalLayoutGroup.childForceExpandHeight = true;
        verticalLayoutGroup.childControlWidth = true;
        verticalLayoutGroup.childControlHeight = true;

        // Portrait insets: 120 at the sides and 380 at the top and bottom, the transpose of the
        // landscape values.
        HelpBg.GetComponent<RectTransform>().offsetMin = new Vector2(120f, 380f);
        HelpBg.GetComponent<RectTransform>().offsetMax = new Vector2(-120f, -380f);

        // The fitter is switched off while anchors and offsets change and back on afterwards, so
        // it recalculates from the new rect.
        HelpImages.GetComponent<AspectRatioFitter>().enabled = false;
        HelpImages.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
        // Stretches from both bottom anchors; images sit between 300 from the bottom and 700 from
        // the top, kept square by the 1.0 aspect ratio.
        HelpImages.GetComponent<RectTransform>().offsetMax = new Vector2(0f, -700);
        HelpImages.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 300);
        HelpImages.GetComponent<AspectRatioFitter>().enabled = true;
        HelpImages.GetComponent<AspectRatioFitter>().aspectRatio = 1.0f;

        InfoText.GetComponent<RectTransform>().offsetMin = new Vector2(50f, 0f);
        InfoText.GetComponent<RectTransform>().offsetMax = new Vector2(-50f, -180);

        // Help images are rebuilt after every layout change, so they match the new rect sizes.
        HelpsController.InitHelpImages();
    }

    /// <summary>
    ///  Устанавливает горизонтальныую ориентацию для дочерних элементов канваса с информацией.
    /// </summary>
    void SetHorisontalOrientation()
    {
        // Удаляем компоненты отвечающие за выравнивание дочерних элементов.
        DestroyImmediate(ContentCanvas.gameObject.GetComponent<VerticalLayoutGroup>());
        DestroyImmediate(ContentCanvas.gameObject.GetComponent<HorizontalLayoutGroup>());
        // Добавляем нужные компоненты.
        ContentCanvas.gameObject.AddComponent<HorizontalLayoutGroup>();
        HorizontalLayoutGroup horizontalLayoutGroup = ContentCanvas.gameObject.GetComponent<HorizontalLayoutGroup>();

        horizontalLayoutGroup.childForceExpandWidth = true;
        horizontalLayoutGroup.childForceExpandHeight = true;
        horizontalLayoutGroup.childControlWidth = true;
        horizontalLayoutGroup.childControlHeight = true;

        HelpBg.GetComponent<RectTransform>().offsetMin = new Vector2(380f, 120f);
        HelpBg.GetComponent<RectTransform>().offsetMax = new Vector2(-380f, -120f);

        HelpImages.GetComponent<AspectRatioFitter>().enabled = false;
        // In landscape the left anchor moves to 1, so the images sit on the right side and are
        // 1000 wide, mirroring the text's right inset of 950.
        HelpImages.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0f);
        HelpImages.GetComponent<RectTransform>().offsetMax = new Vector2(0f, -300);
        HelpImages.GetComponent<RectTransform>().offsetMin = new Vector2(-1000f, 300);
        HelpImages.GetComponent<AspectRatioFitter>().enabled = true;
        HelpImages.GetComponent<AspectRatioFitter>().aspectRatio = 1.0f;

        InfoText.GetComponent<RectTransform>().offsetMin = new Vector2(50f, 0f);
        InfoText.GetComponent<RectTransform>().offsetMax = new Vector2(-950f, -180);

        HelpsController.InitHelpImages();
    }

    // Update is called once per frame
    void Update()
    {
        // In debug mode the Inspector integer is cast to ScreenOrientation, so it must hold a
        // valid enum value.
        ScreenOrientation deviceOrientation = IsDebug ? (ScreenOrientation)DeviceScreenOrientation // Если дебаг - то из сериализованной переменной
            : Screen.orientation; // Если нет - из переменной системы.

        // Если ничего не изменилось - нет смысла дальше работать
        if (deviceOrientation == CurrentScreenOrientation) return;

        // Saved before the layout is rebuilt, so the rebuild runs once per change and not every
        // frame.
        CurrentScreenOrientation = deviceOrientation;

        // MenuPanel must carry a MenuPanel component, or this line throws on each orientation
        // change.
        MenuPanel.GetComponent<MenuPanel>().UpdateOrientation(CurrentScreenOrientation);

        // Any orientation other than the two portrait values, including AutoRotation in debug
        // mode, gets the horizontal layout.
        if (CurrentScreenOrientation == ScreenOrientation.Portrait || CurrentScreenOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            SetVerticalOrientation();
        }
        else
        {
            SetHorisontalOrientation();
        }
    }
}
