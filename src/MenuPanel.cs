using UnityEngine;

/// <summary>
/// The top panel of a screen: its height follows the screen orientation.
/// </summary>
public class MenuPanel : MonoBehaviour
{
    public float PortraitHeight = 200;
    public float LandscapeHeight = 150;

    public void UpdateOrientation(ScreenOrientation orientation)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        bool isPortrait = orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, isPortrait ? PortraitHeight : LandscapeHeight);
    }
}
