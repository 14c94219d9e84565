/*
 * A leaderboard control whose pivot pages may each hold a ctlLeaderBoard that fetches scores on
 * demand. Loading a pivot page asks its board for scores, except on the very first load, and
 * LoadCurrentScore does the same for the selected page when called.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.Phone.Controls;

namespace HybridBulletHellSimulator
{
    public partial class ctlLeaderboards : UserControl
    {
        public ctlLeaderboards()
        {
            InitializeComponent();
        }


        #region "Event Handlers"

        private void Pivot_LoadingPivotItem(object sender, PivotItemEventArgs e)
        {
            // The first loading event is swallowed once, so the initial page fetches nothing here;
            // afterwards every load refreshes.
            if (bFirstRun)
            {
                bFirstRun = false;
                return;
            }

            // This is an exact type match, so a subclass of ctlLeaderBoard placed in a page would
            // not be refreshed.
            if (e.Item.Content != null)
                if (e.Item.Content.GetType() == typeof(ctlLeaderBoard))
                {
                    ctlLeaderBoard leaderBoard = (ctlLeaderBoard)e.Item.Content;
                    leaderBoard.GetScores();
                }
        }


        #endregion


        #region "Methods"

        public void LoadCurrentScore()
        {
            PivotItem pivotItem = (PivotItem)pvtMain.SelectedItem;
            if (pivotItem != null)
            {
                if (pivotItem.Content != null)
                    if (pivotItem.Content.GetType() == typeof(ctlLeaderBoard))
                {
                    ctlLeaderBoard leaderBoard = (ctlLeaderBoard)pivotItem.Content;
                    leaderBoard.GetScores();
                }
            }
        }


        #endregion


        #region "Other"

        private bool bFirstRun = true;
        #endregion
    }
}
