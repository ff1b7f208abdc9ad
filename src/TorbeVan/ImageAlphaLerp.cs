/*
 * Fades a UI Image's alpha toward a requested value over about one second using a coroutine.
 * PlayMenuPanel.SetLives uses it to show and hide life icons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace TorbeVan
{
    public class ImageAlphaLerp : MonoBehaviour
    {
        #region PRIVATE_VARIABLES

        private Image img;
		private float targetAlpha;
		#endregion

		#region PUBLIC_VARIABLES

		#endregion

		#region UNITY_CALLBACKS
		void Awake ()
		{
			img = GetComponent <Image> ();
		}
		
		#endregion

		#region PUBLIC_METHODS
		public void SetAlpha (float alpha) {
			// A coroutine cannot be started on an inactive object, so the request is dropped here
			// instead.
			if (!gameObject.activeInHierarchy) {
				return;
			}
			targetAlpha = alpha;
			StartCoroutine ("LerpAlpha");
		}
		#endregion

		#region PRIVATE_METHODS

		#endregion

		#region COROUTINES
		IEnumerator LerpAlpha () {
			float t = 0;
			// The last pass has t above 1, so Lerp clamps and the alpha lands exactly on the
			// target.
			while (t <= 1) {
				t += Time.deltaTime;
				Color c = img.color;
				c.a = Mathf.Lerp (img.color.a, targetAlpha, t);
				img.color = c;
				yield return null;
			}
		}

		#endregion
		private void OnDisable()
		{
			StopAllCoroutines();
		}
	}
}
