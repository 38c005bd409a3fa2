/*
 * A sign button that stores its sign_id in DataTransferer when clicked, clears the action and
 * description flags and opens SignInfoScreen. It also re-anchors itself for whatever orientation
 * is passed to SetPivot.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using ScreenOrientation = UnityEngine.ScreenOrientation;

/// <summary>
/// Кнопка знака
/// </summary>
public class SignButton : MonoBehaviour
{
    /// <summary>
    /// ИД знака
    /// </summary>
    public long sign_id;

    /// <summary>
    /// Якорь вертикального порядка. 0 - вверху, 1 - внизу
    /// </summary>
    public float PivotX;

    /// <summary>
    /// Якорь вертикального порядка. 0 - слева, 1 - справа
    /// </summary>
    public float PivotY;

    /// <summary>
    /// Нажатие на кнопку
    /// </summary>
    public void OnSignButtonClick()
    {
        DataTransferer.SignInfoObject = sign_id;
        DataTransferer.IsActionActivated = false;
        DataTransferer.IsDescriptionActivated = false;

        SceneManager.LoadScene("SignInfoScreen");
    }

    public void SetVerticalPivot()
    {
        RectTransform thisRect = GetComponent<RectTransform>();
        // In portrait the two values swap roles and PivotX is mirrored. Example: PivotX 0.2 and
        // PivotY 0.7 anchor at (0.7, 0.8), where landscape uses (0.2, 0.7).
        thisRect.anchorMin = new Vector2(PivotY, 1 - PivotX);
        thisRect.anchorMax = new Vector2(PivotY, 1 - PivotX);
    }

    public void SetHorisontalPivot()
    {
        RectTransform thisRect = GetComponent<RectTransform>();
        thisRect.anchorMin = new Vector2(PivotX, PivotY);
        thisRect.anchorMax = new Vector2(PivotX, PivotY);
    }

    public void SetPivot(ScreenOrientation screenOrientation)
    {
        // Only the two landscape values get the landscape anchors; every other value, including
        // auto-rotation, gets the portrait ones.
        switch (screenOrientation)
        {
            case ScreenOrientation.LandscapeRight:
            case ScreenOrientation.LandscapeLeft:
                SetHorisontalPivot();
                break;
            default:
                SetVerticalPivot();
                break;
        }
    }
}
