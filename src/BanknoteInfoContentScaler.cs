/*
 * Each frame resizes Content to stack the FullName, Name and Description heights with fixed
 * padding between them.
 */
using UnityEngine;

public class BanknoteInfoContentScaler:MonoBehaviour
{
    public GameObject FullName;
    public GameObject Name;
    public GameObject Description;
    public GameObject Content;

    void Start()
    {
        UpdateDescriptionContentSize();
    }
    
    void Update ()
	{
	    UpdateDescriptionContentSize();
	}

    private void UpdateDescriptionContentSize()
    {
        // Example: heights 40, 30 and 200 give 95+40+50+30+50+200+95 = 560.
        float height = 95 + FullName.GetComponent<RectTransform>().rect.height + 50 +
                       Name.GetComponent<RectTransform>().rect.height + 50 +
                       Description.GetComponent<RectTransform>().rect.height + 95;
        

        // Skips the write when the height already matches within 0.0001, so sizeDelta is not
        // reassigned every frame.
        if (Mathf.Abs(Content.GetComponent<RectTransform>().rect.height - height) < 0.0001)
        {
            return;
        }

        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
    }
}
