/*
 * Drives one pickup in the scene. While PowerupsController reports its type active, it spins and,
 * in flight mode, eases its height. It also checks for collection whenever the player raises a
 * stateChange event. Collection reports to PowerupsController.powerupCollected and hides the
 * renderer, which blocks repeat collection until init shows it again. init records the resting
 * local position the first time it runs.
 */
using UnityEngine;

public class PowerupController : MonoBehaviour {


    public PowerupsController.PowerupType powerupType;
    public string audioCollectBonus;

    PowerupsController _powerupsController;

    Vector3 _originalPos;
    bool inited;

    public float value;

    private void Start()
    {
        transform.rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
        // Subscribes to static events; OnDestroy removes these handlers so the events do not keep
        // a reference to this object after it is destroyed.
        PlayerController.PlayerEvent += playerEvent;
        PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;

        _powerupsController = (PowerupsController)FindObjectOfType(typeof(PowerupsController));
    }

    void onSoundVolumeChanged(float volume)
    {
    }

    private void OnDestroy()
    {
        PlayerController.PlayerEvent -= playerEvent;
        PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
    }

    // Update is called once per frame
    void Update () {

		if (_powerupsController != null)
		{
			// Types without their own flag count as always active in isActive, so such pickups
			// always spin.
			if (_powerupsController.isActive (powerupType)) {

				gameObject.transform.RotateAround (Vector3.up, Time.deltaTime * 5f);



				if (GlobalSettings.GetInstance ().flightMode) {

					if (GameController.GetInstance ().playerController.isBoosting) {
						if (transform.localPosition.y != GlobalSettings.GetInstance ().flightHeight + 0.33f) {
							// Eases toward flightHeight + 1.13 a step each frame rather than
							// snapping there.
							transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Lerp (transform.localPosition.y, GlobalSettings.GetInstance ().flightHeight + 1.13f, Time.deltaTime * GlobalSettings.GetInstance ()._coinFlightLerp), transform.localPosition.z);
						}
					}

					if (!GameController.GetInstance ().playerController.isBoosting) {
						// The 0.01 threshold stops the easing once the pickup is close enough to
						// its resting height.
						if (Mathf.Abs (transform.localPosition.y - _originalPos.y) > .01f) {
							// Each frame covers the fraction deltaTime * _coinFlightLerp of the
							// remaining gap; for example, y 3, rest 1 and a fraction of 0.5 give
							// 2.
							transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Lerp (transform.localPosition.y, _originalPos.y, Time.deltaTime * GlobalSettings.GetInstance ()._coinFlightLerp), transform.localPosition.z);
						}
					}
				}
					
			}
		}



    }





    public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
    {
        if (_powerupsController == null)
            return;

        // A hidden renderer marks an already collected pickup, so this check stops a second
        // collection.
        if (GetComponent<Renderer>().enabled == false)
            return;

        float magnetSize =  0.8f;

        if (UIHandler.Instance.tutorialEnabled) {
            magnetSize =  1f;
        }
        else {
            magnetSize =  0.8f;
        }



        if (eventType == PlayerController.playerEventType.stateChange)
        {
            if (_powerupsController.isActive(powerupType))
            {
                Vector3 playerPos = player.transform.position;

                // Compares world positions; for example, a distance of 0.9 collects in the
                // tutorial (radius 1) but not otherwise (radius 0.8).
                if (Vector3.Distance(transform.position, playerPos) < magnetSize)
                {
                    _powerupsController.powerupCollected(powerupType, transform.position, value);
                    GetComponent<Renderer>().enabled = false;

                    if (audioCollectBonus != null && GetComponent<AudioSource>() != null)
                    {
                    }
                }
            }
        }
    }

    public void init()
    {
        Debug.Log("PowerUp controller Init " + inited);
        Debug.Log("Distance B/w Player And Power Up" + Vector3.Distance(GameController.GetInstance().playerController.transform.position, transform.position));
        Debug.Log("Player Speed " + GameController.GetInstance().playerController.playerSpeed);

        GetComponent<Renderer>().enabled = true;

        // _originalPos is captured only on the first call, so later calls keep the first resting
        // height even after the object has moved.
        if (!inited)
        {
            _originalPos = transform.localPosition;
            inited = true;
        }

        if (GlobalSettings.GetInstance().flightMode)
        {
            if (GameController.GetInstance().playerController.isBoosting)
            {
                // When placed during a boost, the pickup starts at flightHeight + 0.33 instead of
                // easing up to it.
                transform.localPosition = new Vector3(transform.localPosition.x, GlobalSettings.GetInstance().flightHeight+0.33f, transform.localPosition.z);
            }
        }


    }

    public void init(Vector3 position)
    {
        // The position is set before init, so a first call records this point as the resting
        // height.
        transform.position = position;
        init();
    }


}
