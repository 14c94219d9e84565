/*
 * Leaderboard panel that asks the online score client for a board's top ten entries and for this
 * device's own score, then shows both. Requests go out in GetScores, and results come back through
 * the client's events, which the constructor hooks once. BoardKey must be set before GetScores is
 * called.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace HybridBulletHellSimulator
{
    public partial class ctlLeaderBoard : UserControl
    {
        public string BoardKey
        {
            get { return _boardKey; }
            set { _boardKey = value; }
        }

        private string _boardKey;
        private WP7AppDBClientLib.Client oClient = new WP7AppDBClientLib.Client();
        
        public ctlLeaderBoard()
        {
            InitializeComponent();

            // Add event handlers to items sent back from client
            oClient.GotScoreList += new WP7AppDBClientLib.Client.GotScoreListEventHandler(oClient_GotScoreList);
            oClient.GotUserScore += new WP7AppDBClientLib.Client.GotUserScoreEventHandler(oClient_GotUserScore);
        }

        /// <summary>
        /// Runs when the client replies; a null score means this device has no entry on the board.
        /// </summary>
        void oClient_GotUserScore(string appKey, string boardKey, WP7AppDBClientLib.WP7AppDBSvc.wp7_score oScore)
        {
            // switch back to UI thread to update UI
            this.Dispatcher.BeginInvoke(() =>
            {
                if (oScore==null) {
                    lblScore.Text = "No Score Submitted";
                    return;
                }

                lblScore.Text = oScore.score.ToString();
            });

        }

        public void GetScores()
        {
            // Asks for ten entries; the reply comes to oClient_GotScoreList.
            oClient.GetTopScores("YOUR_APP_KEY", BoardKey, 10, "YOUR_SECRET_KEY");

            //get device id (supported from phone 7.1 onwards)
            string deviceIDStr = WP7AppDBClientLib.Client.GetDeviceUserID();
            // Without a device user id, the personal score request is skipped and lblScore keeps
            // its current text.
            if (String.IsNullOrEmpty(deviceIDStr))
                return;

            oClient.GetUserScore("YOUR_APP_KEY", BoardKey, deviceIDStr, "YOUR_SECRET_KEY");
            
        }

        void oClient_GotScoreList(string appKey, string boardKey, WP7AppDBClientLib.WP7AppDBSvc.wp7_score[] oScores, int pageIndex, int pageSize)
        {
            // switch back to UI thread to update UI
            this.Dispatcher.BeginInvoke(() =>
            {
                for (int i = 0; i < oScores.Length;i++ )
                {

                    // Each entry's userID is overwritten with its rank for display, so the first
                    // entry shows 1. and the second shows 2.
                    oScores[i].userID = (i + 1).ToString() + ".";
                }

                lstScore.ItemsSource = oScores;
                
            });

        }
    }
}
