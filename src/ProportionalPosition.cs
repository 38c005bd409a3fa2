using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Отступ
/// </summary>
public enum IndentSide
{
    /// <summary>
    /// Слева
    /// </summary>
    Left,

    /// <summary>
    /// Справа
    /// </summary>
    Right
}

/// <summary>
/// Позиция в виде пропорций
/// </summary>
public class ProportionalPosition : MonoBehaviour
{
    /// <summary>
    /// Отступ
    /// </summary>
    public IndentSide IndentSide;

    /// <summary>
    /// Дистанции отступа
    /// </summary>
    public float IndentValue;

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
    private Canvas _canvasContainer;

    private GameObject GlowImage;

    public GameObject LineGo;

    // Use this for initialization
    private void Start()
    {
        _canvasContainer = transform.parent.gameObject.GetComponent<Canvas>();
        // One line image per marker, placed in the container canvas and repositioned on every
        // OnGUI call.
        LineGo = (GameObject)Instantiate(Resources.Load("Prefabs/RawImage [Line]"), _canvasContainer.transform);
        GetComponent<Animator>().Play("SignFadeOutAnimation");
    }

    /// <summary>
    /// OnGUI can run more than once per frame. Everything is recomputed from the current rects, so
    /// repeated runs give the same layout.
    /// </summary>
    private void OnGUI()
    {
        //Настраиваем якоря
        RectTransform thisRect = (RectTransform) transform;
        thisRect.anchorMin = Vector2.zero;
        thisRect.anchorMax = Vector2.zero;
        transform.localPosition = Vector3.zero;

        #region Высчитывание позиции

        RectTransform containerParent = (RectTransform) transform.parent.transform;
        float containerParentWidth = containerParent.rect.width;
        float containerParentHeight = containerParent.rect.height;

        float posY, posX;

        posY = (containerParentHeight/2) +VericalMargin - (containerParentHeight - VericalMargin*2)*VericalProportion;

        if (IndentSide == IndentSide.Left)
        {
            // Left: IndentValue plus margin in from the parent's left edge. Right: the same
            // distance in from the right edge. Width 800, margin 10 and indent 100 give -290 or
            // 290.
            posX = -containerParentWidth/2 + HorizontalMargin + IndentValue;
        }
        else
        {
            posX = -containerParentWidth/2 - HorizontalMargin + containerParentWidth - IndentValue;
        }

        #endregion

        transform.localPosition = new Vector3(posX, posY, 0);

        #region Высчитывание свечения

        RectTransform canvasContainerRect = (RectTransform) _canvasContainer.transform;
        float canvasContainerRectWidth = canvasContainerRect.rect.width;
        float canvasContainerRectHeight = canvasContainerRect.rect.height/BanknoteRatio;
        float horizontalIndent = (canvasContainerRectWidth - canvasContainerRectHeight)/2;
        float outlineIndent = (-canvasContainerRectWidth/2 + horizontalIndent);
        // Same note-span arithmetic as PositionOnBanknote. outlineCoord is the x of the point on
        // the note this marker refers to.
        float outlineCoord = outlineIndent + canvasContainerRectHeight*HorizontalProportion;

        //Высчитывание отступа, минус ширина
        float glowPosX;

        if(IndentSide == IndentSide.Right)
        {
            glowPosX = posX - thisRect.rect.width / 2;
        }
        else
        {
            // Label at -290, 100 wide, point at 0: line length 240, so the left-side line sits at
            // -290 + 50 + 240 = 0. The right side uses the label's left edge.
            glowPosX = posX + thisRect.rect.width / 2 + Math.Abs(posX - outlineCoord) -50 ;
        }

        #endregion

        LineGo.transform.localPosition = new Vector3(glowPosX, posY);
        //Подбор длины под интервал слова
        RectTransform lineRt = (RectTransform)LineGo.transform;
        lineRt.sizeDelta = new Vector2(Math.Abs(posX - outlineCoord) - 50, lineRt.sizeDelta.y);
        RawImage glowImage = LineGo.GetComponent<RawImage>();
        //Цвет свечения - половина алоа текстовой подложки под знак
        RawImage wordBackground = transform.GetChild(0).GetComponent<RawImage>();
        // The first child must carry a RawImage. The line takes its colour at half alpha.
        glowImage.color = new Color(wordBackground.color.r, wordBackground.color.g, wordBackground.color.b, wordBackground.color.a/2);
    }
}
