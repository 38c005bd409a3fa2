/*
 * Sets the scrollable content's height to the app name and description heights plus fixed padding.
 * It recomputes every frame, so the content follows any change in text size.
 */
using UnityEngine;

namespace Assets.Scenes.SettingsScene
{
	public class AboutAppContentScaler : MonoBehaviour
	{
		public GameObject AppName;
		public GameObject Description;
		public GameObject Content;

		// Use this for initialization
		void Start()
		{
			UpdateDescriptionContentSize();
		}

		// Update is called once per frame
		void Update()
		{
			UpdateDescriptionContentSize();
		}

		private void UpdateDescriptionContentSize()
		{
			// The padding is 95 above, 50 between and 95 below. For example, heights of 40 and 300
			// give 95+40+50+300+95 = 580.
			float newHeight = 95f + AppName.GetComponent<RectTransform>().rect.height + 50f
			                  + Description.GetComponent<RectTransform>().rect.height + 95;
			
			// Skips the write when the height already matches, so sizeDelta is not assigned again
			// every frame. The width delta is set to 0.
			if (Mathf.Abs(Content.GetComponent<RectTransform>().rect.height - newHeight) < 0.0001)
				return;
			Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, newHeight);
		}
	}
}
