/*
 * Gives each pooled pickup its per-frame behavior and lists the collectible types whose values 0
 * to 12 index the handler's prefab table. When the handler spawns a pickup, SetCollectibleID sets
 * its spin and calls BeginAnimation. Update then grows the pickup's scale along a curve and, once
 * it falls below the screen, either hands it to a Block component or deactivates it back into its
 * pool.
 */
using UnityEngine;

public enum eCollectiblesState
{
    Collectibles_Ball_Acid = 0,
    Collectibles_Ball_Contract = 1,
    Collectibles_Ball_Fast = 2,
    Collectibles_Ball_Heavy = 3,
    Collectibles_Ball_Multiple = 4,
    Collectibles_Ball_Slow = 5,
    Collectibles_Candy = 6,
    Collectibles_Danger = 7,
    Collectibles_Paddle_Expand = 8,
    Collectibles_Paddle_Contract = 9,
    Collectibles_SantaHat = 10,
    Collectibles_SantaSocks = 11,
    Collectibles_fallingObjects = 12,
    // Outside the values level data and the prefab table use.
    Collectibles_Ball_Normal = 20,
    Collectibles_null = 21,
    Collectibles_Paddle_Freeze = 22,
};

/// <summary>
///  Power Ups on Ground... need to pick to long press ...........  
/// </summary>

public class Collectibles : MonoBehaviour
{
    /// <summary>
    /// Set per prefab; it decides which pickups spin and whether the stored base scale is doubled.
    /// </summary>
    public eCollectiblesState collectibleID = eCollectiblesState.Collectibles_Ball_Acid;
    public Vector3 _FinalScale = new Vector3(0, 0, 0);
    public float _Duration = 1.0f;
    public string _name;
    public AnimationCurve _Curve;
    public bool _FrameRateDependant;

    protected float mfRate = 1.0f;
    protected float mfTime;
    protected bool mAnimationActive;
    private Vector3 _CurrentScale = new Vector3(0, 0, 0);
    private Transform mtPaddle;
    private Vector3 mvScaleAni, mvTargetScale;
    private GameObject mAnimation;
    private Vector3 mvInitScale;
    Vector2 mvScreenSize;
    private void Awake()
    {
        // Socks store twice their local scale as their base scale; every other type keeps its own.
        if (collectibleID != eCollectiblesState.Collectibles_SantaSocks)
        {
            mvInitScale = transform.localScale;
        }
        else
        {
            mvInitScale = transform.localScale * 2.0f;
        }
    }

    private void Start()
    {
        mvScreenSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        // Made a trigger, so pickups pass through colliders and report overlaps instead of
        // bouncing.
        GetComponent<Collider>().isTrigger = true;
    }

    public void BeginAnimation()
    {
        mfTime = 0.0f;
        // Scale time runs from 0 to 1; Update advances it at four times this rate, so the grow
        // takes _Duration / 4 seconds, e.g. 0.25 s when _Duration is 1.
        mfRate = 1f / _Duration;
        _CurrentScale = new Vector3(0, 0, 0);
        this.gameObject.transform.localScale = _CurrentScale;
        mAnimationActive = true;
    }

    public void PerformAnimation()
    {
        // Each axis of _FinalScale is multiplied by the curve value at the current normalized
        // time.
        float tScale = _Curve.Evaluate(mfTime);
        _CurrentScale.x = _FinalScale.x * tScale;
        _CurrentScale.y = _FinalScale.y * tScale;
        _CurrentScale.z = _FinalScale.z * tScale;
        this.gameObject.transform.localScale = _CurrentScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (mAnimationActive)
        {
            if (_FrameRateDependant)
            {
                mfTime += 4.0f * Time.deltaTime * mfRate;
            }
            else
            {
                mfTime += 4.0f * Time.deltaTime * mfRate;
            }

            // Time is clamped to 1 and applied once more, so the pickup ends exactly at the
            // curve's final scale before the animation stops.
            if (mfTime >= 1.0f)
            {
                mfTime = 1.0f;
                PerformAnimation();
                mAnimationActive = false;
            }
            else
            {
                PerformAnimation();
            }
        }

        // Once the pickup is more than one unit below the lower screen edge, it is handed to its
        // Block component if it has one; otherwise it is deactivated, which returns it to the
        // handler's pool.
        if (transform.position.y < -(mvScreenSize.y + 1))
        {
            if (transform.GetComponent<Block>())
            {
                transform.GetComponent<Block>().DestroyOnFallyObject();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    private void StopAllActions()
    {
        if (mAnimation != null)
        {
            Destroy(mAnimation);
            mAnimation = null;
        }
    }

    private void OnDestroy()
    {

        StopAllActions();
    }

    public void SetCollectibleID(Transform tPaddle, float pDir)
    {
        // Leftover spin from earlier use is cleared, and then candy, hat, socks and falling
        // objects get a random integer spin of -50 to 49 around z.
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        mtPaddle = tPaddle;

        if (collectibleID == eCollectiblesState.Collectibles_fallingObjects ||
            collectibleID == eCollectiblesState.Collectibles_Candy || collectibleID == eCollectiblesState.Collectibles_SantaHat
            || collectibleID == eCollectiblesState.Collectibles_SantaSocks)
        {
            GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, Random.Range(-50, 50));
        }

        BeginAnimation();
    }

    public eCollectiblesState GetCollectibleID()
    {

        return collectibleID;
    }

    public string Getname()
    {
        return _name;
    }
}
