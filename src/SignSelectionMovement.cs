/*
 * Toggles a sign selection panel between shown and hidden, and between small and full size, by
 * playing named Animator states. Each public call flips its own flag, so repeated calls alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignSelectionMovement : MonoBehaviour {
    /// <summary>
    /// Both flags start false, so the first HideShowRight hides the panel and the first Resize goes
    /// to full size.
    /// </summary>
    bool isHidden = false;
    bool isResized = false;
	// Use this for initialization
	void Start () {
        GetComponent<Image>().material.renderQueue = -2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void HideShowRight()
    {
        Debug.Log("HideShowRight");

        if (isHidden)
        {
            GetComponent<Animator>().Play("Sign Selection Show");
            isHidden = false;
        }
        else
        {
            GetComponent<Animator>().Play("Sign Selection Hide");
            isHidden = true;
        }
    }
    
    public void Resize()
    {
        Debug.Log("Resize");

        if (isResized)
        {
            GetComponent<Animator>().Play("Sign Selection To Small");
            isResized = false;
        }
        else
        {
            GetComponent<Animator>().Play("Sign Selection To Full");
            isResized = true;
        }
    }
}
