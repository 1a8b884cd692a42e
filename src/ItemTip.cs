/*
 * A drag preview: Play shows a sprite at the mouse position, converted to world space through the
 * main camera, and Stop hides it by scaling it to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTip : MonoBehaviour
{
		private Image image;

		private Camera cameraRoot;

		void Awake ()
		{
				image = GetComponent<Image> ();
		}

		public void Play (Sprite sprite)
		{
				transform.localScale = Vector3.one;
				image.sprite = sprite;
				// Camera.main is null unless a camera is tagged MainCamera.
				Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				transform.position = pos;
		}

		public void Stop ()
		{
				transform.localScale = Vector3.zero;
		}

		// Update is called once per frame
		void Update ()
		{
		}
}
