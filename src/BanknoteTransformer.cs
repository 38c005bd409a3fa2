using UnityEngine;

public class BanknoteTransformer : MonoBehaviour
{
    public bool IsImageStatic;
    public float TouchSignImageSize;
    public float TouchSignBorderSize;
    public float TouchSignFingerScale;
    public float TouchSignFingerPosition;
}
