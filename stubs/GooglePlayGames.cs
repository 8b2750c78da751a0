// Stand-in for the Google Play Games plug-in: what src/GpgsMgr.cs calls, with sign-in, scores, achievements and saved games kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform sInstance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
                return sInstance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            sInstance = new PlayGamesPlatform(configuration);
        }

        /// <summary>Makes this platform UnityEngine.Social.Active.</summary>
        public static void Activate()
        {
            Social.Active = Instance;
        }

        /// <summary>For the engine stand-in's host reset: forgets the instance (and with it the user,
        /// scores, achievements and saved games).</summary>
        internal static void ResetForHost()
        {
            sInstance = null;
            DebugLogEnabled = false;
        }

        private readonly LocalUser _localUser = new LocalUser();
        private readonly SavedGameClient _savedGame;

        /// <summary>Best score reported per leaderboard id.</summary>
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        /// <summary>Last progress (percent) reported per achievement id.</summary>
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            // As in the plug-in, there is no saved-game client unless the configuration enabled it.
            if (configuration.SavedGamesEnabled) _savedGame = new SavedGameClient(_localUser);
        }

        public ILocalUser localUser { get { return _localUser; } }

        public ISavedGameClient SavedGame { get { return _savedGame; } }

        /// <summary>
        /// Sign-in succeeds at once on every call and the callback always gets true, where the
        /// plug-in runs an asynchronous sign-in that can fail or be cancelled by the player.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            _localUser.authenticated = true;
            if (DebugLogEnabled) Debug.Log("PlayGames: signed in");
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            _localUser.authenticated = false;
            if (DebugLogEnabled) Debug.Log("PlayGames: signed out");
        }

        /// <summary>
        /// Scores are taken without checking sign-in, and only the highest per leaderboard is kept,
        /// while the plug-in hands false to the callback when no user is signed in.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long old;
            if (!Scores.TryGetValue(board, out old) || score > old) Scores[board] = score;
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            callback?.Invoke(true);
        }

        /// <summary>
        /// Only writes to the log, where the plug-in opens its own leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGames: showing the leaderboards UI");
            foreach (KeyValuePair<string, long> kv in Scores) Debug.Log("PlayGames: leaderboard " + kv.Key + " best score " + kv.Value);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames: showing the achievements UI");
            foreach (KeyValuePair<string, double> kv in Progress) Debug.Log("PlayGames: achievement " + kv.Key + " progress " + kv.Value);
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled;

        public class Builder
        {
            private bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = _savedGames };
            }
        }
    }

    public enum DataSource { ReadCacheOrNetwork = 1, ReadNetworkOnly = 2 }

    /// <summary>Success values are above 0, failures below.</summary>
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        Timeout = -5,
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer { internal static class MultiplayerPlaceholder { } }

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2 }

    public interface ISavedGameMetadata
    {
        string Description { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    /// <summary>Saved games kept in memory by file name.</summary>
    internal class SavedGameClient : ISavedGameClient
    {
        private class Metadata : ISavedGameMetadata
        {
            public string Filename;
            public string Description { get; set; }
        }

        private readonly ILocalUser _user;
        private readonly Dictionary<string, Metadata> _games = new Dictionary<string, Metadata>();
        private readonly Dictionary<string, byte[]> _data = new Dictionary<string, byte[]>();

        public SavedGameClient(ILocalUser user) { _user = user; }

        /// <summary>
        /// The data source and the conflict strategy are ignored, as this in-memory store never has
        /// conflicting copies to resolve.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!_user.authenticated) { callback?.Invoke(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (string.IsNullOrEmpty(filename)) { callback?.Invoke(SavedGameRequestStatus.BadInputError, null); return; }
            Metadata game;
            if (!_games.TryGetValue(filename, out game))
            {
                game = new Metadata { Filename = filename, Description = filename };
                _games[filename] = game;
            }
            callback?.Invoke(SavedGameRequestStatus.Success, game);
        }

        /// <summary>
        /// The metadata update is ignored, so the description stays the file name, while the
        /// plug-in applies the update's changes to the saved game.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Metadata game = metadata as Metadata;
            if (game == null || updatedBinaryData == null) { callback?.Invoke(SavedGameRequestStatus.BadInputError, metadata); return; }
            _data[game.Filename] = (byte[])updatedBinaryData.Clone();
            callback?.Invoke(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Metadata game = metadata as Metadata;
            if (game == null) { completedCallback?.Invoke(SavedGameRequestStatus.BadInputError, null); return; }
            byte[] bytes;
            completedCallback?.Invoke(SavedGameRequestStatus.Success,
                _data.TryGetValue(game.Filename, out bytes) ? (byte[])bytes.Clone() : null);
        }

        /// <summary>
        /// No picker is shown: the callback always gets UserClosedUI and null, as if the player had
        /// dismissed it, where the plug-in lets the player choose a save.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("PlayGames: showing the saved-game picker \"" + uiTitle + "\" (" + _games.Count + " saved, at most "
                + maxDisplayedSavedGames + " shown, create " + showCreateSaveUI + ", delete " + showDeleteSaveUI + ")");
            callback?.Invoke(SelectUIStatus.UserClosedUI, null);
        }
    }
}
