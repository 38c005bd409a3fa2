/*
 * Handles touch gestures on a zoomable banknote image from one coroutine loop. Two fingers
 * pinch-scale it between MinScale and MaxScale. While it is zoomed past 1.1, one finger pans it,
 * and a new touch waits briefly to tell a single tap from a double tap. A single tap alternates
 * the sign markers' fade clips, and a double tap resets the view. Crossing the 1.1 scale threshold
 * plays the animations of the surrounding canvases, and two flags record which clips were last
 * played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PinchZoom : MonoBehaviour {
    /// <summary>
    /// Scale change per pixel of change in pinch distance. With 0.001, fingers moving 200 px
    /// further apart raise the scale by 0.2.
    /// </summary>
    public float ZoomSpeed = 0.001f;
    public float MinScale = 0.3f;
    public float MaxScale = 3;

    public Canvas ModificationsCanvas;

    float doubleClickTimeLimit = .25f;
    /// <summary>
    /// True from HideAlmostAll until UnhideAlmostAll. It guards both methods, so each set of
    /// animations plays once per threshold crossing.
    /// </summary>
    bool _isAllHidden;
    /// <summary>
    /// True right after the markers' FadeOut clip was played and false after FadeIn. SingleClick
    /// uses it to alternate the two clips.
    /// </summary>
    bool _isButtonOnBanknoteVisible;

    bool _isOneTouch;
    bool _isDoubleTouch;

    float currentScale;
    // Use this for initialization
    void Start () {
        StartCoroutine(InputListener());
    }

    IEnumerator InputListener()
    {
        while (enabled)
        {
            currentScale = transform.GetComponent<RectTransform>().localScale.x;

            // With no fingers down and scale below 1.1, the image snaps back to the centre, so a
            // barely zoomed image cannot stay offset.
            if (Input.touchCount == 0 && currentScale < 1.1)
            {
                transform.localPosition = Vector3.zero;

            }

            if (Input.touchCount == 2)
            {
                Rescale();
            }
            else
            {
                // Panning and tap detection need exactly one finger and a zoom above 1.1; at lower
                // scales single touches are ignored.
                if (Input.touchCount == 1 && currentScale > 1.1)
                {
                    Move();

                    if (Input.touchCount == 1)
                    {
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            // Yielding the nested coroutine suspends this loop until the tap is
                            // classified, so no panning or scaling happens during that wait.
                            yield return ClickEvent();
                        }
                    }
                }
            }

            yield return null;
        }
    }

    IEnumerator ClickEvent()
    {
        //wait for maybe a double tap

        yield return new WaitForEndOfFrame();

        float count = 0f;
        // Accumulates frame time up to doubleClickTimeLimit (0.25 s). A new touch in that window
        // with tapCount 2 counts as a double tap and ends the coroutine; otherwise SingleClick
        // runs when the window closes.
        while (count < doubleClickTimeLimit)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (Input.GetTouch(0).tapCount == 2)
                    {
                        DoubleClick();
                        yield break;
                    }
                }
            }
            count += Time.deltaTime;
            yield return null;
        }
        SingleClick();
    }

    void SingleClick()
    {
        Debug.Log("Single Click. TC = " + Input.touchCount);

        // A tap toggles the markers only once the finger is lifted; if a finger is still down
        // after the wait, nothing happens.
        if (Input.touchCount == 0)
        {
            if (_isButtonOnBanknoteVisible)
            {
                transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeIn");
                _isButtonOnBanknoteVisible = false;
            }
            else
            {
                transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeOut");
                _isButtonOnBanknoteVisible = true;
            }
        }
    }

    void DoubleClick()
    {
        Debug.Log("Double Click");
        
        ReturnToDefaults();
    }

    void HideAlmostAll()
    {
        // Runs only on the first pass above 1.1. It also sets _isButtonOnBanknoteVisible, so
        // UnhideAlmostAll later replays the markers' FadeIn.
        if (_isAllHidden == false)
        {
            ModificationsCanvas.GetComponent<Animator>().Play("Modifications Canvas BgFadeOut Animation");
            transform.Find("Canvas [Sign buttons]").GetComponent<Animator>().Play("FadeIn");
            transform.Find("Canvas [Loupe]").GetComponent<Animator>().Play("FadeIn");
            transform.Find("Canvas [Rotate]").GetComponent<Animator>().Play("FadeIn");
            transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeOut");

            _isButtonOnBanknoteVisible = true;

            _isAllHidden = true;
        }
    }

    void UnhideAlmostAll()
    {
        if (_isAllHidden == true)
        {
            ModificationsCanvas.GetComponent<Animator>().Play("Modifications Canvas BgFadeIn Animation");
            transform.Find("Canvas [Sign buttons]").GetComponent<Animator>().Play("FadeOut");
            transform.Find("Canvas [Loupe]").GetComponent<Animator>().Play("FadeOut");
            transform.Find("Canvas [Rotate]").GetComponent<Animator>().Play("FadeOut");
            _isAllHidden = false;

            if (_isButtonOnBanknoteVisible)
            {
                transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeIn");
                _isButtonOnBanknoteVisible = false;
            }
        }
    }

    void Rescale()
    {
        _isDoubleTouch = true;

        // Store both touches.
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        // Find the position in the previous frame of each touch.
        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        // Find the magnitude of the vector (the distance) between the touches in each frame.
        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        // Find the difference in the distances between each frame.
        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

        // Positive when the fingers move together, which lowers the scale. Example: currentScale 1
        // and a distance going from 300 to 400 px give a diff of -100 and a scale of 1.1, which is
        // then clamped to the MinScale to MaxScale range.
        float scale = currentScale - deltaMagnitudeDiff * ZoomSpeed;
        if(scale < MinScale)
        {
            scale = MinScale;
        }

        if (scale > MaxScale)
        {
            scale = MaxScale;
        }

        transform.localScale = new Vector3(scale, scale);

        var childrens = new List<GameObject>();
        foreach (Transform child in transform.Find("Canvas [Signs on banknote]").transform) childrens.Add(child.gameObject);
        // Markers get 1.3 divided by the zoom, so they keep their on-screen size. At scale 2 each
        // child gets 0.65, and at scale 1 it gets 1.3, the value ReturnToDefaults uses.
        childrens.ForEach(child => child.transform.localScale = new Vector3(0.3f / scale + 1 /scale, 0.3f / scale + 1 /scale));
        

        if (scale > 1.1)
        {
            HideAlmostAll();
        }
        else
        {
            UnhideAlmostAll();
        }
    }

    void Move()
    {
        Debug.Log("Move");
        Touch touchZero = Input.GetTouch(0);

        // Find the position in the previous frame of each touch.
        Vector2 touchZeroPos = touchZero.position;
        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 diff = touchZeroPos - touchZeroPrevPos;

        // The step applies only if the new position stays within half the screen size times
        // currentScale on both axes. A step past any bound is dropped whole, not clamped.
        if (this.transform.localPosition.x + diff.x < Screen.width * 0.5 * currentScale)
            if (this.transform.localPosition.x + diff.x > -Screen.width * 0.5 * currentScale)
                if (this.transform.localPosition.y + diff.y < Screen.height * 0.5 * currentScale)
                    if (this.transform.localPosition.y + diff.y > -Screen.height * 0.5 * currentScale)
                    {
                        this.transform.localPosition = (Vector2)this.transform.localPosition + diff;

                        _isOneTouch = true;
                        _isDoubleTouch = false;
                    }
        
        if(Input.touchCount == 0)
        {
            Debug.Log("11");
        }
    }

    /// <summary>
    /// Centre, scale 1 (the markers' size for it, as Rescale sets it) and a centred pivot, then the
    /// surrounding UI is shown again.
    /// </summary>
    void ReturnToDefaults()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        foreach (Transform child in transform.Find("Canvas [Signs on banknote]").transform) child.localScale = new Vector3(1.3f, 1.3f);
        transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        UnhideAlmostAll();
    }
}
