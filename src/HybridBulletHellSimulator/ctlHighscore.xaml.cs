/*
 * Game-over panel that shows the score and the whole seconds survived, then lets the player pick a
 * display name and post the score to an online leaderboard. DoGameOver must run first, because it
 * fills the two labels that btnSubmitScore_Click later parses back into the submitted score and
 * its metadata. The flow moves through the visual states GameOver and Submit. It takes a name from
 * a saved local record or from the on-screen keyboard, stores the submitted record in isolated
 * storage settings, and finally raises OnScoreSubmitted.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Phone.Net.NetworkInformation;
using TeldeVio.Engine;

namespace HybridBulletHellSimulator
{    
    public partial class ctlHighscore : UserControl
    {

        public event ScoreSubmittedHandler OnScoreSubmitted;
        public int Difficulty;
        public delegate void ScoreSubmittedHandler();

        public ctlHighscore()
        {
            InitializeComponent();
        }
        public void DoGameOver() {

            VisualStateManager.GoToState(this, "GameOver", false);

            lblCurrentScore.Text = World.CurrentWorld.Score.ToString();
            // Whole seconds, truncated: 83.7 seconds shows as 83.
            lblSurvived.Text = Math.Floor(World.CurrentWorld.TotalGameTime.TotalSeconds).ToString();
            // Submitting is offered only with a network connection and a Difficulty of 3 or more.
            if (DeviceNetworkInformation.IsNetworkAvailable &&
                Difficulty>2) {
                btnPreSubmit.Visibility = System.Windows.Visibility.Visible;
            } else
                btnPreSubmit.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnPreSubmit_Click(object sender, RoutedEventArgs e)
        {

            string userName;

            // Reuses the name stored with the last submitted score, which btnSubmitScore_Click
            // writes under the same key.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("highscore")) {
                var highscore = 
                    (WP7AppDBClientLib.HighScoreData)IsolatedStorageSettings.ApplicationSettings["highscore"];
                userName = highscore.DisplayName;
            }
            else
                userName = "Bullet Newbie";
                              
            btnPlayerName.Content = userName;
            VisualStateManager.GoToState(this, "Submit", true);
        }

        private void btnPlayerName_Click(object sender, RoutedEventArgs e)
        {
            // The keyboard opens with the current button text, and its result arrives later on
            // another thread in GetUserName.
            Guide.BeginShowKeyboardInput(PlayerIndex.One,
                "Enter Your Name",
                "Enter the username to appear in the leaderboards, be nice!", 
                btnPlayerName.Content.ToString() , 
                GetUserName, null);
        }

        private void GetUserName(IAsyncResult ar) 
        {
            // Switches to the UI thread before touching the button. A null result leaves the name
            // unchanged, and longer names are cut to 15 characters.
            this.Dispatcher.BeginInvoke(() =>
              {
                  string result = Guide.EndShowKeyboardInput(ar);
                  if (result == null)
                      return;
                  if (result.Length > 15)
                      result = result.Substring(0, 15);
                  btnPlayerName.Content = result;

              });
                       
        }

        private void btnSubmitScore_Click(object sender, RoutedEventArgs e)
        {
            string diffString = "";
            // Only values 1 to 4 map to a board name; any other value leaves the empty string.
            switch (Difficulty) {
                case (1):
                    diffString = "easy";
                    break;
                case (2):
                    diffString = "casual";
                    break;
                case (3):
                    diffString = "veteran";
                    break;
                case (4):
                    diffString = "insane";
                    break;
            }
            var client = new WP7AppDBClientLib.Client();
            // A survival label of 83 sends t=83.
            string metaData = string.Format("t={0}", lblSurvived.Text);
            var deviceIDStr = WP7AppDBClientLib.Client.GetDeviceUserID();
            // Without a device user id, nothing is submitted or stored.
            if (String.IsNullOrEmpty(deviceIDStr))
            {
                MessageBox.Show("Can't submit score because you haven't attached a Live ID to your phone", "Can Not Submit!", MessageBoxButton.OK);
                return;
            }
            client.SubmitScore("YOUR_APP_KEY", diffString, "YOUR_SECRET_KEY", deviceIDStr, btnPlayerName.Content.ToString(), int.Parse(lblCurrentScore.Text), metaData);
            var userData = new WP7AppDBClientLib.HighScoreData();
            userData.DisplayName = btnPlayerName.Content.ToString();
            userData.HighScore = int.Parse(lblCurrentScore.Text);
            userData.MetaData = metaData;
            // Overwrites the saved record on every submit, whatever the score, and saves it at
            // once.
            IsolatedStorageSettings.ApplicationSettings["highscore"] = userData;
            IsolatedStorageSettings.ApplicationSettings.Save();
            OnScoreSubmitted();
            
        }


    }
}
