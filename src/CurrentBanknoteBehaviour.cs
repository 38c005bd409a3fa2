using UnityEngine;

/// <summary>
/// Holds the banknote type set in the Inspector.
/// </summary>
[System.Serializable]
public class CurrentBanknoteBehaviour : MonoBehaviour
{
    /// <summary>
    /// Заинспекторено было. Потом переменная замолчала.
    /// </summary>
    [Tooltip("Заинспекторено было. Потом переменная замолчала.")]
    public Banknotes.BanknoteTypes BanknoteType;
}
