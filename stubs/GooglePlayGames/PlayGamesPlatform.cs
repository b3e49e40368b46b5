// Stand-in for Google Play Games (sign-in and cloud saves): nobody signs in here. Saved games are kept in memory
// by file name; the scores and achievement progress reported are kept in memory; the achievements UI only
// writes a line.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public class PlayGamesPlatform : ILocalUser
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        static PlayGamesPlatform() { UnityEngine.Host.cleared += () => instance = null; }

        // Stand-in only: the best score reported per leaderboard id, the progress per achievement id.
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public ILocalUser localUser { get { return this; } }
        /// <summary>
        /// Always false here, while Play Games gives true once a user has signed in.
        /// </summary>
        public bool authenticated { get { return false; } }
        public ISavedGameClient SavedGame { get; } = new MemorySavedGameClient();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Overwrites with each report, even with a lower score; the callback gets true at
            // once, without any server.
            scores[board] = score;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Only stored: no achievement is unlocked, and the callback gets true at once.
            achievements[achievementID] = progress;
            callback(true);
        }

        public void ShowAchievementsUI() { Console.WriteLine("Play Games: achievements UI"); }

        class MemorySavedGameClient : ISavedGameClient
        {
            class Metadata : ISavedGameMetadata
            {
                public string name;
                public TimeSpan TotalTimePlayed { get; set; }
                public byte[] data = new byte[0];
            }

            readonly Dictionary<string, Metadata> files = new Dictionary<string, Metadata>();

            /// <summary>
            /// Ignores the data source and conflict strategy and always answers Success at once.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!files.TryGetValue(filename, out Metadata file)) files[filename] = file = new Metadata { name = filename };
                callback(SavedGameRequestStatus.Success, file);
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                completedCallback(SavedGameRequestStatus.Success, ((Metadata)metadata).data);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                Metadata file = (Metadata)metadata;
                file.data = updatedBinaryData;
                // The update's description is dropped.
                if (updateForMetadata.playedTime.HasValue) file.TotalTimePlayed = updateForMetadata.playedTime.Value;
                callback(SavedGameRequestStatus.Success, file);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, TimeoutError, InternalError }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    public struct SavedGameMetadataUpdate
    {
        internal TimeSpan? playedTime;
        internal string description;

        public struct Builder
        {
            TimeSpan? playedTime;
            string description;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { playedTime = newPlayedTime; return this; }
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { playedTime = playedTime, description = description }; }
        }
    }
}
