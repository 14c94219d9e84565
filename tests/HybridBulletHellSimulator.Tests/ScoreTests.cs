/*
 * These tests play real games through PhoneRun up to game over, then submit a score or open the
 * leaderboards. They check the printed lines and whether a leaderboard file was saved. The
 * player's identity comes from the LIVE_ID environment variable. Waits on real time let answers
 * that arrive off the game's thread land before the next game frames run.
 */
using System;
using System.IO;
using System.Linq;
using TeldeVio.Engine;
using Xunit;

namespace HybridBulletHellSimulator.Tests
{
    public class ScoreTests : IDisposable
    {
        private const string Player = "pilot@example.com";

        public ScoreTests()
        {
            // xUnit builds a new instance for every test, so LIVE_ID is set before each test and
            // cleared by Dispose after it.
            Environment.SetEnvironmentVariable("LIVE_ID", Player);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("LIVE_ID", null);
        }

        /// <summary>Ten enemy bullets on the ship: the game ends at once.</summary>
        private static readonly Action Die = () =>
        {
            // GIMMICK_MAX_HIT_COUNT enemy bullets are launched on the ship's position within one
            // step, and that many banked hits end the game without the death countdown.
            for (int i = 0; i < World.GIMMICK_MAX_HIT_COUNT; i++)
                World.CurrentWorld.LaunchObject(OBJECTTYPE.ENEMY_BULLET, ResourceLoader.current.strips.strips["enemybullet"],
                    ResourceLoader.current.templates.templates["enemybullet"], World.CurrentWorld.Player.position, 0, 0, 0, 10);
        };

        private static object[] GameOver(string difficulty)
        {
            // The steps are: start a new game, pick a difficulty, play one second of game time,
            // take the fatal hits, then wait one tenth of a second so the game-over screen is up.
            return new object[] { "tap btnNewGame", "tap " + difficulty, "wait 1", Die, "wait 0.1" };
        }

        [Fact]
        public void AVeteranScoreGoesToTheBoardUnderTheNameTypedWhichIsKept()
        {
            int score = 0;
            // The score is read on the game's thread right after game over, for comparison with
            // the printed board. Vibrate lines are dropped because they are not part of the
            // screens being checked.
            var output = PhoneRun.Run(new object[] { "tap grdStart" }.Concat(GameOver("btnVeteran")).Concat(new object[] {
                (Action)(() => score = World.CurrentWorld.Score),
                "tap btnPreSubmit", "show", "tap btnPlayerName", "type Ace Pilot Of The Night", "tap btnSubmitScore", "show",
                "tap btnLeaderboards", PhoneRun.RealTime(0.5), "wait 0.1", "show" }).ToArray()).Where(l => !l.StartsWith("vibrate")).ToList();

            // Skip(2) passes over the two page lines. Before anything is typed, the submit screen
            // shows the preset name "Bullet Newbie".
            Assert.Equal(new[] { "VETERAN", "Name", "Bullet Newbie", "Score", score.ToString() }, output.Skip(2).Take(5));
            // The keyboard prompt marks the point where the name was typed. After it, the output
            // shows the main menu, then the veteran board with this score ranked "1.", and then
            // the player's own score.
            int keyboard = output.IndexOf("keyboard Enter Your Name: Bullet Newbie");
            Assert.Equal(new[] { "VETERAN", "New Game", "About", "How To Play", "Leaderboards", "Exit",
                "VETERAN", "1.", score.ToString(), "Your Score: ", score.ToString() }, output.Skip(keyboard + 1));

            // Continue keeps the files the first run saved, so the name typed there is offered
            // again. It is shown as its first 15 characters, "Ace Pilot Of Th".
            output = PhoneRun.Continue(new object[] { "tap grdStart" }.Concat(GameOver("btnImpossible")).Concat(new object[] {
                "tap btnPreSubmit", "show" }).ToArray()).Where(l => !l.StartsWith("vibrate")).ToList();
            Assert.Equal(new[] { "IMPOSSIBLE", "Name", "Ace Pilot Of Th" }, output.Skip(2).Take(3));
        }

        [Fact]
        public void EasyAndCasualOfferNoSubmissionAndWithoutALiveIdNothingIsSent()
        {
            // Easy and Casual games end on a screen that prints "Seconds Survived" but no "Submit
            // Score" line. LIVE_ID is cleared partway through the script, so the Impossible
            // submission is refused with a message and no leaderboards.json is written.
            var output = PhoneRun.Run(new object[] { "tap grdStart" }.Concat(GameOver("btnEasy")).Concat(new object[] { "show", "back" })
                .Concat(GameOver("btnCasual")).Concat(new object[] { "show", "back",
                    (Action)(() => Environment.SetEnvironmentVariable("LIVE_ID", null)) })
                .Concat(GameOver("btnImpossible")).Concat(new object[] { "tap btnPreSubmit", "tap btnSubmitScore" }).ToArray());

            // The count is 2, one for each of the Easy and Casual runs; the Impossible run never
            // issues "show".
            Assert.Equal(2, output.Count(l => l == "Seconds Survived"));
            Assert.DoesNotContain("Submit Score", output);
            Assert.Equal("message Can Not Submit!: Can't submit score because you haven't attached a Live ID to your phone", output.Last());
            Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "leaderboards.json")));
        }

        [Fact]
        public void LeaderboardsShowTheTopTenWithRanksAndThePlayersOwnScore()
        {
            // Scores are submitted straight to the client before the app starts: twelve users with
            // 100 through 1200, plus two entries for the player, 550 and 450.
            var output = PhoneRun.Run((Action)(() =>
            {
                var client = new WP7AppDBClientLib.Client();
                for (int i = 1; i <= 12; i++)
                    client.SubmitScore("YOUR_APP_KEY", "veteran", "YOUR_SECRET_KEY", "user" + i, "User " + i, i * 100, "t=1");
                client.SubmitScore("YOUR_APP_KEY", "veteran", "YOUR_SECRET_KEY", Player, "Me", 550, "t=1");
                client.SubmitScore("YOUR_APP_KEY", "veteran", "YOUR_SECRET_KEY", Player, "Me", 450, "t=1");
            }), "tap grdStart", "tap btnLeaderboards", PhoneRun.RealTime(0.5), "wait 0.1", "show",
                "tap pviImpossible", PhoneRun.RealTime(0.5), "wait 0.1", "show");

            // The top ten runs from 1200 down to 600, then 550, 500 and 400. The player's 450
            // appears nowhere, and their own score reads 550, the higher of their two entries.
            var expected = new[] { 1200, 1100, 1000, 900, 800, 700, 600, 550, 500, 400 }
                .SelectMany((score, i) => new[] { (i + 1) + ".", score.ToString() });
            // The Impossible board has no entries, so it prints only "No Score Submitted" for the
            // player.
            Assert.Equal(expected.Concat(new[] { "Your Score: ", "550", "Your Score: ", "No Score Submitted" }),
                output.Where(l => !l.StartsWith("page")));
        }
    }
}
