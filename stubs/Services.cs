// Stand-ins for the Google Play Games plugin and Unity Ads, which can't run here: sign-in always
// succeeds, scores and achievements are kept in memory, and an ad "shows" at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, double> records = new Dictionary<string, double>();
        public static PlayGamesPlatform Instance { get; private set; }
        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public static void Activate()
        {
            if (!(Social.Active is PlayGamesPlatform))
                Social.Active = Instance = new PlayGamesPlatform();
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) => callback(Record(board, score, false));
        public void ReportProgress(string id, double progress, Action<bool> callback) => callback(Record(id, progress, false));
        public void IncrementAchievement(string id, int steps, Action<bool> callback) => callback(Record(id, steps, true));

        // Keeps the best score or progress, or adds up steps, for a signed-in player only.
        bool Record(string id, double value, bool add)
        {
            if (!authenticated)
                return false;
            records.TryGetValue(id, out double old);
            double now = add ? old + value : Math.Max(old, value);
            if (now != old)
                Debug.Log("[play games] " + id + ": " + now);
            records[id] = now;
            return true;
        }

        /// <summary>
        /// Only logs the best recorded value, where the plugin opens its leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string id)
        {
            records.TryGetValue(id, out double best);
            Debug.Log("[play games] leaderboard " + id + ", best " + best);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Always true here; in Unity Ads it is false until an ad has loaded.
        /// </summary>
        public static bool IsReady() => true;

        public static void Show(ShowOptions options)
        {
            Debug.Log("[ad] shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}

// Plugin types that the plugin's files name and nothing calls.
namespace GooglePlayGames.Native.PInvoke
{
    public class TokenClient { }
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
