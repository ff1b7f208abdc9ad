/*
 * Controls the runner. FixedUpdate sets a constant horizontal velocity and refreshes the grounded
 * check. Input through the public checkOnTouch either jumps off the current surface or flips
 * gravity, which mirrors the player to the other side of y 0. Obstacle hits arrive through
 * collidedWithObstacle, which checks isInvicible, isSpeedBoostOn and isShieldOn before telling
 * GameManager. Power-ups change speed or these flags and use Invoke timers to undo themselves, and
 * a blinking coroutine grants brief invincibility after a shield or boost ends.
 */
using System.Collections;
using System.Collections.Generic;
using DradaRen;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DradaRen
{
    public class Player : MonoBehaviour
    {
        private GlobalClass globalClass;

        public Transform groundCheckTransform;
        private bool isGrounded;
        public LayerMask groundCheckLayerMask;

        /// <summary>
        /// Compared against 1000 by LevelManager to switch to randomized obstacle pairs on both
        /// surfaces.
        /// </summary>
        public float totalDistanceTravelled;
        public Animator animatorComp;

        public SpriteRenderer rendererComp;
        public Sprite[] arr_characterSprite;

        private Rigidbody2D rigidBodyComp;

        [SerializeField]
        private CameraShake cameraShake;
        [SerializeField]
        private ClickFeedback clickFeedback;
        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private Animator coinCollectionFx;
        [SerializeField]
        private Animator powerupCollectionFx;

        /// <summary>
        /// Set when the fall sequence starts, so checkOnTouch ignores all further input.
        /// </summary>
        private bool isTouchOFF;
        private bool pause;
        private GameManager gameManagerInstance;
        [SerializeField]
        private GameObject shieldObj, speedBoostObj;
        /// <summary>
        /// Base speed that timed speed effects restore when they end; speed holds the live value.
        /// </summary>
        [SerializeField]
        private float speed_default = 600;
        private float speed;

        private bool isAnimatorCompEnabled;
        private CharacterType currCharacterType;

        /// <summary>
        /// Pausing zeroes velocity and freezes the animator. Unpausing only restores animator speed
        /// 1; movement resumes because FixedUpdate reapplies velocity once pause is false.
        /// </summary>
        public bool Pause
        {
            get
            {
                return pause;
            }

            set
            {
                pause = value;
                if (pause)
                {
                    rigidBodyComp.velocity = Vector2.zero;
                    animatorComp.speed = 0;
                }
                else
                {
                    animatorComp.speed = 1;
                }
            }
        }

        /// <summary>
        /// Fetched in OnEnable, which runs before Start, so the Pause setter called in Start
        /// already has the rigidbody.
        /// </summary>
        private void OnEnable()
        {
            rigidBodyComp = GetComponent<Rigidbody2D>();
        }

        private void Start()
        {
            globalClass = GlobalClass.Instance;
            isGrounded = false;
            speed = speed_default;

            setControlMode();

            // Unit vector for jumpAngle degrees; for example, 60 gives (0.5, 0.866). jump uses
            // only its y part, and flip negates it.
            dirVector = new Vector2(Mathf.Cos(jumpAngle * Mathf.Deg2Rad), Mathf.Sin(jumpAngle * Mathf.Deg2Rad));

            gameManagerInstance = GameManager.instance;

            currCharacterType = GlobalClass.getCurrentCharacter();

            // Starts paused if the game was already paused when the player spawned.
            if(GameManager.instance.isGamePaused)
            {
                Pause = true;
            }
        }

        /// <summary>
        /// The enum's integer value indexes arr_characterSprite and drives the animator's
        /// CharacterType parameter, so the array order must follow the enum.
        /// </summary>
        public void setRunAnimationForCharacter(CharacterType name)
        {
            int currCharacterCode = (int)name;
            rendererComp.sprite = arr_characterSprite[currCharacterCode];
            animatorComp.SetInteger("CharacterType", currCharacterCode);
        }

        #region controls related

        private bool controls_left_flip;

        /// <summary>
        /// saved_LeftFlip defaults to 1, where the left half flips and the right half jumps; 0
        /// swaps the halves.
        /// </summary>
        public void setControlMode()
        {
            int leftFlip = PlayerPrefs.GetInt("saved_LeftFlip", 1);
            if (leftFlip == 0)
            {
                controls_left_flip = false;
            }
            else
            {
                controls_left_flip = true;
            }
        }

        private void applyVelocity()
        {
            // Horizontal velocity is speed times smoothDeltaTime; for example, 600 x 0.0167 at 60
            // fps gives about 10 units per second. Vertical velocity from gravity and jumps is
            // kept.
            rigidBodyComp.velocity = new Vector2(
                (speed * Time.smoothDeltaTime),
                rigidBodyComp.velocity.y
            );
        }

        private void dontApplyVelocity()
        {
            rigidBodyComp.velocity = new Vector2(
                0,
                rigidBodyComp.velocity.y
            );
        }

        /// <summary>
        /// Splits the screen at half its width. clickFeedback's left handler fires for every flip
        /// and the right one for every jump, whichever half was pressed.
        /// </summary>
        private void executeTouchLogicAtPoint(Vector3 pos)
        {
            bool isLeftedClicked = false;
            float screenMidPoint = Screen.width * 0.5f;
            if (controls_left_flip)
            {
                if (pos.x < screenMidPoint)    //flip
                {
                    isLeftedClicked = true;
                    flip();
                }
                else
                    jump();
            }
            else if (pos.x > screenMidPoint)   //flip
            {
                isLeftedClicked = true;
                flip();
            }
            else
                jump();

            if (isLeftedClicked)
                clickFeedback.leftSideClicked();
            else
                clickFeedback.rightSideClicked();
        }

        public void checkOnTouch()
        {
            // Input is dropped while paused or after death.
            if (GameManager.instance.isGamePaused || isTouchOFF)
                return;

            //desktop
            if (!Application.isMobilePlatform)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    // Arrow keys pass an x far left of the midpoint and Space one far right. In
                    // the default layout arrows flip and Space jumps; with controls swapped, their
                    // roles reverse.
                    executeTouchLogicAtPoint(Vector3.left * Screen.width);
                    return;
                }
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    executeTouchLogicAtPoint(Vector3.right * Screen.width); //jump
                    return;
                }
                // No button check is made here; the current mouse position is processed on every
                // call that reaches this line.
                executeTouchLogicAtPoint(Input.mousePosition);
            }
            else
            {
                //mobile
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Each touch that began this frame is handled, so two fingers on different
                    // halves can flip and jump in the same frame.
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        executeTouchLogicAtPoint(Input.GetTouch(i).position);
                    }
                }
            }
        }

        #endregion controls related

        /// <summary>
        /// Mirrors the player across y 0 by negating position, sprite scale, vertical velocity,
        /// gravity and jump direction together. The player then falls toward, and jumps away from,
        /// the opposite surface. The blast uses the scale from before the flip.
        /// </summary>
        private void flip()
        {
            AudioGlobal.Instance.playFlipSound();
            GameManager.instance.createBlast(transform.position, transform.localScale.y);
            transform.position = new Vector3(transform.position.x, -transform.position.y, transform.position.z);

            transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);

            rigidBodyComp.velocity = new Vector2(rigidBodyComp.velocity.x, (-1.0f) * rigidBodyComp.velocity.y);

            rigidBodyComp.gravityScale *= -1;
            dirVector = new Vector2(dirVector.x, dirVector.y * -1);
        }

        private Vector2 dirVector;

        /// <summary>
        /// Only the y part of dirVector times jumpForce is applied, since horizontal velocity is
        /// overwritten each FixedUpdate. isGrounded is cleared at once, so a second tap before the
        /// next ground check cannot jump again.
        /// </summary>
        private void jump()
        {
            if (!isGrounded)
                return;

            AudioGlobal.Instance.playFlipSound();
            isGrounded = false;

            rigidBodyComp.AddForce(new Vector2(
                0,
                (dirVector * jumpForce).y)
            );
        }

        public float jumpAngle, jumpForce;

        private void checkIfGrounded()
        {
            // Grounded when a circle of radius 0.1 at groundCheckTransform overlaps any collider
            // on groundCheckLayerMask; refreshed every FixedUpdate and on each collision.
            isGrounded = (Physics2D.OverlapCircle(groundCheckTransform.position, 0.1f, groundCheckLayerMask) != null) ? true : false;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            isGrounded = (Physics2D.OverlapCircle(groundCheckTransform.position, 0.1f, groundCheckLayerMask) != null) ? true : false;

            // The animator is switched on only once, at the first grounded landing.
            if (!isAnimatorCompEnabled && isGrounded)
            {
                isAnimatorCompEnabled = true;
                animatorComp.enabled = true;
            }
        }

        private void Update()
        {
            if (pause || !GameManager.instance.isGameStarted)
                return;
        }

        private void FixedUpdate()
        {
            if (pause || !GameManager.instance.isGameStarted)
                return;

            applyVelocity();

            checkIfGrounded();
        }

        /// <summary>
        /// Checks run in order. Timed or post-hit invincibility and the speed boost ignore the hit.
        /// Otherwise a shield absorbs it and starts a blink. Only an unprotected hit reaches
        /// GameManager.
        /// </summary>
        public void collidedWithObstacle()
        {
            if(isInvicible || isSpeedBoostOn)
            {
                return;
            }
            if(isShieldOn)
            {
                deactivateShield();
                return;
            }
            
            isPlayerGotHit = true;
            GameManager.instance.playerGotHit();
        }

        private bool isPlayerGotHit;

        public void deathAnimationCompleted()
        {
            GameManager.instance.playersDeathAnimationCompleted();
        }

        public void createDeathAnimation()
        {
            Transform deathEffect = Instantiate(GameManager.instance.prefab_PlayerDeathBlast, transform.position, Quaternion.identity);
            deathEffect.GetComponent<SpriteRenderer>().color = getColorCodeForCharacter(currCharacterType);
            // Copies the player's scale, so the effect is mirrored the same way as the player
            // after a flip.
            deathEffect.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        /// <summary>
        /// Blocks input, stops movement, hides the player and spawns the tinted death effect, then
        /// hands over to GameManager after 0.4 seconds.
        /// </summary>
        public void playerFallSequence()
        {
            AudioGlobal.Instance.playPlayerDeathSound();
            isTouchOFF = true;
            pause = true;
            this.gameObject.SetActive(false);
            createDeathAnimation();
            Invoke("deathAnimationCompleted", 0.4f);
        }

        /// <summary>
        /// Maps each character to a hex colour for the death effect; an unlisted character gets the
        /// default string.
        /// </summary>
        private Color getColorCodeForCharacter(CharacterType characterType)
        {
            string color;

            switch (characterType)
            {
                case CharacterType.ASSASSIN:
                    color = "B7935F";
                    break;
                case CharacterType.BEAMER:
                    color = "950B00";
                    break;
                case CharacterType.BETTY:
                    color = "037BF3";
                    break;
                case CharacterType.FURY:
                    color = "FF9E2F";
                    break;
                case CharacterType.MIKE:
                    color = "7DA42E";
                    break;
                case CharacterType.PUNKIE:
                    color = "FEE1AE";
                    break;
                case CharacterType.ROODY:
                    color = "F90705";
                    break;
                case CharacterType.SQUIGGLES:
                    color = "C60641";
                    break;
                case CharacterType.THE_DETECTIVE:
                    color = "9B7C5D";
                    break;
                case CharacterType.YETI:
                    color = "C0DEE0";
                    break;
                case CharacterType.ZOMBLOB:
                    color = "AED057";
                    break;
                default:
                    color = "000000";
                    break;
            }
            return ColorConvertor.HexToColor(color);
        }

        [HideInInspector]
        public bool isShieldOn,
            isSpeedBoostOn;

        /// <summary>
        /// Non-positive values are ignored. The new default is applied at once and replaces
        /// whatever speed is active.
        /// </summary>
        public void setDefaultSpeed(float speed)
        {
            if (speed <= 0)
                return;

            speed_default = speed;
            setSpeed(speed_default);
        }

        public float getDefaultSpeed()
        {
            return speed_default;
        }

        public void setSpeed(float speed)
        {
            if (speed <= 0)
                return;
            this.speed = speed;
        }
        public float getSpeed()
        {
            return speed;
        }

        #region power ups

        /// <summary>
        /// For sec seconds the player gets speed 1500, triple-speed animation, camera shake and
        /// boost audio, and hits are ignored. In that time LevelManager also places a coin at every
        /// slot it plots above level 9. Ending the boost restores speed_default and starts a
        /// three-count blink.
        /// </summary>
        public void startSpeedBoost(float sec)
        {
            cameraShake.enabled = true;
            isSpeedBoostOn = true;
            speedBoostObj.SetActive(true);
            setSpeed(1500);
            speedBoostAudio(true);
            animatorComp.speed = 3;
            playPowerupCollectionFx();
            Invoke("endSpeedBoost", sec);
        }

        void endSpeedBoost()
        {
            cameraShake.enabled = false;
            isSpeedBoostOn = false;
            speedBoostObj.SetActive(false);
            setSpeed(speed_default);
            speedBoostAudio(false);
            animatorComp.speed = 1;
            blinkInvincibility(3);
        }

        /// <summary>
        /// Temporarily sets speed to 900 here or 450 in startSlowdown; each end method sets speed
        /// back to speed_default.
        /// </summary>
        public void startSpeedUp(float sec)
        {
            Invoke("endSpeedUp", sec);
            setSpeed(900);
        }

        private void endSpeedUp()
        {
            setSpeed(speed_default);
        }

        public void startSlowdown(float sec)
        {
            Invoke("endSlowdown", sec);
            setSpeed(450);
        }

        private void endSlowdown()
        {
            setSpeed(speed_default);
        }

        public void startMagnet(float sec)
        {
            Invoke("endMagnet", sec);
        }

        private void endMagnet()
        { }

        /// <summary>
        /// The shield stays on until a hit consumes it in deactivateShield.
        /// </summary>
        public void activateShield(float sec)
        {
            isShieldOn = true;
            shieldObj.SetActive(true);
            AudioGlobal.Instance.playShieldCollectionSound();
            playPowerupCollectionFx();
        }

        private void deactivateShield()
        {
            if (!isShieldOn)
                return;
            isShieldOn = false;
            shieldObj.SetActive(false);
            blinkInvincibility(3);
            AudioGlobal.Instance.playShieldBreakSound();
        }

        private bool isInvicible;

        /// <summary>
        /// Shows shieldObj as the visual while invincible; a three-count blink follows when the
        /// timer ends.
        /// </summary>
        public void startInvincibility(float sec)
        {
            isInvicible = true;
            shieldObj.SetActive(true);
            Invoke("endInvincibility", sec);
        }

        private void endInvincibility()
        {
            isInvicible = false;
            shieldObj.SetActive(false);
            blinkInvincibility(3);
        }

        void blinkInvincibility(int numberOfTimesToBlinkFor)
        {
            StartCoroutine(blinkFor(numberOfTimesToBlinkFor));
        }

        /// <summary>
        /// Each count is three off/on pairs at 0.1 seconds: 0.6 seconds per count, or 1.8 seconds
        /// for the 3 that every caller passes. isInvicible is held true throughout. Afterwards it
        /// is cleared only if no endInvincibility call is still pending, so a blink does not end a
        /// longer timed invincibility early.
        /// </summary>
        IEnumerator blinkFor(int numberOfTimesToBlinkFor)
        {
            SpriteRenderer ren = GetComponent<SpriteRenderer>();
            isInvicible = true;
            float blinkInterval = 0.1f;
            while (numberOfTimesToBlinkFor > 0)
            {
                numberOfTimesToBlinkFor--;
                ren.enabled = false;
                yield return new WaitForSeconds(blinkInterval);
                ren.enabled = true;
                yield return new WaitForSeconds(blinkInterval);
                ren.enabled = false;
                yield return new WaitForSeconds(blinkInterval);
                ren.enabled = true;
                yield return new WaitForSeconds(blinkInterval);
                ren.enabled = false;
                yield return new WaitForSeconds(blinkInterval);
                ren.enabled = true;
                yield return new WaitForSeconds(blinkInterval);
            }
            if (!IsInvoking("endInvincibility"))
                isInvicible = false;
        }

        /// <summary>
        /// Starts the boost clip on audioSource, or stops whatever it is playing.
        /// </summary>
        void speedBoostAudio(bool start)
        {
            if (start)
            {
                audioSource.clip = AudioGlobal.Instance.speedBoostOnAudioClip;
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }
        }

        #endregion power ups

        #region fx triggers

        /// <summary>
        /// Fires the play trigger on the collection effect animators.
        /// </summary>
        public void playCoinCollectionFx()
        {
            coinCollectionFx.SetTrigger("play");
        }

        public void playPowerupCollectionFx()
        {
            powerupCollectionFx.SetTrigger("play");
        }

        #endregion fx triggers
    }
}
