/*
 * Drives one collectible power-up pickup. Each frame it spins the pickup, and it places the pickup
 * on the path surface with a downward raycast. When the truck's collector trigger touches it, it
 * applies the pickup's effect. Awake starts a PositionUpdate call that repeats every 0.2 s; the
 * raycasting stops once a cast hits or once the spawner sets _PositionUpdate. On pickup,
 * PowerUpUpdate raises the spawner's collected counters, changes boost, health or magnet state on
 * shared singletons, and destroys the pickup. A pickup that has been seen on screen is destroyed
 * once it leaves view.
 */
using UnityEngine;
using MonsterTruck;

public class BoostCollectionHandler : MonoBehaviour {

	// Use this for initialization
    public static Transform _Truck;
    public ePowerType _ePowerType;
    public bool _Effect = false;
    bool  mbEnable = false;
    bool moveCollider = false;
    Transform mCollider;
    /// <summary>
    /// Rotation step applied every frame. It is set once in Start and stays zero for any power type
    /// not handled there, so such pickups do not spin.
    /// </summary>
    Vector3 mRotationVector = new Vector3(0,0,0);
    float mfSpeed = 40f;
    float mfdelay = 0.05f;
    float mfTime = 0f;
    float mfRotationSpeed = 0;
    float val;
    public UnityEngine.LayerMask _PathLayer;
    RaycastHit hit;
    Collider msphereCollider;
    public bool _PositionUpdate = false;

    Vector3 mExtraDifference = new Vector3(0, 1.5f, 0);
    public bool mVisible = false;
    ParticleManager _ParticleManager;
    SoundHandler shInstance;
	void Awake () {
        shInstance = SoundHandler.Instance;
        if(GetComponent<BoxCollider>())
        {
            msphereCollider = GetComponent<BoxCollider>();
        }
        // The integer overload of Random.Range excludes the maximum, so the speed is a whole
        // number from 100 to 159.
        mfRotationSpeed = Random.Range(100, 160);
        mCollider = transform;
        InvokeRepeating("PositionUpdate", 0.2f, 0.2f);
	}

    void Start()
    {
        switch(_ePowerType)
        {
            case ePowerType.Nitro:
                // Time.deltaTime is sampled only once, so every frame rotates by this same angle.
                // For example, speed 120 with a first-frame delta of 0.02 s gives 2.4 degrees per
                // frame.
                mRotationVector = Vector3.forward * mfRotationSpeed * Time.deltaTime;
                break;
            case ePowerType.Health:
                mRotationVector = Vector3.up * mfRotationSpeed * Time.deltaTime;
                break;
            case ePowerType.Magnet:
                mRotationVector = Vector3.up * mfRotationSpeed * Time.deltaTime;
                break;
        }
    }
	// Update is called once per frame
	void Update () 
    {
        // A Health pickup with _Effect set shrinks 8% per frame; after ten frames it is about
        // 0.92^10 ≈ 0.43 of its size.
        if(_ePowerType == ePowerType.Health && _Effect)
        {
            transform.localScale = transform.localScale * 0.92f;
        }
        mCollider.Rotate(mRotationVector);
        if (moveCollider && mfTime < mfdelay)
        {
            mfTime = mfTime + Time.deltaTime;
            return;
        }
        
    }

    void OnTriggerEnter(Collider Other)
    {
        // Only a collider named exactly "CarCollectablePowerUp" collects the pickup; any other
        // contact is ignored.
        if(Other.name == "CarCollectablePowerUp")
        {
            moveCollider = true;
            PowerUpUpdate(_ePowerType, Other);
        }
    }

    void OnBecameVisible()
    {
        // A pickup flagged _Effect never becomes eligible for off-screen destruction.
        if(!_Effect)
            mVisible = true;
    }

    void OnBecameInvisible()
    {
        // Only pickups that were seen at least once are destroyed on leaving view, so pickups
        // spawned off-screen ahead of the truck survive until first seen.
        if(mVisible)
        Destroy(gameObject);
    }

    void PowerUpUpdate(ePowerType pPowerType, Collider pCollider)
    {
        switch(pPowerType)
        {
            case ePowerType.Nitro:
                DALVORIXInputHandler.mInstance._NitroCollected++;
                // Refills the remaining boost to full.
                BoostHandler.Instance.BoostRemaining = 1;
                BoostHandler.Instance.StartBoost();
                Destroy(gameObject);
                break;
            case ePowerType.Health:
                DALVORIXInputHandler.mInstance._HealthPowerUpCollected ++;
                // Health rises by 0.25 and is capped at 1. For example, 0.6 becomes 0.85, and 0.8
                // becomes 1 because it is at least 0.75.
                DataHadler.TruckHealth = DataHadler.TruckHealth >= 0.75 ? 1 : DataHadler.TruckHealth + 0.25f;
                // The low-health breathing effect is turned off once health is above 0.33.
                if(DataHadler.TruckHealth > 0.33f)
                {
                    GameSceneGUIHandler._ScrGameSceneGUIHanderInstance.LowHealthBreathingEffect(false);
                }
                // The root of the collecting collider must carry a CarController.
                pCollider.transform.root.GetComponent<CarController>().LoadHealthPowerUp();
                Destroy(gameObject);
                break;
            case ePowerType.Magnet:
                DALVORIXInputHandler.mInstance._MagnetPowerUpCollected ++;
                pCollider.transform.root.GetComponent<CarController>().LoadMagnetPowerUP();
                Destroy(gameObject);
                break;
        }
    }

    void PositionUpdate()
    {
        if (!_PositionUpdate)
        {
            // The ray goes straight down and hits only _PathLayer. On a miss the flag stays false,
            // so the next 0.2 s tick tries again.
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, _PathLayer))
            {
                _PositionUpdate = true;
                // Lifts the pickup 1.5 units above the hit point, the same offset the spawner
                // uses.
                transform.position = hit.point + mExtraDifference;
            }
        }
    }

}
