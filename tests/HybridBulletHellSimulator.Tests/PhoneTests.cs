/*
 * Each test drives the app from its start page with a PhoneRun script and checks two things: the
 * lines the app printed, and state read on the game's thread through Action steps. Tapping
 * grdStart always moves from MainPage.xaml to GamePage.xaml, and each navigation prints one "page"
 * line.
 */
using System;
using System.Linq;
using TeldeVio.Engine;
using Xunit;

namespace HybridBulletHellSimulator.Tests
{
    public class StartAndExitTests
    {
        private static readonly string[] MainMenu = { "New Game", "About", "How To Play", "Leaderboards", "Exit" };

        [Fact]
        public void StartOpensTheGamePageOnItsMainMenuWithStarsMoving()
        {
            // The star positions are captured after the game page is open and compared half a
            // second later, so the Assert.NotEqual shows the stars advanced between those two
            // reads.
            float[] before = null;
            var output = PhoneRun.Run(
                (Action)(() => Assert.IsType<MainPage>(PhoneRun.Page)),
                "tap grdStart",
                (Action)(() => before = World.CurrentWorld.Stars.sprites.Select(s => s.ObjectPosition.Y).ToArray()),
                "wait 0.5",
                "show",
                (Action)(() => Assert.NotEqual(before, World.CurrentWorld.Stars.sprites.Select(s => s.ObjectPosition.Y).ToArray())));

            Assert.Equal(new[] { "page /MainPage.xaml", "page /GamePage.xaml" }.Concat(MainMenu), output);
            Assert.Equal(-1, World.CurrentWorld.Difficulty);
            Assert.Equal(GamePage.GAME_STATE.PAUSED, GamePage.currGamestate);
        }

        [Fact]
        public void ExitAndBackReturnToTheStartPageAndBackThereCloses()
        {
            bool ranOn = false;
            // The second "back" on the start page closes the phone, which ends PhoneRun's frame
            // loop. Script only dequeues when the phone reads a line, so "show" and the Action
            // that follows it are never reached and ranOn stays false.
            var output = PhoneRun.Run("tap grdStart", "tap btnExit", "tap grdStart", "back", "back", "show",
                (Action)(() => ranOn = true));

            Assert.Equal(new[] { "page /MainPage.xaml", "page /GamePage.xaml", "page /MainPage.xaml", "page /GamePage.xaml", "page /MainPage.xaml" }, output);
            Assert.False(ranOn);
        }
    }
}
