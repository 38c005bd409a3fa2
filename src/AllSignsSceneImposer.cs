/*
 * Lays out the banknote viewer for portrait or landscape. Each frame it compares the orientation,
 * or an inspector-set value when IsDebug is on, with the last one applied. Only on a change does
 * it resize the right panel, set the banknote aspect, rotate and scale both side images, update
 * the menu panel and reposition every sign marker. Start keeps the screen awake and allows
 * rotation to all four orientations.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This class is implementing configuration the AllSigns scene.
/// Determines the portrait or landscape orientation,and set the padding to the right sign buttons.
/// </summary>
public class AllSignsSceneImposer : MonoBehaviour
{
    /// <summary>
    /// Some UI-Objects.
    /// </summary>
    public GameObject CanvasSignTypesOnRight;
    public GameObject SignButtons;
    public GameObject CanvasTouchContent;
    public GameObject FrontImage;
    public GameObject ReverseImage;
    public GameObject BanknoteCanvas;
    public GameObject MenuPanel;
    public GameObject RotateIcon;
    /// <summary>
    /// Last orientation applied. It starts as null, so the first Update always lays out the scene.
    /// </summary>
    ScreenOrientation? currentScreenOrientation = null;
    /// <summary>
    /// Read only when IsDebug is set, and cast to ScreenOrientation in place of the real
    /// orientation.
    /// </summary>
    public int DeviceScreenOrientation;
    public bool IsDebug;

    /// <summary>
    /// Sets the screen property.
    /// </summary>
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    /// <summary>
    /// Set the portrait-position for the right sign buttons.
    /// </summary>
    void SetVerticalOrientation()
    {
        // A 330-wide panel and an aspect of 1/2.25 (about 0.444) make the banknote area tall. The
        // side images turn by -90 degrees and scale by 0.444444, about 1/2.25, so a wide picture
        // fits that tall area; the reverse is also flipped 180 degrees about X.
        CanvasSignTypesOnRight.GetComponent<RectTransform>().sizeDelta = new Vector2(330, 0);
        BanknoteCanvas.GetComponent<AspectRatioFitter>().aspectRatio = 1f / 2.25f;
        // A back-side view is put back into its portrait pose, since the animation state played
        // earlier belonged to the other layout.
        if (DataTransferer.TransferObject.Side == "2")
        {
            BanknoteCanvas.GetComponent<Animator>().Play("OnRVertical");
        }
        FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -90);
        FrontImage.GetComponent<RectTransform>().localScale = new Vector3(0.444444f, 0.444444f, 1);

        ReverseImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(180, 0, -90);
        ReverseImage.GetComponent<RectTransform>().localScale = new Vector3(0.444444f, 0.444444f, 1);

        RotateIcon.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
        // The right offset keeps the touch area clear of the side panel. Only x changes and y is
        // kept.
        CanvasTouchContent.GetComponent<RectTransform>().offsetMax = new Vector2(-433f, CanvasTouchContent.GetComponent<RectTransform>().offsetMax.y);
    }

    /// <summary>
    /// Set the landscape-position for the right sign buttons.
    /// </summary>
    void SetHorisontalOrientation()
    {
        // Landscape uses a 290-wide panel and an aspect of 2.25, with the images unrotated at full
        // scale, the reverse mirrored about Y and a right offset of 400.
        CanvasSignTypesOnRight.GetComponent<RectTransform>().sizeDelta = new Vector2(290, 0);
        BanknoteCanvas.GetComponent<AspectRatioFitter>().aspectRatio = 2.25f;
        if (DataTransferer.TransferObject.Side == "2")
        {
            BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
        }
        FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
        FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        ReverseImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 180, 0);
        ReverseImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        RotateIcon.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
        CanvasTouchContent.GetComponent<RectTransform>().offsetMax = new Vector2(-400f, CanvasTouchContent.GetComponent<RectTransform>().offsetMax.y);
    }

    void Update()
    {
        ScreenOrientation orientation = (ScreenOrientation)(IsDebug ? DeviceScreenOrientation : (int)Screen.orientation);
        if (orientation == currentScreenOrientation)
        {
            return;
        }
        currentScreenOrientation = orientation;
        // Any landscape value takes the horizontal layout. Portrait, upside-down and every other
        // value fall to the vertical one.
        if (
            orientation == ScreenOrientation.LandscapeLeft ||
            orientation == ScreenOrientation.Landscape ||
            orientation == ScreenOrientation.LandscapeRight)
        {
            this.SetHorisontalOrientation();
        }
        else
        {
            this.SetVerticalOrientation();
        }
        this.MenuPanel.GetComponent<MenuPanel>().UpdateOrientation(orientation);
        // Children without a SignButton component are skipped.
        for (int i = 0; i < SignButtons.transform.childCount; i++)
        {
            SignButton signButton = SignButtons.transform.GetChild(i).GetComponent<SignButton>();
            if (signButton == null) { continue; }
            signButton.SetPivot(orientation);
        }
    }
}
