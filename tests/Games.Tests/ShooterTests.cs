// Bubble shooter (cluster SH): the jobs through the Player's set-up, then the rules they rest on.
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    public class ShooterTests : EngineTest
    {
        static TutorialManager Tm => TutorialManager.instance;

        static void Tutorial()
        {
            GameHost.Start("shooter");
            Assert.True(GameHost.Click("Tutorial"));
            Step(3);
            Assert.Equal("TutorialScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Dbg()
        {
            Tutorial();
            GameHost.Click("Continue"); Wait(1);
            Host.PointerDown(540, 1500); Step();
            System.Console.WriteLine("t2 " + Tm.tutorial2Shown + " allowed " + Tm.isShootAllowed);
            Host.PointerUp(540, 1500); Step();
            System.Console.WriteLine("busy " + Striker_Tutorial.instance.isBusy + " tweens " + iTween.tweens.Count);
            Wait(1);
            System.Console.WriteLine("busy " + Striker_Tutorial.instance.isBusy + " title " + Tm.tutorialPanel.title.text + Tm.tutorialPanel.gameObject.activeSelf);
            System.Console.WriteLine(string.Join("\n", Logs));
        }
    }
}
