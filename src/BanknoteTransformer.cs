using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Раскладывает изображения знака по их параметрам из базы и ведёт демонстрацию вида знака:
/// на ощупь — движение пальчика (TouchSignDemonstration), на просвет и при наклоне — переход
/// от res1 к res2 по наклону устройства или по времени, под лупой — лупа за касанием.
/// </summary>
public class BanknoteTransformer : MonoBehaviour
{
    /// <summary>
    /// Знак на ощупь неподвижен (режим действия): касание вибрирует.
    /// </summary>
    public bool IsImageStatic;
    public float TouchSignImageSize = 1;
    public float TouchSignBorderSize = 1;
    public float TouchSignFingerScale = 1;
    /// <summary>
    /// Положение пальчика от -1 до 1.
    /// </summary>
    public float TouchSignFingerPosition;

    /// <summary>
    /// Область, в которой раскладываются изображения знака.
    /// </summary>
    public RectTransform SignView;
    /// <summary>
    /// Демонстрация жеста пальца, видна только у знака на ощупь.
    /// </summary>
    public GameObject TouchDemonstration;
    public AccelerometerInput AccelerometerInput;
    /// <summary>
    /// Длительность одного прохода демонстрации, с.
    /// </summary>
    public float DemonstrationTime = 2;

    /// <summary>
    /// Показывать слой рельефа (layer > 0) знака на ощупь.
    /// </summary>
    public bool IsReliefShown;
    /// <summary>
    /// Множитель масштаба всех изображений из настроек.
    /// </summary>
    public float ScaleValue = 1;

    private SignInfoResult sign;
    private List<SignResource> resources = new List<SignResource>();
    /// <summary>
    /// Изображения в порядке resources (res1, res2, ...).
    /// </summary>
    private readonly List<RawImage> images = new List<RawImage>();

    /// <summary>
    /// Создаёт изображения знака; изображение с большим layer создаётся позже и рисуется поверх.
    /// </summary>
    public void Init(SignInfoResult signInfo)
    {
        sign = signInfo;
        foreach (var image in images)
        {
            Destroy(image.gameObject);
        }
        resources = sign.NotNullSignResources;
        var created = new RawImage[resources.Count];
        foreach (int i in Enumerable.Range(0, resources.Count).OrderBy(i => resources[i].GetLayer()))
        {
            var imageObject = new GameObject("Res" + (i + 1), typeof(RectTransform));
            imageObject.transform.SetParent(SignView, false);
            created[i] = imageObject.AddComponent<RawImage>();
            created[i].texture = TextureManager.GetTexture(resources[i].res_path);
        }
        images.Clear();
        images.AddRange(created);
        TouchDemonstration.SetActive(sign.SignType == SignType.Touch);
        LayOut();
    }

    /// <summary>
    /// Положение, размер, опорная точка, поворот и масштаб × ScaleValue каждого изображения.
    /// </summary>
    public void LayOut()
    {
        for (int i = 0; i < images.Count; i++)
        {
            SignResource resource = resources[i];
            RectTransform rectTransform = images[i].GetComponent<RectTransform>();
            rectTransform.pivot = resource.GetPivot();
            rectTransform.anchoredPosition = resource.GetPosition();
            rectTransform.sizeDelta = resource.GetSize();
            rectTransform.localRotation = resource.GetRotation();
            rectTransform.localScale = (images[i] == Loupe ? sign.GetLoupeScale() : resource.GetScale()) * ScaleValue;
            images[i].gameObject.SetActive(sign.SignType != SignType.Touch || resource.GetLayer() == 0 || IsReliefShown);
        }
    }

    /// <summary>
    /// Лупа — второе изображение знака под лупой (res2, увеличенный вид).
    /// </summary>
    private RawImage Loupe
    {
        get { return sign.SignType == SignType.Loupe && images.Count > 1 ? images[1] : null; }
    }

    void Update()
    {
        if (sign == null) return;

        bool isAction = DataTransferer.IsActionActivated;
        // 0 → 1 → 0 over two passes of the demonstration.
        float phase = Mathf.PingPong(Time.time / DemonstrationTime, 1);
        AccelerometerInput.IsPlay = isAction && (sign.SignType == SignType.Incline || sign.SignType == SignType.Lumen);

        switch (sign.SignType)
        {
            case SignType.Touch:
                IsImageStatic = isAction;
                if (!isAction)
                {
                    // The finger sweeps from one end to the other and presses hardest in the middle.
                    float press = Mathf.Sin(phase * Mathf.PI);
                    TouchSignFingerPosition = phase * 2 - 1;
                    TouchSignFingerScale = 1 - 0.2f * press;
                    TouchSignImageSize = 0.9f + 0.1f * press;
                    TouchSignBorderSize = TouchSignImageSize;
                }
                break;
            case SignType.Incline:
            case SignType.Lumen:
                Blend(isAction ? GetTiltBlend() : phase);
                break;
            case SignType.Loupe:
                MoveLoupe(isAction);
                break;
        }
    }

    /// <summary>
    /// Доля res2: наклон, отнесённый к sign_view_rotate_angle, не больше 1.
    /// </summary>
    private float GetTiltBlend()
    {
        float angle = Mathf.Max(Mathf.Abs(AccelerometerInput.AveregeRotX), Mathf.Abs(AccelerometerInput.AveregeRotY));
        return Mathf.Clamp01(angle / (sign.sign_view_rotate_angle ?? 45f));
    }

    private void Blend(float value)
    {
        images[0].color = new Color(1, 1, 1, 1 - value);
        if (images.Count > 1)
        {
            images[1].color = new Color(1, 1, 1, value);
        }
    }

    /// <summary>
    /// В режиме действия лупа идёт за касанием, иначе по кругу; в пределах move_min/move_max.
    /// </summary>
    private void MoveLoupe(bool isAction)
    {
        RawImage loupe = Loupe;
        if (loupe == null) return;
        SignResource resource = resources[1];
        var min = new Vector2(resource.move_min_x ?? 0, resource.move_min_y ?? 0);
        var max = new Vector2(resource.move_max_x ?? 0, resource.move_max_y ?? 0);

        Vector2 position;
        if (isAction)
        {
            if (Input.touchCount == 0) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(SignView, Input.GetTouch(0).position, null, out position);
        }
        else
        {
            float angle = Time.time / DemonstrationTime * Mathf.PI;
            position = (min + max) / 2 + new Vector2(Mathf.Cos(angle) * (max.x - min.x), Mathf.Sin(angle) * (max.y - min.y)) / 2;
        }
        loupe.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y));
    }
}
