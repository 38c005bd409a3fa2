/*
 * Selects a modification from the button's own caption. It writes that text into the shared
 * transfer object, resets the light to "vl" and clears Types, then reloads the sign screen in
 * place, or loads it as a scene when no AllSignsScene is linked.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ModificationButton : MonoBehaviour
{
    public AllSignsScene AllSignsSceneScript;
    public void OnModificationButtonClick()
    {
        DataTransferer.TransferObject.Modification = transform.Find("Canvas").Find("Text").gameObject.GetComponent<Text>().text;
        DataTransferer.TransferObject.Light = "vl";
        DataTransferer.TransferObject.Types = null;
        if (null == AllSignsSceneScript)
        {
            SceneManager.LoadScene("AllSignsScreen");
        }
        else
        {
            AllSignsSceneScript.ReloadData();
        }
    }
}
