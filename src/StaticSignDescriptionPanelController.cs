using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс для расчета размеров дочерних элментов блока с нформацией о знаке.
/// </summary>
public class StaticSignDescriptionPanelController : MonoBehaviour
{
    /// <summary>
    /// Ссылка на область просмотра информации.
    /// </summary>
    [Tooltip("Ссылка на область просмотра информации.")]
    public GameObject ScrollView;
    /// <summary>
    /// Ссылка на контейнер для заголовка, описания,  и строки про введение в заблуждение.
    /// </summary>
    [Tooltip("Ссылка на контейнер для заголовка, описания,  и строки про введение в заблуждение.")]
    public GameObject DescriptionContent;
    /// <summary>
    /// Ссылка на поле Заголовок.
    /// </summary>
    [Tooltip("Ссылка на поле Заголовок.")]
    public Text Title;
    /// <summary>
    /// Ссылка на поле Описание.
    /// </summary>
    [Tooltip("Ссылка на поле Описание.")]
    public Text Description;

    // Use this for initialization
    void Start()
    {
        // Sets the title and description widths to the scroll view width minus the layout padding,
        // so the text wraps inside the view.
        RectTransform scrollViewRectTransfrom = ScrollView.GetComponent<RectTransform>();
        VerticalLayoutGroup descriptionContentLayoutGroup = DescriptionContent.GetComponent<VerticalLayoutGroup>();
        RectTransform titleRectTransfrom = Title.GetComponent<RectTransform>();
        RectTransform descriptionRectTransfrom = Description.GetComponent<RectTransform>();

        float scrolViewWidth = scrollViewRectTransfrom.rect.width;
        RectOffset rectOffset = descriptionContentLayoutGroup.padding;
        // Example: width 1000 with padding of 20 on the left and 30 on the right gives 950.
        float childWitdh = scrolViewWidth - rectOffset.left - rectOffset.right;

        Rect titleRect = titleRectTransfrom.rect;
        // Only the width changes; the current height is kept as it is.
        titleRectTransfrom.sizeDelta = new Vector2(childWitdh, titleRect.height);

        Rect descriptionRect = descriptionRectTransfrom.rect;
        // This runs once in Start, so later changes to the scroll view size are not picked up.
        descriptionRectTransfrom.sizeDelta = new Vector2(childWitdh, descriptionRect.height);
    }
}
