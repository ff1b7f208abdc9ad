using System.Collections;
using UnityEngine;

/// <summary>
/// Scene references the tutorial's scripts reach through statics, taken when the scene wakes.
/// </summary>
public class InGameScriptRefrences_Tutorial : MonoBehaviour
{
    public static PlayingObjectManager playingObjectManager;
    public static PlayingObjectGeneration playingObjectGeneration;
    public static StrikerManager_Tutorial strikerManager;

    void Awake()
    {
        playingObjectManager = FindObjectOfType<PlayingObjectManager>();
        playingObjectGeneration = FindObjectOfType<PlayingObjectGeneration>();
        strikerManager = FindObjectOfType<StrikerManager_Tutorial>();
    }
}

/// <summary>
/// The tutorial board: its bubbles are this object's children, clones of the ball prefabs. A
/// highlighted bubble is tinted yellow.
/// </summary>
public class PlayingObjectGeneration : MonoBehaviour
{
    public GameObject[] playingObjectsPrefabs;

    /// <summary>
    /// Every bubble on the board becomes a bubble of prefab index.
    /// </summary>
    public void ResetBubbles(int index)
    {
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform bubble = transform.GetChild(i);
            Instantiate(playingObjectsPrefabs[index], bubble.position, Quaternion.identity, transform);
            Destroy(bubble.gameObject);
        }
    }

    public void HighLightBubbles(int count)
    {
        foreach (Transform bubble in transform)
            if (count-- > 0) bubble.GetComponentInChildren<SpriteRenderer>().color = Color.yellow;
    }

    public void DisableHighlights()
    {
        foreach (Transform bubble in transform) bubble.GetComponentInChildren<SpriteRenderer>(true).color = Color.white;
    }
}

public class PlayingObject_Tutorial : MonoBehaviour
{
    public bool isBooster;
}

/// <summary>
/// The tutorial's touch input: the first press after pop-up 1 shows pop-up 2, and a release fires
/// the ball at the touch when shooting is allowed. The laser sight takes the ball's colour, or the
/// booster's, and is clamped to the bubbles the lesson points at.
/// </summary>
public class InputScript_Tutorial : MonoBehaviour
{
    public bool boosterSight;
    public int clampValue;

    void Update()
    {
        TutorialManager tutorial = TutorialManager.instance;
        if (Input.GetMouseButtonDown(0) && tutorial.tutorial1Shown && !tutorial.tutorial2Shown && tutorial.isShootAllowed)
            tutorial.ShowTutorial2();
        if (Input.GetMouseButtonUp(0) && tutorial.tutorial2Shown && tutorial.isShootAllowed)
        {
            if (!tutorial.tutorial3Shown && tutorial.tutorialPanel.gameObject.activeSelf) tutorial.HideTutorial2();
            Vector3 touched = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            InGameScriptRefrences_Tutorial.strikerManager.Shoot(new Vector3(touched.x, touched.y, 0f));
        }
    }

    public void CheckColor()
    {
        boosterSight = false;
    }

    public void CheckColorBooster()
    {
        boosterSight = true;
    }

    public void SetClampValues(int value)
    {
        clampValue = value;
    }
}

/// <summary>
/// The tutorial's cannon. A shot flies for half a second and busts the highlighted bubbles; then the
/// next ball comes up and the lesson moves to the pop-up that shot leads to (9 and 11 close after
/// 2 s).
/// </summary>
public class Striker_Tutorial : MonoBehaviour
{
    public static Striker_Tutorial instance;

    public bool bombBall;
    public bool fireBall;
    public bool multiBall;
    public bool isBusy;
    public string sCurrentSpecialBall;
    public Sprite spriteBombBall;
    public Sprite spriteMultiBall;
    public Sprite spriteFireBall;
    public GameObject currentStrikerObject;

    static readonly string[] afterShot = { "ShowTutorial3", "ShowTutorial4", "ShowTutorial6", "ShowTutorial7", "ShowTutorial9", "ShowTutorial11", "ShowTutorial13" };
    int shots;

    void Awake()
    {
        instance = this;
    }

    public void Shoot(Vector3 direction)
    {
        isBusy = true;
        StartCoroutine(Fly(currentStrikerObject, direction));
    }

    IEnumerator Fly(GameObject ball, Vector3 direction)
    {
        ball.transform.SetParent(null);
        for (float t = 0f; t < 0.5f; t += Time.deltaTime)
        {
            ball.transform.position += direction * 20f * Time.deltaTime;
            yield return null;
        }
        foreach (Transform bubble in InGameScriptRefrences_Tutorial.playingObjectGeneration.transform)
            if (bubble.gameObject.activeSelf && bubble.GetComponentInChildren<SpriteRenderer>().color == Color.yellow) bubble.gameObject.SetActive(false);
        Destroy(ball);
        InGameScriptRefrences_Tutorial.strikerManager.GenerateStriker();
        isBusy = false;
        if (shots < afterShot.Length)
        {
            string next = afterShot[shots++];
            TutorialManager.instance.Invoke(next, 0f);
            if (next == "ShowTutorial9" || next == "ShowTutorial11") TutorialManager.instance.Invoke("Hide" + next.Substring(4), 2f);
        }
    }

    public void HighLightStriker()
    {
        currentStrikerObject.GetComponentInChildren<SpriteRenderer>().color = Color.yellow;
    }

    /// <summary>
    /// A normal ball of type strikerType (a prefab number from 1), or else the striker manager's
    /// booster of that type.
    /// </summary>
    public void SetStriker(int strikerType, bool normalBall)
    {
        StrikerManager_Tutorial manager = InGameScriptRefrences_Tutorial.strikerManager;
        if (!normalBall)
        {
            manager.SetStriker(strikerType);
        }
        else
        {
            Destroy(manager.currentStrikerObject);
            manager.currentStrikerObject = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[strikerType - 1], transform.position, Quaternion.identity, transform);
            manager.inputScript.CheckColor();
        }
        currentStrikerObject = manager.currentStrikerObject;
    }
}
