/*
 * Watches mouse-button presses on the all-signs screen. After a press and release at different
 * points, it locks Screen.orientation to the device's current landscape side, or to portrait
 * otherwise. It then measures the swipe along the device's axes. Start allows every orientation
 * except upside-down portrait.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeRotator : MonoBehaviour
{
    private AllSignsScene _allSignsSceneScript;
    private Vector3 _startPosition = Vector3.zero;
    private Vector3 _endPosition = Vector3.zero;

    // Use this for initialization
    private void Start()
    {
        // The AllSignsScene script is taken from the object three parents up, so this depends on
        // that hierarchy depth.
        _allSignsSceneScript = transform.parent.parent.parent.GetComponent<AllSignsScene>();

        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToPortrait = Screen.autorotateToLandscapeLeft =
            Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    // Update is called once per frame
    private void Update()
    {
        // Face-up, face-down and unknown poses give no usable orientation, so input is ignored
        // until the device is tilted.
        if (
            Input.deviceOrientation == DeviceOrientation.FaceDown ||
            Input.deviceOrientation == DeviceOrientation.FaceUp ||
            Input.deviceOrientation == DeviceOrientation.Unknown
            )
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            _startPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            _endPosition = Input.mousePosition;
        }

        // A swipe is complete only when both points were recorded and differ; while a press is
        // still held, _endPosition stays at zero.
        if (_startPosition != _endPosition && _startPosition != Vector3.zero && _endPosition != Vector3.zero)
        {
            //Рассчитываем направление движу, не глядя на ориентацию
            float xDelta = _endPosition.x - _startPosition.x;
            float yDelta = _endPosition.y - _startPosition.y;

            switch (Input.deviceOrientation)
            {
                case DeviceOrientation.LandscapeLeft:
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                    break;
                case DeviceOrientation.LandscapeRight:
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                    break;
                default:
                    Screen.orientation = ScreenOrientation.Portrait;
                    break;
            }

            bool isLandscape = Input.deviceOrientation == DeviceOrientation.LandscapeLeft ||
                               Input.deviceOrientation == DeviceOrientation.LandscapeRight;

            float width = isLandscape ? Screen.width : Screen.height;
            float height = isLandscape ? Screen.height : Screen.width;

            // Outside landscape, the two deltas and Screen.width and Screen.height swap roles
            // before the test below.
            float xProp = isLandscape ? xDelta : yDelta;
            float yProp = isLandscape ? yDelta : xDelta;

            if (Mathf.Abs(yProp) < Mathf.Abs(height/2) && Mathf.Abs(xProp) >= Mathf.Abs(width/4))
            {
            }

            // Resets both points, so the next swipe needs a fresh press and release.
            _startPosition = _endPosition = Vector3.zero;
        }
    }
}
