using UnityEngine;

// In a namespace of its own: a global Text would hide UnityEngine.UI.Text from every global file.
namespace TextMeshMirror {
/// <summary>
/// Also runs in the editor, so the child mirrors the parent's text while editing.
/// </summary>
[ExecuteInEditMode]
public class Text : MonoBehaviour {

    TextMesh mTextParentText;
    TextMesh mTextChildText;
	// Use this for initialization
	void Start () {
        mTextParentText = transform.parent.GetComponent<TextMesh>();
        mTextChildText = transform.GetComponent<TextMesh>();
    }
	
	// Update is called once per frame
	void Update () {

        // Copies only on a difference, so the text is not reassigned every frame.
        if (mTextParentText.text.CompareTo(mTextChildText.text) != 0)
        {
            mTextChildText.text = mTextParentText.text;
        }
	}
}
}
