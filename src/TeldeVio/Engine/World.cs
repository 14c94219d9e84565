/*
 * Runs one play session: pools of enemies, bullets, particles and stars, the player's automatic
 * fire, periodic warp drops, collision tests, and a hit-bank shield mechanic where banked hits
 * start a death countdown and every third kill pays one off while blasting nearby foes. Each frame
 * Update advances the timers, updates every pool, then tests collisions, which feed
 * GimmickEnemyKilled and GimmickPlayerHit; either path can end in PlayerDeath, which calls
 * DeathShower and then ReclaimObjects. Spawning goes through the static CurrentWorld, so it must
 * point at the live instance. ResourceLoader.current must be loaded before construction, and
 * Player and Difficulty must be set before ResetLevel or Update is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TeldeVio;
using TeldeVio.MMML;
using TeldeVio.Object;
using Microsoft.Xna.Framework.Audio;
using TeldeVio.Audio;
using TeldeVio.AnimatedSprite;

namespace TeldeVio.Engine
{
    /// <summary>
    /// Chooses which pool LaunchObject takes a sprite from.
    /// </summary>
    public enum OBJECTTYPE { ENEMY, ENEMY_BULLET, PARTICLE, PLAYER_BULLET }

    class World
    {
        /// <summary>
        /// Number of banked hits that kills the player. It also sizes the damage-indicator ring,
        /// sets the x margin in DropWarp and is the score for each bullet a shield blast destroys.
        /// </summary>
        public const int GIMMICK_MAX_HIT_COUNT = 10;
        /// <summary>
        /// Kills needed to fire one shield blast, which also pays off one banked hit.
        /// </summary>
        public const int GIMMICK_KILL_COUNT = 3;

        /// <summary>
        /// Raised from DeathShower after the GamePage state has been switched to the game-over
        /// menu.
        /// </summary>
        public event GameOverHandler OnGameOver;
        public delegate void GameOverHandler();

        /// <summary>
        /// Static handle used by every LaunchObject call in this class, including calls made from
        /// inside this instance.
        /// </summary>
        public static World CurrentWorld;
        
        // The player
        public AnimatedSprite.AnimatedSprite Player;

        // Array of enemies
        public AnimatedSpritePool Enemies;

        // Array of enemy bullets
        public AnimatedSpritePool EnemyBullets;

        // Array of particles
        public AnimatedSpritePool Particles;

        // Array of player bullets
        public AnimatedSpritePool PlayerBullets;

        // Array of background stars
        public AnimatedSpritePool Stars;

        /// <summary>
        /// Holds the bounds passed to the constructor, grown by 15 pixels on every side.
        /// </summary>
        public Rectangle WorldBounds;
        public TimeSpan TotalGameTime;

        private SpriteStripList particleStrip;
        private ObjectTemplate particleTemplate;

        private SoundFX fxEnemyDeath;
        private SoundFX fxPlayerHit;
        private SoundFX fxPlayerDeath;
        private SoundFX fxPlayerWarning;

        private SpriteStripList plyrBulletStrip;
        private ObjectTemplate plyrBulletTemplate;

        /// <summary>
        /// Read by ResetLevel and by the firing code in Update. The default of -1 falls into the
        /// default branches: a 0.1 s fire interval, a kill radius of 75 and a ±5° bullet spread.
        /// </summary>
        public int Difficulty = -1;

        /// <summary>
        /// Interval between player volleys. ResetLevel overwrites it for each difficulty.
        /// </summary>
        private TimeSpan timePlayerFireRate = TimeSpan.FromSeconds(0.05);
        /// <summary>
        /// Counts down toward the next volley. It starts at zero, so the player fires on the first
        /// active Update.
        /// </summary>
        private TimeSpan timeSinceLastPlayerShot;
        /// <summary>
        /// Colour of the sparks that DeathShower drops on player bullets.
        /// </summary>
        private Color PlayerBulletTint = Color.FromNonPremultiplied(255, 216, 0, 255);

        // Gimmick properties
        public Texture2D textDamageIndicator;
        /// <summary>
        /// One offset from the player's centre for each possible banked hit; Draw shows index i for
        /// the (i+1)th hit.
        /// </summary>
        private Vector2[] vectorDamageLocations;

        /// <summary>
        /// Three offsets below the player for kill-bank pips, one for each kill short of
        /// GIMMICK_KILL_COUNT.
        /// </summary>
        private Vector2[] vectorHitBankLocations;
        public Texture2D textHitBankIndicator;

        /// <summary>
        /// Shield-blast radius in pixels, set per difficulty by ResetLevel. The blast's spark ring
        /// moves at four times this value.
        /// </summary>
        public int GIMMICK_KILL_RADIUS = 75;

        private TimeSpan timeBetweenWarps = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Counts down to the next DropWarp call.
        /// </summary>
        private TimeSpan timeSinceLastWarp;

        private SpriteStripList warpStrip;
        private ObjectTemplate warpTemplate;

        /// <summary>
        /// Hits taken and not yet paid off. While it is non-zero, Update runs the death countdown
        /// and warning sparks.
        /// </summary>
        public int HitBank;
        /// <summary>
        /// Kills made toward the next shield blast. Any hit that doesn't kill the player resets it
        /// to 0.
        /// </summary>
        public int EnemyKillBank;

        /// <summary>
        /// Remaining time before the player dies with hits still banked. It is set to tsDeathDelay
        /// on the first hit and again after each payoff that leaves hits in the bank.
        /// </summary>
        public TimeSpan TimeTillDeath;
        public TimeSpan tsDeathDelay = TimeSpan.FromSeconds(3);

        /// <summary>
        /// HitsRecoveredFrom counts payoffs. CurrentHitLimit is the peak HitBank in the current
        /// streak. HighestHitsRecovery is the best peak that was fully cleared back to zero.
        /// </summary>
        public int HitsRecoveredFrom;
        public int HighestHitsRecovery;
        private int CurrentHitLimit;
        public int HitsReceived;

        public int BulletsShieldBlasted;
        public int EnemiesShieldBlasted;

        /// <summary>
        /// Score has no setter checks. The 1000100 cap is applied only when a bullet kills an
        /// enemy, not in shield blasts.
        /// </summary>
        public int _Score;
        public int Score
        {
            get { return _Score; }
            set { _Score = value;  }
        }

        // Warning Spark
        public TimeSpan tsWarningSparkDelay;

        private SoundFX fxGimmickCharge;

        /// <summary>
        /// Builds the pools at the given sizes and fetches resources by key from
        /// ResourceLoader.current. Player is left unset and must be assigned by the caller.
        /// </summary>
        public World(int EnemyCount, int EnemyBulletCount, int ParticleCount, int PlayerBulletCount, Rectangle Bounds)
        {
            // Instantiate sprite arrays
            Enemies = new AnimatedSpritePool(EnemyCount);
            EnemyBullets = new AnimatedSpritePool(EnemyBulletCount);
            Particles = new AnimatedSpritePool(ParticleCount);
            PlayerBullets = new AnimatedSpritePool(PlayerBulletCount);

            WorldBounds = Bounds;
            // Inflate grows each side: for example, bounds of (0, 0, 480, 800) become (-15, -15,
            // 510, 830).
            WorldBounds.Inflate(15, 15);

            plyrBulletStrip = ResourceLoader.current.strips.strips["playerbullet"];
            plyrBulletTemplate = ResourceLoader.current.templates.templates["playerbullet"];

            warpStrip = ResourceLoader.current.strips.strips["warp"];
            warpTemplate = ResourceLoader.current.templates.templates["warp"];

            fxPlayerDeath = ResourceLoader.current.sounds.Sounds["player-death"];
            fxPlayerHit = ResourceLoader.current.sounds.Sounds["player-hit"];

            PrepareDamageLocations();
            InitStars();
        }

        /// <summary>
        /// Fills a dedicated 30-sprite pool with stars. Each gets a random position in the 480×800
        /// area, a random scale, alpha and spin, a 90° heading, a speed between 100 and 500 and a
        /// very large lifespan.
        /// </summary>
        private void InitStars()
        {
            Stars = new AnimatedSpritePool(30);

            SpriteStripList starStrip = ResourceLoader.current.strips.strips["star"];
            ObjectTemplate starTemplate = ResourceLoader.current.templates.templates["star"];

            for (int i = 0; i < Stars.sprites.Length; ++i)
            {
                int X, Y;
                X = Util.RandomBetween(0, 480);
                Y = Util.RandomBetween(0, 800);

                float Scale;
                Scale = Util.RandomBetween(0.5f, 1f);

                // The loop runs Stars.sprites.Length times on a freshly built pool, so each call
                // is made while a sprite is still free.
                AnimatedSprite.AnimatedSprite sprite = Stars.GetFreeSprite();

                sprite.texture = starStrip.Texture;
                sprite.stripList = starStrip;

                sprite.ResetFlags();

                // Load the star's alpha and color settings from the object template.
                sprite.ObjectSpriteAlpha = Util.RandomBetween(0.6f, 0.9f);
                sprite.ObjectSpriteTint = Color.White;
                sprite.behavior = starTemplate;
                
                // Init action's affect doesn't cost a lot, so this use of it depends on "target" being null at runtime.
                sprite.behavior.initAction.Run(sprite, null);

                sprite.ObjectAcceleration = 0.0f;
                sprite.ObjectPosition = new Vector2(X, Y);
                sprite.ObjectSpriteRotation = MathHelper.ToRadians(Util.RandomBetween(0, 360));
                // 90° is π/2 radians; every star shares this heading and only its speed varies.
                sprite.ObjectHeading = MathHelper.ToRadians(90);
                sprite.ObjectSpriteScale = Scale;
                sprite.ObjectVelocity = (Util.RandomBetween(100, 500));
                sprite.ObjectLifespan = 99999.0f;
            }
        }

        /// <summary>
        /// Creates a series of random locations around the player, that exist on the outside edge of the player
        /// </summary>
        private void PrepareDamageLocations()
        {
            // Prepare random damage indicators
            vectorDamageLocations = new Vector2[GIMMICK_MAX_HIT_COUNT];

            for (int j = 0; j < GIMMICK_MAX_HIT_COUNT; j++)
            {
                // The angle passed runs from -180° at j = 0 up to 0° at j = 9, in 20° steps, with
                // 50 as the second argument, spreading the indicators over a half circle.
                vectorDamageLocations[j] = Util.GetTrajectory(-MathHelper.ToRadians(180 - (j * 20)), 50);

                // Position around center of player
                vectorDamageLocations[j].X -= 2;
                vectorDamageLocations[j].Y -= 2;
            }

            // Prepare static hitbank indicators
            int yOffset = 25;
            vectorHitBankLocations = new Vector2[3];
            vectorHitBankLocations[0] = new Vector2(-10, yOffset);
            vectorHitBankLocations[1] = new Vector2(+10, yOffset);
            vectorHitBankLocations[2] = new Vector2(0, yOffset);
        }

        /// <summary>
        /// Clears all pools and statistics, then retunes fire rate and kill radius for Difficulty.
        /// Player must already be set.
        /// </summary>
        public void ResetLevel()
        {
            ReclaimObjects();
            Particles.ReclaimAll();

            Player.ObjectDamage = 0;
            Player.ObjectHitpoints = 0;
            
            HitsRecoveredFrom = 0;
            HighestHitsRecovery = 0;
            CurrentHitLimit = 0;
            HitsReceived = 0;
            BulletsShieldBlasted = 0;
            EnemiesShieldBlasted = 0;
            
            EnemyKillBank = 0;
            HitBank = 0;
            TotalGameTime = TimeSpan.Zero;

            Player.ObjectIsActive = true;
            // Half of the 3 s warp interval, so the first warp wave arrives 1.5 s into a level.
            timeSinceLastWarp = TimeSpan.FromSeconds(timeBetweenWarps.TotalSeconds / 2);
            Score = 0;

            // Only 1 and 2 have their own values; any other value, including the initial -1, gets
            // the slower 0.1 s fire rate and a radius of 75.
            switch (Difficulty)
            {
                case 1: // Hard 
                    timePlayerFireRate = TimeSpan.FromSeconds(0.05);
                    GIMMICK_KILL_RADIUS = 100;
                    break;
                case 2: // Mega Hard
                    timePlayerFireRate = TimeSpan.FromSeconds(0.05);
                    GIMMICK_KILL_RADIUS = 90;
                    break;
                default: // Normal and Easy
                    timePlayerFireRate = TimeSpan.FromSeconds(0.1);
                    GIMMICK_KILL_RADIUS = 75;
                    break;
            }
        }

        /// <summary>
        /// Particles are not cleared here, so the sparks DeathShower has just dropped keep playing
        /// after PlayerDeath calls this.
        /// </summary>
        public void ReclaimObjects()
        {
            Enemies.ReclaimAll();
            EnemyBullets.ReclaimAll();
            PlayerBullets.ReclaimAll();
            // Puts the player back at (240, 620).
            Player.ObjectPosition = new Vector2(240, 620);
        }

        /// <summary>
        /// Deactivates the player, switches GamePage to the paused game-over screen, raises
        /// OnGameOver, then drops an explosion at every live enemy and bullet.
        /// </summary>
        private void DeathShower()
        {
            Player.ObjectIsActive = false;
            
            HybridBulletHellSimulator.GamePage.currGamestate = HybridBulletHellSimulator.GamePage.GAME_STATE.PAUSED;
            HybridBulletHellSimulator.GamePage.currMenuScreen = HybridBulletHellSimulator.GamePage.MENU_SCREENS.GAME_OVER;

            OnGameOver();

            // Do fiery explosions of death
            Particles.ReclaimAll();
            // The particle pool is emptied first because particle launches are silently skipped
            // once the pool is full.
            for (int i = 0; i < Enemies.sprites.Length; ++i)
            {
                AnimatedSprite.AnimatedSprite enemy = Enemies.sprites[i];
                if (enemy.IsActive)
                    DropHitSpark(enemy.position, enemy.ObjectSparkColor, 0.8f, 6, 120);
            }

            for (int i = 0; i < EnemyBullets.sprites.Length; ++i)
            {
                AnimatedSprite.AnimatedSprite eb = EnemyBullets.sprites[i];
                if (eb.IsActive)
                    DropHitSpark(eb.position, eb.ObjectSpriteTint, 0.8f, 6, 120);
            }

            for (int i = 0; i < PlayerBullets.sprites.Length; ++i)
            {
                AnimatedSprite.AnimatedSprite pb = PlayerBullets.sprites[i];
                if (pb.IsActive)
                    DropHitSpark(pb.position, PlayerBulletTint, 0.8f, 6, 120);
            }
        }


        private void DropWarp()
        {
            // Drops five warp particles along the top edge (y = 0). Each has zero heading, speed
            // and acceleration and a lifespan of 30. The x value is drawn between 10 and 470
            // because GIMMICK_MAX_HIT_COUNT is reused as the margin.
            int spawnedWarps = 5;
            for (int i = 0; i < spawnedWarps; ++i)
            {
                Vector2 Location;
                Location = new Vector2(Util.RandomBetween(0 + GIMMICK_MAX_HIT_COUNT, 480 - GIMMICK_MAX_HIT_COUNT), 0);

                World.CurrentWorld.LaunchObject(OBJECTTYPE.PARTICLE, warpStrip, warpTemplate,
                            Location, 0, 0, 0, 30);
            }
        }

        public void Update(GameTime gameTime)
        {
            // Game time, firing, warps and the death countdown advance only while the player is
            // alive.
            if (Player.ObjectIsActive)
            {
                TotalGameTime += gameTime.ElapsedGameTime;
                timeSinceLastPlayerShot -= gameTime.ElapsedGameTime;
                // The timer is reset to the full interval rather than carried over, so firing
                // snaps to frame boundaries. For example, with a 0.1 s interval at about 16.7 ms
                // per frame, a volley fires every sixth frame.
                if (timeSinceLastPlayerShot <= TimeSpan.Zero)
                {
                    timeSinceLastPlayerShot = timePlayerFireRate;
                    // Each volley is three bullets at speed 600 with lifespan 5. Difficulty 1
                    // spreads the side bullets to -100° and -80°; every other value uses -95° and
                    // -85°. All three share the centre shot at -90°.
                    switch (Difficulty)
                    {
                        case 1:
                            World.CurrentWorld.LaunchObject(OBJECTTYPE.PLAYER_BULLET, plyrBulletStrip, plyrBulletTemplate,
                                World.CurrentWorld.Player.position, MathHelper.ToRadians(-100), 600, 0, 5);
                            World.CurrentWorld.LaunchObject(OBJECTTYPE.PLAYER_BULLET, plyrBulletStrip, plyrBulletTemplate,
                                World.CurrentWorld.Player.position, MathHelper.ToRadians(-80), 600, 0, 5);
                            break;
                        default:
                            World.CurrentWorld.LaunchObject(OBJECTTYPE.PLAYER_BULLET, plyrBulletStrip, plyrBulletTemplate,
                                World.CurrentWorld.Player.position, MathHelper.ToRadians(-95), 600, 0, 5);
                            World.CurrentWorld.LaunchObject(OBJECTTYPE.PLAYER_BULLET, plyrBulletStrip, plyrBulletTemplate,
                                World.CurrentWorld.Player.position, MathHelper.ToRadians(-85), 600, 0, 5);
                            break;
                    }
                    World.CurrentWorld.LaunchObject(OBJECTTYPE.PLAYER_BULLET, plyrBulletStrip, plyrBulletTemplate,
                        World.CurrentWorld.Player.position, MathHelper.ToRadians(-90), 600, 0, 5);
                }

                timeSinceLastWarp -= gameTime.ElapsedGameTime;
                if (timeSinceLastWarp <= TimeSpan.Zero)
                {
                    DropWarp();
                    timeSinceLastWarp = timeBetweenWarps;
                }

                // The death countdown runs only while hits are banked. When it expires the player
                // dies; otherwise a warning spark repeats every second.
                if (HitBank != 0)
                {


                    TimeTillDeath -= gameTime.ElapsedGameTime;
                    if (TimeTillDeath <= TimeSpan.Zero)
                    {
                        PlayerDeath();
                    }
                    else
                    {
                        tsWarningSparkDelay -= gameTime.ElapsedGameTime;

                        if (tsWarningSparkDelay <= TimeSpan.Zero)
                        {
                            DropWarningSpark();
                        }
                    }
                }
            }

            // All pools advance even after the player has died, so the death sparks still animate.
            Enemies.Update(gameTime);
            EnemyBullets.Update(gameTime);
            Particles.Update(gameTime);
            PlayerBullets.Update(gameTime);
            Stars.Update(gameTime);

            // Collision Detection: Only if player is active.
            if (Player.ObjectIsActive)
            {
                // Player fire and Enemy Collision
                for (int a = 0; a < PlayerBullets.sprites.Length; a++)
                {
                    AnimatedSprite.AnimatedSprite Bullet = PlayerBullets.sprites[a];
                    if (Bullet.ObjectIsActive)
                    {
                        for (int b = 0; b < Enemies.sprites.Length; b++)
                        {
                            AnimatedSprite.AnimatedSprite Enemy = Enemies.sprites[b];
                            if (Enemy.ObjectIsActive && Enemy.ContainsPoint(Bullet.ObjectPosition))
                            {
                                DropHitSpark(Bullet.position, Color.FromNonPremultiplied(255, 216, 0, 255), 0.25f, 12, 120);

                                // Each bullet removes one hitpoint, so an enemy with 3 hitpoints
                                // needs three hits.
                                Enemy.ObjectHitpoints -= 1;

                                if (Enemy.ObjectHitpoints <= 0)
                                {
                                    Score += Enemy.ObjectScore;
                                    Score = Math.Min(1000100, Score);

                                    Enemies.ReclaimSprite(Enemy);
                                    DropHitSpark(Enemy.position, Enemy.ObjectSparkColor, 0.5f, 12, 120);
                                    

                                    // Player gains charge for shield.
                                    Player.ObjectDamage += 1;

                                    GimmickEnemyKilled();
                                }

                                // The bullet is consumed whether or not the enemy died.
                                PlayerBullets.ReclaimSprite(Bullet);
                                break;
                            }
                        }
                    }
                }

                // Enemy and player collision
                for (int i = 0; i < Enemies.sprites.Length; ++i)
                {
                    AnimatedSprite.AnimatedSprite sprite = Enemies.sprites[i];
                    if (sprite.ObjectIsActive && sprite.ContainsPoint(Player.ObjectPosition))
                    {
                        fxPlayerHit.PlaySound();
                        Enemies.ReclaimSprite(sprite);
                        DropHitSpark(sprite.position, sprite.ObjectSparkColor, 0.5f, 12, 120);

                        GimmickPlayerHit();
                        break;
                    }
                }

                // This loop has no break, so several bullets touching the player in the same frame
                // each register a separate hit.
                for (int i = 0; i < EnemyBullets.sprites.Length; i++)
                {
                    AnimatedSprite.AnimatedSprite enemyBullet = EnemyBullets.sprites[i];
                    if (enemyBullet.ObjectIsActive && enemyBullet.ContainsPoint(Player.ObjectPosition))
                    {
                        DropHitSpark(enemyBullet.position, enemyBullet.ObjectSpriteTint, 0.25f, 12, 120);

                        fxPlayerHit.PlaySound();
                        EnemyBullets.ReclaimSprite(enemyBullet);

                        GimmickPlayerHit();
                    }
                }
            }
        }

        /// <summary>
        /// Vibrates for 500 ms, empties both banks, runs the death effects, then clears the field.
        /// The warp timer gets a full 3 s, and Player.ObjectHitpoints goes up by one; ResetLevel
        /// zeroes it.
        /// </summary>
        private void PlayerDeath()
        {
            Microsoft.Devices.VibrateController.Default.Start(TimeSpan.FromMilliseconds(500));
            fxPlayerDeath.PlaySound();

            HitBank = 0;
            EnemyKillBank = 0;

            DeathShower();
            ReclaimObjects();
            timeSinceLastWarp = timeBetweenWarps;
            Player.ObjectHitpoints += 1;
        }

        /// <summary>
        /// Only the first hit of a streak starts the 3 s countdown, so later hits do not extend it.
        /// The tenth banked hit kills the player; any other hit wipes kill progress. For example,
        /// two more hits 1 s apart leave HitBank at 3 with about 2 s still on the timer.
        /// </summary>
        private void GimmickPlayerHit()
        {
            if (HitBank == 0)
            {
                TimeTillDeath = tsDeathDelay;
                DropWarningSpark();
            }
            HitsReceived++;
            HitBank++;

            // CurrentHitLimit keeps the streak's peak so it can be recorded once the bank is
            // cleared.
            if (HitBank > CurrentHitLimit)
                CurrentHitLimit = HitBank;

            if (HitBank >= GIMMICK_MAX_HIT_COUNT)
            {
                PlayerDeath();
            }
            else
            {
                EnemyKillBank = 0;
            }
        }
        /// <summary>
        /// Drops a 25-particle red ring at speed 400 and arms the 1 s repeat. The warning sound is
        /// loaded on first use, and the phone vibrates for 150 ms.
        /// </summary>
        private void DropWarningSpark()
        {
            tsWarningSparkDelay = TimeSpan.FromSeconds(1);
            DropHitSpark(Player.position, Color.Red, 0.25f, 25, 400);


            if (fxPlayerWarning == null)
            {
                fxPlayerWarning = ResourceLoader.current.sounds.Sounds["warning"];
            }

            fxPlayerWarning.PlaySound();
            Microsoft.Devices.VibrateController.Default.Start(TimeSpan.FromMilliseconds(150));
        }

        /// <summary>
        /// Plays the charge sound with an argument of 0, 0.3 or 0.6 as kills 1 to 3 accumulate. On
        /// the third kill the bank resets and a blast fires. If hits are banked, one is paid off:
        /// the timer refreshes while hits remain, or the streak's peak is recorded once none
        /// remain. For example, HitBank 2 plus three kills gives HitBank 1 with a fresh 3 s.
        /// </summary>
        private void GimmickEnemyKilled()
        {
            if (fxGimmickCharge == null)
            {
                fxGimmickCharge = ResourceLoader.current.sounds.Sounds["charge"];
            }
            fxGimmickCharge.PlaySound(EnemyKillBank * 0.3f);
            EnemyKillBank++;

            if (EnemyKillBank >= GIMMICK_KILL_COUNT)
            {
                EnemyKillBank = 0;
                if (HitBank != 0)
                {
                    --HitBank;
                    HitsRecoveredFrom++;
                    if (HitBank > 0)
                    {
                        TimeTillDeath = tsDeathDelay;
                    }
                    else
                    {
                        if (CurrentHitLimit > HighestHitsRecovery)
                            HighestHitsRecovery = CurrentHitLimit;
                        CurrentHitLimit = 0;
                        TimeTillDeath = TimeSpan.Zero;
                    }
                }

                // The blast fires even with no hits banked. Its ring speed is radius × 4, for
                // example 75 × 4 = 300.
                DropHitSpark(Player.position, Color.PaleGoldenrod, 0.25f, 25, GIMMICK_KILL_RADIUS * 4);


                // Kill off close enemies
                for (int i = 0; i < Enemies.sprites.Length; ++i)
                {
                    AnimatedSprite.AnimatedSprite sprite = Enemies.sprites[i];
                    if (sprite.ObjectIsActive)
                    {
                        // Enemies within GIMMICK_KILL_RADIUS of the player are removed regardless
                        // of hitpoints, and their score is added without the cap.
                        if (Vector2.Distance(Player.position, sprite.position) <= GIMMICK_KILL_RADIUS)
                        {
                            EnemiesShieldBlasted++;
                            Score += sprite.ObjectScore;
                            Enemies.ReclaimSprite(sprite);

                            DropHitSpark(sprite.position, sprite.ObjectSpriteTint, 0.25f, 12, 120);
                        }
                    }
                }

                // Kill off close enemy bullets
                for (int i = 0; i < EnemyBullets.sprites.Length; ++i)
                {
                    AnimatedSprite.AnimatedSprite bullet = EnemyBullets.sprites[i];
                    if (bullet.ObjectIsActive)
                    {
                        if (Vector2.Distance(Player.position, bullet.position) <= GIMMICK_KILL_RADIUS)
                        {
                            BulletsShieldBlasted++;
                            // Each bullet destroyed this way is worth GIMMICK_MAX_HIT_COUNT, that
                            // is 10 points.
                            Score += GIMMICK_MAX_HIT_COUNT;
                            EnemyBullets.ReclaimSprite(bullet);
                            DropHitSpark(bullet.position, bullet.ObjectSpriteTint, 0.25f, 12, 120);
                        }
                    }
                }
            }
        }

        private void PlayDeathSound()
        {
            if (fxEnemyDeath == null)
                fxEnemyDeath = ResourceLoader.current.sounds.Sounds["die-enemy"];
        }

        /// <summary>
        /// Launches a ring of particles stepping 360/numParticles degrees. Because the loop
        /// includes 360, numParticles 12 gives a step of 30 and 13 launches, with 0° and 360°
        /// overlapping. If numParticles is 0 the step is infinite and a single particle is
        /// launched.
        /// </summary>
        public void DropHitSpark(Vector2 position, Color tint, float Lifespan, int numParticles, float velocity)
        {
            float start = 0;
            float end = 360;
            float step = (end - start) / numParticles;

            // The strip and template are looked up on first use and reused afterwards.
            if (particleStrip == null)
                particleStrip = ResourceLoader.current.strips.strips["particle"];

            if (particleTemplate == null)
                particleTemplate = ResourceLoader.current.templates.templates["particle"];

            for (float i = start; i <= end; i += step)
            {
                CurrentWorld.LaunchObject(OBJECTTYPE.PARTICLE, particleStrip, particleTemplate,
                        position, MathHelper.ToRadians(i),
                        velocity, 0, Lifespan, tint, 1f);
            }
        }

        /// <summary>
        /// Draws stars, then player bullets, then the player with its indicators, then enemy
        /// bullets, enemies and particles, in that order.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Stars.Draw(spriteBatch);
            PlayerBullets.Draw(spriteBatch);

            if (Player.ObjectIsActive)
            {
                Player.Draw(spriteBatch);
                if (HitBank != 0)
                {
                    // HitBank stays below 10 while the player is active, because reaching 10
                    // triggers PlayerDeath, which zeroes it. That keeps i inside
                    // vectorDamageLocations.
                    for (int i = 0; i < HitBank; ++i)
                        spriteBatch.Draw(textDamageIndicator, new Rectangle((int)(Player.position.X + vectorDamageLocations[i].X), (int)(Player.position.Y + vectorDamageLocations[i].Y), 5, 5), Color.White);
                }

                if (EnemyKillBank != 0)
                {
                    // EnemyKillBank is reset on reaching 3, so at most indices 0 to 2 of the
                    // three-element array are drawn.
                    for (int i = 0; i < EnemyKillBank; ++i)
                        spriteBatch.Draw(textHitBankIndicator, new Rectangle((int)(Player.position.X + vectorHitBankLocations[i].X), (int)(Player.position.Y + vectorHitBankLocations[i].Y), 5, 5), Color.White);
                }
            }

            EnemyBullets.Draw(spriteBatch);
            Enemies.Draw(spriteBatch);
            Particles.Draw(spriteBatch);
        }

        public void LaunchObject(OBJECTTYPE objectType, SpriteStripList spriteStrip, ObjectTemplate objectTemplate, Vector2 position, float heading, float velocity, float acceleration, float lifespan)
        {
            // Launches with a white tint and full alpha.
            LaunchObject(objectType, spriteStrip, objectTemplate, position, heading, velocity, acceleration, lifespan, Color.White, 1.0f);
        }

        /// <summary>
        /// Takes a free sprite from the pool for objectType, resets it, applies the template's
        /// initAction, then sets motion and lifespan from the arguments. Because those fields are
        /// assigned after initAction runs, the arguments replace any values the template set for
        /// them.
        /// </summary>
        public void LaunchObject(OBJECTTYPE objectType, SpriteStripList spriteStrip, ObjectTemplate objectTemplate, Vector2 position, float heading, float velocity, float acceleration, float lifespan, Color tint, float alpha)
        {
            AnimatedSpritePool p = null;

            switch (objectType)
            {
                case OBJECTTYPE.ENEMY:
                    p = Enemies;
                    break;
                case OBJECTTYPE.ENEMY_BULLET:
                    p = EnemyBullets;
                    break;
                case OBJECTTYPE.PARTICLE:
                    p = Particles;
                    break;
                case OBJECTTYPE.PLAYER_BULLET:
                    p = PlayerBullets;
                    break;
            }
            
            // Get free ship and check it doesn't equal null.
            AnimatedSprite.AnimatedSprite sprite = p.GetFreeSprite();
            // Running out of enemies or bullets throws; running out of particles only skips the
            // launch.
            if (objectType != OBJECTTYPE.PARTICLE && sprite == null)
                throw new Exception("Sprite Pool Exhausted :" + objectType);

            // If we're dealing with particles, don't bother if there are none left.
            // Particle Pool is the only pool expected to reach its max capacity.
            if (sprite == null) 
                return;

            sprite.texture = spriteStrip.Texture;
            sprite.stripList = spriteStrip;

            sprite.ResetFlags();

            // Load the sprite's alpha and color settings from the object's template.
            sprite.ObjectSpriteAlpha = alpha;
            sprite.ObjectSpriteTint = tint;
            sprite.behavior = objectTemplate;

            // Init action's affect doesn't cost a lot, so this use of it depends on "target" being null at runtime.
            sprite.behavior.initAction.Run(sprite, null);

            // Use velocity, acceleration, heading, and position in the formula
            // for updating position later.
            sprite.ObjectAcceleration = acceleration;
            sprite.ObjectPosition = position;
            // Rotation is set to match the heading, so the sprite faces its direction of travel at
            // launch.
            sprite.ObjectSpriteRotation = heading;
            sprite.ObjectHeading = heading;
            sprite.ObjectVelocity = velocity;
            sprite.ObjectLifespan = lifespan;
        }
        
    }
}
