/*
 * Places platforms taken from a pool. On enable it puts the first two at the origin and at x 2.1
 * and hands them to the game manager as the current and target platforms. Each SpawnPlatform call
 * widens the random gap range, picks +x or +z with even odds, records that choice in isMoveUp for
 * the camera, and returns the new platform's transform.
 */
using UnityEngine;
using EZObjectPools;

public class JumpJump_ObstacleManager : MonoBehaviour
{
    public static JumpJump_ObstacleManager instace;
    public EZObjectPool platformPool;
    public GameObject prefab;
    private float max = 2f;
    void Awake()
    {

        if (instace == null)
        {
            instace = this;
        }
       
    }

    void OnEnable()
    {
       
        JumpJump_GameManager.isMoveUp = false;

        GameObject platform;
        platformPool.TryGetNextObject(new Vector3(0f,0f,0f), Quaternion.identity, out platform);
        
        JumpJump_GameManager.instance.currentPlatform = platform.transform;


        platformPool.TryGetNextObject(new Vector3(2.1f, 0f, 0f), Quaternion.identity, out platform);
        JumpJump_GameManager.instance.targetPlatform = platform.transform;

        max = 2f;
        JumpJump_GameManager.spawnCounter = 2;


    }

   public Transform SpawnPlatform(Vector3 lastPos)
    {
        

        // The upper bound grows by 0.2 per spawn, then by 0.15 once spawnCounter passes 6, and is
        // capped at maxDistance. On the first call the counter is 2, max becomes 2.2, and the gap
        // falls between 2 and 2.2.
        if (JumpJump_GameManager.spawnCounter > 6)
        {
           max = max + 0.15f;
       }
        else
        {
            max = max + 0.2f;
        }

        JumpJump_GameManager.spawnCounter++;




        Vector3 newPosition;
        float side = UnityEngine.Random.Range(0f, 10f);
        max = Mathf.Min(max, JumpJump_GameManager.maxDistance);
        float distance = UnityEngine.Random.Range(JumpJump_GameManager.minDistance, max);

   
        if (side < 5f)
        {
            JumpJump_GameManager.isMoveUp = false;
            newPosition = new Vector3(lastPos.x + distance, 5f, lastPos.z);
        }
        else
        {
            JumpJump_GameManager.isMoveUp = true;
            newPosition = new Vector3(lastPos.x, 5f, lastPos.z + distance);
        }

        

        // Replaces the 5 set above, so each platform stays level with the previous one.
        newPosition.y = lastPos.y;

        GameObject platform;
        platformPool.TryGetNextObject(newPosition, Quaternion.identity, out platform);

        return platform.transform;     
    }

   
}
