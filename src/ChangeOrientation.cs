/*
 * Forces the screen to the orientation set in the inspector at startup.
 */
using UnityEngine;

public class ChangeOrientation : MonoBehaviour
{
    [Tooltip("")]
    public ScreenOrientation ScreenOrientation;

    public void Start()
    {
        Screen.orientation = ScreenOrientation;
    }
}
