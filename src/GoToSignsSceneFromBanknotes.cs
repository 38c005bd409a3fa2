/*
 * Button handler that writes this button's banknote selection into DataTransferer.TransferObject
 * and opens AllSignsScreen. It clears Types, so the signs screen starts with no type selection.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToSignsSceneFromBanknotes : MonoBehaviour
{
    public string Nominal;
    public string Modificaion;
    public string Side = "1";
    public string Light = "vl";

    public void GoToSignsSceneOnClick()
    {
        // If Nominal, Modificaion or Side is empty, nothing is written and the scene opens with
        // whatever selection TransferObject already holds. Light is not checked.
        if (!string.IsNullOrEmpty(Nominal) && !string.IsNullOrEmpty(Modificaion) && !string.IsNullOrEmpty(Side))
        {
            DataTransferer.TransferObject.Nominal = Nominal;
            DataTransferer.TransferObject.Modification = Modificaion;
            DataTransferer.TransferObject.Side = Side;
            DataTransferer.TransferObject.Light = Light;
            DataTransferer.TransferObject.Types = null;
        }
        SceneManager.LoadScene("AllSignsScreen");
    }
}
