/*
 * Every frame, recolors the button's "RawImage" and "Text [lbl]" children from the Button's
 * interactable flag: opaque RGB (0, 255, 233) when clickable and grey (143, 161, 173) when not.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckBanknoteButton : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		if (transform.GetComponent<Button>().interactable)
		{
            transform.Find("RawImage").GetComponent<RawImage>().color = new Color32(0, 255, 233, 255);
            transform.Find("Text [lbl]").GetComponent<Text>().color = new Color32(0, 255, 233, 255);
        }
        else
        {
            transform.Find("RawImage").GetComponent<RawImage>().color = new Color32(143, 161, 173, 255);
            transform.Find("Text [lbl]").GetComponent<Text>().color = new Color32(143, 161, 173, 255);
        }
	}
}
