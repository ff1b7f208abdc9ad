/*
 * Runs the swipeable tutorial carousel shown before a game starts. ShowTutorial loads the game's
 * logo, preview and tutorial sprites from the "preview_assets" asset bundle. It then builds one
 * full-canvas screen and one page dot per tutorial sprite and maps each screen to a normalized
 * horizontal scroll point. Swipes, drag ends and the next button only pick a target point and set
 * the snap flag. Update then eases the scroll view toward that point each frame, refreshing the
 * dots and the button. On the last screen the button unloads the bundle and starts the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

public class DALVORIXCanvasController : MonoBehaviour
{
    public CanvasScaler canvasScaler;
    public ScrollRect tutorialScrollRect;
    public Transform dotsParent;
    public Text gameNameTxt;
    public Text nextButtonText;
    public Image gameLogoImg;
    public Image gamePreviewImg;
    public Button nextButton;
    public Sprite nextButtonWhiteSprite;
    public Sprite nextButtonGreenSprite;

    /// <summary>
    /// screens, screenPoints and dots are parallel by index and are rebuilt by ShowTutorial; until
    /// then they are null, which the public handlers and Scroll check.
    /// </summary>
    private List<RectTransform> screens;
    private List<float> screenPoints;
    /// <summary>
    /// Holds 0 or a value copied from screenPoints, so IndexOf can find it by exact float equality.
    /// </summary>
    private float snapScreenPoint;
    private bool snap;
    private List<Image> dots;
    private DALVORIXController dalvorixController;
    private Image overlay;
    private Image sponser;
    private string gameAssetsDirectory;
    private Color nextButtonTextDefaultColor;
    private Color nextButtonTextFinalColor;
    private Sprite gameLogoSprite;
    private Sprite gameBgPreviewSprite;
    private List<Sprite> gameTutorialSprites;
    private AssetBundle gamePreviewAssetBundle;

    private const string GET_SPONSER_DIR_FUNC = "GetSponsorDirectory";
    private const string SPONSER_BANNER = "banner.png";

    void Start()
    {
        InitData();
    }

    private void InitData()
    {
        dalvorixController = GameObject.Find("DALVORIX").GetComponent<DALVORIXController>();

        overlay = GameObject.Find("Overlay").GetComponent<Image>();
        
        // The sponsor banner is the overlay's child at index 2, so reordering the overlay's
        // children changes which image is used.
        sponser = overlay.transform.GetChild(2).GetComponent<Image>();

        // Static event subscription, removed in NextTutorialAction when the game starts.
        DALVORIXGestureRecognizer.Swipe += Swipe;

        // Saved so the label colour can be restored after the last screen's white text.
        nextButtonTextDefaultColor = nextButtonText.color;
        nextButtonTextFinalColor = Color.white;

        gameTutorialSprites = new List<Sprite>();   
    }

    void Update()
    {
        if (!snap)
        {
            return;
        }

        ScrollTutorialScrollViewTo(snapScreenPoint);
    }

    private void Swipe(DALVORIXGestureRecognizer.SwipeDirection direction)
    {
        if (direction == DALVORIXGestureRecognizer.SwipeDirection.Left)
        {
            Scroll(true);
        }

        if (direction == DALVORIXGestureRecognizer.SwipeDirection.Right)
        {
            Scroll(false);
        }
    }

    private void ExtractPreviewData(int gameId)
    {
        // The bundle stays loaded until NextTutorialAction unloads it on the last screen.
        gamePreviewAssetBundle = AssetBundle.LoadFromFile(dalvorixController.assetBundlesDirectory + "preview_assets");

        // Assets are matched by case-insensitive substring on these paths; for game 7 the logo is
        // any asset whose name contains "assets/resources/7/logo".
        string gameAssetsPath = "Assets/Resources/" + gameId + "/";
        string gameLogoPath = gameAssetsPath + "Logo";
        string gamePreviewLogoPath = gameAssetsPath + "Preview";
        string gameTutorialPath = gameAssetsPath + "Tutorials";

        string[] assetNames = gamePreviewAssetBundle.GetAllAssetNames();

        // If several assets match Logo or Preview, the last in the bundle's name order wins.
        // Tutorial matches are appended in that order, which becomes the screen order.
        for (int i = 0; i < assetNames.Length; i++)
        {
            if (assetNames[i].ToLower().Contains(gameLogoPath.ToLower()))
            {

                gameLogoSprite = gamePreviewAssetBundle.LoadAsset<Sprite>(assetNames[i]); 
            }

            if (assetNames[i].ToLower().Contains(gamePreviewLogoPath.ToLower()))
            {
                gameBgPreviewSprite = gamePreviewAssetBundle.LoadAsset<Sprite>(assetNames[i]);
            }

            if (assetNames[i].ToLower().Contains(gameTutorialPath.ToLower()))
            {
                gameTutorialSprites.Add(gamePreviewAssetBundle.LoadAsset<Sprite>(assetNames[i]));
            }
        }
    }

    private void SetGameInfo(DALVORIXGameConfig gameConfig)
    {
        gamePreviewImg.sprite = gameBgPreviewSprite;
        gameLogoImg.sprite = gameLogoSprite;
        gameNameTxt.text = gameConfig.GameName;

        // Width over height, e.g. a 1920x1080 texture gives 1.78, so the fitter keeps the
        // preview's proportions.
        gamePreviewImg.GetComponent<AspectRatioFitter>().aspectRatio = (float)gameBgPreviewSprite.texture.width / gameBgPreviewSprite.texture.height;
    }

    public void ShowTutorial(DALVORIXGameConfig gameConfig)
    {
        overlay.gameObject.SetActive(false);
        
        ExtractPreviewData(gameConfig.GameId);

        SetGameInfo(gameConfig);

        screens = new List<RectTransform>();
        screenPoints = new List<float>();
        dots = new List<Image>();

        for (int i = 0; i < gameTutorialSprites.Count; i++)
        {
            GameObject tutorialGO = Instantiate(Resources.Load("Prefabs/TutorialContatiner", typeof(GameObject))) as GameObject;

            // Setting parent keeps the world transform, so position and scale are reset explicitly
            // below.
            tutorialGO.transform.parent = tutorialScrollRect.content;

            RectTransform tutoRect = tutorialGO.GetComponent<RectTransform>();
            // Each screen is as large as the canvas and sits one width further right; with width
            // 1080 the screens start at x 0, 1080, 2160.
            tutoRect.sizeDelta = canvasScaler.GetComponent<RectTransform>().sizeDelta;

            Vector3 pos = new Vector3(i * tutoRect.sizeDelta.x, 0);
            tutoRect.anchoredPosition = pos;
            tutoRect.localScale = Vector3.one;

            Image tutoImg = tutoRect.Find("Card").Find("Image").GetComponent<Image>();

            tutoImg.sprite = gameTutorialSprites[i];

            screens.Add(tutoRect);

            GameObject dotGO = Instantiate(Resources.Load("Prefabs/Dot", typeof(GameObject))) as GameObject;
            dotGO.transform.parent = dotsParent;
            dots.Add(dotGO.GetComponent<Image>());
        }

        Vector2 tutorialContentSizeDelta = tutorialScrollRect.content.GetComponent<RectTransform>().sizeDelta;
        // Uses childCount, so any children already under the content also widen it.
        tutorialContentSizeDelta.x = tutorialScrollRect.content.childCount * canvasScaler.GetComponent<RectTransform>().sizeDelta.x;

        tutorialScrollRect.content.GetComponent<RectTransform>().sizeDelta = tutorialContentSizeDelta;

        // With 4 screens, fraction is 1/3, giving points 0, 0.333, 0.667, 1. A single screen gets
        // only 0, which avoids dividing by zero.
        float fraction = screens.Count > 1 ? 1f / (screens.Count - 1) : 0f;

        for (int i = 0; i < screens.Count; i++)
        {
            screenPoints.Add(i * fraction);
        }

        // Highlights the first dot and sets the button label; the lerp inside targets the
        // snapScreenPoint field, not this argument.
        ScrollTutorialScrollViewTo(0);
    }

    private void ScrollTutorialScrollViewTo(float snapPoint)
    {
        // Mathf.Lerp clamps t to 1. With elasticity 0.1 at 60 fps, t is about 0.17, so each frame
        // closes about 17% of the remaining gap.
        tutorialScrollRect.horizontalNormalizedPosition = Mathf.Lerp(tutorialScrollRect.horizontalNormalizedPosition,
                                                                    snapScreenPoint,
                                                                    100 * tutorialScrollRect.elasticity * Time.deltaTime);

        if (Mathf.Abs(tutorialScrollRect.horizontalNormalizedPosition - snapScreenPoint) < 0.0001f)
        {
            snap = false;
        }

        // The argument selects the highlighted dot; Update passes the field itself, so dot and
        // target agree.
        int index = screenPoints.IndexOf(snapPoint);

        for (int i = 0; i < dots.Count; i++)
        {
            if (index == i)
            {
                continue;
            }

            Color c = Color.white;
            c.a = 0.25f;

            dots[i].color = c;
        }

        dots[index].color = Color.white;

        //check for last tutorial screen
        nextButtonText.text = "NEXT " + (index + 1) + "/" + dots.Count;

        nextButton.image.sprite = nextButtonWhiteSprite;
        nextButtonText.color = nextButtonTextDefaultColor;

        // The last screen gets the green sprite, "PLAY" and white text. The resets above restore
        // the defaults when leaving it.
        if (index == dots.Count - 1)
        {
            nextButton.image.sprite = nextButtonGreenSprite;
            nextButtonText.text = "PLAY";
            nextButtonText.color = nextButtonTextFinalColor;
        }
    }

    public void TutorialsScrollRectDragEnd()
    {
        // Nothing happens until ShowTutorial has built screens.
        if (screens == null || screens.Count == 0)
        {
            return;
        }

        StartCoroutine(WaitForDragEnd());
    }

    private IEnumerator WaitForDragEnd()
    {
        // The position is read 0.1 s later, so movement during that time counts toward the nearest
        // screen.
        yield return new WaitForSeconds(0.1f);

        float dist = Mathf.Infinity;

        for (int i = 0; i < screenPoints.Count; i++)
        {
            float currentDist = Mathf.Abs(screenPoints[i] - tutorialScrollRect.horizontalNormalizedPosition);

            // Strict comparison: on an exact tie, the earlier point wins.
            if (currentDist < dist)
            {
                dist = currentDist;
                snapScreenPoint = screenPoints[i];
            }
        }

        snap = true;
    }

    public void NextTutorialAction()
    {
        if (screens == null || screens.Count == 0)
        {
            return;
        }

        int currentIndex = screenPoints.IndexOf(snapScreenPoint);

        //check for last tutorial screen        
        if (currentIndex == dots.Count - 1)
        {
            try
            {
                DALVORIXGestureRecognizer.Swipe -= Swipe;
            }
            catch (Exception ex)
            {
                Debug.Log("Can't deregister from DALVORIXGestureRecognizer.Swipe: " + ex);
            }

            // Unload(false) releases the bundle but keeps already loaded sprites usable by the
            // images.
            gamePreviewAssetBundle.Unload(false);

            if (dalvorixController == null)
            {
                Debug.Log("DALVORIX: dalvorixController is null");
            }
            else
            { 
                dalvorixController.StartGame();
            }
        }
        else
        {
            // Otherwise advances one screen, the same as a left swipe.
            Scroll(true);
        }
    }

    private void Scroll(bool right)
    {
        if (screens == null || screens.Count == 0)
        {
            return;
        }

        int currentIndex = screenPoints.IndexOf(snapScreenPoint);

        // No-op at either end, so swiping past the first or last screen is ignored.
        if((!right && currentIndex == 0) || (right && currentIndex == dots.Count - 1))
        {
            return;
        }

        if(right)
        {
            currentIndex++;
        } 
        else
        {
            currentIndex--;
        }

        // Only sets the target; Update performs the movement.
        snap = true;
        snapScreenPoint = screenPoints[currentIndex];
    }

    public void UpdateSponser()
    {
        Debug.Log("DALVORIX: Update Sponser: " + dalvorixController.gameConfig.IsSponsored + " = " + dalvorixController.gameConfig.SponsorId);

        if (dalvorixController.gameConfig.IsSponsored)
        {
            string filePath = string.Empty;
            // On other platforms no banner is loaded.
            if (Application.platform == RuntimePlatform.Android)
            {
                // The work runs later on the main thread through the dispatcher queue, so the
                // banner appears after this method returns.
                UnityMainThreadDispatcher.Instance.Enqueue(() =>
                {
                    // The Android side returns the sponsor's directory for SponsorId; banner.png
                    // is expected inside it.
                    filePath = dalvorixController.activityContext.Call<string>(GET_SPONSER_DIR_FUNC, dalvorixController.gameConfig.SponsorId);
                    filePath = filePath + "/" + SPONSER_BANNER;

                    if (System.IO.File.Exists(filePath))
                    {
                        var bytes = System.IO.File.ReadAllBytes(filePath);

                        // The 2x2 size is a placeholder. LoadImage resizes the texture to the
                        // decoded image and returns false on undecodable bytes, in which case
                        // nothing is shown.
                        Texture2D texture = new Texture2D(2, 2);
                        if (texture.LoadImage(bytes))
                        {
                            Debug.Log("DALVORIX: " + filePath + " loaded.");

                            Sprite sp = Sprite.Create(texture, new Rect(0, 0,
                                                    texture.width, texture.height),
                                                    new Vector2(0, 0),//pivot of sprite 
                                                    100);//pixelsPerUnit 

                            sponser.sprite = sp;
                            sponser.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        Debug.Log("DALVORIX: " + filePath + " file doesn't exist");
                    }
                });
            }
        }
    }
}
