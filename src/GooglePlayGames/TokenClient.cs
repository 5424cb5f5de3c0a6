/*
 * Contracts for the Play Games plugin: a platform client hook, listener interfaces, and status and
 * state enums. None of these types holds state or runs logic; other code implements them or
 * switches on their values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames
{
  /// <summary>
  /// Platform hook that builds the configuration and token client, and fetches player stats.
  /// </summary>
  internal interface IClientImpl
  {
    PlatformConfiguration CreatePlatformConfiguration();

    TokenClient CreateTokenClient(bool reset);

    /// <summary>
    /// apiClient is a raw native pointer; the status code and stats arrive through the callback,
    /// not as a return value.
    /// </summary>
    void GetPlayerStats(IntPtr apiClient, Action<GooglePlayGames.BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
  }

  /// <summary>
  /// The outcome is delivered through the Action&lt;bool&gt; callback rather than returned.
  /// </summary>
  internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// ReadCacheOrNetwork is 0, so an unset field of this type defaults to it.
  /// </summary>
  public enum DataSource
  {
    ReadCacheOrNetwork = 0,
    ReadNetworkOnly = 1,
  }

  /// <summary>
  /// Numbering starts at 1, so Weekly is 2, AllTime is 3, and a zero default matches no member.
  /// </summary>
  public enum LeaderboardTimeSpan
  {
    Daily = 1,
    Weekly,
    AllTime,
  }

  /// <summary>
  /// Starts at 1, making Social 2; zero is unnamed.
  /// </summary>
  public enum LeaderboardCollection
  {
    Public = 1,
    Social,
  }

  /// <summary>
  /// TopScores is 1 and PlayerCentered is 2.
  /// </summary>
  public enum LeaderboardStart
  {
    TopScores = 1,
    PlayerCentered
  }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
  public delegate void MatchDelegate(GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi
{
  public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Events
{
  /// <summary>
  /// Hidden is 1 and Revealed is 2; 0 is unnamed.
  /// </summary>
  public enum EventVisibility
  {
    Hidden = 1,
    Revealed
  }

  public interface IEventsClient
  {
    void FetchAllEvents(GooglePlayGames.BasicApi.DataSource source, System.Action<GooglePlayGames.BasicApi.ResponseStatus, System.Collections.Generic.List<IEvent>> callback);

    void FetchEvent(GooglePlayGames.BasicApi.DataSource source, string eventId, System.Action<GooglePlayGames.BasicApi.ResponseStatus, IEvent> callback);

    /// <summary>
    /// The step count is unsigned, so a negative increment cannot be passed.
    /// </summary>
    void IncrementEvent(string eventId, uint stepsToIncrement);
  }
}

namespace GooglePlayGames.BasicApi.Nearby
{
  public enum InitializationStatus
  {
    Success = 0,
    VersionUpdateRequired = 1,
    InternalError = 2
  }

  public interface IDiscoveryListener
  {
    void OnEndpointFound(EndpointDetails discoveredEndpoint);

    void OnEndpointLost(string lostEndpointId);
  }

  public interface IMessageListener
  {
    /// <summary>
    /// isReliableMessage tells the listener which delivery mode carried the bytes.
    /// </summary>
    void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

    void OnRemoteEndpointDisconnected(string remoteEndpointId);
  }
}

namespace GooglePlayGames.BasicApi.Quests
{
  /// <summary>
  /// Success is 0, so every failure code is nonzero.
  /// </summary>
  public enum QuestAcceptStatus
  {
    Success = 0,
    BadInput = 1,
    InternalError = 2,
    NotAuthorized = 3,
    Timeout = 4,
    QuestNoLongerAvailable = 5,
    QuestNotStarted = 6
  }

  /// <summary>
  /// States start at 1, so a default zero matches none.
  /// </summary>
  public enum QuestState
  {
    Upcoming = 1,
    Open = 2,
    Accepted = 3,
    Completed = 4,
    Expired = 5,
    Failed = 6
  }

  public enum MilestoneState
  {
    NotStarted = 1,
    NotCompleted = 2,
    CompletedNotClaimed = 3,
    Claimed = 4
  }

  public enum QuestClaimMilestoneStatus
  {
    Success = 0,
    BadInput = 1,
    InternalError = 2,
    NotAuthorized = 3,
    Timeout = 4,
    MilestoneAlreadyClaimed = 5,
    MilestoneClaimFailed = 6
  }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
  /// <summary>
  /// UseLongestPlaytime is 0 and therefore the default value.
  /// </summary>
  public enum ConflictResolutionStrategy
  {
    UseLongestPlaytime = 0,
    UseOriginal = 1,
    UseUnmerged = 2
  }

  /// <summary>
  /// Receives both conflicting versions with their raw bytes, and the resolver whose ChooseMetadata
  /// takes the chosen metadata.
  /// </summary>
  public delegate void ConflictCallback(GooglePlayGames.BasicApi.SavedGame.IConflictResolver resolver, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata original, byte[] originalData, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata unmerged, byte[] unmergedData);

  public interface IConflictResolver
  {
    void ChooseMetadata(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata chosenMetadata);
  }
}
