using UnityEngine;

namespace TorbeVan
{
    /// <summary>
    /// Empty component with no behaviour.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
