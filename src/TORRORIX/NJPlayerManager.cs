using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
namespace TORRORIX {
    public class NJPlayerManager : MonoBehaviour {
        public static NJPlayerManager Instance;
        public RayCast side, platform_base;
        public RayCast jumpLeft, jumpRight;
        Rigidbody2D rigidbody2d;
        [HideInInspector] Vector3 moveDirection;
        float moveSpeed;
        GameObject previousPlatform;
        public GameObject jump_fx, death_fx;
        bool canDoubleJump;
        float startTime, endTime;
        int boostValue;
        [HideInInspector] public int floor;
        [HideInInspector] public int score;
        [HideInInspector] public int maxFloor;
        [HideInInspector] public int shieldSpawned;
        [HideInInspector] public int shieldSpawnedshieldCollected;
        [HideInInspector] public int boostCollected;
        Bounds bounds;
        public GameObject bottom_Collider;
        Vector2 velocity;
        public float currentShieldTime;
        public SpriteRenderer Character_Anim;
        bool boostImmune;
        bool shieldImmune;
        public GameObject Shield_Default;
        public GameObject Shield_Boost;
        IEnumerator breadthe;
        IEnumerator shieldCountdown;
        void Awake() {
            Instance = this;
        }
        void Start() {
            Application.targetFrameRate = 60;
            moveSpeed = 5;
            moveDirection = transform.right;
            rigidbody2d = GetComponent<Rigidbody2D>();
            bounds = new Bounds(GetComponent<BoxCollider2D>());
            shieldCountdown = ShieldCountdown();
        }
        void Update() {
            if (NJHelper.isPaused || NJHelper.isGameOver) {
                return;
            }
            if (rigidbody2d.velocity.y < -9.8f) {
                rigidbody2d.velocity = new Vector2(rigidbody2d.velocity.x, -9.8f);
            }
            if (!NJHelper.isBoosting) {
                transform.position += moveDirection * Time.deltaTime * moveSpeed;
                RayCast();
            }
            if (NJHelper.isShieldActive) {
                NJHUDManager.Instance.shieldTimer.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
            }
            if (boostImmune) {
                Shield_Boost.transform.position = transform.position;
            }
            SetFloor();

            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
                if (!NJHelper.isBoosting) {

                    if (Application.platform == RuntimePlatform.Android) {
                        if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                            print("clicking on a UI object");
                            return;
                        }
                    }
                    jumpLeft.SetRay(transform.position + Vector3.left * .75f, Vector3.down, 4);
                    jumpRight.SetRay(transform.position + Vector3.right * .75f, Vector3.down, 4);
                    jumpLeft.SetRayCastHit();
                    jumpRight.SetRayCastHit();
                    if (jumpLeft.hit || jumpRight.hit) {
                        float posY = jumpRight.hit ? jumpRight.hit.point.y : jumpLeft.hit.point.y;
                        if (transform.position.y - (int)posY < 1) {
                            startTime = Time.time;
                            canDoubleJump = true;
                            rigidbody2d.velocity = new Vector2(rigidbody2d.velocity.x, 0);
                            rigidbody2d.AddForce(Vector2.up * 500);
                            SpawnParticle(0);
                            Character_Anim.GetComponent<Animator>().Play("Jump");
                            return;
                        }
                    }
                    if (canDoubleJump) {
                        endTime = Time.time;
                        canDoubleJump = false;
                        rigidbody2d.velocity = new Vector2(rigidbody2d.velocity.x, 0);
                        if (endTime - startTime < .5f) {
                            float force = CalculateForce();
                            rigidbody2d.AddForce(Vector2.up * force);
                        } else {
                            rigidbody2d.velocity = new Vector2(rigidbody2d.velocity.x, 0);
                            rigidbody2d.AddForce(Vector2.up * 500);
                        }
                        SpawnParticle(1);
                        Character_Anim.GetComponent<Animator>().Play("Jump");
                    }
                }
            }
        }

        public void SetFloor() {
            int oldFloor = floor;
            int level = (int)(transform.position.y / 4);
            if (level != floor) {
                int dir = level - floor;

                if (level > maxFloor) {
                    maxFloor = level;
                    NJPlatformManager.Instance.SpawnPlatform(level);
                } else {
                    NJPlatformManager.Instance.ReSpawnPlatform(level, dir > 0);
                }

                int scoreBonus = 0;

                NJPlatformManager.Instance.platform.Find(floor.ToString()).GetComponent<NJFloorScript>().Off();

                if (dir < 0) {
                    scoreBonus = NJPlatformManager.Instance.platform.Find(floor.ToString()).GetComponent<NJFloorScript>().isRotatingLevel() ? 15 : 10;
                }
                floor = level;
                NJPlatformManager.Instance.platform.Find(floor.ToString()).GetComponent<NJFloorScript>().On();
                if (dir > 0) {
                    scoreBonus = NJPlatformManager.Instance.platform.Find(floor.ToString()).GetComponent<NJFloorScript>().isRotatingLevel() ? 15 : 10;
                }
                UpdateScore(dir * scoreBonus);
                bottom_Collider.transform.position = new Vector3(0, floor * 4 - 9, 0);
                NJHUDManager.Instance.UpdateFloorText(floor);
                Session.Instance.UpdateField("Floor", oldFloor, floor);
            }
        }

        void UpdateScore(int value) {
            int oldScore = score;
            score += value;
            NJHUDManager.Instance.UpdateScoreText(score);

            if (value > 0) {
                NJBGScript.Instance.UpdateValue();
            }
            if (!NJHelper.isBoosting) {
                NJHUDManager.Instance.PopScore(value);
            } else {
                boostValue += value;
            }

            NJGameManager.Instance.UpdateScore(oldScore, score);
        }

        public void ActivateBooster() {
            boostValue = 0;
            NJHelper.boostCollected++;
            UpdateScore(2);
            rigidbody2d.gravityScale = 0;
            NJHelper.isBoosting = true;
            GetComponent<BoxCollider2D>().enabled = false;
            int level = floor + 5;
            float height = level * 4 + 2f;
            float time = .5f;
            Camera.main.GetComponent<NJCameraFollow>().Booster(time);

            if (NJHelper.isShieldActive) {
                StopCoroutine(shieldCountdown);
                ShieldDeActivated();
            }

            if (boostImmune) {
                StopCoroutine(breadthe);
                Shield_Boost.SetActive(false);
            }

            LeanTween.moveY(gameObject, height, time).setOnComplete(delegate() {
                NJHUDManager.Instance.PopScore(boostValue); 
                rigidbody2d.gravityScale = 1;
                GetComponent<BoxCollider2D>().enabled = true;
                NJHelper.isBoosting = false;
                boostImmune = true;
                breadthe = Breadthe();
                StartCoroutine(breadthe);
            });
        }

        IEnumerator Breadthe() {
            int blinkCount = 4;
            int count = 0;
            Shield_Boost.SetActive(true);

            Physics2D.IgnoreLayerCollision(0, 27, true);

            LeanTween.alpha(Shield_Boost, 1, .2f);
            while (count < blinkCount) {
                LeanTween.scale(Shield_Boost, Vector3.one * 1.25f, .25f);
                yield return new WaitForSeconds(.25f);
                LeanTween.scale(Shield_Boost, Vector3.one, .25f);
                yield return new WaitForSeconds(.25f);
                count++;
            }
            LeanTween.alpha(Shield_Boost, 0, .2f).setOnComplete(delegate() {
                boostImmune = false;
                Physics2D.IgnoreLayerCollision(0, 27, false);
            });

        }

        public void ActivateShield() {
            NJHelper.shieldCollected++;
            UpdateScore(2);
            if (boostImmune) {
                LeanTween.alpha(Shield_Boost, 0, .2f).setOnComplete(delegate() {
                    Shield_Boost.SetActive(false);
                    StopCoroutine(breadthe);
                    boostImmune = false;
                    Physics2D.IgnoreLayerCollision(0, 27, false);
                });
            }
            if (NJHelper.isShieldActive) {
                currentShieldTime = 10;
                NJHUDManager.Instance.shieldTimer.gameObject.SetActive(true);
            } else {
                NJHelper.isShieldActive = true;
                if (NJHelper.isShieldActive) {
                    NJHUDManager.Instance.shieldTimer.gameObject.SetActive(true);
                    NJHUDManager.Instance.shieldTimer.fillAmount = 1;
                    shieldCountdown = ShieldCountdown();
                    StartCoroutine(shieldCountdown);
                }
            }
        }

        IEnumerator ShieldCountdown() {
            currentShieldTime = 10;

            while (currentShieldTime > 0 && NJHelper.isShieldActive) {
                if (NJHelper.isBoosting || boostImmune || shieldImmune) {
                    yield return new WaitForSeconds(Time.deltaTime);
                } else {
                    if (currentShieldTime < 2) {
                        float PingPong = Mathf.PingPong(Time.time, .25f);
                        NJHUDManager.Instance.shieldTimer.transform.localScale = Vector3.one + Vector3.one * PingPong;
                    }
                    NJHUDManager.Instance.shieldTimer.fillAmount = currentShieldTime / 10;
                    yield return new WaitForSeconds(Time.deltaTime);
                    if (!NJHelper.isPaused) {
                        currentShieldTime -= Time.deltaTime;
                    }
                }
            }
            if (NJHelper.isShieldActive) {
                ShieldDeActivated();
            }
        }

        void ShieldDeActivated() {
            NJHUDManager.Instance.shieldTimer.transform.localScale = Vector3.one;
            NJHUDManager.Instance.shieldTimer.gameObject.SetActive(false);
            NJHelper.isShieldActive = false;
        }

        void DestroyShield() {
            NJPlatformManager.Instance.BreakShield(floor);
            NJHUDManager.Instance.shieldTimer.transform.localScale = Vector3.one;
            NJHUDManager.Instance.shieldTimer.gameObject.SetActive(false);
            NJHelper.isShieldActive = false;
            shieldImmune = true;
            Physics2D.IgnoreLayerCollision(0, 27, true);
            LeanTween.delayedCall(.3f, () => {
                shieldImmune = false;
                Physics2D.IgnoreLayerCollision(0, 27, false);
            });
        }

        public void Pause() {
            velocity = rigidbody2d.velocity;
            rigidbody2d.velocity = Vector2.zero;
            rigidbody2d.gravityScale = 0;
            Character_Anim.GetComponent<Animator>().speed = 0;
            NJHelper.isPaused = true;
        }

        public void Resume() {
            rigidbody2d.velocity = velocity;
            rigidbody2d.gravityScale = 1;
            Character_Anim.GetComponent<Animator>().speed = 1;
            NJHelper.isPaused = false;
        }

        void RayCast() {
            side.SetRay(transform.position, moveDirection, .4f);
            platform_base.SetRay((transform.position + (Vector3)bounds.down), Vector3.down, .2f);
            side.SetRayCastHit();
            platform_base.SetRayCastHit();

            if (side.hit) {
                if (side.hit.collider.tag == "Wall") {
                    moveDirection *= -1;
                    transform.eulerAngles = new Vector3(0, moveDirection.x == 1 ? 0 : 180, 0);
                    NJPlatformManager.Instance.SideEffect(side.hit.collider.GetComponent<SpriteRenderer>());

                    BoxCollider2D boxCol = side.hit.collider.GetComponent<BoxCollider2D>();
                    boxCol.enabled = false;
                    LeanTween.delayedCall(.1f, () => { boxCol.enabled = true; });
                }
                if (side.hit.collider.tag == "Electric") {
                    if (boostImmune || shieldImmune) {
                        moveDirection *= -1;
                        transform.eulerAngles = new Vector3(0, moveDirection.x == 1 ? 0 : 180, 0);
                    } else {
                        Death(DeathType.ObstacleHit, string.Empty);
                    }
                }
            }
            if (platform_base.hit) {
                if (platform_base.hit.collider.tag == "Platform") {
                    GameObject plat = platform_base.hit.collider.gameObject;
                    if (previousPlatform != plat) {
                        if (!Character_Anim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Running")) {
                            Character_Anim.GetComponent<Animator>().Play("Running");
                        }
                        previousPlatform = plat;
                        NJPlatformManager.Instance.PlatformEffect(previousPlatform.GetComponent<SpriteRenderer>());
                    }
                }
            } else if (previousPlatform != null) {
                previousPlatform = null;
                NJPlatformManager.Instance.PlatformEffect(null);
            }
        }

        void SpawnParticle(int type) {
            NJSoundManager.Instance.PlaySFX(NJ_SFX.JUMP);
            GameObject gj = Instantiate(jump_fx);
            gj.transform.position = transform.position;
            if (type == 0) {
                gj.transform.GetChild(1).gameObject.SetActive(false);
            }
            gj.GetComponent<ParticleSystem>().Play();
            LeanTween.delayedCall(.5f, () => { Destroy(gj); });
        }

        float CalculateForce() {
            int level = (int)(transform.position.y / 4) + 1;
            float height = (level * 4) - (transform.position.y - 1);
            float power = Mathf.Sqrt(height * Mathf.Abs(Physics2D.gravity.y) * .5f);
            return power * 100;
        }

        void OnTriggerEnter2D(Collider2D pCol) {

            if (pCol.gameObject.tag == "Spike") {
                Death(DeathType.ObstacleHit, string.Empty);
            }
            if (pCol.gameObject.tag == "Shield") {
                ActivateShield();
                pCol.GetComponent<NJPowerUpScript>().DestroyPowerUp();
            }
            if (pCol.gameObject.tag == "Booster") {
                ActivateBooster();
                pCol.GetComponent<NJPowerUpScript>().DestroyPowerUp();
            }
        }

        public void Death(DeathType deathType, string gameEndReasonMesage) {
            if (deathType == DeathType.ObstacleHit) {
                if (NJHelper.isShieldActive) {
                    DestroyShield();
                    return;
                }
                else
                {
                    NJGameManager.Instance.SubmitResult(Session.DALVORIXGameEndReason.OUT_OF_LIVES);
                }
            }
            NJHelper.isGameOver = true;
            rigidbody2d.velocity = Vector2.zero;
            rigidbody2d.gravityScale = 0;
            GetComponent<BoxCollider2D>().enabled = false;
            Character_Anim.gameObject.SetActive(false);
            NJSoundManager.Instance.PlaySFX(NJ_SFX.DEATH);
            GameObject death = Instantiate(death_fx, transform);
            death.GetComponent<ParticleSystem>().Play();
#if UNITY_ANDROID || UNITY_IOS
            Handheld.Vibrate();
#endif
            float wait = NJHelper.isPaused ? .1f : 1f;
            LeanTween.delayedCall(wait, () => {
                Destroy(death);
                LeanTween.cancelAll();
                NJHUDManager.Instance.ShowGameOverMenu(deathType, gameEndReasonMesage);
                gameObject.SetActive(false);
            });

        }
    }
}
