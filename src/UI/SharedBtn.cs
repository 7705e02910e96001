/*
 * When this button is clicked, it waits for the end of the frame so rendering is complete, reads
 * the whole screen into an RGB24 texture and then destroys the texture. The click listener is
 * added in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

namespace UI
{
	public class SharedBtn : MonoBehaviour
	{

		// Use this for initialization
		void Start ()
		{
			GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		void OnDestroy()
		{
			GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(OnClick);
		}

		void OnClick()
		{
			StartCoroutine(SaveScreenshot());
		}

		IEnumerator SaveScreenshot()
		{
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			
			Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
			tex.ReadPixels(new Rect( 0.0f, 0.0f, width, height ), 0, 0 );
			tex.Apply();
			Destroy(tex);
		}

	}
}
