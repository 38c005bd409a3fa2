/*
 * Switches the first scene between a portrait layout object and a landscape one. Start enables
 * autorotation to every orientation. Update activates exactly one of the two objects whenever the
 * observed orientation changes.
 */
using UnityEngine;

public class FirstSceneImposer : MonoBehaviour
{
    public GameObject VerticalOrientation;
    public GameObject HorisontalOrientation;

    public bool IsDebug;

    public int CurrentOrientation;

    /// <summary>
    /// Starts at the enum's zero value. If the first observed orientation equals it, no layout is
    /// applied until the orientation changes.
    /// </summary>
    private ScreenOrientation currentScreenOrientation;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft =
            Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    private void SetVerticalOrientation()
    {
        VerticalOrientation.gameObject.SetActive(true);
        HorisontalOrientation.gameObject.SetActive(false);
    }

    private void SetHorisontalOrientation()
    {
        VerticalOrientation.gameObject.SetActive(false);
        HorisontalOrientation.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // With IsDebug set, the inspector integer CurrentOrientation is cast to ScreenOrientation
        // instead of reading the device, so both layouts can be tried in the editor.
        ScreenOrientation screenOrientation = (ScreenOrientation)(IsDebug ? CurrentOrientation : (int)Screen.orientation);

        if (screenOrientation == currentScreenOrientation)
        {
            return;
        }

        currentScreenOrientation = screenOrientation;


        if (screenOrientation == ScreenOrientation.Portrait || screenOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            SetVerticalOrientation();
        }
        else
        {
            SetHorisontalOrientation();
        }
    }
}
