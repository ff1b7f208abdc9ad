/*
 * Makes a bomb that spins while on screen and kills the player when a player state change is
 * reported within 0.25 units of it. The kill is skipped while the player is invisible or boosting;
 * otherwise the bomb plays a sound and hides itself.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class BombController : MonoBehaviour
{

    void Start()
    {
        /*set random rotation*/
        transform.rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
        

        PlayerController.PlayerEvent += playerEvent;

    }


    // Update is called once per frame
    void Update()
    {

        if (GetComponent<Renderer>().isVisible)
        {
            /*rotate around clock*/
            transform.RotateAround(Vector3.up, Time.deltaTime * 5);
        }

    }


    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into a destroyed bomb.
        PlayerController.PlayerEvent -= playerEvent;
    }


    public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
    {

        if (eventType == PlayerController.playerEventType.stateChange)
        {
            // A hidden renderer marks a bomb that already went off, so it cannot hit twice; a
            // player 0.2 units away is hit, one 0.3 units away is not.
            if (GetComponent<Renderer>().enabled)
            {

                Vector3 playerPos = player.transform.position;

                /*check if player is too near. Hit if it is*/
                if (Vector3.Distance(transform.position, playerPos) < 0.25f)
                {
                    if(!player.isInvisible && !player.isBoosting && !player.is2xBoosting)
                    {
                        GetComponent<AudioSource>().Play();
                        GetComponent<Renderer>().enabled = false;
                        player.killPlayer(PlayerController.playerCollisionResult.hitBomb);
                    }
                  
                }
            }

        }

    }

}
