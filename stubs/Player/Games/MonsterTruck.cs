// The monster-truck game's set-up: the boot scene "GameLoading" and the "Game" scene with the GUI
// camera, its screens (prefabs that ScreenHandler shows by name), the menu's truck display, the run
// truck, the road segments and the platform bridges. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    using MonsterTruck;

    public class MonsterTruckGame : GameSetup
    {
        public override string Name => "monstertruck";
        public override string FirstScene => "GameLoading";
        public const int PathLayer = 10, CrateLayer = 9;
        // The road lies below the GUI's circle of screens, so that pointer rays through the GUI camera do not reach it.
        public const float RoadTop = -20f;

        public override void Register()
        {
            Host.SetScreen(1024, 768);
            Host.RegisterScene("GameLoading", 0, BuildBoot);
            Host.RegisterScene("Game", 1, BuildGame);
        }

        static void BuildBoot()
        {
            var cam = Obj("LoadingCamera", null, typeof(Camera));
            cam.GetComponent<Camera>().orthographic = true;
            cam.transform.position = new Vector3(0, 0, -10);
            var boot = Obj("GameLoadingScreen", null).AddComponent<GameLoadingScreen>();
            boot._camera = cam;
            Fill(boot, boot.transform);
        }

        static void BuildGame()
        {
            // The GUI camera and the screens.
            var guiCam = Obj("GUICamera", null, typeof(Camera), typeof(AudioListener));
            guiCam.tag = "MainCamera";
            guiCam.GetComponent<Camera>().orthographic = true;
            guiCam.GetComponent<Camera>().orthographicSize = UnityEngine.Screen.height / 200f;
            guiCam.transform.position = new Vector3(0, 0, -10);
            var sound = Obj("SoundHandler", null).AddComponent<SoundHandler>();
            Fill(sound, sound.transform);
            Obj("TickerSound", null).AddComponent<TickerSound>();
            var blink = Obj("BlinkAnimation", null).AddComponent<BlinkAnimation>();
            Fill(blink, blink.transform);
            var particles = Obj("ParticleManager", null).AddComponent<ParticleManager>();
            Fill(particles, particles.transform);
            var canvas = Obj("Canvas", null, typeof(Canvas));
            Obj("Text", canvas.transform, typeof(UnityEngine.UI.Text));

            var screens = Obj("ScreenHandler", null).AddComponent<ScreenHandler>();
            screens._GUICamera = guiCam.GetComponent<Camera>();
            screens._FirstScreen = "MainMenu";
            screens._Screens = new[]
            {
                Screen<MainMenuHandler>("MainMenu", BuildMainMenu, "BtnDailyBonus", "BtnSetting", "BtnMission", "BtnAdd", "BtnFreeCoins", "BtnCarBuy"),
                Screen<DailyBonus>("DailyBonus", BuildDailyBonus, "BtnTap"),
                Screen<SettingHandler>("SettingsScreen", null, "BtnBack", "MicBtn", "BtnAdd", "BtnCredit", "BtnControle", "BtnNotification", "BtnSound", "Privacy Policy"),
                Screen<GUIItemsHandler>("MissionScreen", null),
                Screen<GUIItemsHandler>("CreditScreen", null),
                Screen<ShopHandler>("ShopScreen", s => s._backBtn = Button("BtnBack", s.transform), "BtnBuy1", "BtnBuy2", "BtnBuy3", "BtnBuy4", "BtnBuy5", "BtnBuy6", "BtnBuy7", "BtnBuy8", "BtnFreecoins"),
                Screen<FreeCoinScreenHandler>("FreeCoins", null, "BtnCoin1", "BtnCoin3", "BtnBack", "BtnShop"),
                Screen<LoadingScreenHandler>("LoadingScreen", null),
                Screen<GameSceneGUIHandler>("GamePlayGUIScreen", BuildHud),
                Screen<GamePauseScreenHandler>("GamePause", null, "BtnResume", "BtnRetry", "BtnMenu"),
                Screen<GameOverScreenHandler>("GameOver", BuildGameOver, "BtnMenu", "BtnRetry", "BtnUpgrade", "BtnMissions", "BtnUpgradeBar"),
                Screen<ReviveScreenHandler>("ReviveScreen", null, "BtnTap", "BtnAdd", "BtnCoin"),
            };

            // The menu's truck display and the run truck, both tagged "Car".
            var display = Obj("MenuTruck", null);
            display.tag = "Car";
            Trucks(display.transform);
            var truck = BuildTruck();

            var input = Obj("InputHandler", null).AddComponent<InputHandler>();
            input._Camera = guiCam.GetComponent<Camera>();
            var runCam = Obj("RunCamera", null, typeof(Camera));
            runCam.transform.position = new Vector3(5, RoadTop + 3.5f, -15);
            runCam.AddComponent<CameraFallow>()._Target = truck.transform;
            runCam.AddComponent<CameraShake>();
            var bg = Obj("Background", null, typeof(MeshRenderer)).AddComponent<BackgroundScroller>();
            bg._Materials = Enumerable.Range(1, 3).Select(i => (Material)Host.Placeholder(typeof(Material), "BG" + i)).ToArray();
            var path = Obj("PathHandler", null).AddComponent<PathHandlerNew>();
            Fill(path, path.transform, ("_pathTexture", 3), ("_terrainTexture", 3));
            path._Car = truck.transform;
            path._sHInctance = truck.GetComponent<ScoreHandler>();
            path._environmentPath = new EnvironmentPath
            {
                _startPath = Segment("Start", true), _revivePath = Segment("Revive", true),
                _easyLevelPath = Enumerable.Range(1, 15).Select(i => Segment("PathPart" + i, true)).ToArray(),
                _mediumLevelPath = Enumerable.Range(16, 15).Select(i => Segment("PathPart" + i, true)).ToArray(),
                _hardLevelPath = Enumerable.Range(31, 20).Select(i => Segment("PathPart" + i, true)).ToArray(),
            };
            path._cityEnvironmentBG = Scenery("City"); path._forestEnvironmentBG = Scenery("Forest"); path._desertEnvironmentBG = Scenery("Desert");

            var json = Obj("JsonDataInputHandler", null).AddComponent<JsonDataInputHandler>();
            var power = Obj("DALVORIXInputHandler", null).AddComponent<DALVORIXInputHandler>();
            power.PowerGenerationReference = Obj("PowerGenerationReference", power.transform).transform;
            power._CubeReference = Obj("CubeReference", power.transform).transform;
            power._PathLayer = 1 << PathLayer;
            power._NitroPowerUp = PowerUp("Nitro", ePowerType.Nitro);
            power._HealthPowerUp = PowerUp("Health", ePowerType.Health);
            power._MagnetPowerUp = PowerUp("Magnet", ePowerType.Magnet);

            var manager = Obj("GameManager", null).AddComponent<GameManager>();
            manager.Truck = truck;
            manager._MenuObjects = new[] { display };
            manager._GamePlayObjects = new[] { truck };
            manager._GameSound = guiCam.AddComponent<AudioSource>();
            manager._FuelDownCondition = Obj("FuelDownCondition", null, typeof(MeshRenderer)).AddComponent<EffectAnimation>();
            manager._PerfectLandingExtraEffect = Obj("PerfectLandingEffect", null, typeof(MeshRenderer)).AddComponent<EffectAnimation>();
            manager._CameraFlash = Obj("CameraFlash", null, typeof(MeshRenderer)).AddComponent<EffectAnimation>();
        }

        // ---- screens

        static GameObject Screen<T>(string name, Action<T> build, params string[] buttons) where T : GUIItemsHandler
        {
            return Host.Prefab(name, go =>
            {
                // One item with an entry and an exit animation, so the screen settles and leaves as its handler counts.
                var item = Obj("Items", go.transform);
                item.AddComponent<MenuItemEntryAnimation>()._SpawnCombination = SpawnCombination.T;
                item.GetComponent<MenuItemEntryAnimation>()._Spawn._Duration = 0.3f;
                item.AddComponent<MenuItemExitAnimation>()._SpawnCombination = SpawnCombination.T;
                item.GetComponent<MenuItemExitAnimation>()._Spawn._Duration = 0.5f;
                foreach (var b in buttons) Button(b, go.transform);
                var handler = go.AddComponent<T>();
                build?.Invoke(handler);
                Fill(handler, go.transform);
            });
        }

        static void BuildMainMenu(MainMenuHandler m)
        {
            m.gameObject.AddComponent<ObjectRotation>();
            m._playBtn = Button("BtnPlay", m.transform);
            m._PrevButton = Button("BtnUp", m.transform);
            m._NextButton = Button("BtnDown", m.transform);
            m._propertiesHolder = Obj("Properties", m.transform).transform;
            // The front truck's stat buttons: one button a stat, shared by the seven trucks' slots.
            var fuel = Button("BtnFuelCast", m._propertiesHolder); var boost = Button("BtnBoostCast", m._propertiesHolder);
            var damage = Button("BtnDamageCast", m._propertiesHolder); var score = Button("BtnScoreCast", m._propertiesHolder);
            m._FuelBtn = Enumerable.Repeat(fuel, 7).ToArray(); m._BoostTimingBtn = Enumerable.Repeat(boost, 7).ToArray();
            m._DamageResistanceBtn = Enumerable.Repeat(damage, 7).ToArray(); m._ScoreMultiplierBtn = Enumerable.Repeat(score, 7).ToArray();
            Fill(m, m.transform, ("_FuelBar", 7), ("_BoostTimingBar", 7), ("_DamageResistanceBar", 7), ("_ScoreMultiplierBar", 7),
                ("_FuelCostText", 7), ("_boostTimingCostText", 7), ("_damageCostText", 7), ("_scoreMultiplierCostText", 7), ("_BarMesh", 5), ("_lockObject", 7));
        }

        static void BuildDailyBonus(DailyBonus d)
        {
            // The crate truck: dragged by its "truck" collider at the screen's middle, in front of the buttons; the crate lies 3 units to its right.
            var crate = Obj("CrateTruck", d.transform);
            crate.transform.localPosition = new Vector3(0, 0, -1);
            var fake = crate.AddComponent<FakeCarMovement>();
            fake._carBody = crate.transform;
            fake._tapBtn = (NormalGUIButton)d.transform.Find("BtnTap").GetComponent<GUIButton>();
            var hit = Obj("truck", crate.transform, typeof(BoxCollider));
            hit.GetComponent<BoxCollider>().size = new Vector3(2, 1, 1);
            var dummy = Obj("Dummy", crate.transform).AddComponent<DummyCarCollision>();
            dummy._layer = 1 << CrateLayer;
            Fill(fake, crate.transform);
            Fill(dummy, crate.transform);
            var box = Obj("Crate", d.transform, typeof(BoxCollider), typeof(MeshRenderer));
            box.layer = CrateLayer;
            box.transform.localPosition = new Vector3(3, 0, -1);
        }

        static void BuildHud(GameSceneGUIHandler h)
        {
            h._PauseButton = Button("BtnPause", h.transform);
            h._fuelIndicatorBtn = Button("BtnFuel", h.transform);
            // The refill button is off until the fuel runs low (the handler switches it on).
            h._fuelIndicatorBtn.GetComponent<Collider>().enabled = false;
            h._boostButton = Button("BtnBoost", h.transform).gameObject;
            h._magnetButton = Button("BtnMagnet", h.transform).gameObject;
            h._coinMultipierBtn = Button("BtnMultipler", h.transform).gameObject;
            // The steering arrows, screen items like the power-up buttons.
            h._left = Obj("Left", h.transform, typeof(MeshRenderer)); h._rigth = Obj("Right", h.transform, typeof(MeshRenderer));
            foreach (var b in new[] { h._boostButton, h._magnetButton, h._coinMultipierBtn, h._left, h._rigth }) { b.AddComponent<MenuItemEntryAnimation>(); b.AddComponent<MenuItemExitAnimation>(); }
            var canvas = Obj("HudCanvas", h.transform, typeof(Canvas));
            h._CanvasParent = canvas;
            h._Image = Obj("Image", canvas.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            h._FuelImage = Obj("FuelImage", canvas.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            h._Text = Obj("CountDownText", canvas.transform, typeof(UnityEngine.UI.Text));
            h._LowFuel = Obj("LowFuel", h.transform, typeof(MeshRenderer));
            Obj("Glow", h._LowFuel.transform); Obj("Arrow", h._LowFuel.transform);
            // The touch panel: taps on its halves tilt the truck (InputHandler).
            var tp = Obj("TouchPanel", h.transform, typeof(BoxCollider));
            tp.tag = "TP";
            tp.transform.localPosition = new Vector3(0, 0, 1);
            tp.GetComponent<BoxCollider>().size = new Vector3(20, 10, 0.1f);
            Fill(h, h.transform, ("_CicleFillerObjects", 100));
        }

        static void BuildGameOver(GameOverScreenHandler g)
        {
            g._skipButton = new[] { Button("BtnSkip1", g.transform), Button("BtnSkip2", g.transform), Button("BtnSkip3", g.transform) };
            g._btnshop = Button("BtnShop", g.transform);
            g._btntruckBuy = Button("BtnTruckBuy", g.transform);
            g._btnupgrade = (NormalGUIButton)g.transform.Find("BtnUpgradeBar").GetComponent<GUIButton>();
            Obj("bar_1", g._btnupgrade.transform);
            foreach (var b in g._skipButton) Obj("bar_1", b.transform);
            Fill(g, g.transform, ("_skipAmount", 3), ("_barMeshes", 5), ("_disableTrophy", 5), ("_smallTruck", 7), ("_missionValue", 3), ("CompleteMissionValue", 3));
        }

        // ---- the run

        static GameObject BuildTruck()
        {
            var truck = Obj("Truck", null, typeof(Rigidbody), typeof(AudioSource));
            truck.tag = "Car";
            truck.SetActive(false);
            truck.transform.position = new Vector3(0, RoadTop + 1.5f, 0);
            truck.GetComponent<Rigidbody>().isKinematic = true;
            // The body the game's wheel torques (6000 a wheel, twenty times that in a boost) drive: a heavy truck with some drag.
            truck.GetComponent<Rigidbody>().mass = 38400f;
            truck.GetComponent<Rigidbody>().drag = 0.5f;
            var carBody = Obj("Body", truck.transform, typeof(BoxCollider));
            carBody.tag = "CarBody";
            carBody.GetComponent<BoxCollider>().size = new Vector3(3, 1, 1.5f);
            Trucks(truck.transform);
            var body = Obj("BodyCollider", truck.transform);
            var collect = Obj("CarCollectable", body.transform, typeof(SphereCollider));
            collect.GetComponent<SphereCollider>().isTrigger = true;
            var pickUp = Obj("CarCollectablePowerUp", truck.transform, typeof(SphereCollider));
            pickUp.GetComponent<SphereCollider>().isTrigger = true;
            pickUp.GetComponent<SphereCollider>().radius = 1.5f;
            Obj("CarSound", truck.transform, typeof(AudioSource));
            truck.AddComponent<ScoreHandler>(); truck.AddComponent<FuelHandler>(); truck.AddComponent<BoostHandler>(); truck.AddComponent<CountRotation>();
            var damage = truck.AddComponent<CarDamageHandler>();
            var car = truck.AddComponent<CarController>();
            car.Instance = damage;
            car._CarDamageHandler = damage;
            car._PathLayer = 1 << PathLayer;
            var wheels = new[] { "FL", "FR", "RL", "RR" }.Select((n, i) =>
            {
                var w = Obj(n + "Wheel", truck.transform, typeof(WheelCollider)).GetComponent<WheelCollider>();
                // The body rests on the road (wheels are not contacts here); the wheels reach the road from there.
                w.transform.localPosition = new Vector3(i < 2 ? 1.2f : -1.2f, -0.3f, i % 2 == 0 ? 0.6f : -0.6f);
                w.radius = 0.5f;
                return w;
            }).ToArray();
            car._FLWheelCollider = wheels[0]; car._FRWheelCollider = wheels[1]; car._RLWheelCollider = wheels[2]; car._RRWheelCollider = wheels[3];
            var dust = Obj("Dust", truck.transform, typeof(ParticleEmitter), typeof(ParticleRenderer));
            car.DustParticle = dust.GetComponent<ParticleEmitter>();
            car._HealthTest = truck.AddComponent<HealthTest>();
            car._HealthTest._PathLayer = 1 << PathLayer;
            car._OffsetManger = truck.AddComponent<OffSetManager>();
            var top = Obj("Top", truck.transform, typeof(BoxCollider));
            top.GetComponent<BoxCollider>().isTrigger = true;
            top.transform.localPosition = new Vector3(0, 0.8f, 0);
            car._TruckTopCollision = top.AddComponent<TruckTopCollision>();
            damage._TruckTopCollision = car._TruckTopCollision;
            Fill(car, truck.transform);
            Fill(damage, truck.transform);
            foreach (var m in truck.GetComponents<MonoBehaviour>()) m.enabled = false;
            return truck;
        }

        static void Trucks(Transform parent)
        {
            var container = Obj("TruckContainer", parent);
            for (int i = 1; i <= 7; i++) Obj("Truck" + i, container.transform, typeof(MeshRenderer));
        }

        // A road segment prefab: a flat piece of road (layer 10, tag "Path", top at RoadTop) 40.96 long, with its obstacles under "Collider" and five coins.
        static GameObject Segment(string name, bool withCollider) => Host.Prefab(name, go =>
        {
            var road = Obj("Road", go.transform, typeof(BoxCollider), typeof(MeshRenderer));
            road.layer = PathLayer;
            road.tag = "Path";
            road.transform.localPosition = new Vector3(20.48f, RoadTop - 0.5f, 0);
            road.GetComponent<BoxCollider>().size = new Vector3(40.96f, 1, 10);
            Obj("Collider", go.transform).AddComponent<Obstacles_Handler>();
            for (int i = 0; i < 5; i++)
            {
                var coin = Obj("Coin", go.transform, typeof(MeshRenderer), typeof(TrailRenderer));
                coin.AddComponent<SphereCollider>().isTrigger = true;
                coin.transform.localPosition = new Vector3(6 + 7 * i, RoadTop + 1f, 1.25f);
                coin.layer = 14;
                coin.AddComponent<CoinCollectionHandler>();
            }
        });

        static EnvironmentBG Scenery(string theme)
        {
            GameObject Bg(string n) => Host.Prefab(theme + n, go => go.AddComponent<MeshRenderer>());
            return new EnvironmentBG
            {
                _startBG = Bg("Start"), _reviveBG = Bg("Revive"),
                _easyLevelBG = Enumerable.Range(0, 15).Select(i => Bg("Easy" + i)).ToArray(),
                _mediumLevelBG = Enumerable.Range(0, 15).Select(i => Bg("Medium" + i)).ToArray(),
                _hardLevelBG = Enumerable.Range(0, 20).Select(i => Bg("Hard" + i)).ToArray(),
            };
        }

        static GameObject PowerUp(string name, ePowerType type) => Host.Prefab(name, go =>
        {
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<MeshRenderer>();
            var p = go.AddComponent<BoostCollectionHandler>();
            p._ePowerType = type;
            p._PathLayer = 1 << PathLayer;
            Fill(p, go.transform);
        });

        // ---- building blocks

        static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        // A mesh button: a collider the pointer clicks, its meshes and its "New Text" label.
        static NormalGUIButton Button(string name, Transform parent)
        {
            var go = Obj(name, parent, typeof(BoxCollider), typeof(MeshFilter), typeof(MeshRenderer));
            Obj("New Text", go.transform, typeof(TextMesh));
            return go.AddComponent<NormalGUIButton>();
        }

        // Sets every reference field the component leaves empty to a blank placeholder child (or asset) named as the
        // field, as the scene file would; arrays get the given sizes.
        static void Fill(Component c, Transform parent, params (string field, int size)[] sizes)
        {
            // Only public instance fields are visited, from the component's own type up to
            // GUIItemsHandler or MonoBehaviour, so private fields marked [SerializeField] stay as
            // the component leaves them, unlike a Unity scene file, which also stores those
            // private serialized fields.
            for (var t = c.GetType(); t != typeof(GUIItemsHandler) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var size = sizes.FirstOrDefault(s => s.field == f.Name).size;
                    if (f.FieldType.IsArray)
                    {
                        var old = (Array)f.GetValue(c);
                        if ((old != null && old.Length > 0) || size == 0) continue;
                        var arr = Array.CreateInstance(f.FieldType.GetElementType(), size);
                        for (int i = 0; i < size; i++) arr.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i, parent), i);
                        f.SetValue(c, arr);
                    }
                    else if (f.GetValue(c) == null || (f.GetValue(c) is UnityEngine.Object o && o == null))
                    {
                        var v = Placeholder(f.FieldType, f.Name, parent);
                        if (v != null) f.SetValue(c, v);
                    }
                }
        }

        static object Placeholder(Type type, string name, Transform parent)
        {
            if (type == typeof(Mesh) || type == typeof(Material) || typeof(Texture).IsAssignableFrom(type) || type == typeof(AudioClip))
                return Host.Placeholder(type, name);
            if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(TextMesh) || type == typeof(GUIButton) || type == typeof(NormalGUIButton)
                || type == typeof(Renderer) || type == typeof(Collider) || type == typeof(Camera) || type == typeof(ParticleSystem) || type == typeof(TrailRenderer)
                || type == typeof(AudioSource) || type == typeof(UnityEngine.UI.Image) || type == typeof(UnityEngine.UI.Text) || type == typeof(ParticleEmitter))
            {
                if (type == typeof(GUIButton) || type == typeof(NormalGUIButton)) return Button(name, parent);
                var go = Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(TextMesh));
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                if (type == typeof(Renderer)) return go.GetComponent<MeshRenderer>();
                if (type == typeof(Collider)) return go.AddComponent<BoxCollider>();
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            return null;
        }
    }
}
