// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and
// UnityEngine.SceneManagement: the UI components' state and events (a renderer is not rebuilt),
// pointer events, and scene loading through the builders the host registered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>Calls its listeners when a touch begins on its rectangle (the host hit-tests touches).</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// Unity's EventTrigger has no such field; it keeps its listeners in a triggers list of
        /// entries, one for each event type.
        /// </summary>
        public readonly Events.UnityEvent pointerDown = new Events.UnityEvent();
        public void OnPointerDown(PointerEventData eventData) => pointerDown.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the current scene's objects go and the named scene is built.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        /// <summary>Loads up to progress 0.9, then holds there until allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.CheckScene(sceneName);
            return Host.pendingAsync = new AsyncOperation { scene = sceneName };
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Each Graphic gets its own Material, unlike Unity, where a Graphic with no material set
        /// shares the canvas default one.
        /// </summary>
        public Material material { get; set; } = new Material();
    }

    public class Text : Graphic, IDumpable
    {
        public string text { get; set; } = "";
        string IDumpable.DumpInfo() => "Text " + Host.Quote(text);
    }

    public class Image : Graphic, IDumpable
    {
        string IDumpable.DumpInfo() => "Image " + color;
    }

    public class RawImage : Graphic, IDumpable
    {
        public Texture texture { get; set; }
        string IDumpable.DumpInfo() => "RawImage " + (texture == null ? "none" : texture.name) + " " + color +
            (material.color == Color.white ? "" : " material " + material.color);
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// This starts all zero, with colorMultiplier 0, unlike Unity, where a Selectable begins
        /// with ColorBlock.defaultColorBlock.
        /// </summary>
        public ColorBlock colors { get; set; }
    }

    public class Button : Selectable, IDumpable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        string IDumpable.DumpInfo() => interactable ? "Button" : "Button off";
    }

    public class Toggle : Selectable, IDumpable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        private bool _isOn;
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        /// <summary>A change calls onValueChanged.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        string IDumpable.DumpInfo() => "Toggle " + (isOn ? "on" : "off");
    }

    public class InputField : Selectable, IDumpable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        private string _text = "";
        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();

        /// <summary>The Text that shows what was typed.</summary>
        public Text textComponent { get; set; }

        /// <summary>A change shows in textComponent, then calls onValueChanged.</summary>
        public string text
        {
            get => _text;
            set
            {
                if (_text == value) return;
                _text = value ?? "";
                if (textComponent != null) textComponent.text = _text;
                onValueChanged.Invoke(_text);
            }
        }

        string IDumpable.DumpInfo() => "InputField " + Host.Quote(text);
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio { get; set; } = 1;
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public class HorizontalOrVerticalLayoutGroup : Behaviour
    {
        /// <summary>
        /// These settings are only stored and nothing lays out children, unlike Unity's layout
        /// groups, which place and size them.
        /// </summary>
        public RectOffset padding { get; set; } = new RectOffset();
        public bool childForceExpandWidth { get; set; }
        public bool childForceExpandHeight { get; set; }
        public bool childControlWidth { get; set; }
        public bool childControlHeight { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
