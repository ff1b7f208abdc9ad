// Platform glue: the bridge's preview and tutorial pager, swipes, the hack flag and the game config, through TorbeVan's set-up.
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// Each fact starts "torbevan", whose bridge canvas shows the preview and a tutorial pager
    /// before the game; the game counts as started once it has written a Lives field to the
    /// session.
    /// </summary>
    public class PlatformGlueTests : EngineTest
    {
        /// <summary>
        /// GameObject.Find only returns active objects, so a hidden or destroyed name gives null
        /// and the GetComponent call throws.
        /// </summary>
        static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
        static string Next => Find<Text>("NextButtonText").text;
        static DALVORIXCanvasController Pager => Find<DALVORIXCanvasController>("DALVORIXCanvas");
        static bool Started => Session.Record.Fields.ContainsKey("Lives");

        // Loads TorbeVan until the bridge has shown the pages.
        static void Open()
        {
            GameHost.Start("torbevan");
            Shown();
        }

        static void Shown()
        {
            // Steps at most 20 frames, until the overlay is gone and the bridge controller exists;
            // if that doesn't happen in time it returns anyway and the assertions that follow
            // fail.
            for (int i = 0; i < 20 && (GameObject.Find("Overlay") != null || DALVORIXController.Instance == null); i++) Step();
        }

        static void Drag(float fromX, float toX, float toY = 1000f)
        {
            // Press at fromX, then move and release at toX; the default toY keeps the drag level,
            // and the last two frames let the pager react to the release.
            Host.PointerDown(fromX, 1000f); Step(); Host.PointerMove(toX, toY); Step(); Host.PointerUp(toX, toY); Step(2);
        }

        [Fact]
        public void TheBridgeShowsThePreviewAndOnePageADotEachScreenApartBeforeTheGame()
        {
            Open();
            var content = Pager.tutorialScrollRect.content;
            Assert.Equal(3, content.childCount);
            for (int i = 0; i < 3; i++)
            {
                var page = (RectTransform)content.GetChild(i);
                // Pages sit one screen width apart at i × 1080, so three pages make the content
                // 3240 wide.
                Assert.Equal(new Vector2(i * 1080f, 0f), page.anchoredPosition);
                Assert.Equal(new Vector2(1080f, 1920f), page.sizeDelta);
                Assert.Equal((i + 1).ToString(), page.Find("Card").Find("Image").GetComponent<Image>().sprite.name);
            }
            Assert.Equal(3240f, content.sizeDelta.x);
            var dots = Enumerable.Range(0, 3).Select(i => Pager.dotsParent.GetChild(i).GetComponent<Image>().color.a).ToArray();
            // The first dot is full and the others are at 0.25 alpha.
            Assert.Equal(new[] { 1f, 0.25f, 0.25f }, dots);
            Assert.Equal("NEXT 1/3", Next);
            Assert.Equal("Run Out", Find<Text>("GameName").text);
            Assert.Equal("Logo", Find<Image>("GameLogo").sprite.name);
            Assert.Equal("Preview", Find<Image>("GamePreview").sprite.name);
            Assert.Equal(1f, Find<AspectRatioFitter>("GamePreview").aspectRatio);
            Assert.False(Started);
        }

        [Fact]
        public void SwipesAndNextPageTheTutorialAndPlayOnTheLastPageStartsTheGame()
        {
            Open();
            // A 600-pixel drag to the left turns to the next page.
            Drag(900f, 300f);
            Assert.Equal("NEXT 2/3", Next);
            Assert.Equal(0.25f, Pager.dotsParent.GetChild(0).GetComponent<Image>().color.a);
            Wait(1f);
            // Page 2 of 3 sits at normalised position 1 / (3 - 1) = 0.5 once the snap has run.
            Assert.Equal(0.5f, Pager.tutorialScrollRect.horizontalNormalizedPosition, 3);
            Drag(300f, 900f);
            Assert.Equal("NEXT 1/3", Next);
            Drag(300f, 900f);
            // A 50-pixel drag, a drag 600 up but only 200 across, and a right swipe on page 1 all
            // leave the page where it is.
            Drag(900f, 850f);
            Drag(540f, 740f, 1600f);
            Assert.Equal("NEXT 1/3", Next);
            GameHost.Click("NextButton");
            GameHost.Click("NextButton");
            // On the last page the button reads PLAY in white on the green sprite; paging back
            // restores black text on white.
            Assert.Equal("PLAY", Next);
            Assert.Equal(Color.white, Pager.nextButtonText.color);
            Assert.Equal("next_green", Pager.nextButton.image.sprite.name);
            Drag(900f, 300f);
            Assert.Equal("PLAY", Next);
            Drag(300f, 900f);
            Assert.Equal("NEXT 2/3", Next);
            Assert.Equal(Color.black, Pager.nextButtonText.color);
            Assert.Equal("next_white", Pager.nextButton.image.sprite.name);
            Drag(900f, 300f);
            Assert.False(Started);
            GameHost.Click("NextButton");
            // Only Next on the last page starts the game, which then drops the canvas, unloads the
            // preview bundle and starts with 3 lives.
            Assert.True(Started);
            Assert.Null(GameObject.Find("DALVORIXCanvas"));
            Assert.DoesNotContain(AssetBundle.GetAllLoadedAssetBundles(), b => b.name == "preview_assets");
            Assert.Equal(3, TorbeVan.GameController.Instance.GetGameLives());
        }

        [Fact]
        public void ABundleWithOneTutorialPageOffersPlayAndStartsTheGame()
        {
            GameHost.Start("torbevan");
            var bundle = System.IO.Path.Combine(Application.streamingAssetsPath, "AssetBundles", "preview_assets");
            // Dropping the lines ending in 2.png and 3.png leaves one page in the bundle before
            // the bridge reads it, so the first page is also the last.
            System.IO.File.WriteAllLines(bundle, System.IO.File.ReadAllLines(bundle).Where(a => !a.EndsWith("2.png") && !a.EndsWith("3.png")));
            Shown();
            Assert.Equal("PLAY", Next);
            GameHost.Click("NextButton");
            Assert.True(Started);
        }

        [Fact]
        public void AScrollViewDragEndsSnappedToTheNearestPage()
        {
            Open();
            Pager.tutorialScrollRect.horizontalNormalizedPosition = 0.7f;
            // 0.7 lies 0.2 from page 2 at 0.5 and 0.3 from page 3 at 1.0, so the drag end snaps to
            // page 2.
            Pager.TutorialsScrollRectDragEnd();
            Wait(1f);
            Assert.Equal(0.5f, Pager.tutorialScrollRect.horizontalNormalizedPosition, 3);
            Assert.Equal("NEXT 2/3", Next);
        }

        [Fact]
        public void AReportedSpeedHackSetsTheFlagAndIsLogged()
        {
            Open();
            var bridge = GameObject.Find("DALVORIX");
            var hacks = bridge.GetComponent<DALVORIXHackController>();
            bridge.SendMessage("HackDetected", 1);
            // A report of 1 is logged as its number and leaves the flag at "0"; a report of 0 is
            // logged as SpeedHack and sets it to "1".
            Assert.Equal("0", hacks.GetFlags());
            bridge.SendMessage("HackDetected", 0);
            Assert.Equal("1", hacks.GetFlags());
            Assert.Contains("DALVORIX: Hack detected: 1", Logs);
            Assert.Contains("DALVORIX: Hack detected: SpeedHack", Logs);
        }
    }
}
