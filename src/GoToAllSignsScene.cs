/*
 * Sets the shared TransferObject.Types to null, then loads the AllSignsScreen scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToAllSignsScene : MonoBehaviour {

	public void GoToAllSignsSceneOnClick()
    {
        Assets.Scripts.DataTransferer.TransferObject.Types = null;
        SceneManager.LoadScene("AllSignsScreen");
    }
}
