// The stand-alone helpers, each run the way the engine runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    using EZObjectPools;

    /// <summary>
    /// Each helper is built with Make, so Awake runs after its fields are set. Time then moves on
    /// by Wait or Step at 60 frames and 50 physics steps a second.
    /// </summary>
    public class UtilityTests : EngineTest
    {
        /// <summary>
        /// The range is inclusive, with a default tolerance of 0.01.
        /// </summary>
        static void Near(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        /// <summary>
        /// With a lifeTime of 0.5 the object still exists at 0.4 s and is gone by 0.6 s. The
        /// asserts use UnityEngine.Object's conversion to bool, which is false once an object is
        /// destroyed.
        /// </summary>
        [Fact]
        public void DestroyAfterRemovesItsObjectAfterLifeTime()
        {
            var d = Make<DestroyAfter>(setUp: c => c.lifeTime = 0.5f);
            Wait(0.4f);
            Assert.True(d.gameObject);
            Wait(0.2f);
            Assert.False(d.gameObject);
        }

        /// <summary>
        /// SceneManager.LoadScene takes effect on the next Step. "keeper" must still be found after
        /// scene B has replaced A.
        /// </summary>
        [Fact]
        public void DontDestroyKeepsItsObjectAcrossASceneLoad()
        {
            Host.RegisterScene("A", 0, () => new GameObject("keeper").AddComponent<DontDestroy>());
            Host.RegisterScene("B", 1, () => { });
            Host.LoadScene("A");
            SceneManager.LoadScene("B");
            Step();
            Assert.NotNull(GameObject.Find("keeper"));
        }

        [Fact]
        public void MotionScriptsMoveByFrameOrPhysicsStep()
        {
            // Flip starts at 40° about z and must end at 0.
            var flip = Make<Flip>(setUp: c => c.transform.eulerAngles = new Vector3(0, 0, 40));
            var lockRot = Make<LockRotation>(setUp: c => c.targetRotation = new Vector3(0, 0, 30));
            var rotation = Make<RotationScript>(setUp: c => { c.rotate = true; c.speed = 1; });
            var onFrame = Make<RotateOnFrameRate>(setUp: c => c._Speed = 100);
            var sin = Make<SinMove>();
            var pivot = new GameObject("pivot").transform;
            var around = Make<TestRotateAround>(setUp: c => { c._RotateAroundPos = pivot; c._RotateAroundSpeed = 90; c.transform.position = new Vector3(1, 0, 0); });
            // This 10° turn puts LockRotation away from its target, and it must bring the object
            // back to 30.
            lockRot.transform.Rotate(0, 0, 10);
            Wait(1f);
            Near(0, flip.transform.eulerAngles.z);
            Near(30, lockRot.transform.eulerAngles.z);
            Near(50, rotation.transform.eulerAngles.z, 1.01f);        // one degree a physics step, 50 steps a second
            Near(120, onFrame.transform.eulerAngles.z, 0.1f);          // 2 degrees a frame, 60 frames
            Near(10, sin.transform.eulerAngles.z, 0.1f);               // the sway trails at 10 degrees a second
            Near(0, around.transform.position.x, 0.02f);               // a quarter turn about -z: (1,0) goes to (0,-1)
            Near(-1, around.transform.position.y, 0.02f);
        }

        /// <summary>
        /// After 1 s at 90° a second the orbit has made a quarter turn, reaching (0, 1, 2) around a
        /// target at the origin, and its forward points exactly at the target.
        /// </summary>
        [Fact]
        public void OrbitAndPivotFollowerMoveAlongTheirPaths()
        {
            var target = new GameObject("target");
            var orbit = Make<Camera_Orbit>(setUp: c => { c.target = target; c.orbitDistance = 2; c.orbitHeight = 1; c.orbitSpeed = 90; });
            var a = new GameObject("a").transform; var b = new GameObject("b").transform;
            b.position = new Vector3(4, 0, 0);
            var follower = Make<followPreviousGO>(setUp: c => { c._pivots = new[] { a, b }; c._Speed = 2; });
            Wait(1f);
            Near(0, orbit.transform.position.x, 0.05f);
            Near(2, orbit.transform.position.z, 0.05f);
            Near(1, orbit.transform.position.y);
            Assert.True(Vector3.Normalize(target.transform.position - orbit.transform.position) == orbit.transform.forward);
            Near(2, follower.transform.position.x, 0.1f);               // half-way from b back to a at 2 units a second
        }

        /// <summary>
        /// On a 900×1600 screen the aspect is 0.5625, so ScalingUpdate's y scale is 0.5625 / 0.75 ×
        /// 1.1 = 0.825. ReSize gives the camera an orthographic size of 8.
        /// </summary>
        [Fact]
        public void SizesFollowTheScreen()
        {
            Host.SetScreen(900, 1600);
            var scaled = Make<ScalingUpdate>();
            var cam = Make<Camera>();
            cam.gameObject.AddComponent<ReSize>();
            Step();
            Near(0.5625f / 0.75f * 1.1f, scaled.transform.localScale.y);
            Near(8, cam.orthographicSize);
        }

        [Fact]
        public void HealthPulseAndSpawnGrowthScaleOverTime()
        {
            var pulse = Make<LessHealthAnimation>();
            var spawn = Make<CollectableSpawn>(setUp: c => { c._Curve = AnimationCurve.Linear(0, 0, 1, 1); c._FinalScale = new Vector3(2, 2, 2); c._FrameRateDependant = true; });
            // With a linear curve to a final scale of 2, the spawn is near 1 at 0.5 s and exactly
            // 2 by 1.1 s.
            spawn.BeginAnimation();
            Wait(0.3f);
            Assert.True(pulse.transform.localScale.x < 1f);             // shrinking towards 1/1.01 first
            Wait(0.2f);
            Near(1, spawn.transform.localScale.x, 0.05f);
            Wait(0.6f);
            Assert.Equal(new Vector3(2, 2, 2), spawn.transform.localScale);
            Assert.True(pulse.transform.localScale.x > 1f);             // then growing towards 1.01 from 0.6 s
        }

        /// <summary>
        /// Alpha fades along a linear curve from 1 to 0. When the fade is done it runs the callback
        /// and destroys the component.
        /// </summary>
        [Fact]
        public void FadeScreenFadesItsTextureColourThenRemovesItself()
        {
            bool done = false;
            var fade = Make<FadeScreen>(setUp: c =>
            {
                c.gameObject.AddComponent<GUITexture>().color = new Color(0, 0, 0, 1);
                c._EndColor = new Color(0, 0, 0, 0); c._Curve = AnimationCurve.Linear(0, 0, 1, 1); c._CallBack = () => done = true;
            });
            var tex = fade.GetComponent<GUITexture>();
            Step(26);                                                   // 25 updates of 0.02 s
            Near(0.5f, tex.color.a, 0.03f);
            Wait(1f);
            Assert.True(done);
            Assert.False(fade);
        }

        /// <summary>
        /// ChangeUV's y offset reaches 0.5 after 0.5 s. A 2×2 sheet gives cells half the texture in
        /// size, and eight frames at speed 60 pass through all four cell offsets.
        /// </summary>
        [Fact]
        public void TextureOffsetsScrollAndStepThroughSpriteCells()
        {
            var uv = Make<ChangeUV>(setUp: c => c.gameObject.AddComponent<MeshRenderer>());
            var cells = Make<UVSpriteAnimation>(setUp: c => { c.gameObject.AddComponent<MeshRenderer>(); c._Column = 2; c._Row = 2; c._Animation = true; c._Speed = 60; c.miLength = 4; });
            Wait(0.5f);
            Near(0.5f, uv.GetComponent<Renderer>().material.mainTextureOffset.y, 0.02f);
            var material = cells.GetComponent<Renderer>().material;
            Assert.Equal(new Vector2(0.5f, 0.5f), material.mainTextureScale);
            var seen = new HashSet<Vector2>();
            for (int i = 0; i < 8; i++) { Step(); seen.Add(material.mainTextureOffset); }
            // The offsets are gathered into a set and sorted, so the order they appeared in does
            // not matter.
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0), new Vector2(0.5f, 0.5f) }, seen.OrderBy(v => v.x).ThenBy(v => v.y));
        }

        [Fact]
        public void BackgroundImagePicksOneOfItsSprites()
        {
            var sprites = new[] { new Sprite { name = "a" }, new Sprite { name = "b" } };
            var bg = Make<BackgroundImage>(setUp: c => { c.BgImage = c.gameObject.AddComponent<Image>(); c.imgWorlds = sprites; });
            Step();
            // The pick is random, so only membership is checked.
            Assert.Contains(bg.BgImage.sprite, sprites);
        }

        /// <summary>
        /// The ball moves down at 10 units a second without gravity and reaches the wall inside 0.5
        /// s. One collision moves the colour to the array's second entry.
        /// </summary>
        [Fact]
        public void ColourCyclesOnEachCollision()
        {
            var wall = Make<ChangeColorOnCollision>(setUp: c => { c.gameObject.AddComponent<BoxCollider>(); c.gameObject.AddComponent<MeshRenderer>(); c._ColorArray = new[] { Color.red, Color.green }; });
            var ball = new GameObject("ball");
            ball.AddComponent<SphereCollider>();
            ball.AddComponent<Rigidbody>().useGravity = false;
            ball.transform.position = new Vector3(0, 3, 0);
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -10, 0);
            Wait(0.5f);
            Assert.Equal(Color.green, wall.GetComponent<Renderer>().material.color);
        }

        [Fact]
        public void PopUpRisesAndIsRemovedPastItsHeight()
        {
            var pop = Make<PopUp>();
            // _DestroyPoint is not public, so it is set through reflection. The pop-up rises about
            // a unit a second and is destroyed once it passes 0.5.
            typeof(PopUp).GetField("_DestroyPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(pop, 0.5f);
            Wait(0.4f);
            Near(0.4f, pop.transform.position.y, 0.02f);
            Wait(0.2f);
            Assert.False(pop);
        }

        [Fact]
        public void FirstPressFreesTheObstacleAndPushesItUp()
        {
            // The kinematic obstacle stays at y 0 until the first press, and 3 frames later it is
            // moving upwards.
            var ob = Make<ObstacleExplosion>(setUp: c => c.gameObject.AddComponent<Rigidbody>().isKinematic = true);
            Wait(0.2f);
            Assert.Equal(0f, ob.transform.position.y);
            Host.PointerDown(10, 10);
            Step(3);
            Assert.False(ob.GetComponent<Rigidbody>().isKinematic);
            Assert.True(ob.GetComponent<Rigidbody>().velocity.y > 0);
        }

        [Fact]
        public void PooledObjectsGoBackToThePoolAfterTheirTimeOrParticles()
        {
            var sparks = Make<EZObjectPool>(setUp: p => p.Template = Host.Prefab("spark", go => go.AddComponent<TimedDisable>().DisableTime = 0.5f));
            var bursts = Make<EZObjectPool>(setUp: p => p.Template = Host.Prefab("burst", go =>
            {
                var main = go.AddComponent<ParticleSystem>().main; main.loop = false; main.duration = 1f;
                go.AddComponent<ParticleSystemDisable>();
            }));
            sparks.TryGetNextObject(Vector3.one, Quaternion.identity, out var spark);
            bursts.TryGetNextObject(Vector3.zero, Quaternion.identity, out var burst);
            // Both objects are taken off the pool's transform, so that being put back under it can
            // be seen.
            spark.transform.SetParent(null);
            burst.transform.SetParent(null);
            Wait(0.6f);
            Assert.False(spark.activeSelf);
            Assert.Equal(sparks.transform, spark.transform.parent);
            // At 0.6 s the spark has passed its 0.5 s, but the burst's one-second particles are
            // still running. By 1.2 s both are back in their pools.
            Assert.True(burst.activeSelf);
            Wait(0.6f);
            Assert.False(burst.activeSelf);
            Assert.Equal(bursts.transform, burst.transform.parent);
        }

        [Fact]
        public void CoinsAreSavedAndTheLabelFollows()
        {
            PlayerPrefs.SetInt("Coins", 7);
            var manager = Make<CoinsManager>();
            // The label shows the saved 7 as soon as it is made. Later it follows SetCoins only
            // while it is active.
            var label = Make<Text>(setUp: t => t.gameObject.AddComponent<CoinsUpdate>());
            Assert.Equal("7", label.text);
            manager.SetCoins(12);
            Assert.Equal(12, PlayerPrefs.GetInt("Coins"));
            Assert.Equal("12", label.text);
            label.gameObject.SetActive(false);
            manager.SetCoins(3);
            Assert.Equal("12", label.text);
        }

        [Fact]
        public void SoundToggleSavesOneOrZero()
        {
            var toggle = Make<ToggleController>();
            toggle.SetSounds(false);
            // The default of -1 tells a saved 0 apart from a value that was never set.
            Assert.Equal(0, PlayerPrefs.GetInt("Sounds", -1));
            toggle.SetSounds(true);
            Assert.Equal(1, PlayerPrefs.GetInt("Sounds"));
        }

        [Fact]
        public void FrameRateCountersShowTheRate()
        {
            Make<FPS>();
            Make<SBFPS>();
            var display = Make<FPSDisplay>();
            // The counters set the target to 60 frames a second.
            Assert.Equal(60, Application.targetFrameRate);
            Wait(1f);
            // 1 / (1/60 s) truncates to 59; SBFPS counts 31 frames in its first half-second window.
            Assert.Equal(new[] { "REAL FPS: 59", "AVRG FPS: 59", "FPS: 62.00, AVG FPS: 31" }, Host.GuiLabels);
            Host.RegisterScene("next", 0, () => { });
            Host.LoadScene("next");
            // FPSDisplay outlives a scene load.
            Assert.True(display);
        }

        [Fact]
        public void LoadersSetUpAndLoadTheirScenes()
        {
            bool loaded = false;
            Host.RegisterScene("05 Game Scene", 5, () => loaded = true);
            var popUp = Make<PopUpMgr>();
            // loadlevel hides the pop-up at once. The scene registered at index 5 loads on the
            // next Step.
            Make<LoadLevelFromPop>(setUp: l => l.popUpMgr = popUp).loadlevel();
            Assert.False(popUp.gameObject.activeSelf);
            Step();
            Assert.True(loaded);
            var loading = Make<LoadingScript>();
            Step();
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            // LoadingScript turns the screen to LandscapeLeft and schedules LoadGamePlay, which
            // has run by 3.1 s.
            Assert.True(loading.IsInvoking("LoadGamePlay"));
            Wait(3.1f);
            Assert.False(loading.IsInvoking("LoadGamePlay"));
        }

        [Fact]
        public void ArrayHelperResizesAndRemoves()
        {
            // Growing pads with 0s, and RemoveElement drops the entry at index 1. AreEqual treats
            // 1 and "1" as equal.
            var grown = (int[])ArrayHelper.ReDimPreserve(new[] { 1, 2 }, 4);
            Assert.Equal(new[] { 1, 2, 0, 0 }, grown);
            Assert.Equal(new[] { 1, 3, 4 }, (int[])ArrayHelper.RemoveElement(new[] { 1, 2, 3, 4 }, 1));
            Assert.True(ArrayHelper.AreEqual(new object[] { 1, "a" }, new object[] { "1", "a" }));
        }

        [Fact]
        public void BitmapPixelsClampToTheEdges()
        {
            var tex = new Texture2D(2, 2);
            tex.SetPixel(0, 0, Color.red); tex.SetPixel(1, 1, Color.blue);
            // Coordinates outside the 2×2 texture clamp to the nearest edge: (-5, -1) reads (0,
            // 0), and (9, 9) reads (1, 1).
            var bmp = new BitmapData(tex);
            Assert.Equal(Color.red, bmp.getPixelColor(-5, -1));
            Assert.Equal(Color.blue, bmp.getPixelColor(9, 9));
        }

        [Fact]
        public void TeaDecryptGivesBackTheText()
        {
            iTEA tea = new TEA();
            string secret = tea.Encrypt("score=1234;lives=3", "key");
            Assert.Matches("^[0-9a-f]+$", secret);
            // The output is lowercase hex in whole 8-byte TEA blocks of 16 hex digits each.
            // Decrypting with the wrong key does not give back the text.
            Assert.Equal(0, secret.Length % 16);
            Assert.Equal("score=1234;lives=3", tea.Decrypt(secret, "key"));
            Assert.NotEqual("score=1234;lives=3", tea.Decrypt(secret, "other"));
        }

        [Fact]
        public void JsonEncodeWritesEachValueType()
        {
            var data = new Dictionary<string, object> { ["s"] = "x", ["n"] = 2.5, ["b"] = true, ["a"] = new ArrayList { 1, "y" } };
            // Entries come out in insertion order, with doubles as written, lowercase true and an
            // ArrayList as a JSON array. Both encoders must give the same text.
            Assert.Equal("{\"s\":\"x\",\"n\":2.5,\"b\":true,\"a\":[1,\"y\"]}", CJSON.JSONObjectExt.encode(data));
            Assert.Equal(FBKit.JSONObjectExt.encode(data), CJSON.JSONObjectExt.encode(data));
        }

        [Fact]
        public void AppVersionShowsTheAppsOwnOrTheOneSet()
        {
            var version = Make<Text>(setUp: x => x.gameObject.AddComponent<Support.Utils.DisplayAppVersion>().GetAppVersion = true);
            var typed = Make<Text>(setUp: x => x.gameObject.AddComponent<Support.Utils.DisplayAppVersion>().Version = "2.1");
            Step();
            // The app's own version is "1.0", and its label spells "version" in lowercase, unlike
            // the label for a set version.
            Assert.Equal("App version: 1.0", version.text);
            Assert.Equal("App Version: 2.1", typed.text);
        }

        [Fact]
        public void ListEventsReachTheirHandlers()
        {
            var list = new MyCollections.ListWithChangedEvent();
            int changes = 0;
            list.Changed += (s, e) => changes++;
            list.Add("x"); list[0] = "y"; list.Clear();
            // Add, the indexer's set and Clear each raise Changed once.
            Assert.Equal(3, changes);
        }
    }
}
