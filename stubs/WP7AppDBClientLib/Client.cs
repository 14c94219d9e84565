// Working replacement for the leaderboard client library WP7AppDBClientLib and its web service, which
// can't be had here: the boards are kept in a file in the app's folder, one entry per device user on
// each board (their best score), and the answers come off the UI thread, as the service's did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace WP7AppDBClientLib
{
    public class HighScoreData
    {
        public string DisplayName { get; set; }
        public int HighScore { get; set; }
        public string MetaData { get; set; }
    }

    public class Client
    {
        private static readonly string BoardsPath = Path.Combine(AppContext.BaseDirectory, "leaderboards.json");
        private static readonly object BoardsLock = new object();

        public delegate void GotScoreListEventHandler(string appKey, string boardKey, WP7AppDBSvc.wp7_score[] oScore, int pageIndex, int pageSize);
        public delegate void GotUserScoreEventHandler(string appKey, string boardKey, WP7AppDBSvc.wp7_score oScore);

        public event GotScoreListEventHandler GotScoreList;
        public event GotUserScoreEventHandler GotUserScore;

        /// <summary>The Live ID attached to the phone (LIVE_ID), empty when there is none.</summary>
        public static string GetDeviceUserID()
        {
            return Environment.GetEnvironmentVariable("LIVE_ID") ?? "";
        }

        public void SubmitScore(string appKey, string boardKey, string secretKey, string userID, string displayName, int score, string metaData)
        {
            lock (BoardsLock)
            {
                var boards = Load();
                string key = appKey + "/" + boardKey;
                if (!boards.ContainsKey(key))
                    boards[key] = new List<WP7AppDBSvc.wp7_score>();
                var entry = boards[key].FirstOrDefault(s => s.userID == userID);
                if (entry == null)
                {
                    entry = new WP7AppDBSvc.wp7_score { userID = userID, score = score };
                    boards[key].Add(entry);
                }
                if (score >= entry.score)
                {
                    entry.score = score;
                    entry.displayName = displayName;
                    entry.metaData = metaData;
                }
                File.WriteAllText(BoardsPath, JsonSerializer.Serialize(boards));
            }
        }

        public void GetTopScores(string appKey, string boardKey, int count, string secretKey)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                WP7AppDBSvc.wp7_score[] top = Board(appKey, boardKey).OrderByDescending(s => s.score).Take(count).ToArray();
                GotScoreList?.Invoke(appKey, boardKey, top, 0, count);
            });
        }

        public void GetUserScore(string appKey, string boardKey, string userID, string secretKey)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                GotUserScore?.Invoke(appKey, boardKey, Board(appKey, boardKey).FirstOrDefault(s => s.userID == userID));
            });
        }

        private static List<WP7AppDBSvc.wp7_score> Board(string appKey, string boardKey)
        {
            lock (BoardsLock)
            {
                List<WP7AppDBSvc.wp7_score> board;
                return Load().TryGetValue(appKey + "/" + boardKey, out board) ? board : new List<WP7AppDBSvc.wp7_score>();
            }
        }

        private static Dictionary<string, List<WP7AppDBSvc.wp7_score>> Load()
        {
            if (!File.Exists(BoardsPath))
                return new Dictionary<string, List<WP7AppDBSvc.wp7_score>>();
            return JsonSerializer.Deserialize<Dictionary<string, List<WP7AppDBSvc.wp7_score>>>(File.ReadAllText(BoardsPath));
        }
    }
}

namespace WP7AppDBClientLib.WP7AppDBSvc
{
    public class wp7_score
    {
        public string userID { get; set; }
        public string displayName { get; set; }
        public int score { get; set; }
        public string metaData { get; set; }
    }
}
