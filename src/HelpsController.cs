using Assets.Resources.StringResources;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Подсказка экрана знака: текст о действии с видом знака и изображения знака.
/// Не показывается, если PlayerPrefs "HelpsDiasbled" = 1 или её скрыли кнопкой Hide.
/// </summary>
public class HelpsController : MonoBehaviour
{
    /// <summary>
    /// GameObject HelpImages. Область для изображений знака.
    /// </summary>
    public GameObject HelpImages;
    /// <summary>
    /// Текст подсказки.
    /// </summary>
    public Text InfoText;

    /// <summary>
    /// Знак, о котором подсказка.
    /// </summary>
    public SignInfoResult Sign { get; set; }

    private bool isHidden;

    /// <summary>
    /// Показывает подсказку и вписывает изображения знака в HelpImages (по её текущему размеру).
    /// </summary>
    public void InitHelpImages()
    {
        bool isShown = !isHidden && PlayerPrefs.GetInt("HelpsDiasbled") != 1;
        gameObject.SetActive(isShown);
        if (!isShown) return;

        InfoText.text = StringResourcesHelper.GetResource(GetActionHelp(Sign.SignType));

        for (int i = HelpImages.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(HelpImages.transform.GetChild(i).gameObject);
        }

        // The AspectRatioFitter sizes HelpImages from its height, so the images share a box of
        // height × (height · aspectRatio), one cell each, side by side.
        var resources = Sign.NotNullSignResources;
        float height = HelpImages.GetComponent<RectTransform>().rect.height;
        float width = height * HelpImages.GetComponent<AspectRatioFitter>().aspectRatio;
        float cellWidth = width / resources.Count;
        for (int i = 0; i < resources.Count; i++)
        {
            var imageObject = new GameObject("Image" + (i + 1), typeof(RectTransform));
            imageObject.transform.SetParent(HelpImages.transform, false);
            imageObject.AddComponent<RawImage>().texture = TextureManager.GetTexture(resources[i].res_path);

            Vector2 size = resources[i].GetSize();
            float scale = Mathf.Min(cellWidth / size.x, height / size.y);
            RectTransform rectTransform = imageObject.GetComponent<RectTransform>();
            rectTransform.sizeDelta = size * scale;
            rectTransform.anchoredPosition = new Vector2(cellWidth * (i + 0.5f) - width / 2, 0);
        }
    }

    private static StringResources GetActionHelp(SignType signType)
    {
        switch (signType)
        {
            case SignType.Lumen: return StringResources.LumenSignActionHelp;
            case SignType.Loupe: return StringResources.LoupeSignActionHelp;
            case SignType.Incline: return StringResources.InclineSignActionHelp;
            case SignType.Touch: return StringResources.TouchSignActionHelp;
        }
        return StringResources.NULL;
    }

    /// <summary>
    /// Закрывает подсказку до ухода с экрана.
    /// </summary>
    public void Hide()
    {
        isHidden = true;
        gameObject.SetActive(false);
    }
}
