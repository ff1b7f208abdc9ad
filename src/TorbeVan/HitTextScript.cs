/*
 * Pops up one hit label at a time from a list of images. Show zeroes and hides every image, then
 * restarts a frame-stepped coroutine that grows and flips the chosen image in, holds it for a
 * second and shrinks it out. A static Instance gives other code access, and ShowLivesRemainingText
 * sets a shared caption before showing an image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace TorbeVan
{
    public class HitTextScript : MonoBehaviour
    {
        #region PRIVATE_VARIABLES

        [SerializeField] private List<RectTransform> hitImages;

        [SerializeField] private Text livesRemainingText;

        private int selectedId;
        #endregion

        #region PUBLIC_VARIABLES
        public static HitTextScript Instance;


        #endregion

        #region UNITY_CALLBACKS
        public HitTextScript()
        {
            // Set from the constructor, so Instance points to the most recently created
            // HitTextScript.
            Instance = this;
        }

        #endregion

        #region PUBLIC_METHODS
        public void ShowLivesRemainingText(int id, string txt)
        {
            livesRemainingText.text = txt;
            Show(id);
        }
        public void Show(int id)
        {
            selectedId = id;
            bool zoomNow = false;
            // Ids 4 and 6 enable the attached Zoomer and every other id disables it, so a Zoomer
            // component must be present on this object.
            if (id == 4 || id == 6)
            {
                hitImages[selectedId].transform.localScale = new Vector3(3, 3, 3);
                zoomNow = true;
            }
            gameObject.GetComponent<Zoomer>().enabled = zoomNow;
            setScaleOfAllTo(0);

            // Stopping by name first restarts the animation when Show is called again
            // mid-animation, and it works only because the coroutine is also started by name.
            StopCoroutine("PlayAnim");
            StartCoroutine("PlayAnim");
        }

        private void setScaleOfAllTo(float scale)
        {
            foreach (var item in hitImages)
            {
                item.localScale = Vector3.one * scale;
                item.gameObject.SetActive(false);
            }
        }
        #endregion

        #region PRIVATE_METHODS
        IEnumerator PlayAnim()
        {
            float t = 0;
            Vector3 maxScale = Vector3.one * 1.3f;

            hitImages[selectedId].gameObject.SetActive(true);
            // Steps are counted per frame, not per second: at 0.02 it takes about 25 frames to
            // pass 0.5, or about 13 for id 4 at 0.04. Each frame lerps from the current scale, so
            // the image eases toward 1.3, while the y rotation goes from 180 to 0 as t*2 runs from
            // 0 to 1.
            while (t <= 0.5f)
            {
                if (selectedId != 4){
                    t += 0.02f;}
                else{
                    t += 0.04f;}
                hitImages[selectedId].transform.localScale = Vector3.Lerp(hitImages[selectedId].transform.localScale, maxScale, t);
                hitImages[selectedId].transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(180, 0, t * 2), 0);
                yield return null;
            }
            // Holds the full-size label for one second before the shrink phase starts.
            yield return new WaitForSeconds(1f);

            t = 0;
            while (t <= 0.5f)
            {
                t += 0.02f;
                hitImages[selectedId].transform.localScale = Vector3.Lerp(hitImages[selectedId].transform.localScale, Vector3.zero, t);
                hitImages[selectedId].transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(hitImages[selectedId].transform.localRotation.y, 180, t * 4), 0);
                yield return null;
            }
            // The image is left inactive at a scale near zero until the next Show.
            hitImages[selectedId].gameObject.SetActive(false);
        }
        #endregion

        #region COROUTINES

        #endregion

        private void OnDisable()
        {
            // Clears any half-played label, so nothing is showing when the object is enabled
            // again.
            setScaleOfAllTo(0);
        }
    }

}
