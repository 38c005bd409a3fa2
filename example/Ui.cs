/*
 * Builds the UI objects that the scene builders fill in. Each helper makes a named child
 * GameObject with a RectTransform under the given parent, adds one UI component, and returns it so
 * the caller can set fields and attach listeners. Texts taken from the string tables get an
 * InitLocalizateText to fill them in later, while plain strings are set at once. Stretch and Sized
 * change only anchors and size, never position.
 */
using Assets.Resources.StringResources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of a scene: UI objects as Unity's editor would make them, each with a RectTransform.
/// </summary>
public static class Ui
{
    /// <summary>A root canvas, sized to the screen.</summary>
    public static GameObject Root(string name)
    {
        // Passing typeof(RectTransform) to the constructor makes the transform a RectTransform
        // from the start, which the cast in Rect depends on.
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>();
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false, the child keeps its local position, rotation and scale
        // instead of being adjusted to hold its world placement.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The cast throws InvalidCastException on an object whose transform is a plain Transform;
    /// objects from Root and Child always have a RectTransform.
    /// </summary>
    public static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

    /// <summary>Fills the parent: anchors at its corners, no size of its own.</summary>
    public static GameObject Stretch(GameObject go)
    {
        var rt = Rect(go);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        // With the anchors on the parent's corners, a zero sizeDelta makes the rect exactly the
        // parent's size: a 1920×1080 parent gives a 1920×1080 child.
        rt.sizeDelta = Vector2.zero;
        return go;
    }

    public static GameObject Sized(GameObject go, float width, float height)
    {
        Rect(go).sizeDelta = new Vector2(width, height);
        return go;
    }

    public static Text Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A text from the string tables: InitLocalizateText sets it at Start, in the language then current.</summary>
    public static Text Label(GameObject parent, string name, StringResources resource)
    {
        var label = Label(parent, name, "");
        var localizate = label.gameObject.AddComponent<InitLocalizateText>();
        localizate.Text = label;
        localizate.StringResource = resource;
        return label;
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick, string label = null)
    {
        var go = Child(parent, name);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // A null label adds no Text child, and the StringResources overload relies on this to add
        // its own localised label instead.
        if (onClick != null) button.onClick.AddListener(onClick);
        if (label != null) Label(go, "Text", label);
        return button;
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick, StringResources label)
    {
        var button = Button(parent, name, onClick);
        Label(button.gameObject, "Text", label);
        return button;
    }

    public static RawImage RawImage(GameObject parent, string name, string texturePath = null)
    {
        var image = Child(parent, name).AddComponent<RawImage>();
        // Without a path, no texture is set here.
        if (texturePath != null) image.texture = TextureManager.GetTexture(texturePath);
        return image;
    }

    public static Image Image(GameObject parent, string name) => Child(parent, name).AddComponent<Image>();

    public static Toggle Toggle(GameObject parent, string name, StringResources label)
    {
        var go = Child(parent, name);
        Label(go, "Label", label);
        return go.AddComponent<Toggle>();
    }

    /// <summary>An input field with its children as Unity makes them: 0 Placeholder, 1 Text.</summary>
    public static InputField InputField(GameObject parent, string name, StringResources? placeholder = null)
    {
        var go = Child(parent, name);
        go.AddComponent<Image>();
        // The Placeholder child is made in both branches, so Text is the second child whether or
        // not a placeholder is given.
        if (placeholder != null) Label(go, "Placeholder", placeholder.Value);
        else Label(go, "Placeholder", "");
        var field = go.AddComponent<InputField>();
        // The Text child becomes the field's textComponent, the child that shows what the user
        // types.
        field.textComponent = Label(go, "Text", "");
        return field;
    }
}
