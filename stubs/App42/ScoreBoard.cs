// Replacement for ShepHertz App42's cloud score board and its C# SDK (not their code): the scores are kept in a
// local file, shared by every player of this machine, and each answer comes on the engine stand-in's next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class ServiceAPI
    {
        /// <summary>
        /// Both keys are ignored here, while the App42 SDK uses them to authenticate its calls to
        /// the cloud service.
        /// </summary>
        public ServiceAPI(string apiKey, string secretKey) { }
        public ScoreBoardService BuildScoreBoardService() { return new ScoreBoardService(); }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        string name;
        IList<Score> scoreList;

        public Game(string name, IList<Score> scoreList) { this.name = name; this.scoreList = scoreList; }
        public string GetName() { return name; }
        /// <summary>
        /// Always empty here, while App42 returns the description stored with the game.
        /// </summary>
        public string GetDescription() { return string.Empty; }
        public IList<Score> GetScoreList() { return scoreList; }

        public class Score
        {
            string scoreId, userName;
            double value;
            int rank;

            public Score(string scoreId, string userName, double value, int rank) { this.scoreId = scoreId; this.userName = userName; this.value = value; this.rank = rank; }
            public string GetScoreId() { return scoreId; }
            public string GetUserName() { return userName; }
            public double GetValue() { return value; }
            public int GetRank() { return rank; }
        }
    }

    public class ScoreBoardService
    {
        // Each line: score id, game, user name, score.
        public static string path = "ScoreBoard.txt";

        static List<string[]> Load() { return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToList() : new List<string[]>(); }
        static void Save(List<string[]> rows) { File.WriteAllLines(path, rows.Select(r => string.Join("\t", r))); }

        // Answers, on the next frame, the game's scores that pass the filter, best first with their ranks.
        static void Answer(string gameName, List<string[]> rows, Func<string[], bool> filter, int max, App42CallBack callBack)
        {
            var scores = rows.Where(r => r[1] == gameName).Select(r => new { r, value = double.Parse(r[3], CultureInfo.InvariantCulture) })
                .OrderByDescending(s => s.value).Select((s, i) => new { s.r, score = new Game.Score(s.r[0], s.r[2], s.value, i + 1) })
                .Where(s => filter(s.r)).Take(max).Select(s => s.score).ToList();
            UnityEngine.Engine.nextFrame.Add(() =>
            {
                if (scores.Count > 0) callBack.OnSuccess(new Game(gameName, scores));
                else callBack.OnException(new Exception("No scores found for " + gameName));
            });
        }

        public void GetTopNRankings(string gameName, int max, App42CallBack callBack)
        {
            Answer(gameName, Load(), r => true, max, callBack);
        }

        public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
        {
            Answer(gameName, Load(), r => r[2] == userName, 1, callBack);
        }

        public void SaveUserScore(string gameName, string userName, double score, App42CallBack callBack)
        {
            var rows = Load();
            var id = Guid.NewGuid().ToString("N");
            rows.Add(new[] { id, gameName, userName, score.ToString(CultureInfo.InvariantCulture) });
            Save(rows);
            Answer(gameName, rows, r => r[0] == id, 1, callBack);
        }

        public void EditScoreValueById(string scoreId, double score, App42CallBack callBack)
        {
            var rows = Load();
            var row = rows.FirstOrDefault(r => r[0] == scoreId);
            if (row != null)
            {
                row[3] = score.ToString(CultureInfo.InvariantCulture);
                Save(rows);
            }
            Answer(row?[1], rows, r => r[0] == scoreId, 1, callBack);
        }
    }
}
