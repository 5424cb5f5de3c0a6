/*
 * Interfaces mirroring the Android Play Games stats API: a Stats service whose loadPlayerStats
 * returns a PendingResult, and the Result and ResultCallback types that carry a Status.
 */
using System.Diagnostics.CodeAnalysis;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface Stats
  {
    Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
  }

  public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
  {
    PlayerStats getPlayerStats();
  }
}

namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }

  /// <summary>
  /// The R : Result constraint lets any callback read getStatus on the result it receives.
  /// </summary>
  public interface ResultCallback<R> where R : Result
  {
    void onResult(R arg_Result_1);
  }
}
