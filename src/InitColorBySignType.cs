/*
 * Tints a set of UI objects with the color AppResources gives for the nominal and selected sign
 * type in DataTransferer.TransferObject. The two flags are passed straight to that lookup. It runs
 * once on start, and UpdateColors can be called again after the selection changes.
 */
using Assets.Resources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class InitColorBySignType : MonoBehaviour
{
    public GameObject[] Images;
    public bool IsInitByNominal;
    public bool IsInitBySignType;

    private void Start()
    {
        UpdateColors();
    }

    public void UpdateColors()
    {
        // An unset or empty array leaves everything untouched and skips the color lookup.
        if (Images == null || Images.Length <= 0) return;

        Color color = AppResources.GetColorBySignTypeForBanknote(DataTransferer.TransferObject.Nominal, this.IsInitByNominal, DataTransferer.TransferObject.SelectedSignType, this.IsInitBySignType);
        // Each object gets both its RawImage and its Text tinted if it has them. Objects with
        // neither are left unchanged.
        foreach (var image in Images)
        {
            RawImage imageComponent = image.GetComponent<RawImage>();
            if (imageComponent != null)
            {
                imageComponent.color = color;
            }
            Text textComponent = image.GetComponent<Text>();
            if (textComponent != null)
            {
                textComponent.color = color;
            }
        }
    }

    private void Update()
    {
    }
}
