using UnityEngine;

/// <summary>
/// Класс для отрисовки демонстрации жеста пальца.
/// Реагирует на бул от Банкноточного трансформера.
/// </summary>
public class TouchSignDemonstration : MonoBehaviour {
    /// <summary>
    /// Ссылка на Банкнотоный трансформер.
    /// </summary>
    [Tooltip("Ссылка на Банкнотоный трансформер.")]
    public BanknoteTransformer BanknoteTransformer;
    /// <summary>
    /// Ссылка на gameObject с бортиком вокруг области знака.
    /// </summary>
    [Tooltip("Ссылка на gameObject с бортиком вокруг области знака.")]
    public GameObject Border;
    /// <summary>
    /// Ссылка на gameObject с сигвеном.
    /// </summary>
    [Tooltip("Ссылка на gameObject с сигвеном.")]
    public GameObject Image;
    /// <summary>
    /// Ссылка на gameObject пальчиком.
    /// </summary>
    [Tooltip("Ссылка на gameObject пальчиком.")]
    public GameObject Hand;
    /// <summary>
    /// Смещение пальчика.
    /// </summary>
    [Tooltip("Смещение пальчика.")]
    public bool HandMoveHorisontal = false;
    /// <summary>
    /// Размер бордера на экране.
    /// </summary>
    [Tooltip("Размер бордера на экране.")]
    public float BorderMaxSize = 355;
    /// <summary>
    /// Размер image на экране.
    /// </summary>
    [Tooltip("Размер image на экране.")]
    public float ImageMaxSize = 350;
    /// <summary>
    /// Ширина пальчика на экране.
    /// </summary>
    [Tooltip("Ширина пальчика на экране.")]
    public float HandWidth;
    /// <summary>
    /// Высота пальчика на экране.
    /// </summary>
    [Tooltip("Высота пальчика на экране.")]
    public float HandHeight;
    /// <summary>
    /// Максимальное смещение пальчика.
    /// </summary>
    [Tooltip("Максимальное смещение пальчика.")]
    public float HandMaxMoveValue = 130;

	// Update is called once per frame
	void Update () {
        // With no transformer assigned, the demonstration stays in its current state.
        if (BanknoteTransformer == null) return;

        // A static image shows the image and border at full size with no hand, and returns before
        // any scaling.
        if (BanknoteTransformer.IsImageStatic)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(ImageMaxSize, ImageMaxSize);
            Border.GetComponent<RectTransform>().sizeDelta = new Vector2(BorderMaxSize, BorderMaxSize);

            // выключаем пальчик.
            if (Hand.activeSelf)
            {
                Hand.SetActive(false);
            }
            return;
        }
        else
        {
            // Включаем пальчик
            if (!Hand.activeSelf)
            {
                Hand.SetActive(true);
            }
        }

        // TouchSign values are scale factors; for example 0.5 with ImageMaxSize 350 gives a 175 by
        // 175 image.
        Image.GetComponent<RectTransform>().sizeDelta = new Vector2(ImageMaxSize * BanknoteTransformer.TouchSignImageSize, ImageMaxSize * BanknoteTransformer.TouchSignImageSize);
        Border.GetComponent<RectTransform>().sizeDelta = new Vector2(BorderMaxSize * BanknoteTransformer.TouchSignBorderSize, BorderMaxSize * BanknoteTransformer.TouchSignBorderSize);

        // The hand is scaled uniformly from its base size HandWidth by HandHeight.
        Hand.GetComponent<RectTransform>().sizeDelta = new Vector2(BanknoteTransformer.TouchSignFingerScale * HandWidth, BanknoteTransformer.TouchSignFingerScale * HandHeight);
        // TouchSignFingerPosition is multiplied by HandMaxMoveValue; for example 0.5 with 130
        // gives an offset of 65 along one axis only.
        if (HandMoveHorisontal)
        {
            Hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(HandMaxMoveValue * BanknoteTransformer.TouchSignFingerPosition, 0);
        }
        else
        {
            Hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, HandMaxMoveValue * BanknoteTransformer.TouchSignFingerPosition);
        }
    }

    /// <summary>
    /// Обарботчик сигнала от EventTrigger'а активного поля в 2д анимации.
    /// </summary>
    public void OnPointerDown()
    {
        // Vibrates only when the image is static; the animated state gives no haptic feedback.
        if (BanknoteTransformer.IsImageStatic)
        {
            Handheld.Vibrate();
        }
    }
}
