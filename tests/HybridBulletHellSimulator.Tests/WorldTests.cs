/*
 * These tests drive World directly, with no phone host. ContentFixture loads the game's resources
 * once for the whole class, and each test builds a new World the way GamePage does. Tests advance
 * time in 60 frames-per-second steps and launch enemies or bullets at chosen positions. The checks
 * cover stars, volleys, warps, scoring, the hit bank with its death countdown, and the shield
 * blast. Test parallelization is disabled for the assembly because World.CurrentWorld and
 * ResourceLoader.current are static and shared by every test.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio.AnimatedSprite;
using TeldeVio.Engine;
using TeldeVio.MMML;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HybridBulletHellSimulator.Tests
{
    /// <summary>A bare MonoGame game for its GraphicsDevice, and the game's resources loaded through it.</summary>
    public class ContentFixture : IDisposable
    {
        /// <summary>
        /// The game exists only to own a GraphicsDevice, which is needed before textures can load.
        /// </summary>
        public readonly Game Game = new Game();
        public readonly ContentManager Content;

        public ContentFixture()
        {
            // ContentManager resolves its "Content" root against the current directory, so it is
            // pointed at the test output folder.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            // The GraphicsDeviceManager registers itself with the game. Running one frame
            // initializes the game and creates the device before any content is loaded.
            new GraphicsDeviceManager(Game);
            Game.RunOneFrame();
            Content = new ContentManager(Game.Services, "Content");
            ResourceLoader.current = new ResourceLoader();
            ResourceLoader.current.InitializeResources(Content);
        }

        public void Dispose()
        {
            Game.Dispose();
            // Marks MonoGame's sound system closed so that later PhoneRun games in the same
            // process can open audio again.
            PhoneRun.AudioClosed();
        }
    }

    public class WorldTests : IClassFixture<ContentFixture>
    {
        private static readonly TimeSpan Frame = TimeSpan.FromSeconds(1 / 60.0);
        private readonly ContentFixture fixture;
        private readonly World world;
        private int gameOvers;

        public WorldTests(ContentFixture fixture)
        {
            this.fixture = fixture;
            // Built as GamePage builds it.
            world = World.CurrentWorld = new World(100, 1000, 1000, 700, new Rectangle(0, 0, 480, 650));
            var player = new AnimatedSprite();
            player.texture = ResourceLoader.current.textures.textures["player"];
            player.stripList = ResourceLoader.current.strips.strips["player"];
            world.Player = player;
            // Counts OnGameOver raises, so tests can check that the game ended exactly once.
            world.OnGameOver += () => gameOvers++;
            world.Difficulty = 2;
            world.ResetLevel();
        }

        private void Run(double seconds)
        {
            // Runs one fixed 1/60 s update per frame, seconds × 60 frames in all; Run(3) is 180
            // updates.
            for (int i = 0; i < seconds * 60; i++)
                world.Update(new GameTime(TimeSpan.Zero, Frame));
        }

        private AnimatedSprite Launch(OBJECTTYPE type, string name, Vector2 position, int hitpoints = 0)
        {
            world.LaunchObject(type, ResourceLoader.current.strips.strips[name], ResourceLoader.current.templates.templates[name],
                position, 0, 0, 0, 30);
            // Only enemies and enemy bullets are looked up here, and nothing else is launched
            // through this helper.
            var pool = type == OBJECTTYPE.ENEMY ? world.Enemies : world.EnemyBullets;
            // The launched sprite is found as the last active sprite at exactly the given
            // position. That is why tests launching several bullets near one spot offset each by a
            // fraction of a pixel.
            var sprite = pool.sprites.Last(s => s.IsActive && s.ObjectPosition == position);
            // A hitpoints value of 0 keeps whatever the template gave; the enemy template gives 3.
            if (hitpoints > 0)
                sprite.ObjectHitpoints = hitpoints;
            return sprite;
        }

        private static int Active(AnimatedSpritePool pool, string strip = null)
        {
            // With no strip name every active sprite counts; otherwise a sprite counts only when
            // its strip list has that name.
            return pool.sprites.Count(s => s.IsActive && (strip == null || s.stripList.Name == strip));
        }

        [Fact]
        public void ResourcesLoadByTheNamesTheCodeUses()
        {
            var loader = ResourceLoader.current;
            // These sound, strip, font and texture names are the keys the game code looks up, so a
            // rename in the content breaks the game.
            foreach (string sound in new[] { "player-death", "player-hit", "warning", "charge" })
                Assert.True(loader.sounds.Sounds.ContainsKey(sound), sound);
            foreach (string name in new[] { "player", "playerbullet", "star", "particle", "warp", "enemy", "enemybullet" })
                Assert.NotNull(loader.strips.strips[name].Texture);
            // Every template must have both an init and an update action.
            foreach (var template in loader.templates.templates.Values)
                Assert.True(template.initAction != null && template.updateAction != null, template.name);
            foreach (string font in new[] { "default", "quartz", "moirebold" })
                Assert.NotNull(fixture.Content.Load<SpriteFont>(font));
            foreach (string texture in new[] { "textures/scoreframe", "textures/button", "logo" })
                Assert.NotNull(fixture.Content.Load<Texture2D>(texture));
        }

        [Fact]
        public void StarsFallAndComeBackAtTheTop()
        {
            Run(3);
            // After 3 s all 30 stars are still active and inside the band from -10 to 810 on Y, so
            // stars that leave the screen have been placed back near the top.
            Assert.Equal(30, Active(world.Stars));
            Assert.All(world.Stars.sprites, s => Assert.InRange(s.ObjectPosition.Y, -10, 810));
        }

        [Fact]
        public void TheShipFiresThreeWayVolleys()
        {
            // A single frame is enough for the ship's first volley. Headings are rounded to whole
            // degrees to absorb float error from ToDegrees, giving 5-degree spread on each side of
            // -90.
            world.Update(new GameTime(TimeSpan.Zero, Frame));
            var headings = world.PlayerBullets.sprites.Where(s => s.IsActive).Select(s => MathHelper.ToDegrees(s.ObjectHeading)).OrderBy(h => h);
            Assert.Equal(new[] { -95f, -90f, -85f }, headings.Select(h => (float)Math.Round(h)));
        }

        [Fact]
        public void WarpsBringEnemiesThatFireAtTheShip()
        {
            // At 1.6 s there are five warp particles. 1.1 s later the warps are gone and their
            // enemies have appeared.
            Run(1.6);
            Assert.Equal(5, Active(world.Particles, "warp"));
            Run(1.1);
            Assert.Equal(0, Active(world.Particles, "warp"));
            // The ship's volleys may already have killed those that came out in its line of fire.
            Assert.Equal(5, Active(world.Enemies) + world.Player.ObjectDamage);
            Assert.All(world.Enemies.sprites.Where(s => s.IsActive), e => Assert.True(e.ObjectVelocity > 0));
            Run(1.1);
            var bullets = world.EnemyBullets.sprites.Where(s => s.IsActive).ToList();
            Assert.NotEmpty(bullets);
            // Aimed at the ship: each bullet moves toward where the ship stood.
            Assert.All(bullets, b => Assert.True(b.velocity.Y > 0));
        }

        [Fact]
        public void AnArcLaunchesItsCountEvenWhenItsStartAndEndMeet()
        {
            // Start and end are both 90, yet the arc must still launch all numobjects (3) bullets.
            // The position is absolute, and the test runs the node with null for both arguments.
            var arc = new ActionListParser().parseBaseActionNode(XElement.Parse(@"<action><arclaunch type='enemy_bullet' position='240,100'
                spritestrip='enemybullet' template='enemybullet' lifespan='5' acceleration='0' velocity='100' start='90' end='90' numobjects='3'/></action>"));
            arc.Run(null, null);
            Assert.Equal(3, Active(world.EnemyBullets));
        }

        [Fact]
        public void PlayerBulletsKillAnEnemyForItsScore()
        {
            // Within half a second the ship's volleys wear down the enemy's 3 hitpoints. The kill
            // adds 100 to the score and counts one on Player.ObjectDamage.
            var enemy = Launch(OBJECTTYPE.ENEMY, "enemy", new Vector2(240, 540));
            Assert.Equal(3, enemy.ObjectHitpoints);
            Run(0.5);
            Assert.False(enemy.IsActive);
            Assert.Equal(100, world.Score);
            Assert.Equal(1, world.Player.ObjectDamage);
        }

        [Fact]
        public void BankedHitsStartACountdownThatKills()
        {
            // One bullet on the ship banks a single hit and starts the countdown at tsDeathDelay.
            // The ship itself stays active.
            Launch(OBJECTTYPE.ENEMY_BULLET, "enemybullet", world.Player.ObjectPosition);
            world.Update(new GameTime(TimeSpan.Zero, Frame));
            Assert.Equal(1, world.HitBank);
            Assert.Equal(world.tsDeathDelay, world.TimeTillDeath);
            Assert.True(world.Player.ObjectIsActive);

            // One update with three seconds elapsed is enough to exhaust the countdown: the ship
            // goes inactive, OnGameOver fires once, and the hit bank is emptied.
            world.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(3)));
            Assert.False(world.Player.ObjectIsActive);
            Assert.Equal(1, gameOvers);
            Assert.Equal(0, world.HitBank);
        }

        [Fact]
        public void TenBankedHitsKillAtOnce()
        {
            // GIMMICK_MAX_HIT_COUNT bullets land in the same frame. The game ends at once, every
            // hit is counted in HitsReceived, and no enemy bullets remain.
            for (int i = 0; i < World.GIMMICK_MAX_HIT_COUNT; i++)
                Launch(OBJECTTYPE.ENEMY_BULLET, "enemybullet", world.Player.ObjectPosition + new Vector2(i * 0.1f, 0));
            world.Update(new GameTime(TimeSpan.Zero, Frame));
            Assert.Equal(1, gameOvers);
            Assert.Equal(World.GIMMICK_MAX_HIT_COUNT, world.HitsReceived);
            Assert.Equal(0, Active(world.EnemyBullets));
        }

        [Fact]
        public void ThreeKillsRemoveAHitAndBlastWhatIsNear()
        {
            // Two bullets on the ship give a bank of 2 before any kills happen.
            Launch(OBJECTTYPE.ENEMY_BULLET, "enemybullet", world.Player.ObjectPosition);
            Launch(OBJECTTYPE.ENEMY_BULLET, "enemybullet", world.Player.ObjectPosition + new Vector2(1, 0));
            world.Update(new GameTime(TimeSpan.Zero, Frame));
            Assert.Equal(2, world.HitBank);

            // One bullet is placed 50 px from the ship and one 200 px away, to test the reach of
            // the blast.
            var near = Launch(OBJECTTYPE.ENEMY_BULLET, "enemybullet", world.Player.ObjectPosition + new Vector2(50, 0));
            var far = Launch(OBJECTTYPE.ENEMY_BULLET, "enemybullet", world.Player.ObjectPosition + new Vector2(200, 0));
            // Three one-hitpoint enemies are stacked one pixel apart so the volleys kill all three
            // quickly.
            for (int i = 0; i < 3; i++)
                Launch(OBJECTTYPE.ENEMY, "enemy", new Vector2(240, 500 - i), 1);
            Run(0.3);

            // Three kills remove one banked hit (2 to 1) and count one recovery. The blast removes
            // the bullet 50 px away but not the one 200 px away, and the kill bank returns to 0.
            Assert.Equal(1, world.HitBank);
            Assert.Equal(1, world.HitsRecoveredFrom);
            Assert.False(near.IsActive);
            Assert.True(far.IsActive);
            Assert.Equal(1, world.BulletsShieldBlasted);
            Assert.Equal(0, world.EnemyKillBank);
        }
    }
}
