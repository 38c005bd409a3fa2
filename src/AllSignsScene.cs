/*
 * Drives the screen that shows one banknote modification and its authenticity signs. It loads the
 * banknote for the nominal, modification, side and light held in DataTransferer.TransferObject,
 * fills the title and both side images, and builds round sign markers for the selected sign type
 * on the visible side. That shared transfer object is the scene's state: the rotate, swipe and
 * sign-type handlers read and write Side and SelectedSignType. Each change rebuilds the sign
 * markers and then restyles the four sign-type buttons. Swipes flip the banknote only when they
 * start where the user pressed the banknote image, and which swipe axis counts depends on screen
 * orientation.
 */
using Assets.Scripts;
using Assets.Scripts.Db;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Resources;
using Assets.Scenes.SignCheckHelp;
using UnityEngine.SceneManagement;

public class AllSignsScene : MonoBehaviour
{
    public Text TitleText;
    public Canvas CanvasForModificationsButtons;
    public GameObject BanknoteCanvas;
    public GameObject SignButtonsObject;
    public GameObject SignTypesOnRight;
    public GameObject FrontImage;
    public GameObject BottomImage;

    public InitColorBySignType UIColorChangeScript;
    public AllSignsSceneImposer AllSignsSceneImposer;

    /// <summary>
    /// Signs of the visible side, of every type. CreateSignsButtons fills it and
    /// UpdateSignTypesButtons reads it to decide which type buttons are enabled.
    /// </summary>
    private Sign[] _signs;
    private long[] _modifications;
    private string[] _lights;
    /// <summary>
    /// Index of TransferObject.Light within _lights, computed in LoadData.
    /// </summary>
    private int _currentLight;
    private long _modId;
    private Assets.Scripts.Db.BanknoteData _banknoteData;
    /// <summary>
    /// Screen position of the last single-finger press on the banknote image. It stays at (0, 0)
    /// until OnBanknoteImagePointerDown runs.
    /// </summary>
    private Vector2 _startTouchOnBanknoteImage;

    // Use this for initialization
    void Start () 
    {
        // Without a title reference or a nominal to load there is nothing to show, so the scene
        // stays idle and registers no swipe handlers.
        if (TitleText == null || string.IsNullOrEmpty(DataTransferer.TransferObject.Nominal)) 
        {
            return; 
        }
        LoadData();
        // Side "2" starts on the reverse, and the state name picks the portrait or landscape pose.
        // Any other Side value shows the front.
        if (DataTransferer.TransferObject.Side == "2")
        {
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                BanknoteCanvas.GetComponent<Animator>().Play("OnRVertical");
            }
            else
            {
                BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
            }
        }
        else
        {
            BanknoteCanvas.GetComponent<Animator>().Play("OnA");
        }

        // Handlers are registered only after data has loaded, and each one checks
        // IsTouchOnBanknoteImage before flipping.
        SimpleGesture.On4AxisSwipeUp(OnSwipeUp);
        SimpleGesture.On4AxisSwipeDown(OnSwipeDown);
        SimpleGesture.On4AxisSwipeLeft(OnSwipeLeft);
        SimpleGesture.On4AxisSwipeRight(OnSwipeRight);
    }

    /// <summary>
    /// Horizontal swipes flip only in landscape. A right swipe plays the reverse rotation when the
    /// front is shown and the forward rotation on the back, and OnSwipeLeft mirrors this.
    /// </summary>
    void OnSwipeRight(GestureInfoSwipe gestureInfoSwipe)
    {
        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (Screen.orientation == ScreenOrientation.Landscape ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                if (DataTransferer.TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }

                Debug.Log("========OnSwipeRight=======");
            }
        }
    }
    void OnSwipeLeft(GestureInfoSwipe gestureInfoSwipe)
    {
        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (Screen.orientation == ScreenOrientation.Landscape ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                if (DataTransferer.TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }

                Debug.Log("========OnSwipeLeft=======");
            }
        }
    }
    /// <summary>
    /// Vertical swipes flip only in portrait. A down swipe uses the reverse animation on the front
    /// and the forward one on the back, and OnSwipeUp is the mirror image.
    /// </summary>
    void OnSwipeDown(GestureInfoSwipe gestureInfoSwipe)
    {
        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (Screen.orientation == ScreenOrientation.Portrait ||
                Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                if (DataTransferer.TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }

                Debug.Log("========OnSwipeDown=======");
            }
        }
    }
    void OnSwipeUp(GestureInfoSwipe gestureInfoSwipe)
    {
        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (Screen.orientation == ScreenOrientation.Portrait ||
                Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                if (DataTransferer.TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }

                Debug.Log("========OnSwipeUp=======");
            }
        }
    }

    /// <summary>
    /// Records the press only when exactly one finger is down. With two or more fingers the
    /// previous position is kept.
    /// </summary>
    public void OnBanknoteImagePointerDown()
    {
        if (Input.touchCount == 1)
        {
            _startTouchOnBanknoteImage = Input.GetTouch(0).position;
        }
    }

    /// <summary>
    /// A swipe counts as starting on the banknote when its first position lies strictly within 5
    /// units of the recorded press on both axes. For a press at (100, 200), a start at (103, 197)
    /// passes, while (105, 200) fails because 5 is not less than 5.
    /// </summary>
    private bool IsTouchOnBanknoteImage(Vector2 position)
    {
        return System.Math.Abs(_startTouchOnBanknoteImage.x - position.x) < 5f
            && System.Math.Abs(_startTouchOnBanknoteImage.y - position.y) < 5f;
    }

    // Update is called once per frame
    void Update () 
    {
        // Escape, which is also the Android back key, returns to the first scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackCall();
        }
    }

    /// <summary>
    /// Reads the banknote for the current transfer values and caches its lights, modifications and
    /// id. It then sets the title and the front (pic_a) and reverse (pic_r) textures.
    /// </summary>
    private void LoadData()
    {
        if (string.IsNullOrEmpty(DataTransferer.TransferObject.Nominal))
        {
            return;
        }
        var tempData = DataTransferer.TransferObject;
        var bnk = BanknoteDbHelper.GetBanknoteData(
            tempData.Nominal, tempData.Modification, tempData.Side, tempData.Light);
        _lights = bnk.Lights;
        _modifications = bnk.Modifications;
        _banknoteData = bnk;
        _modId = bnk.modification_id;
        TitleText.text = bnk.modification_name;
        FrontImage.GetComponent<RawImage>().texture = TextureManager.GetTexture(bnk.pic_a);
        BottomImage.GetComponent<RawImage>().texture = TextureManager.GetTexture(bnk.pic_r);
        // Linear search for the selected light. With lights ["vl", "x"] and Light "x" the index is
        // 1; if Light is not in the list the loop never breaks and the index ends at the list
        // length, 2 here.
        _currentLight = 0;
        foreach (var light in _lights)
        {
            if (light == DataTransferer.TransferObject.Light)
                break;
            _currentLight++;
        }
        // CreateSignsButtons must run first because it fills _signs, which UpdateSignTypesButtons
        // queries.
        this.CreateSignsButtons();
        this.UpdateSignTypesButtons();
    }

    public void ClearElements(Transform gameOgjectTransform)
    {
        // Destroy takes effect at the end of the frame, so childCount stays constant during the
        // loop and indexing by i reaches every child.
        for (int i = 0; i < gameOgjectTransform.transform.childCount; i++)
        {
            Destroy(gameOgjectTransform.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Rebuilds the markers from scratch. Old markers are cleared even when there is no data,
    /// _signs is set for the visible side whatever type is selected, and markers are created only
    /// for signs of the selected type.
    /// </summary>
    private void CreateSignsButtons()
    {
        ClearElements(this.SignButtonsObject.transform);
        if (_banknoteData == null)
        {
            return;
        }
        _signs = DataTransferer.TransferObject.Side == "1" ?
            _banknoteData.SignsFront.ToArray() : _banknoteData.SignsBottom.ToArray();
        // With no type selected, the side's signs are still stored for the type buttons, but no
        // markers are created.
        if (DataTransferer.TransferObject.SelectedSignType == SignType.NULL) { return; }
        var signs = _signs.Where(o => o.SignType == DataTransferer.TransferObject.SelectedSignType).ToList();
        foreach (var sign in signs)
        {
            GameObject signButton = (GameObject)Instantiate(Resources.Load("Prefabs/AllSignsScreen/SignRoundButton"), SignButtonsObject.transform);
            SignButton SignButtonBehaviour = signButton.GetComponent<SignButton>();
            SignButtonBehaviour.sign_id = sign.Id;
            SignButtonBehaviour.PivotX = sign.Y;
            SignButtonBehaviour.PivotY = sign.X;
            // The pivot is applied for the current orientation right away, and
            // AllSignsSceneImposer reapplies it to every marker when the orientation changes.
            SignButtonBehaviour.SetPivot(Screen.orientation);

            Button btn = signButton.GetComponent<Button>();
            var color = (Color)AppResources.GetColorBySignType(DataTransferer.TransferObject.SelectedSignType);
            // The marker is tinted with the sign type's color at alpha 170/255 (about 0.67) when
            // normal or highlighted. It uses 100/255 (about 0.39) when pressed and is fully
            // transparent when disabled.
            btn.colors = new ColorBlock
            {
                normalColor = new Color(color.r, color.g, color.b, 170 / 255f),
                highlightedColor = new Color(color.r, color.g, color.b, 170 / 255f),
                pressedColor = new Color(color.r, color.g, color.b, 100 / 255f),
                disabledColor = new Color(1, 1, 1, 0),
                colorMultiplier = 1,
                fadeDuration = 0.1f,
            };
        }
    }

    /// <summary>
    /// Removes every child under CanvasForModificationsButtons and resets the cached arrays, light
    /// index and id. _banknoteData is left for LoadData to overwrite.
    /// </summary>
    private void ClearData()
    {
        var gameObjectChilders = new List<GameObject>();
        foreach (Transform child in CanvasForModificationsButtons.transform)
        {
            gameObjectChilders.Add(child.gameObject);
        }
        gameObjectChilders.ForEach(child => Destroy(child));
        _signs = null;
        _modifications = null;
        _lights = null;
        _currentLight = 0;
        _modId = 0;
    }

    /// <summary>
    /// Used when another modification is picked inside this scene. The old buttons and cached
    /// values are cleared before the data for the new TransferObject values is loaded.
    /// </summary>
    public void ReloadData()
    {
        ClearData();
        LoadData();
    }

    public void OnRotateButtonClick(GameObject objectToAnim)
    {
        OnRotateButtonClick(objectToAnim, false);
    }
    /// <summary>
    /// Flips the banknote to the other side. The animation name joins the target side (A or R), the
    /// layout (Horisontal for any landscape value, Vertical otherwise) and the optional Reverce
    /// suffix. Side toggles between "1" and "2"; any value other than "2" counts as the front and
    /// flips to "2".
    /// </summary>
    public void OnRotateButtonClick(GameObject objectToAnim, bool isReverce)
    {
        if (DataTransferer.TransferObject.Side == "2")
        {
            if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
                Screen.orientation == ScreenOrientation.Landscape ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAHorisontalReverce" : "RotateToAHorisontal");
            }
            else
            {
                objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAVerticalReverce" : "RotateToAVertical");
            }
            DataTransferer.TransferObject.Side = "1";
        }
        else
        {
            if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
                Screen.orientation == ScreenOrientation.Landscape ||
                Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRHorisontalReverce" : "RotateToRHorisontal");
            }
            else
            {
                objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRVerticalReverce" : "RotateToRVertical");
            }
            DataTransferer.TransferObject.Side = "2";
        }

        // Markers and type buttons follow the new side, because the selected type may have signs
        // on only one side.
        this.CreateSignsButtons();
        this.UpdateSignTypesButtons();
    }

    public void OnCheckBanknoteSignCall()
    {
        // GetInt yields 0 when the key was never saved, so the help scene keeps showing until the
        // flag is stored as 1.
        var notShowSignHelp = PlayerPrefs.GetInt("NotShowSignHelp");
        if (notShowSignHelp == 1)
        {
            // Orientation is forced to landscape before the check scene loads.
            Screen.orientation = ScreenOrientation.Landscape;
            SceneManager.LoadScene(SignCheckHelper.GetSignCheckSceneName());
        }
        else
        {
            SceneManager.LoadScene("SignCheckHelp");
        }
    }

    public void OnBackCall()
    {
        SceneManager.LoadScene("FirstScene");
    }

    public void OnBanknoteInfoCall()
    {
        SceneManager.LoadScene("BanknoteInfoScreen");
    }

    /// <summary>
    /// Toggles the selection: clicking the already selected type clears it to SignType.NULL, and
    /// any other type becomes selected. A null argument is ignored.
    /// </summary>
    public void OnSignTypeButtonClick(SignTypeButton signType)
    {
        if (signType == null) { return; }
        if (DataTransferer.TransferObject.SelectedSignType == signType.SignType)
            DataTransferer.TransferObject.SelectedSignType = SignType.NULL;
        else
            DataTransferer.TransferObject.SelectedSignType = signType.SignType;
        // Type buttons are restyled from the _signs of the last build, which still matches because
        // the side has not changed.
        this.UIColorChangeScript.UpdateColors();
        this.UpdateSignTypesButtons();
        this.CreateSignsButtons();
    }

    /// <summary>
    /// Restyles the four sign-type buttons found by child name under SignTypesOnRight. If a name is
    /// missing, Find returns null and the gameObject access throws.
    /// </summary>
    private void UpdateSignTypesButtons()
    {
        var signTypeButtonsObjects = new List<GameObject>()
        {
            SignTypesOnRight.transform.Find("ToucheSign").gameObject,
            SignTypesOnRight.transform.Find("InclineSign").gameObject,
            SignTypesOnRight.transform.Find("LoupeSign").gameObject,
            SignTypesOnRight.transform.Find("LumenSign").gameObject,
        };
        foreach (var item in signTypeButtonsObjects)
        {
            var stbScript = item.GetComponent<SignTypeButton>();
            // A type is enabled only when the visible side has at least one sign of that type.
            var isEnabled = _signs.Any(signItem => signItem.SignType == stbScript.SignType);
            // The full type color and selected icon appear only when the type is both selected and
            // enabled. A selection with no signs on this side therefore looks unselected.
            item.GetComponent<Image>().color = DataTransferer.TransferObject.SelectedSignType == stbScript.SignType && isEnabled ?
                AppResources.GetColorBySignType(stbScript.SignType) :
                AppResources.GetLightColorBySignType(stbScript.SignType);
            var iconImage = item.transform.Find("Icon").GetComponent<RawImage>();
            iconImage.texture = DataTransferer.TransferObject.SelectedSignType == stbScript.SignType && isEnabled ?
                TextureManager.GetTexture(stbScript.SelectedIconPath) :
                TextureManager.GetTexture(stbScript.NormalIconPath);
            // Disabled icons are drawn at alpha 100/255, and their buttons stop taking clicks.
            iconImage.color = isEnabled ?
                Color.white : new Color(1, 1, 1, 100 / 255f);
            item.GetComponent<Button>().interactable = isEnabled;
        }
    }
}
