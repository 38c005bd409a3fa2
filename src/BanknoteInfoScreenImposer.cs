/*
 * Unlocks all four autorotation orientations on start. Whenever Screen.orientation changes, it
 * tells the MenuPanel component to update for the new orientation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BanknoteInfoScreenImposer:MonoBehaviour
{
    /// <summary>
    /// Nullable, so the first Update compares against null and always forwards the initial
    /// orientation.
    /// </summary>
    private ScreenOrientation? currentScreenOrientation;
    public GameObject MenuPanel;
    public BanknoteInfoScreen BanknoteInfoScreen;

    // Use this for initialization
    void Start()
    {
        Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft =
            Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    // Update is called once per frame
    void Update()
    {
        ScreenOrientation screenOrientation = Screen.orientation;
        if (screenOrientation == currentScreenOrientation)
        {
            return;
        }

        currentScreenOrientation = screenOrientation;

        MenuPanel.GetComponent<MenuPanel>().UpdateOrientation(screenOrientation);
    }

}
