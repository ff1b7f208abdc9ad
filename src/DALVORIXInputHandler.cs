/*
 * Spawns power-up pickups ahead of the truck in batches spaced by distance. PowerUpData describes
 * one batch: how many nitro, health and magnet pickups it holds, and the distance to the next
 * batch. After InitPowerUp enables generation, FixedUpdate keeps a reference point at a fixed
 * offset from the car. When that point has moved more than _Interval along x, it loads the next
 * interval and calls PositionDetection, which spreads the batch evenly and drops each pickup onto
 * the path. Pickups use mInstance, set in Awake, to report collections into the counters here.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MonsterTruck {
[System.Serializable]
public class PowerUpData
{
    public int _NitroCount;
    public int HealthCount;
    public int _MagnetCount;
    /// <summary>
    /// Distance along x until the next batch; defaults to 150.
    /// </summary>
    public int _PowerUpGenerationDistance = 150;
}
}

public class DALVORIXInputHandler : MonoBehaviour
{
    /// <summary>
    /// Batches are consumed in order through _Count, one entry per spawned batch.
    /// </summary>
    public List<MonsterTruck.PowerUpData> _PowerUpData;
    public GameObject _NitroPowerUp;
    public GameObject _HealthPowerUp;
    public GameObject _MagnetPowerUp;
    public int _NitroGenerated;
    public int _HealthPowerUpGenerated;
    public int _MagnetPowerUpGenerated;
    public int _NitroCollected;
    public int _HealthPowerUpCollected;
    public int _MagnetPowerUpCollected;

    public static DALVORIXInputHandler mInstance;
    public static int _PathCount = 0;
    public Transform _Car;
    public Transform PowerGenerationReference;
    public LayerMask _PathLayer;

    Vector3 mStartPosition;
    Vector3 mStartFixedPosition;
    public int _Count;
    public int _PowerUpCount;
    public Transform _CubeReference;

    bool mStartPowerUpGeneration = false;
    /// <summary>
    /// Current distance along x between batches. Each UpdatePowerUpInterval call replaces it from
    /// data.
    /// </summary>
    public int _Interval = 50;
    int mIntervalCount = 0;
    float mCommonDifference;
    Vector3 mActivePosition;
    public int mExeptFirstInterval = 150;
    Vector3 mExtraDifference;
    public float mExtremeYPosition = 6.39f;

    public GameObject mObject;
    public Vector3 _RaycastPointDifference = new Vector3(50, 10, 0);
    public void InitPowerUp(Transform pCar, bool pValue)
    {
        _Car = pCar;
        mStartPowerUpGeneration = pValue;
    }

    public void UpdateData(JsonDataInputHandler pDataHandler)
    {
        _PowerUpData = pDataHandler._PowerUpData;
        UpdatePowerUpInterval();
    }

    void UpdatePowerUpInterval()
    {
        // Reads JsonDataInputHandler.mInstance's list, not _PowerUpData, using its own index.
        // UpdateData and each batch consume one entry each, so after UpdateData and two batches
        // the index is 3. An index past the end of the list makes the List indexer throw.
        _Interval = JsonDataInputHandler.mInstance._PowerUpData[mIntervalCount]._PowerUpGenerationDistance;
        mIntervalCount++;
    }

    // Use this for initialization
    void Awake()
    {
        mInstance = this;
        // PowerGenerationReference must be assigned before Awake. The position saved here is what
        // InitAgain restores.
        mStartPosition = PowerGenerationReference.position;
        mStartFixedPosition = mStartPosition;
    }

    public void InitAgain()
    {
        // Restarts both batch indices for a new run. The generated and collected counters are left
        // as they are.
        mStartPosition = mStartFixedPosition;
        _Count = 0;
        mIntervalCount = 0;
    }

    void FixedUpdate()
    {
        if (mStartPowerUpGeneration)
        {

            // The reference point is recomputed every physics step from the car; by default it
            // sits 50 units ahead and 10 units up.
            PowerGenerationReference.position = _Car.position + _RaycastPointDifference;
            // Only the x distance counts. With interval 150 and start x 0, a batch spawns once the
            // point passes x 150, and that position becomes the new start. UpdatePowerUpInterval
            // runs first, so this batch is spaced using the newly loaded interval.
            if ((PowerGenerationReference.position.x - mStartPosition.x) > _Interval)
            {
                UpdatePowerUpInterval();
                PositionDetection();
                mStartPosition = PowerGenerationReference.position;
            }
        }
    }

    void PositionDetection()
    {
        // Generate Power Up code is written here;
        mExtraDifference = new Vector3(0, 1.5f, 0);
        _PowerUpCount = _PowerUpData[_Count]._NitroCount + _PowerUpData[_Count].HealthCount +
                        _PowerUpData[_Count]._MagnetCount;
        // Integer division happens before the result is stored as a float. For example, interval
        // 150 with 3 pickups gives 150/4 = 37, placing pickups at offsets 0, 37 and 74.
        mCommonDifference = _Interval / (_PowerUpCount + 1);
        RaycastHit Hit;
        for (int i = 0; i < _PowerUpCount; ++i)
        {
            mActivePosition = PowerGenerationReference.position + new Vector3(i * mCommonDifference, 0, 0);
            if (Physics.Raycast(mActivePosition, Vector3.down, out Hit, Mathf.Infinity, _PathLayer))
            {
                // Within a batch, nitro indices come first, then health, then magnet. With counts
                // 2, 1, 1: i 0 and 1 are nitro, 2 is health and 3 is magnet.
                if (i < _PowerUpData[_Count]._NitroCount)
                {
                    mObject = Instantiate(_NitroPowerUp, Hit.point + mExtraDifference, Quaternion.identity);
                    _NitroGenerated++;
                }
                else if (i < (_PowerUpData[_Count]._NitroCount + _PowerUpData[_Count].HealthCount))
                {
                    mObject = Instantiate(_HealthPowerUp, Hit.point + mExtraDifference, Quaternion.identity);
                    _HealthPowerUpGenerated++;
                }
                else
                {
                    mObject = Instantiate(_MagnetPowerUp, Hit.point + mExtraDifference, Quaternion.identity);
                    _MagnetPowerUpGenerated++;
                }
                // The pickup is already on the path, so setting this flag makes its own repeating
                // raycast skip. Its first call comes 0.2 s after Awake, which is after this line
                // runs.
                mObject.GetComponent<BoostCollectionHandler>()._PositionUpdate = true;
            }
            else
            {

                // On a miss, the pickup is placed at the fixed height mExtremeYPosition and is not
                // flagged. Its own PositionUpdate then keeps trying to drop it onto the path.
                _CubeReference.position = mActivePosition;
                if (i < _PowerUpData[_Count]._NitroCount)
                {
                    Instantiate(_NitroPowerUp, new Vector3(mActivePosition.x, mExtremeYPosition, mActivePosition.z), Quaternion.identity);
                    _NitroGenerated++;
                }
                else if (i < (_PowerUpData[_Count]._NitroCount + _PowerUpData[_Count].HealthCount))
                {
                    Instantiate(_HealthPowerUp, new Vector3(mActivePosition.x, mExtremeYPosition, mActivePosition.z), Quaternion.identity);
                    _HealthPowerUpGenerated++;
                }
                else
                {
                    Instantiate(_MagnetPowerUp, new Vector3(mActivePosition.x, mExtremeYPosition, mActivePosition.z), Quaternion.identity);
                    _MagnetPowerUpGenerated++;
                }
            }
        }
        // Advances once per batch, whether or not the raycasts hit.
        _Count++;
    }
}
