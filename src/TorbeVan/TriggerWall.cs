/*
 * A component with empty Start and Update methods and no fields, so adding it to an object changes
 * no behaviour by itself.
 */
using UnityEngine;
namespace TorbeVan
{
    public class TriggerWall : MonoBehaviour
    {
        #region PRIVATE_VARIABLES

        #endregion

        #region UNITY_CALLBACKS
        void Start()
        {

        }

        void Update()
        {

        }

        #endregion

        #region PUBLIC_METHODS

        #endregion

        #region PRIVATE_METHODS

        #endregion

        #region COROUTINES

        #endregion

    }
}
