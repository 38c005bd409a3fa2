using Assets.Scripts;
using UnityEngine;

/// <summary>
/// Кнопка типа знаков
/// </summary>
public class SignTypeButton : MonoBehaviour
{
    /// <summary>
    /// Тип знака
    /// </summary>
    public SignType SignType;

    /// <summary>
    /// Путь к неактивной иконки кнопки типа знаков
    /// </summary>
    public string NormalIconPath;

    /// <summary>
    /// Путь к выбранной иконки кнопки типа знаков
    /// </summary>
    public string SelectedIconPath;
}
