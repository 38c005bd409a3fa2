using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToLoadScreen : MonoBehaviour {

	// Use this for initialization
	public void Start () {
        // Moves on to LoadScene as soon as this starts.
        SceneManager.LoadScene("LoadScene");
    }
}
