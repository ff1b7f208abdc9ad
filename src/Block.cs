/*
 * Handles hits on a block. Each call to Destory counts a hit, and once the allowance in _Life is
 * used up the block is removed through the LevelMag on its root transform. A block is either
 * deactivated or, for a falling coin, turned into a physics collectible where it stands. Power-up
 * and static-child data come in through the helper setters, and RotateAround can orbit the block
 * around a point.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public int _Type = 0; //block type
    public int _SoundType = 0;

    public eCollectiblesState _powerUpId; //what it will offer to paddle on destroy

    public int _Score; //Score
    public int _Life; //Minimum Hit Count
    public string _FallObjectID; //Fall objects ID
    public Transform _CameraTransform; //For Sprite

    public Transform[] TelePorters = null; //for Telepoter

    public bool isStatic = false; //for is child off

    public Transform _RotateAroundPos; //Position of single Rotate Around

    public bool noAni = false;

    /// <summary>
    /// Hits counted so far, starting at 1; lifeDuration compares it with _Life.
    /// </summary>
    private int miLifeCount = 1;

    private Vector3 mvAniPos;
    private Vector3 mvIntPosition;
    private float mfLaserDesCount = 0;
    private float mfFireDestroyCount = 0;
    private bool mbIceCubeFlag = false;
    private bool mbFireDestroy = false;
    private bool mbIsCollectible;

    // VARIABLES FOR ROTATION AROUND AS SEEN IN MOTION 15  
    public bool _isRotateAround = false;
    private Vector3 mvRotateAround = Vector3.zero;
    public bool _RoataeAroundRotate = false;
    private Vector3 mvAngleRotateAround;
    public bool _Pan = false;
    public bool _isVertical;
    public bool _BugFly;
    public float _Distance;
    public float _Speed;
    public float _AngleRotateAround; //angle rotating around (360f)
    public float _RotateAroundSpeed; //speed rotating around

    public bool _Transport = false; //for telepoter

    public bool _IsChildOfStatic = false; //for is child off
    public int StaticChildId; //for is child off

    private Vector3 tVector1 = new Vector3(0, 0, 0);
    private Vector3 tVector2 = new Vector3(0, 0, 0);
    private Vector3 tVector3 = new Vector3(0, 0, 0);

    public bool _FirePowerUp = false;
    public GameObject _firePower;

    void Start()
    {
        // The initial position is cached in Start, before other code moves the block.
        mvIntPosition = transform.position; //sept initial posiiton
        mvAniPos = transform.position;
        mfLaserDesCount = 0;
        mbIceCubeFlag = false;

        if (_RotateAroundPos != null)
        {
            mvRotateAround = _RotateAroundPos.position;
        }

        // The main camera is used when no camera transform was assigned.
        if (_CameraTransform == null)
        {
            _CameraTransform = Camera.main.transform;
        }
    }

    #region Fall_Object_ID_For_Collition
    public string GetFallObjectID()
    {
        return _FallObjectID;
    }
    #endregion Fall_Object_ID

    #region RotateAround
    /// <summary>
    /// Orbits the block by rotating its offset from point with the quaternion, then spins it about
    /// its own z by -angle * axis.z. The x and y of tVector3 are never set, so only that z spin
    /// applies. Example: point at the origin, block at (1, 0, 0), axis (0, 0, 1) and angle 90 move
    /// the block to (0, 1, 0) and rotate it -90 degrees about its own z.
    /// </summary>
    void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        tVector1 = transform.position;
        Quaternion tQuaternion = Quaternion.AngleAxis(angle, axis);

        tVector2.Set(tVector1.x - point.x, tVector1.y - point.y, tVector1.z - point.z);//= transform.position - point;
        tVector2 = tQuaternion * tVector2;

        tVector1.Set(point.x + tVector2.x, point.y + tVector2.y, point.z + tVector2.z);
        transform.position = tVector1;

        tVector3.z = -1f * angle * axis.z;

        transform.Rotate(tVector3, Space.Self);
    }
    #endregion RotateAround

    #region Destory
    //DESTORY FUNCTION - BEEN CALLED BY DEQUEUE
    public void Destory(int tExtraScore)
    {
        // While hits remain, the block only plays a sound. With _Life 3 the first two calls play
        // it and the third destroys; with _Life 0 or 1 the first call destroys.
        if (lifeDuration())
        {
            SoundManager.Instance.PlaySFX("obstecle first hit");
        }
        else
        {
            ImideteDestroyGameObject(tExtraScore);
        }
    }

    public void ImideteDestroyGameObject(int tExtraScore)
    {
        // Falling-object blocks other than the coin drop a candy power-up instead. The coin stays
        // active and becomes a collectible in place.
        if (_powerUpId == eCollectiblesState.Collectibles_fallingObjects)
        {
            if (_FallObjectID != "coin")
            {
                _powerUpId = eCollectiblesState.Collectibles_Candy;

                transform.root.GetComponent<LevelMag>().SetPowerUp(_powerUpId, transform.position);

                transform.root.GetComponent<LevelMag>().DestroyEffect(transform.position, _SoundType, true);

                DestroyWithSoundAndEffects(tExtraScore);
            }
            else
            {
                // Set first, so SetTriger can no longer turn the trigger off for this object.
                mbIsCollectible = true;

                // The listed components are disabled before the Rigidbody is added.
                SwitchOffAllFunctions();

                gameObject.AddComponent<Collectibles>();

                gameObject.tag = "collectibles";

                gameObject.AddComponent<Rigidbody>();

                gameObject.GetComponent<Collider>().isTrigger = true;

                if (gameObject.GetComponent<Rigidbody>())
                {
                    // Spins the new body at 10 radians per second about z.
                    GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, 10f);
                }

                transform.root.GetComponent<LevelMag>().DestroyEffect(transform.position, _SoundType, true);

                // The coin is still handed to LevelMag's SetObjectAsRemoveFromeStaticChild even
                // though it stays active.
                transform.root.GetComponent<LevelMag>().SetObjectAsRemoveFromeStaticChild(gameObject);
            }
        }
        else if (_powerUpId != eCollectiblesState.Collectibles_null)
        {
            // Any other power-up is spawned at the block's position before removal; DestroyEffect
            // gets true here and false for blocks without a power-up.
            transform.root.GetComponent<LevelMag>().SetPowerUp(_powerUpId, transform.position);
            transform.root.GetComponent<LevelMag>().DestroyEffect(transform.position, _SoundType, true);

            DestroyWithSoundAndEffects(tExtraScore);
        }
        else
        {
            transform.root.GetComponent<LevelMag>().DestroyEffect(transform.position, _SoundType, false);
            DestroyWithSoundAndEffects(tExtraScore);
        }
    }

    private void DestroyWithSoundAndEffects(int tExtraScore)
    {
        // The block is deactivated, not destroyed, and then reported to LevelMag.
        gameObject.SetActive(false);
        transform.root.GetComponent<LevelMag>().SetObjectAsRemoveFromeStaticChild(gameObject);
    }

    public void SetTriger(bool state)
    {
        if (gameObject.GetComponent<Collider>())
        {
            // Turning the trigger on always applies. Turning it off is ignored for collectibles,
            // so a coin stays a trigger.
            if (state == true)
            {
                gameObject.GetComponent<Collider>().isTrigger = state;
            }
            else if (!mbIsCollectible)
            {
                gameObject.GetComponent<Collider>().isTrigger = state;
            }
        }
    }

    public void DestroyOnFallyObject()
    {
        // Deactivates and reports the block like DestroyWithSoundAndEffects, then plays the effect
        // at the position the block had.
        gameObject.SetActive(false);
        transform.root.GetComponent<LevelMag>().SetObjectAsRemoveFromeStaticChild(gameObject);
        transform.root.GetComponent<LevelMag>().DestroyEffect(transform.position, _SoundType, true);
    }

    private bool lifeDuration()
    {
        // Counts the hit and returns true while miLifeCount is below _Life; once they meet it
        // returns false without counting further.
        if (miLifeCount < _Life)
        {
            miLifeCount = miLifeCount + 1;
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion Destory

    #region HelperFunction

    public void SetParameters(Vector3 pvRadianRotate, float pfRadianAngle, float pfRadianSpeed, bool tRoataeAroundRotate)
    {
        // Turns on rotate-around with an explicit centre, replacing the one Start read from
        // _RotateAroundPos.
        _isRotateAround = true;
        mvRotateAround = pvRadianRotate;
        _AngleRotateAround = pfRadianAngle;
        _RotateAroundSpeed = pfRadianSpeed;
        _RoataeAroundRotate = tRoataeAroundRotate;
    }

    public void SetPowerUpID(int tPowerUpID)
    {
        // Blocks of _Type 37 keep their own power-up; for the others, the int is cast straight to
        // eCollectiblesState.
        if (_Type != 37)
        {
            _powerUpId = (eCollectiblesState)tPowerUpID;
        }
    }

    public void SetStaticID(int tStaticChildId)
    {
        _IsChildOfStatic = true;
        StaticChildId = tStaticChildId;
    }

    public int GetStaticId()
    {
        return StaticChildId;
    }

    public int GetScore()
    {
        return _Score;
    }

    public int GetTypeOfBlock() {
        return _Type;
    }

    /// <summary>
    /// Disables each listed component found on the object; the check skips any that are absent.
    /// </summary>
    public void SwitchOffAllFunctions()
    {
        if (gameObject.GetComponent<BezierScript>())
        {
            gameObject.GetComponent<BezierScript>().enabled = false;
        }

        if (gameObject.GetComponent<RatateDelayStop>())
        {
            gameObject.GetComponent<RatateDelayStop>().enabled = false;
        }

        if (gameObject.GetComponent<linerMove>())
        {
            gameObject.GetComponent<linerMove>().enabled = false;
        }

        if (gameObject.GetComponent<MoveHalfAngle>())
        {
            gameObject.GetComponent<MoveHalfAngle>().enabled = false;
        }

        if (gameObject.GetComponent<SecondryRotateAround>())
        {
            gameObject.GetComponent<SecondryRotateAround>().enabled = false;
        }

        if (gameObject.GetComponent<PingPong>())
        {
            gameObject.GetComponent<PingPong>().enabled = false;
        }

        if (gameObject.GetComponent<smoothMove>())
        {
            gameObject.GetComponent<smoothMove>().enabled = false;
        }

        if (gameObject.GetComponent<positionSamePlace>())
        {
            gameObject.GetComponent<positionSamePlace>().enabled = false;
        }

        if (gameObject.GetComponent<RotateAround>())
        {
            gameObject.GetComponent<RotateAround>().enabled = false;
        }

    }

    #endregion HelperFunction
}
