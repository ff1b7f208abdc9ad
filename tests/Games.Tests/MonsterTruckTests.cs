// MonsterTruck: boot, menu, screens, settings, daily bonus, missions, and the run.
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    using MonsterTruck;

    /// <summary>
    /// Each fact boots the real game through GameHost, drives it by clicking named objects,
    /// touching the screen and letting time pass, then checks static fields on the game's classes.
    /// Boot resets those statics first, so coins, missions and settings start fresh for every fact.
    /// Wait, Step, Host, Logs and ResetStatics come from the EngineTest base class.
    /// </summary>
    public class MonsterTruckTests : EngineTest
    {
        /// <summary>
        /// Every type in the MonsterTruck namespace of DataHadler's assembly, plus three handler
        /// types from outside it, is handed to ResetStatics at each boot. Open generic definitions
        /// are left out because their static fields belong to each closed type, not to the
        /// definition.
        /// </summary>
        static readonly Type[] GameTypes = typeof(DataHadler).Assembly.GetTypes().Where(t => t.Namespace == "MonsterTruck" && !t.IsGenericTypeDefinition)
            .Concat(new[] { typeof(JsonDataInputHandler), typeof(DALVORIXInputHandler), typeof(CashPlayHandler) }).ToArray();

        // Boots the game (the set-up before the Game scene loads) and waits for the menu to settle.
        static void Boot(Action setUp = null)
        {
            // The reset must come before Start, or a previous fact's coins, fuel, mission tiers
            // and Session record would still be there when the scene reads them.
            ResetStatics(GameTypes);
            GameHost.Start("monstertruck");
            // setUp runs after Start but before any waiting, so the coins, prefs or power-up steps
            // it sets are already in place when the Game scene first reads them.
            setUp?.Invoke();
            // Two and a half seconds is long enough for the loading screen to leave and for the
            // menu animation to set DataHadler.AnimationSettled.
            Wait(2.5f);
        }

        /// <summary>
        /// FindObjectOfType only finds active objects, so a null here means the screen is not
        /// showing, not only that it was destroyed.
        /// </summary>
        static T Screen<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
        // The coins not picked up in this run: what the player had, less what was spent.
        static int Wallet() => DataHadler.TotalCoinCollected - DataHadler.OneGameCoinCollected;
        /// <summary>
        /// The click's result is asserted with the object's name as the message, so a missing or
        /// inactive button names itself in the failure. The default 1.5 s wait covers most screen
        /// transitions. Callers pass a shorter wait for in-place toggles and a longer one for
        /// camera turns or scene loads.
        /// </summary>
        static void Click(string name, float wait = 1.5f) { Assert.True(GameHost.Click(name), name); Wait(wait); }

        [Fact]
        public void BootLoadsTheGameSceneOpensTheDoorsAndShowsTheMenu()
        {
            Boot();
            // GameObject.Find only returns active objects, so both loading objects must be gone or
            // hidden once the doors have opened.
            Assert.Null(GameObject.Find("GameLoadingScreen"));
            Assert.Null(GameObject.Find("LoadingCamera"));
            Assert.NotNull(Screen<MainMenuHandler>());
            Assert.True(DataHadler.AnimationSettled);
        }

        [Fact]
        public void SwitchingTrucksWrapsBothWays()
        {
            Boot();
            // From the boot truck, BtnUp lands on FreeTruck. Two BtnDown presses then pass
            // AirborneRazer and reach BluePet, which is the order the cycle keeps.
            Click("BtnUp");
            Assert.Equal(CarType.FreeTruck, InitialCarProperties.CarOnScreen);
            Click("BtnDown");
            Assert.Equal(CarType.AirborneRazer, InitialCarProperties.CarOnScreen);
            Click("BtnDown");
            Assert.Equal(CarType.BluePet, InitialCarProperties.CarOnScreen);
        }

        [Fact]
        public void BuyingALockedTruckCostsItsPriceOrSendsToTheShop()
        {
            // Both values are set before the scene loads, so the menu opens on BigRedBeast with
            // 80000 coins.
            Boot(() => { DataHadler.TotalCoinCollected = 80000; InitialCarProperties.CarOnScreen = CarType.BigRedBeast; });
            Click("BtnCarBuy");
            Assert.Equal("On", InitialCarProperties.GetCurCarStatus(CarType.BigRedBeast));
            // 80000 in and 5000 left means BigRedBeast cost 75000.
            Assert.Equal(5000, DataHadler.TotalCoinCollected);
            // Two presses down from BigRedBeast reach GreenNinja.
            Click("BtnDown", 1.5f);
            Click("BtnDown", 1.5f);
            Assert.Equal(CarType.GreenNinja, InitialCarProperties.CarOnScreen);
            // With 5000 coins, GreenNinja is not affordable. It stays "Off", no coins move, and
            // the shop opens instead.
            Click("BtnCarBuy");
            Assert.Equal("Off", InitialCarProperties.GetCurCarStatus(CarType.GreenNinja));
            Assert.Equal(5000, DataHadler.TotalCoinCollected);
            Assert.NotNull(Screen<ShopHandler>());
        }

        [Fact]
        public void UpgradingAStatCostsCoinsAndStopsAtLevelFive()
        {
            Boot(() => DataHadler.TotalCoinCollected = 100000);
            Click("BtnUp");
            int paid = 0;
            // Four purchases take the fuel stat from level 1 to level 5. Each level's cost is
            // added before its click, so paid is the exact sum the wallet should lose.
            for (int level = 1; level < 5; level++)
            {
                paid += UpgradeCast.CarUpgradeFuelCost(CarType.FreeTruck, level);
                Click("BtnFuelCast", 0.2f);
            }
            // The stored capacity is the level plus 12: level 5 gives 17. The game-over upgrade
            // test shows level 2 giving 14.
            Assert.Equal(5 + 12, InitialCarProperties.GetCurFuelCapacity(CarType.FreeTruck));
            Assert.Equal(100000 - paid, DataHadler.TotalCoinCollected);
            // A fifth press at level 5 changes neither the capacity nor the coins, so the stat
            // tops out at 17.
            Click("BtnFuelCast", 0.2f);
            Assert.Equal(5 + 12, InitialCarProperties.GetCurFuelCapacity(CarType.FreeTruck));
            Assert.Equal(100000 - paid, DataHadler.TotalCoinCollected);
        }

        [Theory]
        [InlineData(13, "On", "Off")]
        [InlineData(23, "On", "On")]
        [InlineData(11, "Off", "Off")]
        public void CompletedMissionsUnlockBluePetAndHammerSlam(int highestMission, string bluePet, string hammerSlam)
        {
            // The pref is written before the scene loads, so the unlock check at boot sees it. By
            // the three cases, 11 unlocks nothing, 13 unlocks BluePet only, and 23 unlocks both.
            Boot(() => PlayerPrefs.SetInt("ActiveMission3", highestMission));
            Assert.Equal(bluePet, InitialCarProperties.GetCurCarStatus(CarType.BluePet));
            Assert.Equal(hammerSlam, InitialCarProperties.GetCurCarStatus(CarType.HammerSlam));
        }

        [Fact]
        public void TheCameraTurnsToEachScreenAndBack()
        {
            Boot();
            var cam = GameObject.Find("GUICamera").transform;
            // The menu sits at 0 degrees and the screens at 72, 144, 216 and 288: five stops
            // spaced 360/5 = 72 degrees around the GUI camera.
            foreach (var (button, screen, angle) in new[] { ("BtnSetting", "SettingsScreen", 216f), ("BtnAdd", "ShopScreen", 72f), ("BtnFreeCoins", "FreeCoins", 144f), ("BtnMission", "MissionScreen", 288f) })
            {
                Click(button, 2f);
                // Either object name is accepted as proof that the screen the button leads to is
                // showing.
                Assert.NotNull(GameObject.Find(screen) ?? GameObject.Find("Settings"));
                // Compared to one decimal place, so small overshoot from the turn's easing still
                // passes.
                Assert.Equal(angle, cam.eulerAngles.y, 1);
                Assert.Null(Screen<MainMenuHandler>());
                // The mission screen is the last stop, so the loop ends there without checking the
                // return trip.
                if (screen == "MissionScreen") break;
                Click("BtnBack", 2f);
                Assert.NotNull(Screen<MainMenuHandler>());
                // DeltaAngle folds a turn ending at 359.95 degrees into -0.05, which rounds to 0.
                // A camera that comes back through 360 passes as well as one that comes back to 0.
                Assert.Equal(0f, Mathf.DeltaAngle(0f, cam.eulerAngles.y), 1);
            }
        }

        [Fact]
        public void SettingsToggleControlsSoundNotificationsAndOpenThePrivacyPage()
        {
            Boot();
            Click("BtnSetting", 2f);
            // One press flips DataHadler.Inverted from 0 to 1. The inverted-controls test reads
            // this flag in the run.
            Click("BtnControle", 0.1f);
            Assert.Equal(1, DataHadler.Inverted);
            Click("BtnSound", 0.1f);
            Assert.Equal(1, DataHadler.MuteSound);
            // Muting is applied through AudioListener.volume, so all game audio goes silent, not
            // one source. The second press brings it back to 1.
            Assert.Equal(0f, AudioListener.volume);
            Click("BtnSound", 0.1f);
            Assert.Equal(1f, AudioListener.volume);
            Click("BtnNotification", 0.1f);
            // NotificationStaus 1 goes together with the label "OFF", so 1 means notifications are
            // off.
            Assert.Equal(1, NotificationHandler.NotificationStaus);
            Assert.Equal("OFF", Screen<SettingHandler>()._notificationText.text);
            Click("Privacy Policy", 0.1f);
            // Host records every URL the game asks to open. Exactly one means the privacy button
            // opened one page.
            Assert.Single(Host.OpenedUrls);
            Click("BtnCredit", 1f);
            Assert.NotNull(GameObject.Find("CreditScreen"));
        }

        [Fact]
        public void TheDailyCrateRollsAndPaysTheDaysBonus()
        {
            // Two bonuses collected, the last one 25 hours ago, keeps the streak alive. The next
            // crate should pay the third day's bonus on top of 100 coins.
            Boot(() => { DataHadler.EnableDailyBonus = "true"; DailyBonus.BonusCollectedCount = 2; DailyBonus.LastBonusCollectedTime = DateTime.Now.AddHours(-25); DataHadler.TotalCoinCollected = 100; });
            Click("BtnDailyBonus", 1.5f);
            Assert.NotNull(Screen<DailyBonus>());
            // A press at the screen centre dragged 212 pixels left and released is a long enough
            // fling to launch the crate. Each Step lets the handler see one pointer state.
            Host.PointerDown(512, 384); Step();
            Host.PointerMove(300, 384); Step();
            Host.PointerUp(300, 384); Step();
            Wait(1f);
            // 100 before and 700 after, so day three pays 600.
            Assert.Equal(700, DataHadler.TotalCoinCollected);
            Assert.Equal(3, DailyBonus.BonusCollectedCount);
            // The collection time is reset to now, which starts the next 24-hour wait.
            Assert.True((DateTime.Now - DailyBonus.LastBonusCollectedTime).TotalMinutes < 1);
            Wait(5f);
            // After the crate's sequence the flag is written back as "false", and the camera
            // returns to the menu.
            Assert.Equal("false", DataHadler.EnableDailyBonus);
            Assert.NotNull(Screen<MainMenuHandler>());
        }

        [Fact]
        public void AShortDragDoesNotLaunchAndALapsedStreakPaysDayOne()
        {
            // Forty-nine hours since the last bonus breaks the streak, so the count of 3 should
            // not carry on.
            Boot(() => { DataHadler.EnableDailyBonus = "true"; DailyBonus.BonusCollectedCount = 3; DailyBonus.LastBonusCollectedTime = DateTime.Now.AddHours(-49); });
            Click("BtnDailyBonus", 1.5f);
            Host.PointerDown(512, 384); Step();
            // A 32-pixel drag is too short to launch. No coins are paid and the crate can still be
            // thrown.
            Host.PointerUp(480, 384); Step();
            Wait(1f);
            Assert.Equal(0, DataHadler.TotalCoinCollected);
            Host.PointerDown(512, 384); Step();
            Host.PointerUp(300, 384); Step();
            Wait(1f);
            // The lapsed streak pays 150 and restarts the count at 1, so day one is worth 150.
            Assert.Equal(150, DataHadler.TotalCoinCollected);
            Assert.Equal(1, DailyBonus.BonusCollectedCount);
        }

        [Fact]
        public void MissionProgressIsCappedAndOnlyTheActiveTierOfAChainCounts()
        {
            Boot();
            // At boot, mission 2 has status 1. The game-over tests show a done or skipped mission
            // at 2, and the next one in its rank at 1.
            Assert.Equal(1, Missions.MissionStaus(MissionData.Mission2));
            MissionData.Collect30Coins = 45;
            // Progress past the goal is held at the goal: 45 coins count as 30 of 30.
            Assert.Equal(30, MissionData.MissionCompleteValue(1));
            Assert.Equal(30, MissionData.MissionTotalValue(1));
            // With only mission 19 marked, a write to the 3000-coin counter is dropped and it
            // still reads 0.
            Missions.SetMissionStatus(MissionData.Mission19, 1);
            MissionData.Collect3000Coins = 10;
            Assert.Equal(0, MissionData.Collect3000Coins);
            // Once mission 2 has status 2, the same write of 10 is kept. The counter only records
            // while the chain's earlier tier shows 2.
            Missions.SetMissionStatus(MissionData.Mission2, 2);
            MissionData.Collect3000Coins = 10;
            Assert.Equal(10, MissionData.Collect3000Coins);
        }

        [Fact]
        public void PlayWithAnUnlockedTruckGoesThroughLoadingToTheRun()
        {
            Boot();
            // Play on the boot truck shows no loading screen, so the run does not start from it.
            Click("BtnPlay", 2.5f);
            Assert.Null(Screen<LoadingScreenHandler>());
            // After switching to FreeTruck, Play starts the loading screen within half a second.
            Click("BtnUp");
            Click("BtnPlay", 0.5f);
            Assert.NotNull(Screen<LoadingScreenHandler>());
            Wait(3f);
            Assert.NotNull(Screen<GameSceneGUIHandler>());
            // The menu's display truck is removed once the run begins.
            Assert.False(GameObject.Find("MenuTruck") != null);
            // By the time the HUD appears, the run's truck has already driven past x = 5.
            Assert.True(CarController.Inctance.transform.position.x > 5f);
        }

        // ---- the run

        // From the menu: the free truck, play, and the truck on the road after the loading screen.
        static GameSceneGUIHandler Run(Action setUp = null, float wait = 3f)
        {
            Boot(setUp);
            Click("BtnUp");
            // The default 3 s wait covers the loading screen, so the HUD is up when Run returns.
            // The facts that pass 2.5 s land earlier in the run's intro.
            Click("BtnPlay", wait);
            // The HUD's static instance is returned, though most callers ignore it.
            return GameSceneGUIHandler._ScrGameSceneGUIHanderInstance;
        }

        [Fact]
        public void TheRunStartsTheTruckDrivesAndTheFuelDrainsAfterTheIntro()
        {
            Run();
            var car = CarController.Inctance;
            // The truck the controller drives is the same object the GameManager tracks.
            Assert.Same(GameManager.Instance.Truck, car.gameObject);
            // Zero brake torque on the rear-left wheel shows the truck is not held at the start.
            Assert.Equal(0f, car._RLWheelCollider.brakeTorque);
            float x = car.transform.position.x;
            Wait(1f);
            // One second of driving covers between 20 and 40 units.
            Assert.InRange(car.transform.position.x - x, 20f, 40f);
            Assert.True(car.CarSpeed > 0f);
            // During the intro, fuel stays full and does not drain. Six seconds later draining has
            // begun.
            Assert.False(DataHadler.StartFuelDraining);
            Assert.Equal(1f, DataHadler.RemainingFuel);
            Wait(6f);
            Assert.True(DataHadler.StartFuelDraining);
            Assert.True(DataHadler.RemainingFuel < 1f);
            Assert.True(ScoreHandler.Instance.DistanceTravel > 150f);
            // The run's score is copied into the Session record as it changes, so the platform's
            // last score matches the game's.
            Assert.Equal(ScoreHandler.Instance.Score, Session.Record.LastScore);
        }

        [Fact]
        public void EmptyFuelCountsDownNineSecondsToGameOverAndPostsTheScore()
        {
            // A best score of 5 is low enough that any real run beats it.
            Run(() => DataHadler.BestScore = 5);
            // Waiting seven seconds gets past the intro, where fuel does not drain.
            Wait(7f);
            // Almost no fuel is left, so the next drain step empties the tank within the following
            // second.
            DataHadler.RemainingFuel = 0.001f;
            Wait(1f);
            Assert.True(DataHadler.FuelOver);
            Wait(7f);
            // Eight seconds after the tank ran dry, the game-over screen is still not up. By
            // eleven seconds it is, which brackets the nine-second countdown.
            Assert.Null(Screen<GameOverScreenHandler>());
            Wait(3f);
            var over = Screen<GameOverScreenHandler>();
            Assert.NotNull(over);
            Assert.Equal("FUEL OVER", GameManager.Instance._GameOverReasonManual);
            Wait(10f);
            // After the game-over screen's ten seconds, the total is posted. It beat the best
            // score of 5, so it becomes the new best and the only result submitted.
            int total = JsonDataInputHandler.mInstance._TotalScore;
            Assert.True(total > 5);
            Assert.Equal(total, DataHadler.BestScore);
            Assert.Equal(total, Session.Record.SubmittedResults.Single().Score);
        }

        [Fact]
        public void ACrashOffersARevivePaidWithCoinsThatPutsTheTruckBackOnTheRoad()
        {
            Run(() => DataHadler.TotalCoinCollected = 1000);
            Wait(2f);
            var car = CarController.Inctance.transform;
            // Turning the truck upside down is enough for the game to count it as a wreck within a
            // second and a half.
            car.eulerAngles = new Vector3(0, 0, 180);
            Wait(1.5f);
            Assert.True(DataHadler.TruckDamaged);
            Assert.NotNull(Screen<ReviveScreenHandler>());
            float crashX = car.position.x;
            Click("BtnCoin", 2f);
            // Wallet takes the run's pickups out of the total, so the 1000 starting coins less a
            // 500 revive leave 500, however many coins lay on the road.
            Assert.Equal(500, Wallet());
            Assert.NotNull(Screen<GameSceneGUIHandler>());
            Assert.False(DataHadler.TruckDamaged);
            // The revive places the truck within 45 units of where it crashed, at road height, and
            // clears the damage flag.
            Assert.InRange(car.position.x, crashX - 45f, crashX + 45f);
            Assert.True(car.position.y > MonsterTruckGame.RoadTop && car.position.y < MonsterTruckGame.RoadTop + 3f);
        }

        [Fact]
        public void HudPowerUpsAreBoughtWithCoinsDuringTheIntro()
        {
            Run(() => DataHadler.TotalCoinCollected = 1000, 2.5f);
            // With the shorter Run wait, the HUD is pressed while the intro is still going. Each
            // power-up's price shows as the drop in Wallet.
            Click("BtnBoost", 0.1f);
            // The boost costs 50 (1000 to 950) and starts nearly a full boost.
            Assert.Equal(950, Wallet());
            Assert.True(DataHadler.StartBoost && BoostHandler.Instance.BoostRemaining > 0.9f);
            Click("BtnMultipler", 0.1f);
            // The coin doubler costs 400 (950 to 550) and sets the multiplier to 2.
            Assert.Equal(550, Wallet());
            Assert.Equal(2, DataHadler.CoinDoublerMul);
            Click("BtnMagnet", 0.1f);
            // The magnet costs 200 (550 to 350) and widens the truck's pickup sphere to 4.5.
            Assert.Equal(350, Wallet());
            Assert.Equal(4.5f, GameObject.Find("CarCollectable").GetComponent<SphereCollider>().radius);
            // A second boost press is not charged while one is already bought.
            Click("BtnBoost", 0.1f);
            Assert.Equal(350, Wallet());
        }

        [Theory]
        [InlineData("BtnBoost")]
        [InlineData("BtnMagnet")]
        public void TooFewCoinsForAPowerUpPausesTheTruckAndOpensTheShop(string button)
        {
            Run(() => DataHadler.TotalCoinCollected = 10, 2.5f);
            // With 10 coins neither power-up can be paid for. Nothing is taken and the shop opens.
            Click(button, 1f);
            Assert.Equal(10, Wallet());
            Assert.NotNull(Screen<ShopHandler>());
            // The truck is frozen by making its body kinematic while the shop is up.
            Assert.True(CarController.Inctance.GetComponent<Rigidbody>().isKinematic);
            // The loading screen and the HUD, both still leaving, are each gone once their exits end.
            Wait(9f);
            Assert.Null(Screen<LoadingScreenHandler>());
            Assert.Null(Screen<GameSceneGUIHandler>());
        }

        [Fact]
        public void RefuellingOnLowFuelCostsMoreEachTime()
        {
            Run(() => DataHadler.TotalCoinCollected = 2000);
            // Six seconds puts the run past the intro, so fuel is draining and the refill button
            // can matter.
            Wait(6f);
            DataHadler.RemainingFuel = 0.1f;
            // The short wait lets the game notice the low fuel before the button is pressed.
            Wait(0.2f);
            Click("BtnFuel", 0.2f);
            // The first refill costs 500 (2000 to 1500) and fills the tank.
            Assert.Equal(1500, Wallet());
            Assert.True(DataHadler.RemainingFuel > 0.99f);
            DataHadler.RemainingFuel = 0.1f;
            Wait(0.2f);
            Click("BtnFuel", 0.2f);
            // The second costs 700 (1500 to 800), and _TotalFuelSet counts one earlier refill.
            Assert.Equal(800, Wallet());
            Assert.Equal(1, DataHadler._TotalFuelSet);
            // The third refill costs 900.
            DataHadler.RemainingFuel = 0.1f;
            Wait(0.2f);
            Click("BtnFuel", 0.2f);
            // 800 coins are short of 900, so nothing is paid and the fuel stays low.
            Assert.Equal(800, Wallet());
            Assert.True(DataHadler.RemainingFuel < 0.2f);
        }

        [Fact]
        public void CoinsOnTheRoadAreCollectedDoubledAndEveryHundredHeals()
        {
            Run();
            Wait(2f);
            int coins = DataHadler.OneGameCoinCollected;
            Assert.True(coins > 0);
            // Coins start at zero after the reset, so everything in the total came from this run's
            // road.
            Assert.Equal(coins, DataHadler.TotalCoinCollected);
            DataHadler.CoinDoublerMul = 2;
            DataHadler.TruckHealth = 0.5f;
            // The counter sits two short of 100, so the next coin, doubled to 2, reaches 100 and
            // triggers one heal.
            CarDamageHandler.Instance.CoinCollectedForHealth = 98;
            int before = DataHadler.OneGameCoinCollected;
            // Steps at most 120 frames until a coin is picked up, so the fact does not depend on
            // exactly where the next coin lies.
            for (int i = 0; i < 120 && DataHadler.OneGameCoinCollected == before; i++) Step();
            Assert.Equal(before + 2, DataHadler.OneGameCoinCollected);
            // 100 coins heal 0.01: health goes from 0.5 to 0.51, checked to three decimals.
            Assert.Equal(0.51f, DataHadler.TruckHealth, 3);
        }

        [Fact]
        public void PauseButtonEscapeAndApplicationPausePauseTheTruckAndTheSession()
        {
            Run();
            // Eight seconds gets well past the intro, so pausing interrupts real driving.
            Wait(8f);
            var body = CarController.Inctance.GetComponent<Rigidbody>();
            var engine = GameObject.Find("CarSound").GetComponent<AudioSource>();
            Click("BtnPause", 1f);
            Assert.NotNull(Screen<GamePauseScreenHandler>());
            // Pausing freezes the truck by making its body kinematic, silences the engine source,
            // and adds one to the Session's pause count.
            Assert.True(body.isKinematic);
            Assert.Equal(0f, engine.volume);
            Assert.Equal(1, Session.Record.PauseCount);
            Click("BtnResume", 1f);
            Assert.NotNull(Screen<GameSceneGUIHandler>());
            Assert.False(body.isKinematic);
            Assert.True(engine.volume > 0f);
            Assert.Equal(1, Session.Record.ResumeCount);
            // Escape opens the pause screen, and a second Escape resumes, raising the resume count
            // to 2.
            GameHost.Key(KeyCode.Escape);
            Wait(1f);
            Assert.NotNull(Screen<GamePauseScreenHandler>());
            GameHost.Key(KeyCode.Escape);
            Wait(1f);
            Assert.Equal(2, Session.Record.ResumeCount);
            // An application pause followed by resume leaves the game paused, not running, and
            // counts as the third pause.
            GameHost.Pause();
            GameHost.Resume();
            Wait(1f);
            Assert.NotNull(Screen<GamePauseScreenHandler>());
            Assert.Equal(3, Session.Record.PauseCount);
            Click("BtnResume", 1f);
            Assert.False(body.isKinematic);
            // Any log line starting with "Exception" or "Error" during all these switches fails
            // the fact.
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
        }

        // ---- settings, pickups and buttons from one screen or run to the next

        [Fact]
        public void InvertedControlsSetInTheSettingsSwapTheHalvesInTheRun()
        {
            Boot();
            Click("BtnSetting", 2f);
            // The control flag is set in settings and must survive going back to the menu and into
            // the run.
            Click("BtnControle", 0.1f);
            Click("BtnBack", 2f);
            Click("BtnUp");
            Click("BtnPlay", 3f);
            // x = 900 is right of the 512 centre. Without inversion that half gives positive
            // input, as the in-air turn fact shows, so a value below -0.3 shows the halves
            // swapped.
            Host.PointerDown(900, 384);
            Wait(0.3f);
            Assert.True(InputHandler.GetInput < -0.3f);
        }

        [Fact]
        public void RetryStartsTheNextRunWithoutTheLastRunsPowerUps()
        {
            Run(() => DataHadler.TotalCoinCollected = 1000, 2.5f);
            // The doubler bought in the first run sets the multiplier to 2.
            Click("BtnMultipler", 0.1f);
            // Ending the session through the platform leads to the game-over screen. The 15 s wait
            // covers its delay before the buttons are used.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            Click("BtnRetry", 2f);
            // After Retry the multiplier is back to 1, so a bought power-up lasts one run.
            Assert.Equal(1, DataHadler.CoinDoublerMul);
        }

        [Fact]
        public void TheMagnetPickupWearsOffAfterTenSeconds()
        {
            // The session's steps: one magnet at the first, nothing for 2 km after.
            Run(() =>
            {
                // The steps list is replaced before the scene reads it, so the first step places
                // one magnet and the next waits 2000 units.
                var steps = JsonDataInputHandler.mInstance._PowerUpData;
                steps.Clear();
                steps.Add(new PowerUpData { _MagnetCount = 1 });
                steps.Add(new PowerUpData { _PowerUpGenerationDistance = 2000 });
            });
            var reach = GameObject.Find("CarCollectable").GetComponent<SphereCollider>();
            // Steps up to 1200 frames until the magnet is picked up.
            for (int i = 0; i < 1200 && DALVORIXInputHandler.mInstance._MagnetPowerUpCollected == 0; i++) Step();
            // A picked-up magnet widens the pickup sphere to 10, wider than the 4.5 the HUD's
            // magnet gives.
            Assert.Equal(10f, reach.radius);
            Wait(10.1f);
            // After ten seconds the sphere falls back to its normal 1.05.
            Assert.Equal(1.05f, reach.radius);
        }

        [Fact]
        public void AfterAShopDetourTheGameOverButtonsStillAnswer()
        {
            Run();
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            // Without the coins the paid-skip facts grant, the skip button leads to the shop.
            Click("BtnSkip1", 2f);
            Assert.NotNull(Screen<ShopHandler>());
            Click("BtnBack", 3f);
            var oldTruck = CarController.Inctance;
            Click("BtnMenu", 4f);
            // Unity's overloaded == reports a destroyed object as null, so this checks the old
            // truck was destroyed by the reload. Assert.Null would see a non-null C# reference.
            Assert.True(oldTruck == null);
        }

        [Fact]
        public void AtFullFuelTheRefillButtonDoesNotAnswer()
        {
            Run(() => DataHadler.TotalCoinCollected = 2000);
            // Pressed at once with a full tank, the refill button takes nothing.
            Click("BtnFuel", 0.2f);
            Assert.Equal(2000, Wallet());
        }

        [Fact]
        public void ThePlatformsEndEndsTheRunAndPostsTheScore()
        {
            Run();
            Wait(4f);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(1f);
            // Within a second of the platform's end, the game-over screen is up and no revive is
            // offered.
            Assert.NotNull(Screen<GameOverScreenHandler>());
            Assert.Null(Screen<ReviveScreenHandler>());
            Wait(10f);
            var result = Session.Record.SubmittedResults.Single();
            // The posted score is the game's total, and the end reason passed in is carried
            // through to the result.
            Assert.Equal(JsonDataInputHandler.mInstance._TotalScore, result.Score);
            Assert.Equal(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, result.GameEndReasonType);
            Assert.InRange(result.EndTime - result.StartTime, 0, 60000); // both in the platform's milliseconds
        }

        [Fact]
        public void OnTheGameOverScreenAMissionIsSkippedForCoinsAndRetryStartsANewRun()
        {
            Run(() => DataHadler.TotalCoinCollected = 3000);
            Wait(3f);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            int wallet = Wallet();
            // The skip costs 2500, which the 3000 starting coins cover.
            Click("BtnSkip1", 1f);
            Assert.Equal(wallet - 2500, Wallet());
            // The run's coins did mission 1, so rank 1 held mission 4 when skipped.
            Assert.Equal(2, Missions.MissionStaus(4));
            Assert.Equal(5, Missions.GetActiveMission(1));
            // The skipped mission shows 2, and its rank moves on to mission 5, which shows 1.
            Assert.Equal(1, Missions.MissionStaus(5));
            Click("BtnRetry", 2f);
            Assert.NotNull(Screen<GameSceneGUIHandler>());
            // Retry starts a fresh run: the game-over and damage flags are cleared and the
            // distance starts again near zero.
            Assert.False(DataHadler.GameOver || DataHadler.TruckDamaged);
            Assert.True(ScoreHandler.Instance.DistanceTravel < 60f);
        }

        [Fact]
        public void PickupsArePlacedAlongTheRoadByTheSessionsStepsAndCollected()
        {
            Run();
            DataHadler.TruckHealth = 0.5f;
            var power = DALVORIXInputHandler.mInstance;
            // The first step lays a nitro, a health and a magnet, in that order; the nitro's boost speeds the truck on to the rest.
            for (int i = 0; i < 600 && power._MagnetPowerUpCollected == 0; i++) Step();
            // Each pickup type is placed exactly once, so all three came from the first step.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { power._NitroGenerated, power._HealthPowerUpGenerated, power._MagnetPowerUpGenerated });
            Assert.True(power._NitroCollected > 0 && power._HealthPowerUpCollected > 0 && power._MagnetPowerUpCollected > 0);
            // The health pickup raised the truck's health from 0.5 to above 0.7.
            Assert.True(DataHadler.TruckHealth > 0.7f);
        }

        [Fact]
        public void CashPlayHidesPauseAndKeepsTheRunsCoinsOutOfTheTotal()
        {
            Boot(() => DataHadler.TotalCoinCollected = 100);
            Click("BtnUp");
            Click("BtnPlay", 0.5f);
            // The flag is set after Play and before the run's scene is up, so the run starts in
            // cash play.
            DataHadler.isCashplay = true;
            Wait(10f);
            Assert.True(DataHadler.OneGameCoinCollected > 0);
            // The run collected coins but the total stays at the starting 100.
            Assert.Equal(100, DataHadler.TotalCoinCollected);
            // The pause button's collider is turned off. A click on it neither opens the pause
            // screen nor counts a pause.
            Assert.False(GameObject.Find("BtnPause").GetComponent<Collider>().enabled);
            Click("BtnPause", 0.5f);
            Assert.Null(Screen<GamePauseScreenHandler>());
            Assert.Equal(0, Session.Record.PauseCount);
        }

        [Fact]
        public void InTheAirATouchOnTheRightHalfTurnsTheTruckAndAFullTurnIsAFlip()
        {
            Run();
            Wait(1f);
            var car = CarController.Inctance.transform;
            // Lifting the truck 8 units leaves it in the air for the next frames.
            car.position += new Vector3(0, 8, 0);
            Step(2);
            Assert.False(CarController.Inctance.IsGrounded);
            Host.PointerDown(900, 384);
            Wait(0.3f);
            // A touch on the right half gives positive input and tilts the nose down, with the
            // forward vector's y between -0.95 and -0.3.
            Assert.True(InputHandler.GetInput > 0.3f);
            Assert.InRange(car.forward.y, -0.95f, -0.3f);
            // 2.2 s more of holding completes a full turn, counted once as a flip and once as a
            // right rotation for the missions.
            Wait(2.2f);
            Host.PointerUp(900, 384);
            Assert.Equal(1, DataHadler.OneGameFlipCount);
            Assert.Equal(1, MissionData.RightRotationCount);
        }

        [Fact]
        public void TheRoadIsRecycledAheadOfTheTruckAndTheThemeChangesAtEachThousandMetres()
        {
            Run();
            var car = CarController.Inctance.transform;
            var path = PathHandlerNew.Instance;
            var road = UnityEngine.Object.FindObjectsOfType<Obstacles_Handler>().Select(o => o.transform.parent).ToArray();
            bool msg = false;
            var theme = DataHadler.selectedEnvironment;
            // Fuel is topped up every frame so the truck does not stop before 1010 m. The OR keeps
            // any frame where the thousand-metre message showed.
            while (ScoreHandler.Instance.DistanceTravel < 1010f) { DataHadler.RemainingFuel = 1f; Step(); msg |= path.displayMsg; }
            Assert.True(msg);
            // The message was shown at some point and has been cleared again by 1010 m.
            Assert.False(path.displayMsg);
            Assert.NotEqual(theme, DataHadler.selectedEnvironment);
            // At least one road piece has been moved more than 80 units ahead of the truck.
            Assert.Contains(road, p => p.position.x > car.position.x + 80f);
            Assert.InRange(car.position.y, MonsterTruckGame.RoadTop, MonsterTruckGame.RoadTop + 3f);
        }

        [Fact]
        public void TwoFingersInTheAirSlamTheTruckDownOntoTheRoad()
        {
            Run();
            Wait(1f);
            var car = CarController.Inctance.transform;
            car.position += new Vector3(0, 8, 0);
            Step(2);
            Host.PointerDown(100, 384);
            // A second touch on the other half while the first is still down sets the double-press
            // flag.
            Host.SecondTouch(new Vector2(900, 384));
            Step(2);
            Assert.True(InputHandler.instance._DoublePressAngle);
            // Falling freely, 8 units take over a second; the slam lands the truck in a fifth of one.
            Wait(0.2f);
            Host.PointerUp(100, 384); Host.SecondTouch(null);
            // The slam brings the truck back to road height within the 0.2 s wait.
            Assert.InRange(car.position.y, MonsterTruckGame.RoadTop, MonsterTruckGame.RoadTop + 3f);
        }

        [Fact]
        public void AMissionDoneInTheRunLightsATrophyAndItsRankMovesOnOnce()
        {
            Run();
            // Twelve seconds of driving picks up at least 30 coins, which completes mission 1.
            Wait(12f);
            Assert.True(DataHadler.OneGameCoinCollected >= 30);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            var over = Screen<GameOverScreenHandler>();
            // After the run, rank 1 holds mission 4 while ranks 2 and 3 keep missions 2 and 3.
            // Mission 1 shows 2 and mission 4 shows 1, so the rank moved on once.
            Assert.Equal(new[] { 4, 2, 3 }, new[] { Missions.GetActiveMission(1), Missions.GetActiveMission(2), Missions.GetActiveMission(3) });
            Assert.Equal(new[] { 2, 1 }, new[] { Missions.MissionStaus(1), Missions.MissionStaus(4) });
            // The first trophy uses the lit mesh and the second does not, so only the one mission
            // done in this run lights a trophy.
            Assert.Same(over._enableTrophy, over._disableTrophy[0].GetComponent<MeshFilter>().mesh);
            Assert.NotSame(over._enableTrophy, over._disableTrophy[1].GetComponent<MeshFilter>().mesh);
            Assert.Single(Session.Record.SubmittedResults);
            Assert.Equal(1, MissionData.GamePlayCount5);
        }

        [Fact]
        public void MenuFromTheGameOverScreenReloadsTheGameSceneWhoseMenuStartsTheUnlockedTruck()
        {
            Run();
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            var oldTruck = CarController.Inctance;
            Click("BtnMenu", 4f);
            Assert.True(oldTruck == null);
            Assert.Null(Screen<GameOverScreenHandler>());
            Assert.NotNull(Screen<MainMenuHandler>());
            Assert.Null(Screen<GameSceneGUIHandler>());
            // Play works straight away from the reloaded menu, so the unlocked truck is still the
            // one on screen.
            Click("BtnPlay", 3f);
            Assert.NotNull(Screen<GameSceneGUIHandler>());
            Assert.False(DataHadler.GameOver);
            // The new run has covered some distance, but under 60 m, so it was not carried over
            // from the last run.
            Assert.InRange(ScoreHandler.Instance.DistanceTravel, 1f, 60f);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheGameOverScreenOffersTheCheapestUpgradeOrWhenFullyUpgradedTheNextLockedTruck(bool fullyUpgraded)
        {
            Run(() =>
            {
                DataHadler.TotalCoinCollected = 3000;
                // Each stat is set to 17, which is level 5 plus 12, the top level, so no upgrade
                // is left to offer.
                if (fullyUpgraded) foreach (Action<CarType, int> set in new Action<CarType, int>[] { InitialCarProperties.SetCurFuelCapacity, InitialCarProperties.SetCurDamageResistance, InitialCarProperties.SetCurScoreMultiplier, InitialCarProperties.SetCurStuntMultiplier }) set(CarType.FreeTruck, 17);
            });
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            // The game-over screen shows an upgrade offer while any stat can rise, and a truck
            // offer once all four are maxed.
            Assert.Equal(!fullyUpgraded, GameObject.Find("BtnUpgradeBar") != null);
            Assert.Equal(fullyUpgraded, GameObject.Find("BtnTruckBuy") != null);
            if (fullyUpgraded)
            {
                Click("BtnTruckBuy", 0.5f);
                Assert.Equal("On", InitialCarProperties.GetCurCarStatus(CarType.AirborneRazer));
                // AirborneRazer is unlocked for 100 coins (3000 to 2900).
                Assert.Equal(2900, Wallet());
            }
            else
            {
                Click("BtnUpgradeBar", 0.5f);
                // The offer upgrades fuel from level 1 to 2 (13 to 14) and charges that level's
                // price.
                Assert.Equal(2 + 12, InitialCarProperties.GetCurFuelCapacity(CarType.FreeTruck));
                Assert.Equal(3000 - UpgradeCast.CarUpgradeFuelCost(CarType.FreeTruck, 1), Wallet());
            }
        }

        [Theory]
        [InlineData(0f, 1)]
        [InlineData(20f, 0)]
        public void AHighLandingNoseLevelIsAPerfectLanding(float noseDown, int perfect)
        {
            Run();
            Wait(1f);
            var car = CarController.Inctance.transform;
            // Launching the truck forward and up puts it in the air within three steps.
            car.GetComponent<Rigidbody>().velocity = new Vector3(25, 12, 0);
            Step(3);
            Assert.False(CarController.Inctance.IsGrounded);
            // With y at 90 the truck faces along x, and the x angle tilts its nose down. A level
            // landing (0) counts as perfect, while 20 degrees nose-down does not.
            car.eulerAngles = new Vector3(noseDown, 90, 0);
            Wait(2.5f);
            Assert.True(CarController.Inctance.IsGrounded);
            Assert.Equal(perfect, MissionData.PerfectLandingCount);
        }

        // ---- mission skips and the stunt bonus

        [Fact]
        public void APaidSkipIsKeptAsASkipAndUnlocksNoTruck()
        {
            // The 3000 coins pay for the skip. The ActiveMission3 value of 12 sits just below the
            // level that unlocks BluePet in the unlock theory.
            Run(() => { DataHadler.TotalCoinCollected = 3000; PlayerPrefs.SetInt("ActiveMission3", 12); });
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            Click("BtnSkip1", 1f);
            Assert.Equal(10, Missions.MissionComplete);
            // The skip is remembered in the "SkipedMission" pref.
            Assert.Equal(1, PlayerPrefs.GetInt("SkipedMission"));
            Click("BtnMenu", 4f);
            // After the menu reload BluePet is still "Off", so the paid skip did not count toward
            // its unlock.
            Assert.Equal("Off", InitialCarProperties.GetCurCarStatus(CarType.BluePet));
        }

        [Fact]
        public void APerfectLandingAfterAFlipAddsItsShareToTheStuntBonus()
        {
            Run();
            Wait(1f);
            var car = CarController.Inctance.transform;
            car.GetComponent<Rigidbody>().velocity = new Vector3(25, 12, 0);
            Wait(1.1f);
            // The right-half touch is held until the game counts a flip, then released.
            Host.PointerDown(900, 384);
            while (DataHadler.OneGameFlipCount == 0) Step();
            Host.PointerUp(900, 384);
            Wait(0.4f);
            // Angular velocity is zeroed and the truck is set level along x, so it lands
            // nose-level after the flip.
            car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            car.eulerAngles = new Vector3(0, 90, 0);
            Wait(2f);
            // The landing is counted in the perfect-landing counter that feeds the stunt bonus.
            Assert.Equal(1, DataHadler._PerfectLadingCount20);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended");
            Wait(15f);
            // The game-over screen shows a stunt bonus of 160 for this run's flip and perfect
            // landing.
            Assert.Equal("160", Screen<GameOverScreenHandler>()._stuntBonusText.text);
        }
    }
}
