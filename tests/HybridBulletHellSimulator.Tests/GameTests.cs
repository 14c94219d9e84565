/*
 * End-to-end tests of the game. Each test hands PhoneRun.Run a script: the strings are steps, such
 * as taps on named controls, waits in seconds, drags, back, show, deactivate and activate, and the
 * Action entries are checks that run at that point in the script. Checks read the live game
 * through World.CurrentWorld, the current GamePage and GamePage's static game state. Run returns
 * the lines written while the script ran, including page navigations, shown texts and task and
 * vibrate lines, and the tests match these in order.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using TeldeVio.Engine;
using Xunit;

namespace HybridBulletHellSimulator.Tests
{
    public class GameTests
    {
        private static World World
        {
            get { return World.CurrentWorld; }
        }

        private static GamePage Page
        {
            get { return (GamePage)PhoneRun.Page; }
        }

        /// <summary>
        /// Gives a lambda the delegate type Action so it can sit among the script's strings in an
        /// object array.
        /// </summary>
        private static Action Check(Action check)
        {
            return check;
        }

        /// <summary>The handlers of one of the application's lifetime events.</summary>
        private static Delegate[] Handlers(string lifetimeEvent)
        {
            // A field-like event keeps its delegate in a private instance field of the same name,
            // so reading that field yields the current subscribers. If nothing is subscribed the
            // field is null and this throws.
            FieldInfo handler = typeof(PhoneApplicationService).GetField(lifetimeEvent, BindingFlags.NonPublic | BindingFlags.Instance);
            // GetInvocationList splits the multicast delegate into one entry per subscribed
            // handler, so tests can count subscribers by target.
            return ((Delegate)handler.GetValue(PhoneApplicationService.Current)).GetInvocationList();
        }

        [Fact]
        public void EachDifficultyStartsANewLevelOnceTheMenuHasHidden()
        {
            var script = new object[] { "tap grdStart" }.ToList();
            string[] buttons = { "btnEasy", "btnCasual", "btnVeteran", "btnImpossible" };
            string[] labels = { "EASY", "CASUAL", "VETERAN", "IMPOSSIBLE" };
            for (int i = 0; i < 4; i++)
            {
                // level and label are copied on each pass because the checks run only inside
                // PhoneRun.Run, after the loop has ended; a lambda reading i would see 4 and index
                // past the arrays.
                int level = i + 1;
                string label = labels[i];
                // The closing back pauses the run, as BackPausesAndResumesAndLeavesSubMenus shows,
                // so the next round's btnNewGame tap lands on the pause menu.
                script.AddRange(new object[] { "tap btnNewGame", "tap " + buttons[i], Check(() =>
                {
                    Assert.Equal(label, Page.lblDifficulty.Text);
                    Assert.Equal(level, World.Difficulty);
                    Assert.Equal(0, World.Score);
                    Assert.Equal(TimeSpan.Zero, World.TotalGameTime);
                    Assert.Equal(GamePage.GAME_STATE.PAUSED, GamePage.currGamestate);
                }), "wait 0.5", Check(() => Assert.Equal(GamePage.GAME_STATE.RUNNING, GamePage.currGamestate)), "wait 1", "back" });
            }
            PhoneRun.Run(script.ToArray());
        }

        [Fact]
        public void PlayFiresVolleysAndWarpsBringEnemiesThatFire()
        {
            PhoneRun.Run("tap grdStart", "tap btnNewGame", "tap btnImpossible", "wait 4.3", Check(() =>
            {
                Assert.InRange(World.TotalGameTime.TotalSeconds, 3.9, 4.1);
                Assert.True(World.PlayerBullets.sprites.Count(s => s.IsActive) >= 3);
                Assert.True(World.Enemies.sprites.Count(s => s.IsActive) + World.Player.ObjectDamage >= 5);
                Assert.True(World.EnemyBullets.sprites.Any(s => s.IsActive) || World.HitsReceived > 0);
            }));
        }

        [Fact]
        public void ADragMovesTheShipByTheFingersMovementWithinTheScreen()
        {
            // The first drag moves the ship by (-100, -50) to (140, 570), so it started at (240,
            // 620). The second drag would take it to (-260, 870), but each axis is held within the
            // screen, giving (0, 620). The point where the finger starts does not matter.
            PhoneRun.Run("tap grdStart", "tap btnNewGame", "tap btnEasy", "wait 0.5",
                "drag 300 700 -100 -50", Check(() => Assert.Equal(new Vector2(140, 570), World.Player.position)),
                "drag 100 100 -400 300", Check(() => Assert.Equal(new Vector2(0, 620), World.Player.position)));
        }

        [Fact]
        public void BackPausesAndResumesAndLeavesSubMenus()
        {
            var output = PhoneRun.Run("tap grdStart", "tap btnNewGame", "tap btnCasual", "wait 0.5",
                "back", "show", Check(() => Assert.Equal(GamePage.GAME_STATE.PAUSED, GamePage.currGamestate)),
                "tap btnResumeGame", "wait 0.5", Check(() => Assert.Equal(GamePage.GAME_STATE.RUNNING, GamePage.currGamestate)),
                "back", "tap btnHowToPlay", "back", Check(() => Assert.Equal(GamePage.GAME_STATE.PAUSED, GamePage.currGamestate)),
                "back", "wait 0.5", Check(() => Assert.Equal(GamePage.GAME_STATE.RUNNING, GamePage.currGamestate)));

            // Skip(2) drops the two page lines for the menu and game pages, as
            // AboutAndHowToPlayAndTheTrialsBuyButton checks; the rest is the single show of the
            // pause menu under the difficulty label.
            Assert.Equal(new[] { "CASUAL", "Resume", "New Game", "About", "How To Play", "Leaderboards", "Exit" }, output.Skip(2));
        }

        [Fact]
        public void DeathShowsScoreAndSecondsAndBackEndsTheRun()
        {
            int score = 0, seconds = 0;
            var output = PhoneRun.Run("tap grdStart", "tap btnNewGame", "tap btnImpossible", "wait 40", Check(() =>
            {
                Assert.False(World.Player.ObjectIsActive);
                // score and seconds are captured during the run so the expected output below can
                // be built after Run returns.
                score = World.Score;
                seconds = (int)World.TotalGameTime.TotalSeconds;
            }), "show", "back", "show", Check(() => Assert.Equal(-1, World.Difficulty)));

            var texts = output.Where(l => !l.StartsWith("vibrate") && !l.StartsWith("page")).ToList();
            // After death, back leads to a menu without Resume, unlike the pause menu, and leaves
            // Difficulty at -1.
            Assert.Equal(new[] { "IMPOSSIBLE", "Game Over", "Score", score.ToString(), "Seconds Survived", seconds.ToString(), "Submit Score",
                "IMPOSSIBLE", "New Game", "About", "How To Play", "Leaderboards", "Exit" }, texts);
        }

        [Fact]
        public void AboutAndHowToPlayAndTheTrialsBuyButton()
        {
            var output = PhoneRun.Run("tap grdStart", "tap btnAbout", "show", "tap btnSendFeedback", "tap hypSiteLink", "tap btnBuyGame",
                "back", "tap btnHowToPlay", "show");
            Assert.Equal(new[] { "page /MainPage.xaml", "page /GamePage.xaml" }, output.Take(2));
            // output[2], the first line of the About page's show, is skipped; each of the three
            // taps then writes one task line.
            Assert.Equal(new[] { "Submit Review", "Buy", "www.gamestudio.example", "task marketplace review",
                "task browser http://www.gamestudio.example/", "task marketplace detail" }, output.Skip(3).Take(6));
            Assert.StartsWith("Drag anywhere to steer", output[9]);

            try
            {
                // SimulateTrialMode is static and shared by every test, so the finally block puts
                // it back to trial for the tests that follow.
                output = PhoneRun.Run(Check(() => Guide.SimulateTrialMode = false), "tap grdStart", "tap btnAbout", "show", "tap btnBuyGame");
                Assert.Equal(new[] { "page /MainPage.xaml", "page /GamePage.xaml" }, output.Take(2));
                Assert.DoesNotContain("Buy", output);
                Assert.DoesNotContain("task marketplace detail", output);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void SentToTheBackgroundTheGameLocksBehindThePauseMenu()
        {
            TimeSpan played = TimeSpan.Zero;
            // The first tap, back and second tap leave one game page and create a second; the
            // Single checks below show that only one GamePage stays subscribed to Deactivated and
            // Activated.
            var output = PhoneRun.Run("tap grdStart", "back", "tap grdStart", "tap btnNewGame", "tap btnVeteran", "wait 1", "deactivate", Check(() =>
            {
                Assert.Equal(GamePage.GAME_STATE.LOCKED, GamePage.currGamestate);
                Assert.Single(Handlers("Deactivated"), h => h.Target is GamePage);
                Assert.Single(Handlers("Activated"), h => h.Target is GamePage);
                played = World.TotalGameTime;
            }), "wait 1", "activate", "wait 1", "show", Check(() =>
            {
                Assert.Equal(GamePage.GAME_STATE.PAUSED, GamePage.currGamestate);
                // The time stays as it was when the game was sent to the background, through both
                // waits, the activation and the pause menu that follows.
                Assert.Equal(played, World.TotalGameTime);
            }));
            Assert.Equal(new[] { "VETERAN", "Resume", "New Game" }, output.Where(l => !l.StartsWith("vibrate")).Skip(4).Take(3));
        }
    }
}
