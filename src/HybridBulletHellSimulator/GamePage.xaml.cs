/*
 * Runs a touch game on a page that layers a XAML menu over XNA sprite drawing through the shared
 * graphics device. The constructor hooks one GameTimer to OnUpdate and OnDraw. OnNavigatedTo turns
 * sharing on and, only the first time, loads content, builds World.CurrentWorld and the player,
 * and pauses to show the menu. State is held in the static currGamestate and currMenuScreen and in
 * the slider sldCurrentMenu. PauseGame, UnpauseGame (through its storyboard), the world's
 * game-over event and the application lifetime events move play between RUNNING, PAUSED and
 * LOCKED. A World difficulty of -1 means no game is in progress, which decides whether Resume
 * shows and where Back goes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using TeldeVio;
using TeldeVio.Engine;
using TeldeVio.AnimatedSprite;

using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.GamerServices;

namespace HybridBulletHellSimulator
{
    public partial class GamePage : PhoneApplicationPage
    {
        #region "Variables"
        private const int LineGap = 40;
        private const int TopMargin = 80;
        private const int LeftMargin = 10;
        private ContentManager contentManager;
        /// <summary>
        /// Drives both updating and drawing; it is started in OnNavigatedTo and stopped in
        /// OnNavigatedFrom.
        /// </summary>
        private GameTimer timer;
        private GameTimer timerUpdate;

        private SpriteBatch spriteBatch;
        private SpriteFont fontDefault;
        private SpriteFont fontQuartz;
        private SpriteFont fontMoire;

        private Texture2D textFrame;
        private Texture2D textButton;
        /// <summary>
        /// A 1x1 pixel of half-transparent black (alpha 125) that the overlay draws stretch to
        /// 480x800 to dim the scene behind them.
        /// </summary>
        private Texture2D textBlank;
        /// <summary>
        /// textAbout and textHelp stay null until UpdatePauseMenu loads them on first opening their
        /// screens, and the matching draw methods rely on that having happened.
        /// </summary>
        private Texture2D textAbout;
        private Texture2D textHelp;
        private Texture2D textLogo;

        /// <summary>
        /// Starts true and is replaced by Guide.IsTrialMode during first navigation; it picks the
        /// trial visual state and gates the extra button on the about screen.
        /// </summary>
        private bool isTrialMode = true;

        /// <summary>
        /// Fed timing from OnUpdate and a draw count from OnDraw on every frame that reaches them.
        /// </summary>
        Benchmark bench = new Benchmark();
        
        /// <summary>
        /// Built in GamePage_SizeChanged and used unguarded by every OnDraw, so the page must have
        /// been sized before the timer draws.
        /// </summary>
        UIElementRenderer uiRender = null;
        /// <summary>
        /// Guards the one-time setup in OnNavigatedTo, so coming back to the page neither reloads
        /// content nor replaces the World or its game-over handler.
        /// </summary>
        bool appInitialized = false;

        /// <summary>
        /// RUNNING advances play from touch input; PAUSED shows menus; LOCKED makes OnUpdate return
        /// at once until Application_Activated clears it.
        /// </summary>
        public enum GAME_STATE
        {
            RUNNING,
            PAUSED,
            LOCKED
        }

        /// <summary>
        /// OnBackKeyPress casts the slider value to this enum, so the order is significant:
        /// MAIN_MENU is 0 and LEADERBOARDS is 5.
        /// </summary>
        public enum MENU_SCREENS
        {
            MAIN_MENU,
            DIFFICULTY,
            ABOUT,
            HOWTOPLAY,
            GAME_OVER,
            LEADERBOARDS
        }

        /// <summary>
        /// Static, so both values outlive any one page instance; play starts paused on the main
        /// menu.
        /// </summary>
        public static GAME_STATE currGamestate = GAME_STATE.PAUSED;
        public static MENU_SCREENS currMenuScreen = MENU_SCREENS.MAIN_MENU;

        #endregion

        #region GameHelpers

        #region "Touch HandlingHelpers"
        /// <summary>
        /// MovePlayer follows one finger by its touch id; -1 means no finger has been adopted yet.
        /// </summary>
        Vector2 LastTouchPosition;
        int LastTouchID = -1;
        #endregion
        /// <summary>
        /// Static cache of the measured "GAME OVER" width, with Vector2.Zero meaning not yet
        /// measured.
        /// </summary>
        private static Vector2 lenGameOver = Vector2.Zero;
        private TimeSpan oldSleepTime;

        #endregion

        /// <summary>
        /// The timer is only wired here; nothing runs until OnNavigatedTo starts it. The lifetime
        /// handlers added here are removed in OnNavigatedFrom when the page is left by Back.
        /// </summary>
        public GamePage()
        {
            InitializeComponent();
            contentManager = (Application.Current as App).Content;

            timer = new GameTimer();
            timer.UpdateInterval = TimeSpan.FromSeconds(0);
            timer.Update += OnUpdate;
            timer.Draw += OnDraw;    

            Microsoft.Phone.Shell.PhoneApplicationService.Current.Deactivated += new EventHandler<Microsoft.Phone.Shell.DeactivatedEventArgs>(Application_Deactivated);
            Microsoft.Phone.Shell.PhoneApplicationService.Current.Activated += new EventHandler<Microsoft.Phone.Shell.ActivatedEventArgs>(Application_Activated);
            SizeChanged += new SizeChangedEventHandler(GamePage_SizeChanged);
            // Play becomes RUNNING only when this hide animation completes, not when UnpauseGame
            // is called.
            sbHideMenu.Completed += new EventHandler(sbHideMenu_Completed);
            hsHighScore.OnScoreSubmitted += new ctlHighscore.ScoreSubmittedHandler(hsHighScore_OnScoreSubmitted);
        }

        /// <summary>
        /// Rebuilds the renderer at the new size so the captured XAML texture matches the page;
        /// zero sizes, seen before layout, are skipped.
        /// </summary>
        private void GamePage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (root.ActualWidth != 0 && root.ActualHeight != 0)
            {
                uiRender = new UIElementRenderer(root, (int)root.ActualWidth, (int)root.ActualHeight);
            }
        }

        void sbHideMenu_Completed(object sender, EventArgs e)
        {
            currGamestate = GAME_STATE.RUNNING;
        }

        void timerUpdate_Update(object sender, GameTimerEventArgs e)
        {
        }

        private void GamePage_LayoutUpdated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Back is cancelled by default so it acts inside the game. Running play pauses; a sub-menu
        /// returns to the main menu; the game-over screen clears the game first. Only the main menu
        /// with no game in progress lets Back leave the page.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;

            switch(currGamestate)
            {
                default:
                    return;
                case GAME_STATE.RUNNING:
                    PauseGame();
                    return;
                case GAME_STATE.PAUSED:
                    // For example a slider value of 4 is read as GAME_OVER and 0 as MAIN_MENU.
                    switch ((MENU_SCREENS)sldCurrentMenu.Value)
                    {
                        default:
                            return;
                        case MENU_SCREENS.MAIN_MENU:
                            // With a game in progress Back resumes it; otherwise the cancel is
                            // lifted and navigation proceeds.
                            if (World.CurrentWorld.Difficulty != -1)
                            {
                                UnpauseGame();
                            }
                            else
                            {
                                e.Cancel = false;
                                return;
                            }
                            return;
                        case MENU_SCREENS.DIFFICULTY:
                        case MENU_SCREENS.ABOUT:
                        case MENU_SCREENS.HOWTOPLAY:
                        case MENU_SCREENS.LEADERBOARDS:
                            VisualStateManager.GoToState(this, "MenuMain", true);
                            currMenuScreen = MENU_SCREENS.MAIN_MENU;
                            break;
                        case MENU_SCREENS.GAME_OVER:
                            // Clearing the difficulty here means the next Back from the main menu
                            // leaves the page and Resume stays hidden.
                            World.CurrentWorld.Difficulty = -1;
                            currMenuScreen = MENU_SCREENS.MAIN_MENU;
                            VisualStateManager.GoToState(this, "MenuMain", true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Resume is hidden when there is no game to resume. Unlike UnpauseGame, the PAUSED state
        /// takes effect at once, and the menu grid starts taking touches immediately.
        /// </summary>
        private void PauseGame()
        {
            if (World.CurrentWorld.Difficulty == -1)
            {
                btnResumeGame.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                btnResumeGame.Visibility = System.Windows.Visibility.Visible;
            }

            currGamestate = GAME_STATE.PAUSED;
            currMenuScreen = MENU_SCREENS.MAIN_MENU;
            // OnBackKeyPress reads this slider to know which screen is open.
            sldCurrentMenu.Value = (double)MENU_SCREENS.MAIN_MENU;
            sbShowMenu.Begin();
            sbLogoAnim.Begin();
            grdMenu.IsHitTestVisible = true;
            VisualStateManager.GoToState(this, "MenuMain", false);
        }

        /// <summary>
        /// Does not set RUNNING itself; sbHideMenu_Completed does when the animation ends. The menu
        /// stops taking touches at once, so taps during the fade do not press buttons.
        /// </summary>
        private void UnpauseGame()
        {
            sbLogoAnim.Stop();
            
            sbHideMenu.Begin();
            grdMenu.IsHitTestVisible = false;
        }

        /// <summary>
        /// Sharing mode is turned on every time the page is shown, because OnNavigatedFrom turns it
        /// off; the device settings are applied before any SpriteBatch is made from the device.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
            SharedGraphicsDeviceManager.Current.PresentationInterval = PresentInterval.One;
            SharedGraphicsDeviceManager.Current.SynchronizeWithVerticalRetrace = false;
            SharedGraphicsDeviceManager.Current.PreferredDepthStencilFormat = DepthFormat.None;
            SharedGraphicsDeviceManager.Current.ApplyChanges();

            if (!appInitialized)
            {
                spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
                isTrialMode = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;

                if (isTrialMode)
                {
                    VisualStateManager.GoToState(this, "TrialYes", false);
                }
                else
                {
                    VisualStateManager.GoToState(this, "TrialNo", false);
                }

                // The loader is published as ResourceLoader.current before the player is built,
                // since the player's texture and strips are read from it.
                ResourceLoader loader = new ResourceLoader();
                loader.InitializeResources(contentManager);
                ResourceLoader.current = loader;

                // The last argument gives the world a 480x650 rectangle at the origin.
                World.CurrentWorld = new World(100, 1000, 1000, 700, new Rectangle(0, 0, 480, 650));

                AnimatedSprite player = new AnimatedSprite();
                player.texture = ResourceLoader.current.textures.textures["player"];
                player.stripList = ResourceLoader.current.strips.strips["player"];
                player.ResetSourceRect();
                // Starts at (240,620): the middle of the 480-wide screen and the bottom of
                // MovePlayer's Y clamp, rotated -90 degrees.
                player.ObjectPosition = new Vector2(240,620);
                player.ObjectSpriteRotation = MathHelper.ToRadians(-90);
                // While paused, OnUpdate advances the world only when the player is inactive, so
                // the world keeps moving behind the menu before a game is under way.
                player.ObjectIsActive = false;
                World.CurrentWorld.Player = player;

                fontDefault = contentManager.Load<SpriteFont>("default");
                fontQuartz = contentManager.Load<SpriteFont>("quartz");
                fontMoire = contentManager.Load<SpriteFont>("moirebold");

                textFrame = contentManager.Load<Texture2D>("textures/scoreframe");
                textButton = contentManager.Load<Texture2D>("textures/button");
                textLogo = contentManager.Load<Texture2D>("logo");
                // Single-pixel textures are made from one colour and stretched wherever they are
                // drawn.
                textBlank = new Texture2D(SharedGraphicsDeviceManager.Current.GraphicsDevice, 1, 1);
                textBlank.SetData<Color>(new Color[] { Color.FromNonPremultiplied(0, 0, 0, 125) });

                World.CurrentWorld.textDamageIndicator = new Texture2D(SharedGraphicsDeviceManager.Current.GraphicsDevice, 1, 1);
                World.CurrentWorld.textDamageIndicator.SetData<Color>(new Color[] { Color.FromNonPremultiplied(255, 0, 0, 200) });
                World.CurrentWorld.textHitBankIndicator = new Texture2D(SharedGraphicsDeviceManager.Current.GraphicsDevice, 1, 1);
                World.CurrentWorld.textHitBankIndicator.SetData<Color>(new Color[] { Color.Goldenrod });
                SoundEffect.MasterVolume = .5f;
                GC.Collect();

                appInitialized = true;

                // Shows the main menu right after setup, with Resume shown or hidden by the
                // World's current difficulty.
                PauseGame();

                // Subscribed inside the one-time block, so revisiting the page does not add the
                // handler twice.
                World.CurrentWorld.OnGameOver += new World.GameOverHandler(CurrentWorld_OnGameOver);
            }


            // Started on every navigation, paired with the Stop in OnNavigatedFrom.
            timer.Start();

            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// The high-score control is given the difficulty before it is cleared to -1, since
        /// afterwards the value no longer says which game ended.
        /// </summary>
        void CurrentWorld_OnGameOver()
        {
            hsHighScore.Difficulty = World.CurrentWorld.Difficulty;
            hsHighScore.DoGameOver();

            World.CurrentWorld.Difficulty = -1;
            // Setting the slider keeps OnBackKeyPress in step with the game-over screen. PauseGame
            // resets it to MAIN_MENU, so it is set after PauseGame.
            PauseGame();
            sldCurrentMenu.Value = (double)MENU_SCREENS.GAME_OVER;

            VisualStateManager.GoToState(this, "MenuGameOver", true);
        }

        /// <summary>
        /// Stopping the timer and sharing mode means no XNA updates or draws happen while another
        /// page is shown.
        /// </summary>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Stop();
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            // Leaving by Back destroys the page, so it lets go of the application's lifetime events.
            if (e.NavigationMode == NavigationMode.Back)
            {
                Microsoft.Phone.Shell.PhoneApplicationService.Current.Deactivated -= new EventHandler<Microsoft.Phone.Shell.DeactivatedEventArgs>(Application_Deactivated);
                Microsoft.Phone.Shell.PhoneApplicationService.Current.Activated -= new EventHandler<Microsoft.Phone.Shell.ActivatedEventArgs>(Application_Activated);
            }

            base.OnNavigatedFrom(e);
        }

        #region "Game Updating"

        /// <summary>
        /// LOCKED play and a visible Guide skip the whole frame, including the benchmark. While
        /// paused, the world updates only while the player is inactive, and only the game-over
        /// screen polls touches here.
        /// </summary>
        void OnUpdate(object sender, GameTimerEventArgs e)
        {
            if (currGamestate == GAME_STATE.LOCKED)
            {
                return;
            }

            if (Guide.IsVisible)
            {
                return;
            }
            switch (currGamestate)
            {
                case GAME_STATE.RUNNING:
                    UpdateGame(e.ElapsedTime,e.TotalTime);
                    break;
                case GAME_STATE.PAUSED:
                    {
                        if (!World.CurrentWorld.Player.ObjectIsActive)
                        {
                            GameTime g = new GameTime(e.TotalTime, e.ElapsedTime);
                            World.CurrentWorld.Update(g);
                        }


                        switch (currMenuScreen)
                        {
                            case MENU_SCREENS.MAIN_MENU:
                                break;
                            case MENU_SCREENS.DIFFICULTY:
                                break;
                            case MENU_SCREENS.GAME_OVER:
                                UpdateGameOver(e.ElapsedTime);
                                break;
                            case MENU_SCREENS.ABOUT:
                                break;
                            case MENU_SCREENS.HOWTOPLAY:
                                break;
                        }

                    }
                    break;
            }

            // Reached in both RUNNING and PAUSED, but not after the early returns above.
            bench.Update(e.TotalTime, e.ElapsedTime);
        }

        /// <summary>
        /// Any released touch inside the 350x50 area at (65,560), where DrawGameOverMenu puts Try
        /// Again, clears the game and shows the main menu. For example a release at (240,585) is
        /// inside, since x runs 65 to 415 and y runs 560 to 610.
        /// </summary>
        private void UpdateGameOver(TimeSpan gameTime)
        {
            TouchCollection tc = TouchPanel.GetState();
            if (tc.Count == 0)
                return;
            
            for (int tcIndex = 0; tcIndex < tc.Count; tcIndex++)
            {
                Rectangle touchArea;

                TouchLocation t = tc[tcIndex];
                if (t.State == TouchLocationState.Released)
                {
                    touchArea = new Rectangle(65, 560, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        World.CurrentWorld.Difficulty = -1;
                        currMenuScreen = MENU_SCREENS.MAIN_MENU;
                        PauseGame();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Every released touch is checked against all areas on its own. The 453x453 area matches
        /// the about image drawn at (14,50) and returns to the main menu. The area at y 530 matches
        /// Submit Review. The area at y 620 is live only in trial mode, just as DrawAboutMenu draws
        /// that button only then.
        /// </summary>
        private void UpdateAboutMenu(TimeSpan elapsed)
        {
            TouchCollection tc = TouchPanel.GetState();
            if (tc.Count == 0)
                return;


            for (int tcIndex = 0; tcIndex < tc.Count; tcIndex++)
            {
                Rectangle touchArea;

                TouchLocation t = tc[tcIndex];
                if (t.State == TouchLocationState.Released)
                {
                    touchArea = new Rectangle(14, 50, 453, 453);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        currMenuScreen = MENU_SCREENS.MAIN_MENU;
                    }

                    touchArea = new Rectangle(65, 530, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        MarketplaceReviewTask rt = new MarketplaceReviewTask();
                        rt.Show();
                    }

                    if (isTrialMode)
                    {
                        touchArea = new Rectangle(65, 620, 350, 50);
                        if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                        {
                            MarketplaceDetailTask rt = new MarketplaceDetailTask();
                            rt.Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A frame longer than 0.05 s, such as 0.2 s after a stall, is replaced by one sixtieth of
        /// a second so the world does not take one large step. Total time is passed through
        /// unchanged.
        /// </summary>
        private void UpdateGame(TimeSpan elapsedTime,TimeSpan totalTime)
        {
            if (elapsedTime.TotalSeconds > 0.05)
                elapsedTime = TimeSpan.FromSeconds(0.0166666666666667);

            TouchCollection tc = TouchPanel.GetState();
            // Touch moves the player before the world updates, so this frame's update already sees
            // the new position.
            if (tc.Count > 0)
                MovePlayer(tc);

            World.CurrentWorld.Update(new GameTime(totalTime,elapsedTime));
        }

        /// <summary>
        /// The areas match DrawPauseMenu's buttons: 350x50 at x 65 and y 100 through 500, in steps
        /// of 100. Resume is live only while a game exists and returns at once. About and How To
        /// Play load their textures on first use. Exit navigates back.
        /// </summary>
        private void UpdatePauseMenu(TimeSpan elapsedTime)
        {
            TouchCollection tc = TouchPanel.GetState();
            if (tc.Count == 0)
                return;

            for (int tcIndex = 0; tcIndex < tc.Count; tcIndex++)
            {
                Rectangle touchArea;

                TouchLocation t = tc[tcIndex];
                if (t.State == TouchLocationState.Released)
                {
                    if (World.CurrentWorld.Difficulty != -1)
                    {
                        touchArea = new Rectangle(65, 100, 350, 50);
                        if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                        {
                            currGamestate = GAME_STATE.RUNNING;
                            return;
                        }
                    }

                    touchArea = new Rectangle(65, 200, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        currMenuScreen = MENU_SCREENS.DIFFICULTY;
                    }

                    touchArea = new Rectangle(65, 300, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        if (textAbout == null)
                        {
                            textAbout = contentManager.Load<Texture2D>("textures/aboutmessage");
                        }
                        currMenuScreen = MENU_SCREENS.ABOUT;
                    }

                    touchArea = new Rectangle(65, 400, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        if (textHelp == null)
                        {
                            textHelp = contentManager.Load<Texture2D>("textures/howtoplay");
                        }
                        currMenuScreen = MENU_SCREENS.HOWTOPLAY;
                    }

                    touchArea = new Rectangle(65, 500, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        this.NavigationService.GoBack();
                    }
                }
            }
        }

        /// <summary>
        /// The four 350x50 areas at y 100, 200, 300 and 400 set difficulty 1 to 4. Each one sets
        /// the label, resets the level and goes straight to RUNNING without a storyboard. Easy
        /// returns at once, while the others keep checking the remaining touches.
        /// </summary>
        private void UpdateDifficultyMenu(TimeSpan elapsedTime)
        {
            TouchCollection tc = TouchPanel.GetState();
            if (tc.Count == 0)
                return;

            for (int tcIndex = 0; tcIndex < tc.Count; tcIndex++)
            {
                Rectangle touchArea;

                TouchLocation t = tc[tcIndex];
                if (t.State == TouchLocationState.Released)
                {
                    touchArea = new Rectangle(65, 100, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {

                        lblDifficulty.Text = "EASY";
                        World.CurrentWorld.Difficulty = 1;
                        World.CurrentWorld.ResetLevel();
                        currMenuScreen = MENU_SCREENS.MAIN_MENU;
                        currGamestate = GAME_STATE.RUNNING;
                        return;
                    }

                    touchArea = new Rectangle(65, 200, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        lblDifficulty.Text = "NORMAL";
                        World.CurrentWorld.Difficulty = 2;
                        World.CurrentWorld.ResetLevel();
                        currMenuScreen = MENU_SCREENS.MAIN_MENU;
                        currGamestate = GAME_STATE.RUNNING;
                    }

                    touchArea = new Rectangle(65, 300, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        lblDifficulty.Text = "VETERAN";
                        World.CurrentWorld.Difficulty = 3;
                        World.CurrentWorld.ResetLevel();
                        currMenuScreen = MENU_SCREENS.MAIN_MENU;
                        currGamestate = GAME_STATE.RUNNING;
                    }

                    touchArea = new Rectangle(65, 400, 350, 50);
                    if (touchArea.Contains((int)tc[tcIndex].Position.X, (int)tc[tcIndex].Position.Y))
                    {
                        lblDifficulty.Text = "IMPOSSIBLE!!!";
                        World.CurrentWorld.Difficulty = 4;
                        World.CurrentWorld.ResetLevel();
                        currMenuScreen = MENU_SCREENS.MAIN_MENU;
                        currGamestate = GAME_STATE.RUNNING;
                    }

                }
            }
        }

        #endregion

        #region "Game Draws"

        /// <summary>
        /// Dims the whole screen and then lists the World's end-of-game statistics. The title is
        /// centred by measuring it: a width of 200 gives x = 240 - 100 = 140.
        /// </summary>
        private void DrawGameOverMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textBlank, new Rectangle(0, 0, 480, 800), Color.White);

            if (lenGameOver == Vector2.Zero)
            {
                lenGameOver = fontMoire.MeasureString("GAME OVER");
            }
            spriteBatch.DrawString(fontMoire, "GAME OVER", new Vector2(240-(lenGameOver.X/2), 80), Color.White);
            spriteBatch.DrawString(fontMoire, "Score :" + World.CurrentWorld.Score, new Vector2(10, 120), Color.White);
            spriteBatch.DrawString(fontMoire, "Seconds Lasted :" + Math.Floor(World.CurrentWorld.TotalGameTime.TotalSeconds),new Vector2(10,200), Color.Green);
            spriteBatch.DrawString(fontMoire, "Enemies Killed :" + World.CurrentWorld.Player.ObjectDamage, new Vector2(10, 240), Color.Green);
            spriteBatch.DrawString(fontMoire, "Hits Received :" + World.CurrentWorld.HitsReceived, new Vector2(10, 320), Color.Yellow);
            spriteBatch.DrawString(fontMoire, "Hits Recovered :" + World.CurrentWorld.HitsRecoveredFrom, new Vector2(10, 360), Color.Yellow);
            spriteBatch.DrawString(fontMoire, "Highest Hit Recovery :" + World.CurrentWorld.HighestHitsRecovery, new Vector2(10, 400), Color.Yellow);
            spriteBatch.DrawString(fontMoire, "Bullets Blasted :" + World.CurrentWorld.BulletsShieldBlasted, new Vector2(10, 440), Color.Yellow);
            spriteBatch.DrawString(fontMoire, "Enemies Blasted :" + World.CurrentWorld.EnemiesShieldBlasted, new Vector2(10, 480), Color.Yellow);

            // This button sits where UpdateGameOver tests for the Try Again tap.
            spriteBatch.Draw(textButton, new Vector2(65, 560), Color.White);
            Vector2 lenSize = fontMoire.MeasureString("Try Again");
            spriteBatch.DrawString(fontMoire, "Try Again", new Vector2(240 - (lenSize.X / 2), 565), Color.White);
        }

        /// <summary>
        /// Moves the player by the finger's movement, not to the finger's position. A finger not
        /// seen before is adopted and its position is recorded without moving anything, so a new
        /// touch never makes the player jump. For example, last (100,300) and now (110,290) gives a
        /// delta of (10,-10). The result is then clamped to 0..480 in X and 0..620 in Y.
        /// </summary>
        private void MovePlayer(TouchCollection tc)
        {
            TouchLocation? firstpoint = null;
            for (int i = 0; i < tc.Count; i++)
                if (tc[i].Id == LastTouchID)
                    firstpoint = tc[i];

            // No touch matches the tracked id, which happens on the first touch or when a new
            // finger lands, so the first touch in the collection becomes the tracked one.
            if (firstpoint == null)
            {
                firstpoint = tc[0];
                LastTouchID = firstpoint.Value.Id;
                LastTouchPosition = firstpoint.Value.Position;
                return;
            }
            


            Vector2 delta = firstpoint.Value.Position - LastTouchPosition;
            LastTouchPosition = firstpoint.Value.Position;
            World.CurrentWorld.Player.position += delta;

            World.CurrentWorld.Player.position.X = MathHelper.Clamp(World.CurrentWorld.Player.position.X, 0, 480);
            World.CurrentWorld.Player.position.Y = MathHelper.Clamp(World.CurrentWorld.Player.position.Y, 0, 620);
        }

        /// <summary>
        /// Draws in layers: the world first, then the captured XAML page over it, then the score
        /// and the elapsed seconds in front, all within one Begin/End pair.
        /// </summary>
        void OnDraw(object sender, GameTimerEventArgs e)
        {
            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            World.CurrentWorld.Draw(spriteBatch);
            
            // Render captures the XAML tree again each frame, so storyboard animations and control
            // changes show up in the texture.
            uiRender.Render();
            spriteBatch.Draw(uiRender.Texture, Vector2.Zero, Color.White);

            spriteBatch.DrawString(fontQuartz, string.Format("{0}", World.CurrentWorld.Score), new Vector2(8, 730), Color.FromNonPremultiplied(42, 226, 79, 255));
            // The seconds are floored and padded to three digits, so 7.9 s shows as "007".
            spriteBatch.DrawString(fontQuartz, string.Format("{0:000}", Math.Floor(World.CurrentWorld.TotalGameTime.TotalSeconds)), new Vector2(385, 730), Color.FromNonPremultiplied(255, 128, 0, 255));
            
            // Only the About and How To Play screens draw sprites over the XAML layer here; the
            // other screens rely on XAML alone.
            if (currGamestate == GAME_STATE.PAUSED)
            {
                switch (currMenuScreen)
                {
                    case MENU_SCREENS.MAIN_MENU:
                        break;
                    case MENU_SCREENS.DIFFICULTY:
                        break;
                    case MENU_SCREENS.ABOUT:
                        DrawAboutMenu(spriteBatch);
                        break;
                    case MENU_SCREENS.GAME_OVER:
                        break;
                    case MENU_SCREENS.HOWTOPLAY:
                        DrawHowToPlay(spriteBatch);
                        break;
                }
            }
            
            bench.BumpDraw();
            spriteBatch.End();
        }

        /// <summary>
        /// The button layout matches the areas in UpdatePauseMenu. When there is no game, the logo
        /// takes the place of Resume.
        /// </summary>
        private void DrawPauseMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textBlank, new Rectangle(0, 0, 480, 800), Color.White);
            if (World.CurrentWorld.Difficulty != -1)
            {
                spriteBatch.Draw(textButton, new Vector2(65, 100), Color.White);
                spriteBatch.DrawString(fontMoire, "Resume Game", new Vector2(115, 105), Color.White);
            }
            else
            {
                spriteBatch.Draw(textLogo, new Vector2(23, 60), Color.White);


            }

            spriteBatch.Draw(textButton, new Vector2(65, 200), Color.White);
            spriteBatch.DrawString(fontMoire, "New Game", new Vector2(155, 205), Color.White);

            spriteBatch.Draw(textButton, new Vector2(65, 300), Color.White);
            spriteBatch.DrawString(fontMoire, "About", new Vector2(185, 305), Color.White);

            spriteBatch.Draw(textButton, new Vector2(65, 400), Color.White);
            spriteBatch.DrawString(fontMoire, "How To Play", new Vector2(140, 405), Color.White);

            

            spriteBatch.Draw(textButton, new Vector2(65, 500), Color.White);
            spriteBatch.DrawString(fontMoire, "Exit Game", new Vector2(160, 505), Color.White);

           
        }

        /// <summary>
        /// textHelp must already be loaded, which UpdatePauseMenu does before it switches to this
        /// screen.
        /// </summary>
        private void DrawHowToPlay(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textBlank, new Rectangle(0, 0, 480, 800), Color.White);
            spriteBatch.Draw(textHelp, new Vector2(37, 148), Color.White);
        }

        /// <summary>
        /// The buttons at y 530 and 620 line up with the areas in UpdateAboutMenu, and the second
        /// one is drawn only in trial mode, just as it is only live then.
        /// </summary>
        private void DrawAboutMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textBlank, new Rectangle(0, 0, 480, 800), Color.White);
            spriteBatch.Draw(textAbout, new Vector2(14, 50), Color.White);
            spriteBatch.Draw(textButton, new Vector2(65, 530), Color.White);
            spriteBatch.DrawString(fontMoire, "Submit Review", new Vector2(110, 535), Color.White);

            if (isTrialMode)
            {
                spriteBatch.Draw(textButton, new Vector2(65, 620), Color.White);
                spriteBatch.DrawString(fontMoire, "Buy Me Lunch!", new Vector2(110, 625), Color.White);
            }
        }


        /// <summary>
        /// The four buttons are at y 100 to 400 in steps of 100, matching the areas in
        /// UpdateDifficultyMenu.
        /// </summary>
        private void DrawDifficultyMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textBlank, new Rectangle(0, 0, 480, 800), Color.White);
            
            spriteBatch.Draw(textButton, new Vector2(65, 100), Color.White);
            spriteBatch.DrawString(fontMoire, "Easy", new Vector2(200, 105), Color.White);
            spriteBatch.Draw(textButton, new Vector2(65, 200), Color.White);
            spriteBatch.DrawString(fontMoire, "Casual", new Vector2(180, 205), Color.White);
            spriteBatch.Draw(textButton, new Vector2(65, 300), Color.White);
            spriteBatch.DrawString(fontMoire, "Veteran", new Vector2(180, 305), Color.White);
            spriteBatch.Draw(textButton, new Vector2(65, 400), Color.White);
            spriteBatch.DrawString(fontMoire, "IMPOSSIBLE", new Vector2(130, 405), Color.White);
        }

        #endregion

        void Application_Deactivated(object sender, Microsoft.Phone.Shell.DeactivatedEventArgs e)
        {
            // The app is being backgrounded: bring up the pause menu and flag the game as locked,
            // so it isn't running when the player returns. PauseGame sets PAUSED, so LOCKED is set
            // after it.
            PauseGame();
            currGamestate = GAME_STATE.LOCKED;
        }

        /// <summary>
        /// Acts only when deactivation left the game LOCKED. The state is set to PAUSED and the
        /// menu is shown again, so the player must choose to resume.
        /// </summary>
        void Application_Activated(object sender, Microsoft.Phone.Shell.ActivatedEventArgs e)
        {
            if (currGamestate == GAME_STATE.LOCKED)
            {
                currGamestate = GAME_STATE.PAUSED;
                PauseGame();
            }
        }
        #region Event Handlers


        /// <summary>
        /// Button tags "0" to "3" map to difficulty 1 to 4. A tag outside that set leaves the
        /// difficulty as it was, but the level is still reset and unpaused. Play becomes RUNNING
        /// only after the hide storyboard completes.
        /// </summary>
        private void btnDifficulty_Click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)sender;
            switch ((string)b.Tag)
            {
                case "0":
                    {
                        lblDifficulty.Text = "EASY";
                        World.CurrentWorld.Difficulty = 1;
                        break;
                    }
                case "1":
                    {
                        lblDifficulty.Text = "CASUAL";
                        World.CurrentWorld.Difficulty = 2;
                        break;
                    }
                case "2":
                    {
                        lblDifficulty.Text = "VETERAN";
                        World.CurrentWorld.Difficulty = 3;
                        break;
                    }
                case "3":
                    {
                        lblDifficulty.Text = "IMPOSSIBLE";
                        World.CurrentWorld.Difficulty = 4;
                        break;
                    }
            }
            World.CurrentWorld.ResetLevel();
            UnpauseGame();
        }

        /// <summary>
        /// Leaving by Back reaches OnNavigatedFrom with NavigationMode.Back, which removes the
        /// lifetime handlers.
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }

        private void btnResumeGame_Click(object sender, RoutedEventArgs e)
        {
            UnpauseGame();
        }

        private void btnBuyGame_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceDetailTask dt = new MarketplaceDetailTask();
            dt.Show();
        }

        private void btnSendFeedback_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceReviewTask rt = new MarketplaceReviewTask();
            rt.Show();
        }

        /// <summary>
        /// Opens the studio's site in the phone's web browser.
        /// </summary>
        private void hypSiteLink_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri("http://www.gamestudio.example");
            webBrowserTask.Show();
        }

        /// <summary>
        /// After a score is submitted, the page shows the main menu; the game stays PAUSED with no
        /// difficulty set.
        /// </summary>
        void hsHighScore_OnScoreSubmitted()
        {
            
            VisualStateManager.GoToState(this, "MenuMain", true);
        }

        /// <summary>
        /// The current score is loaded into the leaderboard control before its visual state is
        /// shown.
        /// </summary>
        private void btnLeaderboards_Click(object sender, RoutedEventArgs e)
        {
            lbBoards.LoadCurrentScore();
            VisualStateManager.GoToState(this, "MenuLeaderboard", true);
        }
        #endregion
    }
}
