using UnityEngine;

/// <summary>
/// Places this element on the note every frame. Anchors are pinned to the parent's bottom-left and
/// the position is computed from the parent's centre.
/// </summary>
public class PositionOnBanknote : MonoBehaviour
{
    /// <summary>
    /// Отступ сверху
    /// </summary>
    public float VericalMargin;

    /// <summary>
    /// Отступ справа
    /// </summary>
    public float HorizontalMargin;

    /// <summary>
    /// Пропорция вертикальной позиции <br/>
    /// 0 - в нижней части банкноты, 0.5 - в центре. Дефолтное значение - 0.5
    /// </summary>
    public float VericalProportion = 0.5f;

    /// <summary>
    /// Пропорция горизонтальной позиции. <br/>0 - в начале банкноты (левый боковых знаков), 0.5 - в центре банкноты. Дефолтное значение - 0.5
    /// </summary>
    public float HorizontalProportion = 0.5f;

    /// <summary>
    /// Пропорция банконты <br/>
    /// Дефолтное значение - 2.3
    /// </summary>
    public float BanknoteRatio = 2.3f;

    /// <summary>
    /// Холст-контейнер банкноты
    /// </summary>
    private Canvas CanvasContainer;

    // Use this for initialization
    private void Start()
    {
        CanvasContainer = transform.parent.gameObject.GetComponent<Canvas>();
    }

    // Update is called once per frame
    private void Update()
    {
        float posX;
        float posY;

        //Настраиваем якоря
        RectTransform thisRect = (RectTransform) transform;
        thisRect.anchorMin = Vector2.zero;
        thisRect.anchorMax = Vector2.zero;
        transform.localPosition = Vector3.zero;

        #region Высчитывание вертикальной позиции

        RectTransform containerParent = (RectTransform) transform.parent.transform;
        float containerParentHeight = containerParent.rect.height;
        // Parent height 400, margin 20 and proportion 0.5 give 200 + 20 - 360 * 0.5 = 40.
        posY = (containerParentHeight / 2) + VericalMargin - (containerParentHeight - VericalMargin*2)*VericalProportion;

        #endregion

        #region Высчитывание горизонтальной позиции

        //Пересчет банкноты
        RectTransform canvasContainerRect = (RectTransform) CanvasContainer.transform;
        float canvasContainerRectWidth = canvasContainerRect.rect.width;
        // The note span is a centred strip container height / BanknoteRatio wide. posX runs from
        // its left edge. Width 1000, height 460, ratio 2.3: span 200, left edge -100, proportion
        // 0.5 gives 0.
        float canvasContainerRectHeight = canvasContainerRect.rect.height / BanknoteRatio;
        float horizontalIndent = (canvasContainerRectWidth - canvasContainerRectHeight)/2;
        float outlineIndent = ( - canvasContainerRectWidth / 2 + horizontalIndent);
        posX = outlineIndent + canvasContainerRectHeight*HorizontalProportion;

        #endregion

        transform.localPosition = new Vector3(posX, posY, 0);
    }

    
}
