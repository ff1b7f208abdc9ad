/*
 * Sets up and animates one floor of a vertical stack. Start finds the platform, spike and wall
 * groups among the object's direct children by tag and creates the coroutine handles. SetData then
 * places the floor at FloorData.Instance.position, names it after its floor number and draws that
 * number from digit sprites. It may put a pooled shield or booster on a random free slot, then
 * restores default visuals and starts the blink, tile-slide and spike-scale loops its flags allow.
 * SetData and Reset rely on the fields Start fills. Each loop runs while its flag is true and
 * holds still while NJHelper.isPaused is set.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

public class NJFloorScript : MonoBehaviour
{
    [SerializeField]
    private string key;

    /// <summary>
    /// Candidate power-up positions, parsed again on every SetData call. Each used entry is
    /// removed, so the shield and the booster on one floor cannot take the same slot.
    /// </summary>
    JSONArray powerUpPos;

    //Score
    Transform text;
    /// <summary>
    /// Number of digit children shown by AddScoreText; On and Off fade only these.
    /// </summary>
    int textCount;

    public bool canBlink;

    //Tiles
    public bool canMoveTiles;

    //Spikes
    public bool canMoveSpikes;

    //Animate
    IEnumerator blink;
    IEnumerator moveTiles;
    IEnumerator moveSpikes;

    Transform platformParent;
    Transform spikeParent;
    Transform platform_sprites;

    Transform wallParent;

    //Tile count
    int tileCount;

    /// <summary>
    /// Only direct children are scanned, and if two children share a tag the later one wins.
    /// </summary>
    private void Start()
    {
        for(int i = 0; i < this.transform.childCount; i++)
        {
            if(this.transform.GetChild(i).tag == "PlatformParent")
            {
                platformParent = this.transform.GetChild(i);
                platform_sprites = platformParent.Find("Sprites");
            }

            if (this.transform.GetChild(i).tag == "SpikeParent")
                spikeParent = this.transform.GetChild(i);

            if (this.transform.GetChild(i).tag == "WallParent")
                wallParent = this.transform.GetChild(i);
        }

        blink = BlinkTween();
        moveTiles = MoveTilesTween();
        moveSpikes = MoveSpikesTween();
    }

    public void SetData(string _key)
    {
        // The floor number is the vertical position divided by 4 and truncated; for example, a
        // position of 13 gives floor 3.
        int floorNumber = (int)(FloorData.Instance.position / 4f);
        key = _key;
        this.gameObject.name = floorNumber.ToString();

        this.transform.localPosition = new Vector3(0, FloorData.Instance.position, 0);
        // The positions are parsed again each time so that removals made on an earlier use of this
        // floor do not carry over.
        this.powerUpPos = JSON.Parse(NJPlatformManager.Instance.powerUpPos.text).AsArray;
        // When the wall child at index 1 is active, the candidate at index 2 is dropped before any
        // power-up is placed.
        if(wallParent.GetChild(1).gameObject.activeSelf)
            this.powerUpPos.Remove(2);

        if(floorNumber > 0)
        {
            AddScoreText(floorNumber);
        }

        if(FloorData.Instance.spawnShield)
        {
            AddShield();
        }

        if(FloorData.Instance.spawnBooster)
        {
            AddBooster();
        }

        // Reset clears offsets, scale, alpha and running coroutines so that a reused floor starts
        // fresh before new animations begin.
        Reset();

        if (canBlink)
            Blink();

        if (canMoveTiles)
            MoveTiles();

        if (canMoveSpikes)
            MoveSpikes();
    }

    #region Score Text

    /// <summary>
    /// Digits sit 0.7 units apart and are centred on the Text node, which is placed on the left for
    /// even floors and on the right for odd ones. Spare children are hidden, and digits beyond the
    /// child count are not shown.
    /// </summary>
    private void AddScoreText(int score)
    {
        text = this.transform.Find("Text");
        text.localPosition = new Vector3(score % 2 == 0 ? -3 : 3 , 2, 0);

        Sprite[] sprites = FloorData.Instance.GetScoreText(score.ToString());
        textCount = sprites.Length;
        // This is the left edge of the centred row; two digits give -0.35, so the digits sit at
        // -0.35 and 0.35.
        float startPos = (sprites.Length - 1) / -2f * 0.7f;

        for (int i = 0; i < text.childCount; i++)
        {
            if (i < sprites.Length)
            {
                text.transform.GetChild(i).name = sprites[i].name;
                text.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = sprites[i];
                Vector3 pos = Vector3.right * startPos;

                // A "1" glyph off centre is pulled 0.1 toward the middle; the sign flips so it
                // moves right on the left half and left on the right half.
                if (sprites[i].name == "Num_1" && startPos != 0)
                {
                    int SIGN = startPos < 0 ? -1 : 1;
                    pos.x -= SIGN * 0.1f;
                }

                text.GetChild(i).localPosition = pos;
                startPos += 0.7f;
                text.GetChild(i).gameObject.SetActive(true);

            }
            else
            {
                text.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Power Ups

    /// <summary>
    /// A random remaining slot is chosen, offset by this floor's world y, and the pooled shield is
    /// moved there. Index % 3 cycles through three pooled shields, so a fourth spawn moves the
    /// first one again.
    /// </summary>
    private void AddShield()
    {
        NJHelper.shieldSpawned++;
        int randomPos = Random.Range(0, powerUpPos.Count);
        Vector2 vec = new Vector2(powerUpPos[randomPos]["x"].AsFloat, powerUpPos[randomPos]["y"].AsFloat + this.transform.position.y);
        FloorData.Instance.shield_pool.GetChild(FloorData.Instance.shieldIndex % 3).transform.localPosition = vec;
        FloorData.Instance.shieldIndex++;
        powerUpPos.Remove(randomPos);
    }

    /// <summary>
    /// This works like AddShield, but it uses the booster pool and its own index.
    /// </summary>
    private void AddBooster()
    {
        NJHelper.boostSpawned++;
        int randomPos = Random.Range(0, powerUpPos.Count);
        Vector2 vec = new Vector2(powerUpPos[randomPos]["x"].AsFloat, powerUpPos[randomPos]["y"].AsFloat + this.transform.position.y);
        FloorData.Instance.boost_pool.GetChild(FloorData.Instance.boostIndex % 3).transform.localPosition = vec;
        FloorData.Instance.boostIndex++;
        powerUpPos.Remove(randomPos);
    }

    #endregion

    #region Blink On/ Off

    /// <summary>
    /// On and Off fade each shown digit over 0.25 s, to full alpha and to 0.2 alpha.
    /// </summary>
    public void On()
    {
        for (int i = 0; i < textCount; i++)
            LeanTween.alpha(text.GetChild(i).gameObject, 1f, 0.25f);
    }

    public void Off()
    {
        for (int i = 0; i < textCount; i++)
            LeanTween.alpha(text.GetChild(i).gameObject, 0.2f, 0.25f);
    }

    #endregion

    #region Blink

    /// <summary>
    /// A new iterator is made on each call because a stopped or finished one cannot be restarted;
    /// the stored handle is what Reset stops.
    /// </summary>
    public void Blink()
    {
        blink = BlinkTween();
        StartCoroutine(blink);
    }

    /// <summary>
    /// Alpha steps by 0.02 between 1 and 0, so each sweep takes about 50 steps. At 0 the platforms
    /// and spikes are hidden for 0.5 s. At the top end the direction flips with no yield, so the
    /// next step runs at once.
    /// </summary>
    private IEnumerator BlinkTween()
    {
        float blinkValue = 1;
        float blinkDt = 0.02f;

        while (canBlink)
        {
            // While paused, the loop waits a frame and retries without changing alpha.
            if(NJHelper.isPaused)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                continue;
            }

            blinkValue = Mathf.Clamp(blinkValue + blinkDt, 0, 1);

            for (int i = 0; i < platform_sprites.childCount; i++)
            {
                if (platform_sprites.GetChild(i).gameObject.activeSelf)
                    platform_sprites.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, blinkValue);
            }

            for (int i = 0; i < spikeParent.childCount; i++)
            {
                if(spikeParent.GetChild(i).gameObject.activeSelf)
                    spikeParent.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, blinkValue);
            }

            if (blinkValue <= 0 || blinkValue >= 1)
            {
                blinkDt *= -1;
                // After the flip, only the bottom end can pass this check, because at the top
                // alpha is exactly 1.
                if (blinkValue <= 0.1)
                {
                    platformParent.gameObject.SetActive(false);
                    spikeParent.gameObject.SetActive(false);
                    yield return new WaitForSeconds(0.5f);
                    platformParent.gameObject.SetActive(true);
                    spikeParent.gameObject.SetActive(true);

                }
            }
            else
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
    }

    #endregion

    #region Move Tiles

    private void MoveTiles()
    {
        moveTiles = MoveTilesTween();
        StartCoroutine(moveTiles);
    }

    /// <summary>
    /// The slide range is the number of inactive tiles times 1.75; for example, 6 tiles with 4
    /// active give 3.5 units. If every tile is active, the range is 0 and the floor does not move.
    /// </summary>
    private IEnumerator MoveTilesTween()
    {
        tileCount = 0;
        float movementUnits = platform_sprites.childCount;
        foreach (Transform tile in platform_sprites)
        {
            if (tile.gameObject.activeSelf)
            {
                movementUnits--;
                tileCount++;
            }
        }

        movementUnits *= 1.75f;

        float distance = 0;
        float dt = 0.05f;

        while (canMoveTiles)
        {
            if (NJHelper.isPaused)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                continue;
            }

            // Platforms and spikes move together between 0 and the range, 0.05 units per step, and
            // reverse at each end.
            distance = Mathf.Clamp(distance + dt, 0, movementUnits);

            platformParent.transform.localPosition = new Vector3(distance, 0, 0);
            spikeParent.transform.localPosition = new Vector3(distance, 0, 0);

            if (distance <= 0 || distance >= movementUnits)
            {
                dt *= -1;
            }

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    #endregion

    #region Move Spikes

    private void MoveSpikes()
    {
        moveSpikes = MoveSpikesTween();
        StartCoroutine(moveSpikes);
    }

    /// <summary>
    /// The spikes' y scale moves between 1 and 0 in steps of 0.05, with a 1 s hold at each end.
    /// Below 0.1 the group is deactivated, and it is reactivated once the scale rises again. The
    /// first step clamps at 1, so the loop starts with a 1 s wait before shrinking.
    /// </summary>
    private IEnumerator MoveSpikesTween()
    {
        float scaleValue = 1f;
        float scaleDt = 0.05f;

        while(canMoveSpikes)
        {
            if(NJHelper.isPaused)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                continue;
            }

            scaleValue = Mathf.Clamp(scaleValue + scaleDt, 0, 1);

            spikeParent.transform.localScale = new Vector3(1, scaleValue, 1);

            if(scaleValue <= 0.1f)
            {
                if (spikeParent.gameObject.activeSelf)
                    spikeParent.gameObject.SetActive(false);
            }
            else if(!spikeParent.gameObject.activeSelf)
            {
                spikeParent.gameObject.SetActive(true);
            }

            if (scaleValue <= 0 || scaleValue >= 1)
            {
                scaleDt *= -1;
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
    }

    #endregion

    #region Reset

    /// <summary>
    /// This restores the defaults for position, scale, active state and full opacity. The coroutine
    /// handles it stops come from Start or from the latest start call.
    /// </summary>
    private void Reset()
    {
        platformParent.transform.localPosition = Vector3.zero;
        spikeParent.transform.localPosition = Vector3.zero;
        platformParent.gameObject.SetActive(true);
        spikeParent.gameObject.SetActive(true);
        spikeParent.transform.localScale = Vector3.one;

        //Stop animations
        StopCoroutine(blink);
        StopCoroutine(moveTiles);
        StopCoroutine(moveSpikes);

        for (int i = 0; i < platform_sprites.childCount; i++)
        {
            if (platform_sprites.GetChild(i).gameObject.activeSelf)
                platform_sprites.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }

        for (int i = 0; i < spikeParent.childCount; i++)
        {
            if (spikeParent.GetChild(i).gameObject.activeSelf)
                spikeParent.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
    }
    #endregion

    /// <summary>
    /// This throws if key is null, so it needs key set through SetData or the serialized field.
    /// </summary>
    public bool isRotatingLevel()
    {
        return key.Contains("Rotating_");
    }
}
