/*
 * Component whose Awake is empty, so it adds no behaviour.
 */
using UnityEngine;

public class ToggleInviteFriendCtrl : MonoBehaviour {

    void Awake() {

    }

}
