/*
 * Tapping a title letter tagged "Title" pushes it with a z impulse and, until Ach7 exists, stores
 * a "TT"+ID key for it. Each tap runs Check, which sets Ach7 and stops tracking once keys TT1 to
 * TT20 all exist.
 */
using UnityEngine;

public class title : MonoBehaviour {
    private RaycastHit hit;
    private bool checkAllClicked;
    private Camera mcMainCamera;
    public Transform[] _letters;
    private Vector3[] mvletterAngle;
    Ray rayDown = new Ray(Vector3.zero, Vector3.zero);
	// Use this for initialization
	void Start () {
        mvletterAngle = new Vector3[_letters.Length];
        for(int lIndex = 0;lIndex<mvletterAngle.Length;lIndex++)
        {
            mvletterAngle[lIndex] = _letters[lIndex].eulerAngles;
        }
        mcMainCamera = Camera.main;
        
        // Tracking is off from the start when Ach7 was already earned.
        checkAllClicked = (!PlayerPrefs.HasKey("Ach7"));
	}
    public void ResetAngleTile()
    {
        
    }
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonUp(0) && rayCasting())
        {
            Check();
        }
	}
    void Check()
    {
        bool lallClicked = true;
        if (checkAllClicked)
        {
            // Only IDs 1 to 20 count toward Ach7; a letter with another ID is stored but never
            // checked.
            for (int lInt = 1; lInt <= 20; lInt++)
            {
                if (!PlayerPrefs.HasKey("TT" + lInt))
                {
                    lallClicked = false;
                    break;
                }
            }
        }
        if (lallClicked && checkAllClicked)
        {
            PlayerPrefs.SetInt("Ach7",1);
            checkAllClicked = false;
            Debug.Log("All Clicked");
        }
    }

    bool rayCasting()
    {
        
            rayDown = mcMainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(rayDown, out hit, 100.0f))
            {
                if (hit.collider.gameObject.tag == "Title")
                {
                    // The hit collider must belong to a Rigidbody and carry the ID component,
                    // which the next line reads.
                    hit.rigidbody.AddForceAtPosition(new Vector3(0.0f, 0.0f, 5.0f), hit.point, ForceMode.Impulse);
                    string lLetterId = hit.collider.gameObject.GetComponent<ID>().GetID().ToString();
                    if (checkAllClicked)
                    {
                        PlayerPrefs.SetInt("TT"+lLetterId, 1);
                    }
                    return true;
                }
            }
        return false;
    }

}
