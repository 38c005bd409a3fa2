using UnityEngine;

/// <summary>
/// Resizes every frame against the parent minus Margin on each side. AspectRatio is height / width
/// wherever only one side is derived.
/// </summary>
public class SmartFit : MonoBehaviour
{
    /// <summary>
    /// Автоподгонять ли на всю высоту экрана
    /// </summary>
    public bool FillHeight;

    /// <summary>
    /// Автоподгонять ли на всю ширину экрана
    /// </summary>
    public bool FillWidth;

    /// <summary>
    /// Отступ от границы экрана
    /// </summary>
    public float Margin;

    /// <summary>
    /// Соотношение сторон
    /// </summary>
    public float AspectRatio = 1;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        //Высчитываем размеры родителя
        RectTransform parentRect = (RectTransform) transform.parent.transform;
        float parentRectHeight = parentRect.rect.height;
        float parentRectWidth = parentRect.rect.width;

        RectTransform thisRect = (RectTransform) transform;
        float width = FillWidth ? (parentRectWidth - Margin*2) : thisRect.sizeDelta.x;
        float height = FillHeight ? (parentRectHeight - Margin*2) : thisRect.sizeDelta.y;

        //0 - не подгонять по аспекту
        if (FillHeight && FillWidth)
        {
            thisRect.sizeDelta = new Vector2(width, height);

            return;
        }

        if (FillHeight && !FillWidth)
        {
            // Height 600 and AspectRatio 2 give width 300.
            thisRect.sizeDelta = new Vector2(height/AspectRatio, height);

            return;
        }

        if (!FillHeight && FillWidth)
        {
            thisRect.sizeDelta = new Vector2(width, width*AspectRatio);

            return;
        }

        // With neither fill flag the current size is the source. A ratio of 1 or more keeps the
        // height and derives the width. Below 1 it keeps the width. At 0 the size is left as is.
        if (AspectRatio >= 1)
        {
            thisRect.sizeDelta = new Vector2(height/AspectRatio, height);

            return;
        }

        if (AspectRatio < 1 && AspectRatio != 0)
        {
            thisRect.sizeDelta = new Vector2(width, width*AspectRatio);

            return;
        }

        if (AspectRatio == 0)
        {
            thisRect.sizeDelta = new Vector2(width, height);

            return;
        }
    }
}
