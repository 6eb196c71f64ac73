// Stand-in for the Google Play Games plug-in (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): sign-in
// succeeds as a local player; achievement progress and leaderboard scores are kept and logged, and an unlocked
// achievement stays at 100; saved games are files under Application.persistentDataPath/SavedGames, so a save and
// a later load round-trip.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform s_instance;
        public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }
        public static bool DebugLogEnabled { get; set; }

        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        /// <summary>
        /// The configuration is ignored in this stub, unlike the plug-in, which builds its client
        /// from it; saved games work here even without EnableSavedGames.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }


        public ILocalUser localUser { get { return this; } }
        // Signed in on this device session: Engine.Reset signs out.
        private bool m_signedIn;
        public bool authenticated { get { return m_signedIn; } }

        internal static void Reset() { if (s_instance != null) s_instance.m_signedIn = false; }

        public void Authenticate(Action<bool> callback)
        {
            m_signedIn = true;
            Debug.Log("[GPGS] signed in as the local player");
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            m_signedIn = false;
            Debug.Log("[GPGS] signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double kept;
            bool unlocked = Achievements.TryGetValue(achievementID, out kept) && kept >= 100;
            if (authenticated && !unlocked) Achievements[achievementID] = progress;
            Debug.Log("[GPGS] achievement " + achievementID + " progress " + progress + (authenticated ? (unlocked ? ": already unlocked" : "") : ": not signed in"));
            callback?.Invoke(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (authenticated && (!Scores.TryGetValue(board, out best) || score > best)) Scores[board] = score;
            Debug.Log("[GPGS] leaderboard " + board + " score " + score + (authenticated ? "" : ": not signed in"));
            callback?.Invoke(authenticated);
        }

        /// <summary>
        /// Both calls only log in this stub, while the plug-in opens its native achievements or
        /// leaderboard screen.
        /// </summary>
        public void ShowAchievementsUI() { Debug.Log("[GPGS] achievements UI"); }
        public void ShowLeaderboardUI() { Debug.Log("[GPGS] leaderboard UI"); }

        public ISavedGameClient SavedGame { get { return new SavedGameClient(this); } }

        private class Metadata : ISavedGameMetadata
        {
            public string Filename;
        }

        private class SavedGameClient : ISavedGameClient
        {
            private readonly PlayGamesPlatform m_platform;
            public SavedGameClient(PlayGamesPlatform platform) { m_platform = platform; }

            private static string PathOf(ISavedGameMetadata metadata)
            {
                string folder = Path.Combine(Application.persistentDataPath, "SavedGames");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, ((Metadata)metadata).Filename);
            }

            /// <summary>
            /// Here source and resolutionStrategy are ignored: there is only the local file, so no
            /// conflict ever arises, whereas the plug-in compares it with the cloud copy.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
            {
                if (!m_platform.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
                completedCallback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                string path = PathOf(metadata);
                byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
                Debug.Log("[GPGS] read saved game " + ((Metadata)metadata).Filename + " (" + data.Length + " bytes)");
                completedCallback(SavedGameRequestStatus.Success, data);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                // Unlike opening, writing has no sign-in check in this stub, and updateForMetadata
                // (description, played time), which the plug-in stores with the save, is dropped.
                File.WriteAllBytes(PathOf(metadata), updatedBinaryData);
                Debug.Log("[GPGS] wrote saved game " + ((Metadata)metadata).Filename + " (" + updatedBinaryData.Length + " bytes)");
                callback(SavedGameRequestStatus.Success, metadata);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime }
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }

    public interface ISavedGameMetadata { }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
