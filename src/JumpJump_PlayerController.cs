/*
 * Controls the player in a press-and-hold jumping game, with state shared through static fields of
 * JumpJump_GameManager. On enable, the player registers itself, resets its pose and clears the
 * hold time. A press in the lower screen area arms a jump. While the press is held, FixedUpdate
 * adds to the hold time and squashes the player and the platform. On release, Update aims at the
 * target platform and sets the jump flag. The next FixedUpdate turns that flag into a launch
 * velocity scaled by the hold time. After landing, JumpFinish either moves on to the next platform
 * and scores the jump, or kills the player and reports a life loss.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;



public class JumpJump_PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set by Update on release and cleared by the next FixedUpdate, so the launch velocity is
    /// applied during a physics step.
    /// </summary>
    private bool jump;
    private bool grounded;
    /// <summary>
    /// Becomes true 0.2 s after launch, so the landing check in Update cannot fire while the player
    /// is still at its starting height.
    /// </summary>
    private bool canFinish;
    /// <summary>
    /// True only after a press that started while grounded, in the lower 80% of the screen, with
    /// the player above 0.3. Hold and release act only when it is set.
    /// </summary>
    private bool canJump;
    private bool isDead;

    public Rigidbody rb;
    Vector3 dir;

    private RaycastHit hit;
    BoxCollider box;
    CapsuleCollider capsule;
    public GameObject particle;
    public GameObject perfect;

    int multiplier;
    AudioSource audioSource;

    public LayerMask mask;
    /// <summary>
    /// Seconds the player may stay fallen or tilted before a life is lost. Each armed press resets
    /// it to 1.
    /// </summary>
    float deadTimer = 1f;

    float t;
    /// <summary>
    /// Offset from the target platform's center along the direction of travel, measured at landing.
    /// Below 0.15 in absolute value counts as a perfect jump.
    /// </summary>
    float distance;
    float height;

    /// <summary>
    /// Enables the box collider and disables the capsule, which the death path swaps in. Also
    /// resets the hold time, the score multiplier, the position (0, 1, 0), the rotation and the
    /// game-over flag.
    /// </summary>
    public void OnEnable()
    {
        JumpJump_GameManager.instance.playerController = this;
        box = GetComponent<BoxCollider>();
        box.enabled = true;
        capsule = GetComponent<CapsuleCollider>();
        capsule.enabled = false;
        JumpJump_GameManager.holdTime = 0;
        grounded = true;
        multiplier = JumpJump_GameManager.pointsMultiplier;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.position = new Vector3(0, 1f, 0);
        JumpJump_GameManager.gameover = false;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Dropping below height 0.3 runs down deadTimer. Once it passes zero, the game manager is
        // told to take a life.
        if(transform.position.y < 0.3f && !isDead)
        {
            deadTimer -= Time.deltaTime;
            if(deadTimer < 0)
            {
                JumpJump_GameManager.instance.UpdateLife();
                Debug.Log("from Dead Timer");
            }
        }
        // Tilting past 50 degrees about z while airborne uses the same timer.
        if(transform.eulerAngles.z > 50f && !grounded && !isDead)
        {
            deadTimer -= Time.deltaTime;
            if (deadTimer < 0)
            {
                JumpJump_GameManager.instance.UpdateLife();
                Debug.Log("from rotation Dead Timer");
            }
        }
        if(!JumpJump_GameManager.gameover && !JumpJump_GameManager.instance.pausePanel.activeSelf)
        {
            if (Input.GetMouseButtonDown(0) && grounded)
            {
                // Presses in the top 20% of the screen do not arm a jump.
                if(Input.mousePosition.y < Screen.height * 0.8)
                {
                    if (transform.position.y > 0.3f)
                    {
                        JumpJump_GameManager.holdTime = 0;
                        canJump = true;
                        deadTimer = 1f;
                        particle.SetActive(true);
                    }
                }                
            }

            if (Input.GetMouseButtonUp(0) && grounded && canJump)
            {
                dir = JumpJump_GameManager.instance.targetPlatform.position - transform.position;
                Debug.Log("Hold Timer " + JumpJump_GameManager.holdTime);
                grounded = false;
                canJump = false;
                particle.SetActive(false);
                height = JumpJump_GameManager.jumpHeight;
                

                Debug.Log("Magnitude " + dir.magnitude);
                // A target 1.2 units away or closer cancels the jump: the player stays grounded
                // and both scales snap back almost at once.
                if (dir.magnitude > 1.2f)
                {
                    Debug.Log("normal jump");
                    jump = true;
                    audioSource.Play();

                    // Springs the player and the platform back from the squash applied while
                    // holding.
                    LeanTween.scale(gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic);
                    LeanTween.scale(JumpJump_GameManager.instance.currentPlatform.gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeInOutSine);
                    LeanTween.delayedCall(0.2f, () => { canFinish = true; });
                    

                    // A target further along +x rolls the player about -z, otherwise about x. The
                    // spin lasts height/12 seconds, so a height of 12 gives a one-second spin.
                    if (JumpJump_GameManager.instance.targetPlatform.position.x > JumpJump_GameManager.instance.currentPlatform.position.x)
                        LeanTween.rotateAround(gameObject, -Vector3.forward, 360, height / 12);
                    else
                        LeanTween.rotateAround(gameObject, Vector3.right, 360, height / 12);
                }
                else
                {
                    Debug.Log("cancel jump");


                    grounded = true;
                    LeanTween.scale(gameObject, Vector3.one, 0.01f);
                    LeanTween.scale(JumpJump_GameManager.instance.currentPlatform.gameObject, Vector3.one, 0.01f);
                    particle.SetActive(false);
                }
                
            }
            // Adds gravity times (fallMultiplier - 1), so a fall accelerates at fallMultiplier
            // times gravity. For example, 2.5 gives 2.5g.
            if (rb.velocity.y < 0)
            {
                rb.velocity += Vector3.up * Physics.gravity.y * (JumpJump_GameManager.fallMultiplier - 1) * Time.deltaTime;
            }

            // Height below 1.05 after the delay counts as touching down.
            if (transform.position.y < 1.05f && canFinish)
            {
                JumpFinish();
            }
        }
    }

    private void FixedUpdate()
    {
        // Keeps the rigidbody simulated even when it is at rest.
        if (rb.IsSleeping())
            rb.WakeUp();
        if(!JumpJump_GameManager.gameover && !JumpJump_GameManager.instance.pausePanel.activeSelf)
        {
            if (Input.GetMouseButton(0) && grounded && canJump)
            {
                if (transform.position.y > 0.3f)
                {
                    // The check happens before the add, so the hold time can slightly pass 13.
                    // With a multiplier of 5 and a 0.02 s step, it grows by 0.1 per step and
                    // reaches 13 after 130 steps.
                    if (JumpJump_GameManager.holdTime < 13)
                        JumpJump_GameManager.holdTime += Time.deltaTime * JumpJump_GameManager.holdTimeMultiplier;

                    if (JumpJump_GameManager.instance.currentPlatform.localScale.y > 0.4f)
                    {
                        // Each step, the platform loses 0.01 of y scale down to 0.4 and the player
                        // sinks 0.02. The player's y scale shrinks by 0.5*dt, and subtracting a
                        // negative value grows x and z by the same amount.
                        JumpJump_GameManager.instance.currentPlatform.localScale -= Vector3.up * 0.01f;
                        transform.position -= Vector3.up * 0.02f;
                        transform.localScale -= new Vector3(-Time.deltaTime * 0.5f, Time.deltaTime * 0.5f, -Time.deltaTime * 0.5f);
                    }
                }
            }

            if (jump)
            {
                // Horizontal speed is jumpSpeed * holdTime along the flattened aim, and vertical
                // speed is height. For example, a jumpSpeed of 0.5 and a hold time of 4 give 2
                // units/s.
                rb.velocity = new Vector3(dir.normalized.x * JumpJump_GameManager.jumpSpeed * JumpJump_GameManager.holdTime,
                    height, dir.normalized.z * JumpJump_GameManager.jumpSpeed * JumpJump_GameManager.holdTime);
                jump = false;
            }
        }
        
    }

    public void JumpFinish()
    {
        rb.velocity = Vector3.zero;
        canFinish = false;
        // Casts 0.6 along the player's local down against the mask. The result decides grounded
        // and gives the platform that was hit.
        grounded = Physics.Raycast(transform.position, -transform.up, out hit, 0.6f, mask);
        JumpJump_GameManager.holdTime = 0;
        if (grounded)
        {
            // Rounding to 1 means the player rests near the top height of a platform. Any other
            // height falls through to the death path.
            if (Mathf.Round(transform.position.y) == 1)
            {
                transform.rotation = Quaternion.Euler(Vector3.zero);
                // Landing back on the current platform, compared by the hit collider parent's
                // position, scores nothing.
                if (hit.transform.parent.position != JumpJump_GameManager.instance.currentPlatform.position)
                {
                    // Measures the offset on z when the track moves up, and on x otherwise.
                    if (JumpJump_GameManager.isMoveUp)
                        distance = transform.position.z - JumpJump_GameManager.instance.targetPlatform.position.z;
                    else
                        distance = transform.position.x - JumpJump_GameManager.instance.targetPlatform.position.x;

                    if(JumpJump_GameManager.instance.lastPlatform!= null)
                    {
                        GameObject g = JumpJump_GameManager.instance.lastPlatform.gameObject;

                        

                        // The platform two steps behind sinks to y = -1 and is then deactivated.
                        LeanTween.moveY(g, -1, 0.25f).setOnComplete(()=> { g.SetActive(false); }).setEase(LeanTweenType.easeOutCubic);
                    }

                    // Shifts the platform roles: last becomes current, current becomes target, and
                    // a new target is spawned from the old target's position.
                    JumpJump_GameManager.instance.lastPlatform = JumpJump_GameManager.instance.currentPlatform;
                    JumpJump_GameManager.instance.currentPlatform = JumpJump_GameManager.instance.targetPlatform;
                    JumpJump_GameManager.instance.targetPlatform = JumpJump_ObstacleManager.instace.SpawnPlatform(JumpJump_GameManager.instance.targetPlatform.position);
                    JumpJump_GameManager.instance.cameraController.MoveCamera(JumpJump_GameManager.instance.currentPlatform.position);

                    JumpJump_GameManager.instance.pointsEffect.gameObject.SetActive(true);
                    int score = 0;

                    // A perfect jump scores multiplier * basePoints and then raises the
                    // multiplier. With pointsMultiplier 2 and basePoints 1, a run of perfects
                    // scores 2, 4, 6. Any other landing scores basePoints and resets the
                    // multiplier.
                    if (Mathf.Abs(distance) < 0.15f)
                    {
                        score = multiplier * JumpJump_GameManager.basePoints;
                        JumpJump_GameManager.totalPerfectJumps++;
                        multiplier += JumpJump_GameManager.pointsMultiplier;
                        JumpJump_GameManager.instance.pointsEffectText.color = Color.white;
                        perfect.SetActive(true);
                        LeanTween.delayedCall(0.5f, () => { perfect.SetActive(false); } );
                    }
                    else
                    {
                        score = JumpJump_GameManager.basePoints;
                        multiplier = JumpJump_GameManager.pointsMultiplier;
                        JumpJump_GameManager.instance.pointsEffectText.color = Color.black;
                    }
                    JumpJump_GameManager.instance.pointsEffect.transform.position = transform.position;
                    JumpJump_GameManager.instance.pointsEffectText.text = "+" + score.ToString();

                    // The session gets the old and new totals before the static score is raised.
                    Session.Instance.UpdateScore(JumpJump_GameManager.score, JumpJump_GameManager.score + score);
                    JumpJump_GameManager.score += score;
                    JumpJump_GameManager.totalJumps++;
                    
                    JumpJump_GameManager.instance.scoreTxt.text = JumpJump_GameManager.score.ToString();

                    
                }
                return;
            }
        }
        // Reached when the ray misses or the height is wrong. The player loses its constraints and
        // switches to the capsule collider so it can tumble. isDead stops the Update timers from
        // reporting the loss again.
        isDead = true;
        rb.constraints = RigidbodyConstraints.None;
        capsule.enabled = true;
        box.enabled = false;
        JumpJump_GameManager.instance.UpdateLife();
    }
}
